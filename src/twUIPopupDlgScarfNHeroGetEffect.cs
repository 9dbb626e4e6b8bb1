/*
 * Shows a large picture of a newly gained hero or scarf for one second, then closes itself.
 * SetParam picks the sprite from the effect type and ID and keeps a callback. FadeInComplete plays
 * a pickup sound and starts the timer, OnBack passes the callback to
 * twUIManager.CloseHeroNScarfGetEffect, and fade-out clears the sprite.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class twUIPopupDlgScarfNHeroGetEffect : twUICanvasBase
{
    public enum EffectType
    {
        iScarf = 0,
        iHero,
        iNULL = -1,
    }

    public Image imgElement;
    private System.Action _callback;
    private EffectType _effectType = EffectType.iNULL;

    protected override void OnInitComplete()
    {
        base.OnInitComplete();
    }

    public void SetParam(EffectType effectype, int ID, System.Action callback)
    {
        _callback = callback;
        // For any type other than iHero or iScarf the sprite is left unchanged.
        if (effectype == EffectType.iHero)
        {
            HeroDesData heroData = Singleton<HeroInfoSet>.Instance.GetHeroDescription(ID);
            // Hero pictures are looked up by the roleImage_big name in the hero's description
            // data.
            imgElement.sprite = SpriteContainer.GetSprite(heroData.roleImage_big);
        }
        else if (effectype == EffectType.iScarf)
        {
            imgElement.sprite = Singleton<ScarfManager>.Instance.GetScarfIconBig(ID);
        }
    }

    IEnumerator SelfCloseProc()
    {
        yield return new WaitForSeconds(1f);
        OnBack();
        yield return null;
    }

    void ResetContent()
    {
        imgElement.sprite = null;
    }

    public override void FadeOutComplete()
    {
        base.FadeOutComplete();
        ResetContent();
    }

    public override void FadeInComplete()
    {
        base.FadeInComplete();
        SoundManager.GetSoundManager().PlayDiamondPicked();
        StartCoroutine(SelfCloseProc());
    }

    protected override void OnBack()
    {
        base.OnBack();
        Singleton<twUIManager>.instance.CloseHeroNScarfGetEffect(_callback);
    }
}

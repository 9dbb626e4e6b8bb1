/*
 * Runs a three-slot carousel of main-menu hero models. Start makes one copy of each hero's menu
 * prefab under this transform and passes the copies to HeroStateManager. ShowHeroSingle places the
 * shown hero in the middle, its wrapping neighbours left and right, and all others at a waiting
 * point. A swipe from MainMenuTouch, or twUIManager's OnHeroShowChange, runs TweenHeroChange: it
 * switches the shown hero, locks touch and slides the models, and its completion callback unlocks
 * touch and lays the carousel out again.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class MainMenuHeroView : Singleton<MainMenuHeroView> {

    //* Hero Show original 
    public List<HeroMainMenuShow> lsHeroShowOri;

    //* Touch control
    public MainMenuTouch touchControl;

    public Transform HeroPointLeft;
    public Transform HeroPointMiddle;
    public Transform HeroPointRight;
    public Transform HeroPointWait;

    /// <summary>
    /// Copies in the same order as lsHeroState; a copy without HeroMainMenuShow is left out.
    /// </summary>
    List<HeroMainMenuShow> lsHeroShow = new List<HeroMainMenuShow>();

    int iPrevHeroID = 0;
    public HeroMainMenuShow HeroLeft;
    public HeroMainMenuShow HeroMiddle;
    public HeroMainMenuShow HeroRight;

    Ease es;
    float fDuration;
    Sequence FadeOutSequence;
    Sequence FadeInSequence;
    GameObject goFadeOut;
    GameObject goFadeIn;

    Vector3 vtFadeInOriScale = Vector3.zero;
    Vector3 vtFadeOutOriScale = Vector3.zero;

    /// <summary>
    /// Indexes into lsHeroShow of the left, right and middle copies from the last layout; every
    /// other copy goes to HeroPointWait.
    /// </summary>
    List<int> showIndex = new List<int>();

    bool bfirstshow = true;
    void Awake()
    {

    }

    void Start()
    {
        lsHeroShowOri.Clear();
        for (int i = 0, iLen = Singleton<HeroStateManager>.instance.lsHeroState.Count; i < iLen; i++)
        {
            lsHeroShowOri.Add(Singleton<HeroStateManager>.instance.GetMainMenuHeroPrefab(i).GetComponent<HeroMainMenuShow>());
        }
        lsHeroShow.Clear();
        lsHeroShowOri.ForEach((hs) =>
        {
            // Reparenting keeps the world transform, so the prefab's local scale is captured here
            // and restored after parenting.
            Vector3 vtmpScale = hs.gameObject.transform.localScale;
            GameObject go = Instantiate(hs.gameObject) as GameObject;
            go.transform.parent = this.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = vtmpScale;

            HeroMainMenuShow hmm = go.GetComponent<HeroMainMenuShow>();
            if (hmm != null)
            {
                lsHeroShow.Add(hmm);
            }
        });
        Singleton<HeroStateManager>.instance.SetHeroMainMenuShowList(lsHeroShow);

        es = Ease.OutQuart;
        fDuration = 0.8f;
        // Assignment replaces any handler already set on the UI manager.
        Singleton<twUIManager>.Instance.OnHeroShowChange = TweenHeroChange;
        ShowHeroSingle();
    }


    void OnEnable()
    {
        if (touchControl != null)
        {
            touchControl.touchEnabled = true;
            // Assigned rather than added, so these replace any earlier handlers on the touch
            // control.
            touchControl.OnTouchMoved = OnTouchMove;
            touchControl.OnTouchClicked = OnTouchClicked;
        }

        _gEvent.OnMainMenuTouchModeChange += OnMainMenuTouchModeChange;
    }

    void OnDisable()
    {
        if (touchControl != null)
        {
            touchControl.touchEnabled = false;
        }

        _gEvent.OnMainMenuTouchModeChange -= OnMainMenuTouchModeChange;
    }

    void OnMainMenuTouchModeChange(MainMenuTouch.eTouchMode touchmode)
    {
        if (touchmode == MainMenuTouch.eTouchMode.MainMenu)
        {
            // Returning to main-menu mode lays the carousel out again and reactivates every copy.
            ShowHeroSingle(true);
        }
    }

    public void OnTouchMove(bool bReverse)
    {
        TweenHeroChange(bReverse);
    }

    public void OnTouchClicked()
    {
        Singleton<twUIManager>.Instance.OnCanvasCmd(twUICanvasBase.GetCanvasByTag(twUICanvasTag.ShowScarf), twUICmd.iScarfBackToMainHud);

        Libao.show(Libao.LibaoByScreenName.MainScreenByBack);
    }

    //*` Show Hero
    void ShowHeroSingle(bool bSet = true)
    {
        int im = lsHeroShow.Count;
        int ir = 1;

        showIndex.Clear();
        for (int i = 0; i < lsHeroShow.Count; i++)
        {
            if (lsHeroShow[i].HeroIndex == Singleton<HeroStateManager>.instance.CurrentShowHeroIndex)
            {
                HeroMiddle = lsHeroShow[i];
                im = i - 1;
                // Wraps around: with 4 heroes and the middle at 0, left is 3 and right is 1; with
                // the middle at 3, left is 2 and right is 0.
                if (im < 0) im = lsHeroShow.Count - 1;
                HeroLeft = lsHeroShow[im];
                ir = i + 1;
                if (ir > (lsHeroShow.Count - 1)) ir = 0;
                HeroRight = lsHeroShow[ir];
                showIndex.Add(im);
                showIndex.Add(ir);
                showIndex.Add(i);
                HeroMiddle.transform.localPosition = HeroPointMiddle.localPosition;
                Singleton<ScarfManager>.instance.ShowMainMenuScarf(HeroMiddle.HeroIndex, true);

                HeroLeft.transform.localPosition = HeroPointLeft.localPosition;
                Singleton<ScarfManager>.instance.ShowMainMenuScarf(HeroLeft.HeroIndex, true);

                HeroRight.transform.localPosition = HeroPointRight.localPosition;
                Singleton<ScarfManager>.instance.ShowMainMenuScarf(HeroRight.HeroIndex, true);
            }
            // With bSet false, as after a tween, only positions change and active states are left
            // alone.
            if (bSet)
            {
                lsHeroShow[i].gameObject.SetActive(true);
            }
        }

        bool bFound = false;

        // Any copy not listed in showIndex goes to the waiting point; if no copy matched the shown
        // hero, every copy goes there.
        for (int i = 0; i < lsHeroShow.Count; i++)
        {
            bFound = true;

            for (int j = 0; j < showIndex.Count; j++)
            {
                if (showIndex[j] == i)
                {
                    bFound = false;
                    break;
                }
            }
            if (bFound)
            {
                HeroMainMenuShow hero = lsHeroShow[i];
                hero.transform.localPosition = HeroPointWait.localPosition;
            }
        }
    }
    //*`
    void TweenHeroChange(bool bReverse)
    {
        goFadeOut = HeroMiddle.gameObject;
        // A reverse move brings in the left hero while the middle one exits to the right;
        // otherwise the right hero enters and the middle one exits to the left.
        if (bReverse)
        {
            goFadeIn = HeroLeft.gameObject;
        }
        else
        {
            goFadeIn = HeroRight.gameObject;
        }
        // The selection changes before the slide starts, so the manager already reports the new
        // hero while the tweens run.
        Singleton<HeroStateManager>.instance.CurrentShowHeroIndex = goFadeIn.GetComponent<HeroMainMenuShow>().HeroIndex;
		_gEvent.ChangeHeroStart();
        // Touch stays off until OnFadeOutComplete, so a second swipe cannot start during the
        // slide.
        touchControl.touchEnabled = false;
        FadeOutSequence = DOTween.Sequence();
        FadeInSequence = DOTween.Sequence();
        // The outgoing model is snapped to the middle first, so its tween always starts from
        // there.
        goFadeOut.transform.localPosition = HeroPointMiddle.localPosition;
        goFadeOut.SetActive(true);
        Tween tweenfadeout;
        if (bReverse)
        {
            tweenfadeout = goFadeOut.transform.DOLocalMove(HeroPointRight.localPosition, fDuration).SetEase(es);
        }
        else
        {
            tweenfadeout = goFadeOut.transform.DOLocalMove(HeroPointLeft.localPosition, fDuration).SetEase(es);
        }
        goFadeIn.SetActive(true);
        Tween tweeninfadein = goFadeIn.transform.DOLocalMove(HeroPointMiddle.localPosition, fDuration).SetEase(es);
        FadeOutSequence.Append(tweenfadeout);
        FadeInSequence.Append(tweeninfadein);
        FadeOutSequence.Play().SetAutoKill(true);
        // Both sequences share the duration and ease, so only the incoming one carries the
        // completion callback.
        FadeInSequence.Play().SetAutoKill(true).OnComplete(OnFadeOutComplete);
    }

    void OnFadeOutComplete() {
        Singleton<ScarfManager>.instance.ShowMainMenuScarf(goFadeOut.GetComponent<HeroMainMenuShow>().HeroIndex, false);
        _gEvent.ChangeHeroEnd();
        touchControl.touchEnabled = true;
        // Lays out from the new shown hero without reactivating copies.
        ShowHeroSingle(false);
    }

    void OnDestroy() {
        // Empties the list in place before unregistering it from the manager.
        lsHeroShow.Clear();
        Singleton<HeroStateManager>.instance.SetHeroMainMenuShowList(null);
    }
}

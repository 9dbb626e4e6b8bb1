/*
 * A shop canvas that switches between a pack area and an upgrade area. Setting showType stores the
 * value and calls ChangeShowArea at once, and OnEnable calls it too. That method toggles the two
 * roots and asks UpdatePackList for the bundle type of the area shown. UpdatePackList walks every
 * PackTag value, looks each one up in twIAPManager by its name and clones PackOriItem for each
 * item of the requested type; each of its two branches builds at most once per canvas, guarded by
 * its own flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class twUICanvasShowShop : twUICanvasBase
{

    public enum ShowTag
    {
        ShowVirtualPack,        //虚拟物品的礼包
        ShowVIrtualUpgrade,     //虚拟物品的升级
    }



    /// <summary>
    /// The setter refreshes even when the same value is assigned again, unlike the one in
    /// twUICanvasTaskNAchieve.
    /// </summary>
    public ShowTag showType
    {
        set
        {
            _showtype = value;
            ChangeShowArea();
        }
        get
        {
            return _showtype;
        }
    }

    #region element

    [Header("Purchas")]
    public GameObject PackUIRoot;
    public RectTransform PackListParent;
    public twUIWidgtVirtualPack PackOriItem;

    /// <summary>
    /// These are once-only flags: one for the staticPack list and one for every other type. The
    /// first request builds a list, and later requests through the same branch do nothing.
    /// </summary>
    bool bListVirualPackInited =false;
    bool bListRMBInited = false;
    //虚拟道具礼包
    void UpdatePackList(bundletag type)
    {
        if (type == bundletag.staticPack)
        {
            if (bListVirualPackInited == false)
            {
                lsVirtualPack.Clear();
                // The enum name serves as the IAP key. A name with no IAP item, or with an item of
                // another type, is skipped, so a PackTag whose item has itemtype staticPack only
                // ever appears in the pack list.
                foreach (ConstPurcahsUnit_Pack.PackTag t in Enum.GetValues(typeof(ConstPurcahsUnit_Pack.PackTag)))
                {
                    IAPBaseItem ibi = Singleton<twIAPManager>.instance.GetIAPItemInfo(t.ToString());
                    if (ibi == null)
                    {
                        continue;
                    }
                    if (ibi.itemtype != type)
                        continue;

                    GameObject go = UnityEngine.Object.Instantiate<GameObject>(PackOriItem.gameObject);
                    go.transform.SetParent(PackListParent.transform);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    twUIWidgtVirtualPack si = go.GetComponent<twUIWidgtVirtualPack>();
                    if (si == null)
                    {
                        si = go.AddComponent<twUIWidgtVirtualPack>();
                    }
                    AddWidgts(si.WidgtsTag, si);

                    si.AttachCanvas(this);
                    si.setItem(ibi);
                    lsVirtualPack.Add(si);

                }
                bListVirualPackInited = true;
            }
        }else
        {
            if (bListRMBInited == false)
            {
                foreach (ConstPurcahsUnit_Pack.PackTag t in Enum.GetValues(typeof(ConstPurcahsUnit_Pack.PackTag)))
                {
                    IAPBaseItem ibi = Singleton<twIAPManager>.instance.GetIAPItemInfo(t.ToString());
                    if (ibi == null)
                    {
                        continue;
                    }
                    if (ibi.itemtype != type)
                        continue;

                    GameObject go = UnityEngine.Object.Instantiate<GameObject>(PackOriItem.gameObject);
                    // Items of the non-staticPack types are parented under
                    // VirualUpgradeListParent, so they appear inside the upgrade area.
                    go.transform.SetParent(VirualUpgradeListParent.transform);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    twUIWidgtVirtualPack si = go.GetComponent<twUIWidgtVirtualPack>();
                    if (si == null)
                    {
                        si = go.AddComponent<twUIWidgtVirtualPack>();
                    }
                    AddWidgts(si.WidgtsTag, si);

                    si.AttachCanvas(this);
                    si.setItem(ibi);

                }
                bListRMBInited = true;
            }
        }

    }

    //道具升级
    [Header("VirualUpgrade")]
    public GameObject VirualUpgradeUIRoot;
    public RectTransform VirualUpgradeListParent;
    public twUIWidgtsVirtualItem VirualUpgradeItemOri;

    bool bListVirualUpgradeInited=false;
    /// <summary>
    /// Builds one upgrade entry for each Items component found under the game manager's Items
    /// object. If that object is null, nothing is built and the flag stays false, so a later call
    /// tries again.
    /// </summary>
    void UpdateVirtualItemList()
    {
        //待选择的虚拟道具列表:
        Vector3 vec3Scale = new Vector3(1, 1, 1);
        if (bListVirualUpgradeInited == false)
        {
            if (twGameManager.GetGameManager().Items != null)
            {
                lsVirtualItem.Clear();
                List<Items> lvirc = new List<Items>();
                foreach (var itemTag in twGameManager.GetGameManager().Items.GetComponentsInChildren<Items>())
                {
                    if (itemTag == null)
                        continue;
                    lvirc.Add(itemTag);
                }

                foreach (var code in lvirc)
                {

                    if (code == null)
                        continue;

                    GameObject go = UnityEngine.Object.Instantiate<GameObject>(VirualUpgradeItemOri.gameObject);
                    go.transform.SetParent(VirualUpgradeListParent.transform);
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = new Vector3(1, 1, 1);
                    twUIWidgtsVirtualItem si = go.GetComponent<twUIWidgtsVirtualItem>();
                    if (si == null)
                    {
                        si = go.AddComponent<twUIWidgtsVirtualItem>();

                    }
                    AddWidgts(si.WidgtsTag, si);

                    si.AttachCanvas(this);
                    si.setItem(code);
                    lsVirtualItem.Add(si);
                }

                
                bListVirualUpgradeInited = true;
            }
        }
    }


    List<twUIWidgtVirtualPack> lsVirtualPack = new List<twUIWidgtVirtualPack>();
    List<twUIWidgtsVirtualItem> lsVirtualItem = new List<twUIWidgtsVirtualItem>();

    /// <summary>
    /// The upgrade area is the default, so the first enable shows it unless showType is set
    /// beforehand.
    /// </summary>
    ShowTag _showtype = ShowTag.ShowVIrtualUpgrade;


    #endregion


    #region UI framework interface

    protected override void OnInitComplete()
    {
        base.OnInitComplete();
        _titlename = "商店";
    }

    /// <summary>
    /// Runs every time the canvas becomes active and re-applies whichever area showType currently
    /// names; lists already built are not rebuilt.
    /// </summary>
    void OnEnable()
    {
        ChangeShowArea();
    }

    //月升级切换道具区域 和 礼包区域
    void ChangeShowArea()
    {
        // Upgrade mode fills from virtualCurrency pack items, and pack mode fills from staticPack
        // items.
        if (_showtype == ShowTag.ShowVIrtualUpgrade)
        {
			PackUIRoot.SetActive(false);
			VirualUpgradeUIRoot.SetActive(true);
			UpdatePackList(bundletag.virtualCurrency);
        }
        else
        if (_showtype == ShowTag.ShowVirtualPack)
        {
			PackUIRoot.SetActive(true);
			VirualUpgradeUIRoot.SetActive(false);
            UpdatePackList(bundletag.staticPack);
        }
    }


    /// <summary>
    /// After the base handling, sends iBackToMainHud to the UI manager.
    /// </summary>
    protected override void OnBack()
    {
        base.OnBack();
        Singleton<twUIManager>.instance.OnCanvasCmd(this, twUICmd.iBackToMainHud);
    }

    #endregion


}

/*
 * Shows one upgrade entry in a shop list. OnInitComplete binds the buttons, texts and images by
 * name. setItem asks twIAPManager for the item's current virtual upgrade and its IAP upgrade. It
 * fills in the price, titles, descriptions and icon and turns on the green buy button only when
 * the current level is below the maximum and an IAP upgrade exists; otherwise the button becomes
 * grey and disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using SmartLocalization;

/// <summary>
/// twUIWidgtsVirtualItem - virtual页面中的元素
/// </summary>
public class twUIWidgtsVirtualItem : twUIWidgtsBase
{
    /// <summary>
    /// Sprite names used for the buy button's enabled and disabled looks.
    /// </summary>
    private const string BUY_ENABLE_ICON = "UI_Button_Green";
    private const string BUY_DISABLE_ICON = "UI_Button_Grey";

    Button ButtonBuy;
    Text textCostPrice; 
    Image imgCostType;
    Image imgItemIcon;
    Text TextDescription;
    Text txtCurrentLevelTitle;
    Text txtNextLevelDesc;
    Image Imgprogress ;

    ItemUpgrade curvirtualupgrade;
    ItemUpgrade nextvirtualupgrade;
    IAPUpgradeItem curiapupgrade;
    IAPUpgradeItem nextiapupgrade;

    protected override void OnInitComplete()
    {
        // init base
        base.OnInitComplete();

        // The listener passes the clicked GameObject, so OnBuyClick compares it with the button
        // before acting.
        InitButtonClick("ButtonBuy", ref ButtonBuy, new EventTriggerListener.VoidDelegate(OnBuyClick));
        
        dictText.TryGetValue("textCostPrice", out textCostPrice);
        dictText.TryGetValue("TextDescription", out TextDescription);
        dictText.TryGetValue("txtCurrentLevelTitle", out txtCurrentLevelTitle);
        dictText.TryGetValue("txtNextLevelDesc", out txtNextLevelDesc);
        dictImage.TryGetValue("imgCostType", out imgCostType);
        dictImage.TryGetValue("imgItemIcon", out imgItemIcon);
        // The progress image is looked up under the key "Jauge".
        dictImage.TryGetValue("Jauge", out Imgprogress);        
    }

    void OnBuyClick(GameObject go)
    {
        if (go == ButtonBuy.gameObject && ButtonBuy.enabled)
        {
            
        }
    }


    public void setItem(Items item)
    {
        // Both upgrades are looked up by the item's tag.
        curvirtualupgrade = twIAPManager.Instance.GetCurrentVirtualUpgrade(item.itemtag);
        curiapupgrade = twIAPManager.Instance.GetIAPVirtualUpgrade(item.itemtag);

        if (curvirtualupgrade.upgradelevel < curvirtualupgrade.maxlevel && curiapupgrade!=null)
        {
            nextvirtualupgrade = twIAPManager.Instance.GetNextVirtualUpgrade(item.itemtag);            
            
            textCostPrice.text = curiapupgrade.costprice.ToString();
            imgCostType.sprite = SpriteContainer.GetSprite(VirtualCurrency.GetVirtualCurrencyIcon(curiapupgrade.costtype));
            txtCurrentLevelTitle.text = curvirtualupgrade.upgradetitle;
            // The description is passed through StringInfo.CheckInfo together with the item's
            // StringInfo component.
            TextDescription.text = StringInfo.CheckInfo(curvirtualupgrade.upgradedesc ,item.GetComponent<StringInfo>());            
            // Shows what the next level will give.
            txtNextLevelDesc.text = nextvirtualupgrade.upgradedesc;
            imgItemIcon.sprite = SpriteContainer.GetSprite(curvirtualupgrade.upgradeicon);            
            ButtonBuy.image.sprite = SpriteContainer.GetSprite(BUY_ENABLE_ICON);
            ButtonBuy.enabled = true; ;
        }
        else
        {
            // This branch leaves the texts and icons as they were from any earlier call.
            ButtonBuy.image.sprite = SpriteContainer.GetSprite(BUY_DISABLE_ICON);
            ButtonBuy.enabled = false; ;
        }      
    }

    public void updateItem(Items item)
    {

    }

                     
}

using UnityEngine;
using SmartLocalization;
using System.Collections.Generic;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class BoutiqueButton : MonoBehaviour
{
    public Items item;
    public UnityEngine.UI.Text textHandle;
    public UnityEngine.UI.Image itemIcon;
    public UnityEngine.UI.Button buyButtonHandle;
    public GameObject AchievementRequired;
    public Sprite ButtonYellow;
    public Sprite ButtonGrey;
    public Color EnabledColorText;
    public Color DisabledColorText;
    public UnityEngine.UI.Text textBuy;
    public GameObject TutoBoutiqueInfo;

    [Header("Currency")]
    public UnityEngine.UI.Image CurrencyImage;
    public Sprite CurrencyCoinSprite;
    public Sprite CurrencyDiamondSprite;

    [Header("Description")]
    public UnityEngine.UI.Text DescriptionText;
    public UnityEngine.UI.Text DescriptionNextLevel;

    [Header("Level Item")]
    public UnityEngine.UI.Image JaugeBlack;
    public int LevelItem;
    private string currencyType;
    public float DescriptionHeight = 200;

    private float[] SizePerLevel = new float[] { 0.0f, 0.2f, 0.4f, 0.6f, 0.8f, 1.0f };
    [Header("Heart Specific")]
    public List<GameObject> Separators = new List<GameObject>();

    private static string idItemToAnimate = string.Empty;

    // Use this for initialization
    public void Start()
    {
        if (Application.isPlaying)
        {
            UnityEngine.UI.Text[] TextTab = GetComponentsInChildren<UnityEngine.UI.Text>();
            foreach (UnityEngine.UI.Text text in TextTab)
            {
                if (text != textBuy)
                {
                    text.font = UIManager.UsedFont;
                    text.fontSize = Mathf.CeilToInt(text.fontSize * UIManager.FontSizeFactor);
                }
            }
        }
    }
    
    public void Update()
    {
        if (!Application.isPlaying)
        {
            SetJaugeItemLevel();
        }
    }

    public void setItem(Items _item)
    {
    }
    private void ResetHolder()
    {
        CurrencyImage.gameObject.SetActive(true);
        CurrencyImage.enabled = true;
        buyButtonHandle.gameObject.SetActive(true);
        buyButtonHandle.GetComponent<UnityEngine.UI.Image>().sprite = ButtonYellow;
        textBuy.color = EnabledColorText;
        AchievementRequired.SetActive(false);
        TutoBoutiqueInfo.SetActive(false);
    }
    public void upgradeItem()
    {
    }
    
    private void CloseNotEnoughMoneyPopup(CloseMethod close)
    {
    }
    private void CheckForAnimation()
    {
        if(idItemToAnimate != string.Empty && idItemToAnimate == item.storeID)
        {
            Debug.Log("BoutiqueButton.CheckForAnimation - Play the animation");
            JaugeBlack.GetComponent<Animator>().Play("Boutique_JaugeUpgrade", 0, 0f);
            idItemToAnimate = string.Empty;
        }
    }
    public void SetJaugeItemLevel()
    {
        if (LevelItem > -1 && LevelItem < 6)
        {
            if (item is HeartRecovery)
            {
                foreach (GameObject go in Separators)
                {
                    go.SetActive(false);
                }
                SizePerLevel[0] = 0.0f;
                SizePerLevel[1] = 0.33f;
                SizePerLevel[2] = 0.66f;
                SizePerLevel[3] = 1.0f;
            }
            JaugeBlack.rectTransform.anchorMax = new Vector2(SizePerLevel[LevelItem], JaugeBlack.rectTransform.anchorMax.y);
        }
    }
    public void ShowAchievementNeededPopup()
    {
        if( ! twGameManager.GetGameManager().isTutoBoutiquePlaying )
        {
            if (item.unlockedBy[item.Level] != null && item.unlockedBy[item.Level] != "")
            {
                twAchieveManager achManager = Singleton<twAchieveManager>.Instance;

                Achievement ach = achManager.GetAchievementByFeature(item.unlockedBy[item.Level]) as Achievement;
                
                if (ach != null)
                {
                    int achLevel = -1;
                    for (int i = 0; i < ach.rewardIDs.Length; i++)
                    {
                        if (ach.rewardIDs[i] == item.unlockedBy[item.Level])
                        {
                            achLevel = i;
                            break;
                        }
                    }

                    string achName = "";
                    if (ach.maxLevel > 0) //Multilevel achievements
                    {
                        achName = LanguageManager.Instance.GetTextValue("AchievementScreen_" + ach.id + "_" + (achLevel + 1) + "_title");
                    }
                    else
                    {
                        achName = LanguageManager.Instance.GetTextValue("AchievementScreen_" + ach.id + "_title");
                    }

                    Debug.Log("BoutiqueButton.ShowAchievementNeededPopup - achName " + achName + " - achId " + item.unlockedBy[item.Level] + " ach.id " + ach.id + " ach.maxLevel " + ach.maxLevel + " achLevel " + achLevel);

                    if (achName != "" && achLevel != -1)
                    {
                        UIPopupManager.Instance.ShowButtonPopUp(LanguageManager.Instance.GetTextValue("BoutiqueScreen_AchievementNeededPopup_Title"), string.Format(LanguageManager.Instance.GetTextValue("BoutiqueScreen_AchievementNeededPopup_Desc"), achName), true, AchievementIconManager.Instance.GetAchievementSprite(ach.id), LanguageManager.Instance.GetTextValue("Popup_Ok"), null);
                    }
                }
            }
        }
    }
}

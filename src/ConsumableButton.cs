/*
 * Handles a shop button for a consumable. Start applies the UI manager's font and size factor to
 * every child text except the buy label. buyPack plays a click sound, and Resetholder puts the
 * currency icon, purple sprite and enabled text color back.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class ConsumableButton : MonoBehaviour {

    public Text textHandle;
    public Image ButtonImage;
    public Sprite ButtonPurple;
    public Sprite ButtonGrey;
    public Color EnabledColorText;
    public Color DisabledColorText;

    public Image itemIcon;
  

    public Text textBuyHandle;


    public Text Description;
    [Header("Currency")]
    public Image CurrencyImage;
    public Sprite CurrencyCoinSprite;
    public Sprite CurrencyDiamondSprite;

    public void Start()
    {
        Text[] textsInside = GetComponentsInChildren<Text>();
        for(int i = 0 ; i < textsInside.Length ; ++i)
        {
            // The buy label keeps its own font and size.
            if(textsInside[i] != textBuyHandle)
            {
                textsInside[i].font = UIManager.UsedFont;
                // Example: a size of 15 with factor 1.5 gives 22.5, which rounds up to 23.
                textsInside[i].fontSize = Mathf.CeilToInt(textsInside[i].fontSize * UIManager.FontSizeFactor);
            }
        }
    }

    public void buyPack()
    {
        // Only the click sound is played here; no purchase logic runs.
        SoundManager.GetSoundManager().PlayClics();
    }

    private void CloseNotEnoughMoneyPopup(CloseMethod close)
    {
    }

    private void Resetholder()
    {

      
        // Both the GameObject and the Image component are switched on, since either one being off
        // would hide the icon.
        CurrencyImage.gameObject.SetActive(true);
        CurrencyImage.enabled = true;
      
            ButtonImage.sprite = ButtonPurple;
        textBuyHandle.color = EnabledColorText;




    }






}

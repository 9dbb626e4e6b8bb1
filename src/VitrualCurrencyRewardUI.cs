/*
 * Builds a list of reward goods. googsList clones the itemGO prefab once for each entry in
 * itemList, fills the clone's goodsItem texts and image from the serializable item data, and
 * parents the clone under contentPanel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class goodsItem : MonoBehaviour
{
    public Text text1;
    public Text text2;
    public Image image1;

    public Button button1;

    public EventHandler handler;
    public Button.ButtonClickedEvent onclick;
}

[System.Serializable]
public class item
{
    public string text1;
    public string text2;
    public string imageName;
    public string buttonName;
}

public class googsList : DesignPatterns.Singleton<googsList>
{
    public GameObject itemGO;

    List<item> itemList;

    public Transform contentPanel;

    // Use this for initialization
    void Start()
    {
        PopulateList();
    }

    void PopulateList()
    {
        // DetachChildren unparents existing rows without destroying them.
        contentPanel.DetachChildren();
        foreach (item item in itemList)
        {
            GameObject newItem = Instantiate(itemGO);
            goodsItem ItemTemp = newItem.GetComponent<goodsItem>();
            ItemTemp.text1.text = item.text1;
            ItemTemp.text2.text = item.text2;

            string iconName = "twProfb/UI/" + item.imageName;
            ItemTemp.image1.sprite = loadSprite(iconName);

            // Fires the row's onclick event when the row's button is tapped.
            ItemTemp.button1.onClick.AddListener(ItemTemp.onclick.Invoke);

            newItem.transform.SetParent(contentPanel);
            // Resets scale after reparenting, because SetParent keeps world scale by default and
            // would otherwise rescale the row.
            newItem.transform.localScale = Vector3.one;
        }
    }
    public void SomethingToDo()
    {
        Debug.LogError("自定义错误信息...");
    }
    
    protected override void OnClickButtons(GameObject sender)
    {
    }
}

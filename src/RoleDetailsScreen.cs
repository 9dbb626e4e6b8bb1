/*
 * Fills the details screen for the hero keyed 哪吒. Start calls RoleInfo.instance.save(),
 * BinBtnEvent and then ModifyUI. ModifyUI reads the hero's description and data from HeroInfoSet
 * and the player's role record from RoleInfo, and writes them into scene Text and Image objects
 * found by name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class RoleDetailsScreen : DesignPatterns.Singleton<RoleDetailsScreen>
{
    static Dictionary<string, int> role;


	// Use this for initialization
	void Start () {
        RoleInfo.instance.save();

        BinBtnEvent();
        ModifyUI();
    }

    void ModifyUI()
    {
        HeroDesData fNeZha =  Singleton<HeroInfoSet>.Instance.GetHeroDescription("哪吒");
        HeroData fneZhadata = Singleton<HeroInfoSet>.Instance.GetHeroData("哪吒");  

        // GameObject.Find only finds active objects with these exact names; if one is missing,
        // GetComponent is called on null and throws.
        GameObject.Find("RoleName").GetComponent<Text>().text = fNeZha.Name;



        // The role record is looked up by the hero's numeric ID turned into a string.
        RoleMode fRole = RoleInfo.instance.getRole(fNeZha.ID + string.Empty);

        GameObject.Find("Roletxt").GetComponent<Text>().text = fNeZha.Name;
        GameObject.Find("Skilldes").GetComponent<Text>().text = fNeZha.SkillDescription;
        GameObject.Find("Goldcoins").GetComponent<Text>().text = fNeZha.costNum + string.Empty;
        // Shows the current level over the maximum, for example 3/10.
        GameObject.Find("LvInfo").GetComponent<Text>().text = fRole.lv + "/" + fneZhadata.MaxLevel;

        string iconName = "twProfb/UI/" + "bd_roal002_normal";

        GameObject.Find("roleImage").GetComponent<Image>().sprite = loadSprite(iconName);
    }

    void Update () {
	    
	}
	protected override void OnClickButtons(GameObject sender)
    {
        // Buttons are told apart by GameObject name; only BtnPlay has a case, and it only logs.
        switch (sender.name)
        {
            case "BtnPlay":
                Debug.Log("BtnPlay");
                break;
            default:
                Debug.Log("none");
            break;
        }
    }
}

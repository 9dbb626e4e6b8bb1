/*
 * Shows one achievement row with up to three star levels, a progress bar and a claimable diamond
 * reward. InitContent stores the record in m_ar and chooses which level to display, then
 * UpdateControl fills in the icon, title, stars, separators, progress fill, reward icon and count,
 * keeping the matching reward pack in rewardview. Claiming grants the achievement's reward and
 * delivers the pack. StartAnimation then flies one prefab per reward unit toward the UI manager's
 * diamond position, and when the last one lands InitContent redraws the row. Every handler reads
 * m_ar, so InitContent must be given a record before any button is used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using DG.Tweening;

public class twUIWidgtsAchiveItem : twUIWidgtsBase
{
	private const string STAR_ON = "UI_Achievements_StarON";
	private const string STAR_OFF= "UI_Achievements_StarOFF";
	private const string BTNGRAYICON = "UI_Button_Grey";
	private const string BTNACTIVEICON = "UI_Button_Yellow";
	private const string ICON_UNLOCKED = "Achievement_validated";

	/// <summary>
	/// animdelta is the gap in seconds between prefab spawns, and animduration is the length of
	/// each flight.
	/// </summary>
	private const float animdelta = 0.1f; 
	private const float animduration = 1.0f;

	public GameObject RewardPrefab = null;
	private Image[] ImgSeperate = new Image[3];
	private Image[] ImgStars = new Image[3];
	private Image imgAchieveIcon;
	private Image imgProgressBar;
	private Image ImgReward = null;

	private Button BtnGetReward = null;
	private Text achievementdescription = null;
	private Text ItemName = null;
	private Text txtRewardCount = null;

	private Button BtnDebug =null;

	private twAchieveRecord m_ar = null;
	private IAPBaseItem  rewardview;
	private IAPBaseItem  reward;

	/// <summary>
	/// Indexed by the displayed level, 0 to 2, in the same order as the medium, big and huge reward
	/// packs chosen in UpdateControl.
	/// </summary>
	private readonly string[] REWARDICON = new string[]{"Boutique_small_diamond_pack","Boutique_medium_diamond_pack","Boutique_huge_diamond_pack"};

	Ease es = Ease.InSine;
	protected override void OnInitComplete ()
	{
		base.OnInitComplete ();

		dictImage.TryGetValue ("Achievement", out imgAchieveIcon);
		dictImage.TryGetValue ("Jauge", out imgProgressBar);
		dictImage.TryGetValue ("ImgReward", out ImgReward);
        dictImage.TryGetValue("Separator3", out ImgSeperate[0]);
        dictImage.TryGetValue("Separator4", out ImgSeperate[1]);
        dictImage.TryGetValue("Separator5", out ImgSeperate[2]);
        dictImage.TryGetValue("Star2", out ImgStars[0]);
		dictImage.TryGetValue("Star3", out ImgStars[1]);
		dictImage.TryGetValue("Star4", out ImgStars[2]);
		dictText.TryGetValue("achievementdescription", out achievementdescription);
		dictText.TryGetValue("ItemName", out ItemName);
		dictText.TryGetValue("txtRewardCount", out txtRewardCount);

		// The debug button is bound but hidden straight away.
		InitButtonClick ("BtnDebug", ref BtnDebug, OnDebugClick);
		BtnDebug.gameObject.SetActive (false);
		InitButtonClick ("BtnGetReward", ref BtnGetReward, OnGetRewardClick);
	}

	void OnDebugClick(GameObject go)
	{
		if (go == BtnDebug.gameObject && BtnDebug.enabled == true)
		{
			// For distance achievements this passes a fifth of the current level's target, and for
			// event achievements the full target, then redraws the row.
			if (m_ar._achieve.type == achievementType.DISTANCE)
			{		
				m_ar._achieve.setProgress (m_ar._achieve.conditionID, (m_ar._achieve.conditionValues[m_ar._achieve.currentLevel])/5.0f);
			}
			else if (m_ar._achieve.type == achievementType.EVENEMENT)
			{
				m_ar._achieve.setProgress (m_ar._achieve.conditionID, (m_ar._achieve.conditionValues[m_ar._achieve.currentLevel]));
			}
			InitContent (m_ar);
		}
	}

	void OnGetRewardClick(GameObject go)
	{
		// The rewardview check matters because UpdateControl resets it to null and sets it only
		// for displayed levels 0 to 2.
		if(go == BtnGetReward.gameObject && BtnGetReward.enabled == true && rewardview != null)
		{
			// The claimed pack is copied into reward before InitContent later resets rewardview.
			reward = rewardview;
			m_ar._achieve.grantReward ();
			reward.DeliverItems ();
			// Greying and disabling the button at once means a second click during the animation
			// does nothing.
			BtnGetReward.image.sprite = SpriteContainer.GetSprite (BTNGRAYICON);
			BtnGetReward.enabled = false;
			ImgReward.sprite = SpriteContainer.GetSprite("bd_chibang_itemAreabg");

			StartCoroutine (StartAnimation ());
			_gEvent._achievementUpdate();
		}	
	}

	IEnumerator StartAnimation()
	{
		// The count is read back from the text UpdateControl wrote, so that text must be a plain
		// integer. For example, "3" spawns three prefabs 0.1 s apart.
		int iCount = int.Parse (txtRewardCount.text);
		for (int i = 0; i < iCount; ++i) {
			// Only the final spawn is flagged, so the row redraws once, after the last flight.
			MoveReward (i == iCount - 1);
			yield return new WaitForSeconds (animdelta);
		}
		yield return null;
	}

	void MoveReward(bool bLast = false)
	{
		Sequence s = DOTween.Sequence ();

		// Each copy starts at the centre of the reward button. It moves in world space to the
		// diamond position while scaling to half size, and is destroyed when it arrives.
		GameObject go = Instantiate (RewardPrefab);
		RectTransform rt = go.GetComponent<RectTransform>();
		rt.SetParent(BtnGetReward.gameObject.transform);
		rt.localPosition = Vector3.zero;
		rt.localScale = Vector3.one;

		Vector3 target = Singleton<twUIManager>.Instance.transDiamondPos.position;
		if (!bLast) {
			rt.DOScale (0.5f, animduration).SetEase(es).Play();
			rt.DOMove (target, animduration).SetEase(es).Play ().OnComplete (()=>{
				DestroyObject(go);
			});
		} else {
			rt.DOScale (0.5f, animduration).SetEase(es).Play();
			rt.DOMove (target, animduration).SetEase(es).Play ().OnComplete (()=>{
				DestroyObject(go);
				InitContent (m_ar);
			});
		}
	}

	void OnAnimationComplete()
	{
		InitContent(m_ar);
	}

	/// <summary>
	/// A null record keeps the previous one, which lets redraws pass m_ar back in. currentLevel 2
	/// or higher is clamped to 2. A zero target at the current level shows the previous level
	/// instead, so currentLevel 1 with conditionValues[1] == 0 displays level 0. Otherwise the
	/// current level is shown.
	/// </summary>
	public void InitContent(twAchieveRecord ar)
	{
		if(ar != null)
		{
			m_ar = ar;
		}

     if (m_ar._achieve.currentLevel >= 2)
        {
            UpdateControl(2);
        }
        else if(m_ar._achieve.conditionValues[m_ar._achieve.currentLevel] == 0.0f)
		{
			UpdateControl (m_ar._achieve.currentLevel-1);
		}
		else
		{
			UpdateControl (m_ar._achieve.currentLevel);
		}	
	}
		
	private void UpdateControl(int iCurrentLevel)
	{	
		// Reset first so rewardview is non-null only when a pack is looked up below.
		rewardview = null;
		imgAchieveIcon.sprite =  SpriteContainer.GetSprite(m_ar._resourceImg);
		ItemName.text = m_ar._titles [iCurrentLevel];
		achievementdescription.text = string.Format(m_ar._desc, m_ar._achieve.conditionValues[iCurrentLevel]);

		for(int i = 0; i < 3; ++i)
		{
			ImgStars[i].gameObject.SetActive (true);
		}

		// Stars at index maxLevel and above are hidden, so maxLevel 1 hides stars 1 and 2. A star
		// lights for each level below the displayed one, and for the displayed level once progress
		// reaches its target.
		for(int i = 0; i < 3; ++i)
		{
			if(i>m_ar._achieve.maxLevel-1)
			{
				ImgStars[i].gameObject.SetActive (false);
			}
			if(i < iCurrentLevel)
			{
				ImgStars[i].sprite = SpriteContainer.GetSprite(STAR_ON);
			}
			else if(i == iCurrentLevel && m_ar._achieve.progress >= m_ar._achieve.conditionValues[iCurrentLevel])
			{
				ImgStars[i].sprite = SpriteContainer.GetSprite(STAR_ON);
			}
			else
			{
				ImgStars[i].sprite = SpriteContainer.GetSprite(STAR_OFF);
			}
		}

		// Separators are set only for maxLevel 1 or 3. Any other value leaves them as they were.
		if(m_ar._achieve.maxLevel == 1)
		{
			for (int i = 1; i < 3; ++i)
			{
				ImgSeperate[i].gameObject.SetActive (false);
			}
			ImgSeperate [0].enabled = false;
		}
		else if(m_ar._achieve.maxLevel == 3)
		{
			for(int i = 1; i < 3; ++i)
			{
				ImgSeperate[i].gameObject.SetActive (true);
			}
			ImgSeperate [0].enabled = true;
		}
		// Fill is (displayed level + progress / target) / maxLevel. For example, level 1 with 50
		// of 100 and maxLevel 3 gives (1 + 0.5) / 3 = 0.5.
		float iProgress = m_ar._achieve.progress/m_ar._achieve.conditionValues[iCurrentLevel];
		float iAchieveCount = m_ar._achieve.maxLevel;
		imgProgressBar.fillAmount = (float)(iCurrentLevel + iProgress) / (float)iAchieveCount;

		if(m_ar._achieve.progress >= m_ar._achieve.conditionValues[iCurrentLevel])
		{
			// When the displayed level equals currentLevel and its target is met, the reward is
			// claimable. When a lower level is displayed (the zero-target case), the row shows the
			// unlocked icon and hides the button instead.
			if(iCurrentLevel == m_ar._achieve.currentLevel)
			{
				ImgReward.sprite = SpriteContainer.GetSprite(REWARDICON[iCurrentLevel]);
					if(iCurrentLevel == 0)
					{
						// Level 0 maps to the medium pack, 1 to big and 2 to huge. The count shown
						// is the pack's reward value, which StartAnimation later parses.
						rewardview = Singleton<twIAPManager>.Instance.GetIAPItemInfo(ConstPurcahsUnit_Pack.PackTag.DIAMOND_MEDIUM_REWARD_PACK.ToString());
						txtRewardCount.text = rewardview.rewardvalue.ToString();
					}	
					else if(iCurrentLevel == 1)
					{
						rewardview = Singleton<twIAPManager>.Instance.GetIAPItemInfo(ConstPurcahsUnit_Pack.PackTag.DAMOND_BIG_REWARD_PACK.ToString());
						txtRewardCount.text = rewardview.rewardvalue.ToString();
					}
					else if(iCurrentLevel == 2)
					{
						rewardview = Singleton<twIAPManager>.Instance.GetIAPItemInfo(ConstPurcahsUnit_Pack.PackTag.DIAMOND_HUGE_REWARD_PACK.ToString());
						txtRewardCount.text = rewardview.rewardvalue.ToString();
					}
				BtnGetReward.enabled = true;
				BtnGetReward.image.sprite = SpriteContainer.GetSprite(BTNACTIVEICON);
			} else {
				ImgReward.sprite = SpriteContainer.GetSprite(ICON_UNLOCKED);
				BtnGetReward.gameObject.SetActive (false);
			}
		}
		else
		{
			// The target is not yet reached, so the reward is previewed with its count but the
			// button stays grey and disabled.
			BtnGetReward.enabled = false;
			ImgReward.sprite = SpriteContainer.GetSprite(REWARDICON[iCurrentLevel]);
				if(iCurrentLevel == 0)
				{
					rewardview = Singleton<twIAPManager>.Instance.GetIAPItemInfo(ConstPurcahsUnit_Pack.PackTag.DIAMOND_MEDIUM_REWARD_PACK.ToString());
					txtRewardCount.text = rewardview.rewardvalue.ToString();
				}	
				else if(iCurrentLevel == 1)
				{
					rewardview = Singleton<twIAPManager>.Instance.GetIAPItemInfo(ConstPurcahsUnit_Pack.PackTag.DAMOND_BIG_REWARD_PACK.ToString());
					txtRewardCount.text = rewardview.rewardvalue.ToString();
				}	
				else if(iCurrentLevel == 2)
				{
					rewardview = Singleton<twIAPManager>.Instance.GetIAPItemInfo(ConstPurcahsUnit_Pack.PackTag.DIAMOND_HUGE_REWARD_PACK.ToString());
					txtRewardCount.text = rewardview.rewardvalue.ToString();
				}
			BtnGetReward.image.sprite = SpriteContainer.GetSprite(BTNGRAYICON);
		}
	}
}

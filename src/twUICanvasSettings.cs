/*
 * Runs a drop-down settings panel with sound, music, About and close buttons, plus a leaderboard
 * button. OnInitComplete binds the buttons, caches the two toggle icons and makes
 * CommandIntCallBack the int callback. Each call to that callback refreshes the icons and then
 * opens or closes the panel. The settingsDown flag, shared with CloseSettings, decides which.
 * Update closes the panel on a release outside myTransform, and the sound and music handlers flip
 * SoundManager flags and store them in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;



public class twUICanvasSettings : twUICanvasBase
{
	/// <summary>
	/// HideSettingsIfClickedOutside tests clicks against this rect, and nothing in this class
	/// assigns it, so it has to be set on the component.
	/// </summary>
	public RectTransform myTransform;
	
	private Image SoundImage;
	private Image MusicImage;
	private Button btnSound;
	private Button btnMusic;
	private Button btnAbout;
	private Button btnClose;

	private Button btnLeaderboard_IOS;

	/// <summary>
	/// True from the moment CommandIntCallBack opens the panel until CloseSettings runs, so it
	/// decides whether the next callback opens or closes.
	/// </summary>
	private bool settingsDown;



	protected override void OnInitComplete ()
	{
		base.OnInitComplete ();
		InitButtonClick ("btnSound", ref btnSound, this.OnChangeSoundClick);
		InitButtonClick ("btnMusic", ref btnMusic, this.OnChangeMusicClick);
		InitButtonClick ("btnAbout", ref btnAbout, this.OnAboutClick);
		InitButtonClick ("btnClose", ref btnClose, this.OnCloseClick);
		InitButtonClick ("btnLeaderboard_IOS", ref btnLeaderboard_IOS, this.OnGameSenterClick);

		if(_gVariable.PLATFORM_TYPE == 1)
		{
			btnLeaderboard_IOS.gameObject.SetActive(true);
		}else{
			btnLeaderboard_IOS.gameObject.SetActive(false);
		}

		// These lookups depend on btnSound and btnMusic having been filled by the InitButtonClick
		// calls above, so they must stay after them.
		SoundImage = btnSound.GetComponent<Image>();
		MusicImage = btnMusic.GetComponent<Image>();

		OnCommonIntCallBack= CommandIntCallBack;
	}

	private void OnGameSenterClick(GameObject go)
	{
	}

	void ShowButton()
	{
		btnAbout.gameObject.SetActive (true);
		if(_gVariable.PLATFORM_TYPE == 1)
		{
			btnLeaderboard_IOS.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The in-game layout hides the leaderboard button whatever PLATFORM_TYPE is; ShowButton brings
	/// it back only when PLATFORM_TYPE is 1.
	/// </summary>
	void HindeButton()
	{
		btnAbout.gameObject.SetActive (false);
		btnLeaderboard_IOS.gameObject.SetActive(false);
	}


	/// <summary>
	/// Ignores key and param. The icons are reset from SoundManager first, so they match any change
	/// made outside this panel before it animates.
	/// </summary>
	void CommandIntCallBack(string key,int param)
	{
		if (SoundManager.GetSoundManager ().SoundOn)
		{
					SoundImage.sprite = SpriteContainer.GetSprite ("UI_Parameters_SoundON");
		}else
		{
					SoundImage.sprite = SpriteContainer.GetSprite ("UI_Parameters_SoundOFF");
		}

		if (SoundManager.GetSoundManager().MusicOn)
		{
					MusicImage.sprite = SpriteContainer.GetSprite ("UI_Parameters_MusicON");
		}else
		{
					MusicImage.sprite = SpriteContainer.GetSprite ("UI_Parameters_MusicOFF");
		}


		// The object is activated before the Animator parameter is set, so the opening animation
		// has an active object to play on.
		gameObject.SetActive(true);

		if (!settingsDown)
		{
			// In game the panel hangs from the top-right corner at (-250, 800) with height 450 and
			// no About or leaderboard button. Otherwise it hangs from the top-left at (250, 800)
			// with height 520, and those buttons are shown.
			if (twGameManager.GetGameManager().IsInGame)
			{
				this.GetComponent<RectTransform> ().anchorMin = new Vector2 (1, 1);
				this.GetComponent<RectTransform> ().anchorMax = new Vector2 (1, 1);
				if( _gVariable.PLATFORM_TYPE == 1)
				{
						this.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-250, 800);
				}else{
					this.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-250, 800);
				}
				HindeButton();
				this.GetComponent<RectTransform> ().sizeDelta = new Vector2 (this.GetComponent<RectTransform> ().sizeDelta.x, 450);
			}else
			{
				this.GetComponent<RectTransform>().anchorMin = new Vector2(0,1);
				this.GetComponent<RectTransform>().anchorMax = new Vector2(0,1);
				if(_gVariable.PLATFORM_TYPE == 1)
				{
					this.GetComponent<RectTransform>().anchoredPosition = new Vector2 (250, 800);
				}
				else{
					this.GetComponent<RectTransform>().anchoredPosition = new Vector2 (250, 800);
				}
				ShowButton();
				this.GetComponent<RectTransform>().sizeDelta = new Vector2 (this.GetComponent<RectTransform>().sizeDelta.x, 520);
			}
			SoundManager.GetSoundManager().PlayMenuSettingsDown();
			GetComponent<Animator>().SetBool("OpenSettings",true);
			settingsDown=true;
		}
		else
		{
			CloseSettings();
		}
	}



	private void OnCloseClick(GameObject go)
	{
		CloseSettings ();
		SoundManager.GetSoundManager().PlayClics();
	}


	/// <summary>
	/// The panel closes before the About tip opens. Both branches show the same game info text
	/// through ShowTips; only a build whose bundle identifier equals the listed one gets an extra
	/// disclaimer paragraph.
	/// </summary>
	private void OnAboutClick(GameObject go)
	{
		CloseSettings ();
		string bundleId = Application.bundleIdentifier;
		if (bundleId == "com.example.rtbk.egame") {
			Singleton<twUIManager>.Instance.ShowTips (null, true, "关 于",
			                                       "游戏名称：成王之路\n" + "游戏类型：跑酷\n" + "开发商：Demo Games\n" +"代理商：示例互动科技集团\n" +"客服电话：4000000000 \n" + "客服 QQ：10000000 \n" + "客服邮箱：service@mail.example\n" + "版本：1.2.2\n" + "免责说明：本游戏的版权归示例互动科技集团所有，游戏中的文字、图片等内容均为游戏版权所有者的个人态度或立场，中国电信对此不承担任何法律责任。",
			                                       false, string.Empty, true, "确定", null, TextAnchor.MiddleLeft);
		} else {
			Singleton<twUIManager>.Instance.ShowTips (null, true, "关 于",
			                                       "游戏名称：成王之路\n" + "游戏类型：跑酷\n" + "开发商：Demo Games\n" +"代理商：示例互动科技集团\n" +"客服电话：4000000000 \n" + "客服 QQ：10000000 \n" + "客服邮箱：service@mail.example\n" + "版本：1.2.2",
			                                       false, string.Empty, true, "确定", null, TextAnchor.MiddleLeft);
		}
		SoundManager.GetSoundManager().PlayClics();
	}
	


	

	

	/// <summary>
	/// This is the shared close path for the toggle callback, the close and About buttons and the
	/// outside-click check. Resetting settingsDown lets the next callback open the panel again.
	/// </summary>
	private void CloseSettings()
	{
		SoundManager.GetSoundManager().PlayMenuSettingsUp();
		GetComponent<Animator>().SetBool("OpenSettings",false);
		settingsDown=false;
	}

	/// <summary>
	/// The click sound is requested before the flag flips. The new state then picks the icon, is
	/// saved as 1 or 0 under "IsSoundOn", and the game stats are saved.
	/// </summary>
	private void OnChangeSoundClick(GameObject go)
	{
		SoundManager.GetSoundManager().PlayClics();
		SoundManager.GetSoundManager().SoundOn = !SoundManager.GetSoundManager().SoundOn;	
		
		if (SoundManager.GetSoundManager().SoundOn)
		{
			SoundImage.sprite = SpriteContainer.GetSprite ("UI_Parameters_SoundON");
		}else
		{
			SoundImage.sprite = SpriteContainer.GetSprite ("UI_Parameters_SoundOFF");
		}
		PlayerPrefs.SetInt("IsSoundOn",SoundManager.GetSoundManager().SoundOn? 1:0);
		twGameManager.GetGameManager().GameStats.SaveGameStat();
		
	}
	
	private void OnChangeMusicClick(GameObject go)
	{
		SoundManager.GetSoundManager().PlayClics();
		SoundManager.GetSoundManager().MusicOn = !SoundManager.GetSoundManager().MusicOn;	
		
		if (!SoundManager.GetSoundManager().MusicOn)
		{
			SoundManager.GetSoundManager().StopMusic();
			MusicImage.sprite = SpriteContainer.GetSprite ("UI_Parameters_MusicOFF");
		}else
		{
			// When music is switched back on while the game status is Paused, in-game music
			// resumes; in any other status menu music starts.
			if (twGameManager.GetGameManager().CurrentGameStatus== twGameManager.GameStatus.Paused)
			{
				SoundManager.GetSoundManager().PlayInGameMusic();
			}else
			{
				SoundManager.GetSoundManager().PlayMenuMusic();
			}
			
			MusicImage.sprite = SpriteContainer.GetSprite ("UI_Parameters_MusicON");
		}
		PlayerPrefs.SetInt("IsMusicOn",SoundManager.GetSoundManager().MusicOn? 1:0);
		twGameManager.GetGameManager().GameStats.SaveGameStat();
		
	}

	public override void FadeOutComplete ()
	{
		base.FadeOutComplete ();
	}
	
	void Update()
	{
		HideSettingsIfClickedOutside();
	}
	
	/// <summary>
	/// Acts only on a left-button release while layer 0 of the Animator is in the
	/// "MainMenu_ParametersPanel_Down" state, so releases during the open or close animation are
	/// ignored. A release inside myTransform, as seen through the UI camera, leaves the panel open;
	/// a release anywhere else closes it.
	/// </summary>
	void HideSettingsIfClickedOutside()
	{
		if (Input.GetMouseButtonUp(0))
		{
			if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("MainMenu_ParametersPanel_Down"))
			{
				if (!RectTransformUtility.RectangleContainsScreenPoint(myTransform,Input.mousePosition,Singleton<twUIManager>.Instance.UICamera))
				{				
					CloseSettings();
				}	
			}			
		}
	}

}

/*
 * Plays the game's music and sounds. The clips are set on the object from the outside and any of
 * them may be missing: a missing clip plays nothing. Sounds play only while SoundOn, music only
 * while MusicOn; both switches are read from PlayerPrefs (IsSoundOn, IsMusicOn, 1 by default), which
 * the settings canvas writes. The music source keeps one loop (menu music, or the in-game music of
 * the current jauge level); the sounds play once on the sound source, except the ones whose volume
 * follows the enemies (alterning, helix, pausing) and the death and rebirth sounds, which have their
 * own sources so they can be stopped or faded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake; GetSoundManager returns null until then.
	/// </summary>
	static SoundManager selfHook = null;
	public static SoundManager GetSoundManager()
	{
		return selfHook;
	}

	[Header("Music")]
	public AudioClip MenuMusic;
	[Tooltip("In-game music of each jauge level, from level 0")]
	public AudioClip[] InGameMusics = new AudioClip[0];
	[Tooltip("Music volume while the game is paused or the hero is dead")]
	public float PausedMusicVolume = 0.3f;

	[Header("Menus")]
	public AudioClip ClicsSound;
	public AudioClip MenuTransitionSound;
	public AudioClip MenuSettingsDownSound;
	public AudioClip MenuSettingsUpSound;
	public AudioClip NotEnoughMoneySound;
	public AudioClip HighScoreSound;
	public AudioClip PreviousScoreBeatenSound;
	public AudioClip BuyRoleSound;
	public AudioClip KeyFullSound;
	public AudioClip ScarfPutOnSound;
	public AudioClip ScarfBoughtSound;
	public AudioClip StartGameSound;
	public AudioClip TaskCompleteSound;
	public AudioClip UpgradeSuccessSound;

	[Header("Collectibles")]
	[Tooltip("COIN1, COIN2 and COIN3 in this order")]
	public AudioClip[] CoinPickedSounds = new AudioClip[3];
	public AudioClip DiamondPickedSound;
	public AudioClip DistanceSound;
	public AudioClip Distance500Sound;
	public AudioClip JaugeSound;
	public AudioClip JaugeResetSound;

	[Header("Shop and items")]
	public AudioClip LevelGateSound;
	public AudioClip ShopEnterSound;
	public AudioClip BuyingSound;
	public AudioClip BonusHeartSound;
	public AudioClip BonusHeartContainerSound;
	public AudioClip MagnetSound;
	public AudioClip ShieldSound;
	public AudioClip ShieldBreakSound;
	public AudioClip InvincibilityOnSound;
	public AudioClip InvincibilityOffSound;
	public AudioClip GodMidasTransformSound;
	public AudioClip BowShotSound;
	public AudioClip BowHitEnnemySound;
	public AudioClip GunfireSound;
	public AudioClip DartsSound;
	public AudioClip BouncingBallSound;

	[Header("Level")]
	public AudioClip SlashSound;
	[Tooltip("Slash that hits an enemy")]
	public AudioClip SlashEnnemySound;
	public AudioClip EnnemyDeathSound;
	public AudioClip EnnemyDigInSound;
	public AudioClip EnnemyDigOutSound;
	public AudioClip DashingDetectSound;
	public AudioClip AlterningSound;
	public AudioClip HelixLoopSound;
	public float HelixMinPitch = 0.9f;
	public float HelixMaxPitch = 1.1f;
	public AudioClip ChestHitSound;
	public AudioClip WeakChestHitSound;
	public AudioClip GrassNoiseSound;
	public AudioClip LeafNoiseSound;

	[Header("Hero")]
	public AudioClip HeroHitSound;
	public AudioClip PlayerDeathSound;
	[Tooltip("Loop while the death circle is shown")]
	public AudioClip DeathCircleSound;
	public float DeathCircleFadeTime = 1f;
	public AudioClip TombSpawnSound;
	public AudioClip RebirthLoopSound;
	public float RebirthFadeTime = 0.5f;
	public AudioClip RebirthEndSound;

	[Tooltip("Sounds played by name (playSoundWithID), found by their clip name")]
	public List<AudioClip> IdSounds = new List<AudioClip>();

	[HideInInspector]
	public AudioSource MusicSource;
	AudioSource soundSource;
	AudioSource alterningSource;
	AudioSource helixSource;
	AudioSource pausingSource;
	AudioSource deathSource;
	AudioSource deathCircleSource;
	AudioSource rebirthSource;

	bool soundOn = true;
	bool inGameMusic;
	int musicLevel;
	bool paused;
	Coroutine musicFade;
	Coroutine deathCircleFade;
	Coroutine rebirthFade;

	public bool SoundOn
	{
		get { return soundOn; }
		set
		{
			soundOn = value;
			// Sounds already playing on their own sources are silenced or heard again.
			soundSource.mute = !value;
			alterningSource.mute = !value;
			helixSource.mute = !value;
			pausingSource.mute = !value;
			deathSource.mute = !value;
			deathCircleSource.mute = !value;
			rebirthSource.mute = !value;
		}
	}

	/// <summary>
	/// Switching the music off does not stop it: the settings canvas calls StopMusic, and the
	/// Play*Music methods play only while it is on.
	/// </summary>
	public bool MusicOn { get; set; } = true;

	float MusicVolume
	{
		get { return paused ? PausedMusicVolume : 1f; }
	}

	void Awake()
	{
		if (selfHook == null)
		{
			selfHook = this;
			if (transform.parent == null)
			{
				DontDestroyOnLoad(gameObject);
			}
		}
		else
		{
			Destroy(this);
			return;
		}

		MusicSource = gameObject.AddComponent<AudioSource>();
		MusicSource.loop = true;
		soundSource = gameObject.AddComponent<AudioSource>();
		alterningSource = gameObject.AddComponent<AudioSource>();
		helixSource = gameObject.AddComponent<AudioSource>();
		pausingSource = gameObject.AddComponent<AudioSource>();
		deathSource = gameObject.AddComponent<AudioSource>();
		deathCircleSource = gameObject.AddComponent<AudioSource>();
		deathCircleSource.loop = true;
		rebirthSource = gameObject.AddComponent<AudioSource>();
		rebirthSource.loop = true;

		InitsoundManager();
	}

	/// <summary>
	/// Reads the saved switches (on when never saved) and stops the music if it is off.
	/// </summary>
	public void InitsoundManager()
	{
		SoundOn = PlayerPrefs.GetInt("IsSoundOn", 1) == 1;
		MusicOn = PlayerPrefs.GetInt("IsMusicOn", 1) == 1;
		if (!MusicOn)
		{
			StopMusic();
		}
	}

	void PlaySound(AudioClip clip)
	{
		PlaySound(soundSource, clip);
	}

	void PlaySound(AudioSource source, AudioClip clip)
	{
		if (soundOn && clip != null)
		{
			source.PlayOneShot(clip);
		}
	}

	// Plays the clip from its start on the source, as its only clip.
	void PlayOn(AudioSource source, AudioClip clip)
	{
		if (soundOn && clip != null)
		{
			source.clip = clip;
			source.volume = 1f;
			source.Play();
		}
	}

	#region Music

	public void PlayMenuMusic()
	{
		inGameMusic = false;
		PlayMusic(MenuMusic);
	}

	public void PlayInGameMusic()
	{
		inGameMusic = true;
		PlayMusic(InGameMusics.Length > 0 ? InGameMusics[Mathf.Min(musicLevel, InGameMusics.Length - 1)] : null);
	}

	/// <summary>
	/// The in-game music follows the jauge level; if it is playing, it changes at once.
	/// </summary>
	public void ChooseNextMusicLevel(int level)
	{
		musicLevel = Mathf.Max(level, 0);
		if (inGameMusic)
		{
			PlayInGameMusic();
		}
	}

	// A clip already playing goes on where it is.
	void PlayMusic(AudioClip clip)
	{
		if (!MusicOn || clip == null)
		{
			return;
		}
		StopFade(ref musicFade);
		MusicSource.volume = MusicVolume;
		if (MusicSource.clip != clip || !MusicSource.isPlaying)
		{
			MusicSource.clip = clip;
			MusicSource.Play();
		}
	}

	public void StopMusic()
	{
		StopFade(ref musicFade);
		MusicSource.Stop();
	}

	public void FadeInMusic(float duration)
	{
		StopFade(ref musicFade);
		musicFade = StartCoroutine(FadeRoutine(MusicSource, 0f, MusicVolume, duration, false));
	}

	public void FadeOutMusic(float duration)
	{
		StopFade(ref musicFade);
		musicFade = StartCoroutine(FadeRoutine(MusicSource, MusicSource.volume, 0f, duration, false));
	}

	/// <summary>
	/// Lowers the music while the game is paused or the hero is dead.
	/// </summary>
	public void TransitionPause()
	{
		paused = true;
		StopFade(ref musicFade);
		MusicSource.volume = MusicVolume;
	}

	public void TransitionNormal()
	{
		paused = false;
		StopFade(ref musicFade);
		MusicSource.volume = MusicVolume;
	}

	// Moves the source's volume from one value to another over the duration, then stops the source
	// if asked.
	IEnumerator FadeRoutine(AudioSource source, float from, float to, float duration, bool stopAtEnd)
	{
		float time = 0f;
		source.volume = from;
		while (time < duration)
		{
			yield return null;
			time += Time.deltaTime;
			source.volume = Mathf.Lerp(from, to, time / duration);
		}
		source.volume = to;
		if (stopAtEnd)
		{
			source.Stop();
		}
	}

	#endregion

	#region Menus

	public void PlayClics() { PlaySound(ClicsSound); }
	public void PlayMenuTransition() { PlaySound(MenuTransitionSound); }
	public void PlayMenuSettingsDown() { PlaySound(MenuSettingsDownSound); }
	public void PlayMenuSettingsUp() { PlaySound(MenuSettingsUpSound); }
	public void PlayNotEnoughMoney() { PlaySound(NotEnoughMoneySound); }
	public void PlayHighScore() { PlaySound(HighScoreSound); }
	public void PlayPreviousScoreBeaten() { PlaySound(PreviousScoreBeatenSound); }
	public void BdPlayBuyRole() { PlaySound(BuyRoleSound); }
	public void BdPlayKeyFull() { PlaySound(KeyFullSound); }
	public void BdPlayStartGame() { PlaySound(StartGameSound); }
	public void BdPlayTaskComplete() { PlaySound(TaskCompleteSound); }
	public void BdPlayUpgradeSuccess() { PlaySound(UpgradeSuccessSound); }

	public void BdPlayScarfState(twScarfState state)
	{
		if (state == twScarfState.Puton)
		{
			PlaySound(ScarfPutOnSound);
		}
		else if (state == twScarfState.BuySuccessful)
		{
			PlaySound(ScarfBoughtSound);
		}
	}

	/// <summary>
	/// Plays the IdSounds clip named soundID.
	/// </summary>
	public void playSoundWithID(string soundID)
	{
		PlaySound(IdSounds.Find(clip => clip != null && clip.name == soundID));
	}

	#endregion

	#region Collectibles

	public void PlayCoinPicked()
	{
		PlayCoinPicked(Coin.CoinType.COIN1);
	}

	/// <summary>
	/// COIN2 and COIN3 have their own clips; any other type plays the COIN1 clip.
	/// </summary>
	public void PlayCoinPicked(Coin.CoinType type)
	{
		int index = type == Coin.CoinType.COIN3 ? 2 : (type == Coin.CoinType.COIN2 ? 1 : 0);
		PlaySound(index < CoinPickedSounds.Length ? CoinPickedSounds[index] : null);
	}

	public void PlayDiamondPicked() { PlaySound(DiamondPickedSound); }
	public void PlayDistance() { PlaySound(DistanceSound); }
	public void PlayDistance500() { PlaySound(Distance500Sound); }
	public void PlayJauge() { PlaySound(JaugeSound); }
	public void PlayJaugeReset() { PlaySound(JaugeResetSound); }

	#endregion

	#region Shop and items

	public void PlayLevelGate() { PlaySound(LevelGateSound); }
	public void PlayShopEnter() { PlaySound(ShopEnterSound); }
	public void PlayBuying() { PlaySound(BuyingSound); }
	public void PlayBonusHeart() { PlaySound(BonusHeartSound); }
	public void PlayBonusHeartContainer() { PlaySound(BonusHeartContainerSound); }
	public void PlayMagnet() { PlaySound(MagnetSound); }
	public void PlayShield() { PlaySound(ShieldSound); }
	public void PlayShieldBreak() { PlaySound(ShieldBreakSound); }
	public void PlayInvincibilityOn() { PlaySound(InvincibilityOnSound); }
	public void PlayInvincibilityOff() { PlaySound(InvincibilityOffSound); }
	public void PlayGodMidasTransform() { PlaySound(GodMidasTransformSound); }
	public void PlayBowShot() { PlaySound(BowShotSound); }
	public void PlayBowHitEnnemy() { PlaySound(BowHitEnnemySound); }
	public void PlayGunfire() { PlaySound(GunfireSound); }
	public void PlayDarts() { PlaySound(DartsSound); }
	public void PlayBouncingBall() { PlaySound(BouncingBallSound); }

	#endregion

	#region Level

	/// <summary>
	/// A slash on an enemy (onEnnemy) has its own clip; a slash on anything else plays SlashSound.
	/// </summary>
	public void PlaySlash(bool onEnnemy = false)
	{
		PlaySound(onEnnemy ? SlashEnnemySound : SlashSound);
	}

	public void PlayEnnemyDeath() { PlaySound(EnnemyDeathSound); }
	public void PlayDashingDetect() { PlaySound(DashingDetectSound); }
	public void PlayChestHit() { PlaySound(ChestHitSound); }
	public void PlayWeakChestHit() { PlaySound(WeakChestHitSound); }
	public void PlayGrassNoise() { PlaySound(GrassNoiseSound); }
	public void PlayLeafNoise() { PlaySound(LeafNoiseSound); }

	// The pausing enemies dig on their own source, whose volume PausingSoundManager sets from
	// their distance to the camera.
	public void PlayEnnemyDigIn() { PlaySound(pausingSource, EnnemyDigInSound); }
	public void PlayEnnemyDigOut() { PlaySound(pausingSource, EnnemyDigOutSound); }

	public void SetPausingSourceVolume(float volume)
	{
		pausingSource.volume = volume;
	}

	// AlterningSoundManager and HelixSoundManager play their sound again whenever it has ended
	// while an enemy is near, and set its volume from the distance.
	public void PlayAlterning() { PlayOn(alterningSource, AlterningSound); }

	public bool isAlterningLoopPlaying()
	{
		return alterningSource.isPlaying;
	}

	public void SetAlterningSourceVolume(float volume)
	{
		alterningSource.volume = volume;
	}

	public void PlayHelixLoop() { PlayOn(helixSource, HelixLoopSound); }

	public bool isHelixLoopPlaying()
	{
		return helixSource.isPlaying;
	}

	/// <summary>
	/// Each helix sound gets a pitch drawn between HelixMinPitch and HelixMaxPitch.
	/// </summary>
	public void UpdateHelixPitch()
	{
		helixSource.pitch = Random.Range(HelixMinPitch, HelixMaxPitch);
	}

	public void SetHelixSourceVolume(float volume)
	{
		helixSource.volume = volume;
	}

	#endregion

	#region Hero

	public void PlayHeroHit() { PlaySound(HeroHitSound); }
	public void PlayTombSpawn() { PlaySound(TombSpawnSound); }

	/// <summary>
	/// The death sound, and the death circle's loop that lasts until the tombstone or the rebirth.
	/// </summary>
	public void PlayPlayerDeath()
	{
		PlayOn(deathSource, PlayerDeathSound);
		StopFade(ref deathCircleFade);
		PlayOn(deathCircleSource, DeathCircleSound);
	}

	public void StopPlayerDeath()
	{
		deathSource.Stop();
	}

	public void FadeOutDeathCircle()
	{
		StopFade(ref deathCircleFade);
		deathCircleFade = StartCoroutine(FadeRoutine(deathCircleSource, deathCircleSource.volume, 0f, DeathCircleFadeTime, true));
	}

	/// <summary>
	/// The death circle's loop fades out while the rebirth loop fades in.
	/// </summary>
	public void FadeInRebirth()
	{
		FadeOutDeathCircle();
		StopFade(ref rebirthFade);
		rebirthFade = StartCoroutine(FadeRoutine(rebirthSource, 0f, 1f, RebirthFadeTime, false));
	}

	public void PlayRebirthLoop()
	{
		if (soundOn && RebirthLoopSound != null)
		{
			rebirthSource.clip = RebirthLoopSound;
			rebirthSource.Play();
		}
	}

	public void PlayRebirthEnd()
	{
		StopFade(ref rebirthFade);
		rebirthSource.Stop();
		PlaySound(RebirthEndSound);
	}

	void StopFade(ref Coroutine fade)
	{
		if (fade != null)
		{
			StopCoroutine(fade);
			fade = null;
		}
	}

	#endregion
}

/*
 * Keeps the hero's health, currency counters and status, and turns hits, death and revival into
 * timed visual and sound sequences. A hit goes through HeroHit into a coroutine that either uses
 * up a shield component or subtracts health, moving the status to Hurt or Dead. FixedUpdate
 * follows the game manager's status: it ends the Hurt window, runs the death countdown that leads
 * to finalDeath and the tombstone, and grows, shrinks or closes the death circle. Revival is split
 * in two: ReviveHero restores one heart and spawns the rebirth effect, and EndHeroRebirth sets the
 * flags that let FixedUpdate expand and remove the circle. The remaining methods attach and detach
 * power-up and tutorial objects, using the sword color and crown sprite cached in Start to restore
 * the avatar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;

using SmartLocalization;

public class Hero : MonoBehaviour {
  public enum HeroStatus {
    Ok,
    Hurt,
    Dead,
    DeadMenu,
    FinalDeath
  };

  /// <summary>
  /// The four currency counters are held in wrapper fields, and the public properties below only
  /// pass values through the wrapper's Value.
  /// </summary>
  private ObfuscatedInt coinCollected = new ObfuscatedInt();
  private ObfuscatedInt diamondCollected = new ObfuscatedInt();
  private ObfuscatedInt totalCoinCollected = new ObfuscatedInt();
  private ObfuscatedInt totalDiamondCollected = new ObfuscatedInt();
  public int CoinCollected {
    get { return coinCollected.Value; }
    set { coinCollected.Value = value; }
  }

  public int DiamondCollected {
    get { return diamondCollected.Value; }
    set { diamondCollected.Value = value; }
  }

  public int TotalCoinCollected {
    get { return totalCoinCollected.Value; }
    set { totalCoinCollected.Value = value; }
  }

  public int TotalDiamondCollected {
    get { return totalDiamondCollected.Value; }
    set { totalDiamondCollected.Value = value; }
  }

  public int MaxHp = 3;
  /// <summary>
  /// HeroHitRoutine lowers this without clamping, so a large hit takes it below zero. It is set
  /// back to MaxHp only in the tutorial branch, and to 1 on revive.
  /// </summary>
  [SerializeField]
  private int currentHp = 3;
  public int CurrentHp {
    get { return currentHp; }
    set { currentHp = value; }
  }

  /// <summary>
  /// FixedUpdate reads this status. Hurt and Ok let an existing death circle expand away. Dead runs
  /// the countdown, but only while the game status is EndScore. FinalDeath stops the countdown.
  /// </summary>
  public HeroStatus CurrentHeroStatus;

  /// <summary>
  /// Seconds of Hurt status after a hit; FixedUpdate compares the running timer on the next line
  /// against this value.
  /// </summary>
  public float HurtInvincibleTime = 1.0f;
  public float currentHurtInvicibletime = 0.0f;

  private twGameManager gameManager;

  private bool isInShop = false;
  public bool IsInShop {
    get { return isInShop; }
    set { isInShop = value; }
  }

  [Range(0.01f, 1f)]
  public float CircleDeathAnimationSpeed= 0.2f;
  /// <summary>
  /// Scale the death circle settles at during the countdown; an expanding circle is destroyed once
  /// it reaches one hundred times this value.
  /// </summary>
  public float CircleDeathShrinkedSize = 2.0f;
  private GameObject circleDeath = null;
  public GameObject CircleDeathPrefab;
  public GameObject CircleDeath {
    get { return circleDeath; }
    set { circleDeath = value; }
  }

  [SerializeField]
  private Pattern currentPattern = null;
  public Pattern CurrentPattern {
    get { return currentPattern; }
    set { currentPattern = value; }
  }

  public List<Items> Inventory = new List<Items> ();

  /// <summary>
  /// Seconds elapsed in the death countdown. FixedUpdate, finalDeath, ShortcutDeathTimer and
  /// ReduceDeathTimer move it forward, and ReviveHero sets it back to zero.
  /// </summary>
  private float currentTimerDeath = 0f;
  /// <summary>
  /// Every assignment in this class sets it to false.
  /// </summary>
  public bool dontTimeout = false;

  [Header("Feedback Target")]
  public GameObject AvatarSword;
  public GameObject AvatarLeftHand;
  public GameObject AvatarCrown;
  private Color baseWoodenSwordColor;
  private Sprite baseCrownSprite;

  [Header("Feedback prefabs")]
  public GameObject InvincibilityBubblePrefab;
  private GameObject currentInvincibilityBubble;

  public GameObject GoldenSwordPrefab;
  private GameObject currentGoldenSword;

  public GameObject InsaneSwordPrefab;
  private GameObject currentInsaneSword;

  public GameObject GodMidasWandPrefab;
  private GameObject currentGodMidasWand;

  public Sprite GodMidasCrown;
  public Vector3 ScaleGodMidasCrown = Vector3.one;
  public Vector3 OffsetGodMidasCrown;

  public Material BaseCape;
  public Material InsaneCape;

  public GameObject TombStonePrefab;
  public GameObject BrokenHeartPrefab;
  public float TimerDeath = 5f;

  public GameObject circleClick;

  public GameObject handClick;
  private GameObject mainMagic;
  public GameObject HandClickCanvasPrefab;
  private GameObject mainMagicCanvas;

  public GameObject HeroRebirthPrefab;
  private GameObject heroRebirth;

  // Use this for initialization
  void Start () {
    // FixedUpdate null-checks this cached manager reference, so none of its per-step logic runs
    // before Start.
    gameManager = twGameManager.GetGameManager ();

    // The base sword color and crown sprite are cached once so the sword and crown removals can
    // put the avatar back as it was.
    baseWoodenSwordColor = AvatarSword.GetComponent<SpriteRenderer> ().color;

    baseCrownSprite = AvatarCrown.GetComponent<SpriteRenderer> ().sprite;

    // Both death flags are cleared so the avatar starts in its live animation.
    GetComponent<twFingerDrag> ().GraphicalPosition.GetComponentInChildren<Animator>().SetBool("dead", false);
    GetComponent<twFingerDrag> ().GraphicalPosition.GetComponentInChildren<Animator>().SetBool("finalDeath", false);

    dontTimeout = false;
  }

  /// <summary>
  /// Only EndHeroRebirth sets deathCircleExpanding to true, and while it is true the countdown
  /// shrink is held off. deathCircleClosing makes FixedUpdate collapse the circle onto the hero
  /// once the status is neither Ok nor Hurt.
  /// </summary>
  bool deathCircleExpanding = false;
  bool deathCircleClosing = false;

  /// <summary>
  /// Combines Hurt status, the cheat window's Invincible flag and an Invincibility component into
  /// one vulnerability test.
  /// </summary>
  bool isVulnerable () {
    return CurrentHeroStatus != HeroStatus.Hurt && !(UICheatWindow.GetUICheatWindow().Invincible) && !GetComponent<Invincibility>();
  }

  public void HeroHit (int dmg) {

    // Only an Invincibility component blocks the hit at this point; Hurt status and the cheat
    // window are not checked on this path.
    if (!GetComponent<Invincibility>()) {
      StartCoroutine(HeroHitRoutine(dmg));
    }
  }

  bool isTakingHit = false;

  /// <summary>
  /// Spreads one hit over several frames, with yields between the sound, camera shake, damage and
  /// HUD steps. While isTakingHit is set, any further hit is dropped entirely.
  /// </summary>
  public IEnumerator HeroHitRoutine (int dmg)
  {
    if (!isTakingHit) {
      isTakingHit = true;

      SoundManager.GetSoundManager().PlayHeroHit();
      yield return null;

      if (Camera.main.gameObject.GetComponent<Animator>() != null) {
        Camera.main.gameObject.GetComponent<Animator> ().Play ("CameraShake");
      }
      yield return null;

      // A shield absorbs the whole hit whatever dmg is. If a ShieldExplosion is present it is the
      // one triggered and removed, otherwise the plain ShieldHeart is, and either way the hero
      // still enters Hurt.
      if (GetComponent<ShieldHeart>() != null) {
        ShieldHeart sh = GetComponent<ShieldHeart>();

        if (GetComponent<ShieldExplosion>() != null) {
          sh = GetComponent<ShieldExplosion>();
          GetComponent<ShieldExplosion> ().TriggerExplosion ();
        }

        Inventory.Remove(sh);
        Destroy (sh);

        SoundManager.GetSoundManager().PlayShieldBreak();

        CurrentHeroStatus = HeroStatus.Hurt;
        currentHurtInvicibletime = 0f;

        GetComponent<twFingerDrag> ().GraphicalPosition.GetComponentInChildren<Animator>().SetBool("hurt", true);

      }else{
        currentHp -= dmg;
        if (currentHp <= 0) {

          // Outside the tutorial the manager is told first, then the status becomes Dead.
          // FixedUpdate needs Dead together with the EndScore game status to run the countdown.
          if(!gameManager.isTutoPlaying){
            twGameManager.GetGameManager().Death ();
            CurrentHeroStatus = HeroStatus.Dead;
            yield return null;

            SoundManager.GetSoundManager().PlayPlayerDeath();
            CreateDeathCircle ();
            yield return null;

            GetComponent<twFingerDrag> ().GraphicalPosition.GetComponentInChildren<Animator>().SetBool("dead", true);

          }else{

            // In the tutorial a lethal hit refills health and the heart display instead of killing
            // the hero.
            currentHp = MaxHp;
            UIManager.GetUIManager ().ResetHearts ();
          }

        } else {
          CurrentHeroStatus = HeroStatus.Hurt;
          currentHurtInvicibletime = 0f;

          yield return null;

          // The HUD gets one lost-heart callback per point of damage, so a hit of 2 removes two
          // hearts.
          for (int i = 0; i < dmg; i++) {
            Singleton<twUIManager>.Instance.InGameHudCallBack.Invoke (twUICanvasInGameHud.CallBackTag.HeroLooseHeart, "true");
          }

          yield return null;

          GetComponent<twFingerDrag> ().GraphicalPosition.GetComponentInChildren<Animator>().SetBool("hurt", true);
        }
      }
      // The speed decrease and the Jauge reset follow every hit that gets past the isTakingHit
      // guard, including shield hits and lethal ones.
      twGameManager.GetGameManager().DecreaseSpeedTmp();

      yield return null;
      gameManager.Jauge.Reset ();

      isTakingHit = false;
    }
  }

  /// <summary>
  /// Replaces any previous circle with a new one at scale 5. It is placed on the hero but parented
  /// to the hero's parent with its world position kept, so it does not follow the hero.
  /// </summary>
  public void CreateDeathCircle () {
    if (circleDeath != null) {
      Destroy (circleDeath);
      circleDeath = null;
    }
    deathCircleExpanding = false;

    GameObject go = Instantiate (CircleDeathPrefab);
    go.transform.localScale = new Vector3(5f, 5f, 1f);
    go.transform.position = this.transform.position;
    go.transform.SetParent (this.transform.parent, true);
    circleDeath = go;

    // The scarf is pushed behind other Avatar-layer sprites while the circle is shown;
    // EndHeroRebirth sets its order back to 15.
    GetComponent<twFingerDrag> ().ScarfRenderer.sortingLayerName = "Avatar";
    GetComponent<twFingerDrag> ().ScarfRenderer.sortingOrder = -1;

    // In the tutorial the circle goes straight to FixedUpdate's closing animation.
    if(gameManager.isTutoPlaying){
      deathCircleClosing = true;
    }
  }

  /// <summary>
  /// Same as CreateDeathCircle, but it starts at scale 2.5 and never sets the closing flag.
  /// </summary>
  public void CreateDeathCircleInstant () {
    if (circleDeath != null) {
      Destroy (circleDeath);
      circleDeath = null;
    }

    deathCircleExpanding = false;

    if (circleDeath == null) {
      GameObject go = Instantiate (CircleDeathPrefab);
      go.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
      go.transform.position = this.transform.position;
      go.transform.SetParent (this.transform.parent, true);
      circleDeath = go;
    }

    GetComponent<twFingerDrag> ().ScarfRenderer.sortingLayerName = "Avatar";
    GetComponent<twFingerDrag> ().ScarfRenderer.sortingOrder = -1;
  }

  /// <summary>
  /// Parenting the tombstone to the scrolling level makes it scroll with the scenery rather than
  /// follow the hero.
  /// </summary>
  public void SpawnTombStone () {
    SoundManager.GetSoundManager().StopPlayerDeath();

    GameObject TombStone = Instantiate (TombStonePrefab);
    TombStone.transform.position = this.transform.position;
    TombStone.transform.SetParent (twGameManager.GetGameManager().ScrollingLevel.transform, true);

    GetComponent<twFingerDrag> ().GraphicalPosition.GetComponentInChildren<Animator>().SetBool("finalDeath", true);

    deathCircleClosing = true;

    SoundManager.GetSoundManager().PlayTombSpawn();

    SoundManager.GetSoundManager().FadeOutDeathCircle();

    // deathFadeOut and then goToScoreScreen clear dontTimeout 2.5 seconds after the tombstone
    // appears.
    Invoke ("deathFadeOut", 2f);
  }

  void deathFadeOut () {
    Invoke ("goToScoreScreen", 0.5f);
  }

  void goToScoreScreen () {
    dontTimeout = false;
  }

  /// <summary>
  /// Runs once per physics step. It branches first on the game manager's status, then on the hero's
  /// status and the two circle flags.
  /// </summary>
  public void FixedUpdate () {

    // While an ad plays, no timer advances and no circle moves.
    if (gameManager != null && gameManager.adPlaying) {
      Debug.Log ("Ad playing, the player can revive soon.");
      return;
    }

    // playing
    if (gameManager != null && gameManager.CurrentGameStatus == twGameManager.GameStatus.Playing) {

      destroyAllTips ();

      // This timer advances on every playing step, even in Ok status. A hit resets it to zero, so
      // the Hurt window is measured from the hit.
      currentHurtInvicibletime += Time.fixedDeltaTime;

      if (CurrentHeroStatus == HeroStatus.Hurt) {
        // With HurtInvincibleTime 1.0 and a 0.02 s physics step, Hurt clears about 50 steps after
        // the hit.
        if (currentHurtInvicibletime > HurtInvincibleTime) {
          currentHurtInvicibletime = 0f;

          CurrentHeroStatus = HeroStatus.Ok;

          GetComponent<twFingerDrag> ().GraphicalPosition.GetComponentInChildren<Animator>().SetBool("hurt", false);
        }
      }

      // EndScore
    }else if(gameManager != null && gameManager.CurrentGameStatus == twGameManager.GameStatus.EndScore) {

      // Cercle de la mort, mettre l'écran du score après mort complète
      if(CurrentHeroStatus == HeroStatus.Dead){
        // Skipped while a revived hero's circle is expanding.
        if(!deathCircleExpanding){

          currentTimerDeath += Time.fixedDeltaTime;

          // Anim T-shirt rouge cercle
          if (circleDeath != null) {
            if (circleDeath.transform.localScale.x > CircleDeathShrinkedSize) {

              // The circle lerps toward half a unit below the rest size and is then clamped, so it
              // arrives in a finite number of steps. For example, a start of 5, rest size 2 and
              // speed 0.2 give 5 + (1.5 - 5) * 0.2 = 4.3, then 3.74, until a value at or below 2
              // is clamped to 2.
              Vector3 sca = Vector3.Lerp (circleDeath.transform.localScale, new Vector3 (CircleDeathShrinkedSize - 0.5f, CircleDeathShrinkedSize - 0.5f, 1), CircleDeathAnimationSpeed);

              if (sca.x <= CircleDeathShrinkedSize) {
                sca = new Vector3 (CircleDeathShrinkedSize, CircleDeathShrinkedSize, 1);
              }
              circleDeath.transform.localScale = sca;
            }
          }

          // finalDeath changes the status to FinalDeath, so this branch calls it only once.
          if (currentTimerDeath >= TimerDeath) {
            finalDeath ();
          }

          int timerLeft = Mathf.CeilToInt (TimerDeath - currentTimerDeath);
          if (timerLeft < 0)
            timerLeft = 0;
        }
      }
    }

    // Anim T-shirt rouge cercle
    if (CurrentHeroStatus == Hero.HeroStatus.Hurt || CurrentHeroStatus == Hero.HeroStatus.Ok) {
      // While the hero is alive, a remaining circle grows by 5 plus the scrolling speed units per
      // second, up to one hundred times the rest size. If deathCircleExpanding is false when this
      // runs, the circle is destroyed on the same step.
      if (circleDeath != null) {

        // For example, a scrolling speed of 3 and a 0.02 s step grow the scale by 0.16 per step.
        Vector3 sca = Vector3.MoveTowards (circleDeath.transform.localScale, new Vector3 (CircleDeathShrinkedSize * 100, CircleDeathShrinkedSize * 100, 1), (5 + gameManager.ScrollingLevel.scrollingSpeed) * Time.fixedDeltaTime);
        if (sca.x >= CircleDeathShrinkedSize * 100) {
          sca = new Vector3 (CircleDeathShrinkedSize * 100, CircleDeathShrinkedSize * 100, 1);
          deathCircleExpanding = false;
        }

        circleDeath.transform.localScale = sca;
        if (!deathCircleExpanding) {
          Destroy (circleDeath);
          circleDeath = null;
        }
      }
    } else if (deathCircleClosing) {

      // Shrinks the circle toward 0.05 at 3 units per second while keeping it centered on the
      // hero, and snaps it to 0.05 once it is at or below 0.1.
      Vector3 sca = Vector3.MoveTowards (circleDeath.transform.localScale, new Vector3 (0.05f, 0.05f, 1), 3f * Time.fixedDeltaTime);
      if (sca.x <= 0.1f) {
        sca = new Vector3 (0.05f, 0.05f, 1);
        deathCircleClosing = false;
      }
      circleDeath.transform.localScale = sca;
      circleDeath.transform.position = this.transform.position;

      // Once closed, the circle is not destroyed: it is reset to scale one and moved 100 units
      // along x.
      if (!deathCircleClosing) {
        circleDeath.transform.localScale = Vector3.one;
        circleDeath.transform.position += new Vector3 (100, 0, 0);
      }
    }
  }

  /// <summary>
  /// currentTimerDeath is pinned to TimerDeath so the countdown reads as finished. Progression is
  /// saved before the tombstone sequence starts.
  /// </summary>
  public void finalDeath () {
    dontTimeout = false;
    currentTimerDeath = TimerDeath;
    CurrentHeroStatus = HeroStatus.FinalDeath;

    gameManager.SaveGameProgression ();
    SpawnTombStone ();
  }

  /// <summary>
  /// Unlike the call in ReviveHero, this one parents the hand hint to the hero so it moves with it.
  /// </summary>
  public void createTutorialTip () {
    SpawnMainMagic ();
    mainMagic.transform.SetParent(this.transform, true);
  }

  public void createTutorialTipPart2 () {
    Transform InstantiatedCirlceClick = this.transform.FindChild("animation_tuto1(Clone)");
    if (InstantiatedCirlceClick == null) {
      GameObject go = Instantiate (circleClick);
      go.transform.position = this.transform.position;
      go.transform.SetParent (this.transform, true);
    }
  }

  public void destroyAllTips () {
    // Instantiate appends "(Clone)" to an object's name, which is why this lookup uses that
    // suffix.
    Transform InstantiatedCirlceClick = this.transform.FindChild("animation_tuto1(Clone)");
    if (InstantiatedCirlceClick != null) {
      Destroy (InstantiatedCirlceClick.gameObject);
    }

    RemoveMainMagic ();
  }

  /// <summary>
  /// Brings a dead hero back with one heart, removes the current pattern and resets the countdown.
  /// The status stays as it was until EndHeroRebirth sets it to Hurt.
  /// </summary>
  public void ReviveHero () {
    SoundManager.GetSoundManager().StopPlayerDeath();

    UIManager.GetUIManager ().setInGameStatus ();

    if (currentPattern != null) {
      currentPattern.destroyThisPattern ();
    }

    currentTimerDeath = 0f;
    dontTimeout = false;

    CurrentHp = 1;

    SpawnHeroRebirth();
    SpawnMainMagic();

    UIManager.GetUIManager ().OpenInGame ();
  }

  /// <summary>
  /// Clears both death animator flags and attaches the rebirth effect to the avatar's graphical
  /// position so it follows the hero.
  /// </summary>
  public void SpawnHeroRebirth(){
    SoundManager.GetSoundManager().FadeInRebirth();
    SoundManager.GetSoundManager().PlayRebirthLoop();

    GetComponent<twFingerDrag> ().GraphicalPosition.GetComponentInChildren<Animator>().SetBool("finalDeath", false);
    GetComponent<twFingerDrag> ().GraphicalPosition.GetComponentInChildren<Animator>().SetBool("dead", false);

    dontTimeout = false;

    if (HeroRebirthPrefab != null) {
      GameObject go = Instantiate (HeroRebirthPrefab);
      go.transform.position = this.GetComponent<twFingerDrag> ().GraphicalPosition.transform.position;
      go.transform.SetParent (this.GetComponent<twFingerDrag> ().GraphicalPosition.transform);
      heroRebirth = go;
    }
  }

  public void EndHeroRebirth(){
    SoundManager.GetSoundManager().TransitionNormal();
    SoundManager.GetSoundManager().PlayRebirthEnd();

    // Setting deathCircleExpanding and Hurt together hands the circle to FixedUpdate's expand
    // branch and starts a fresh Hurt window.
    deathCircleExpanding = true;
    CurrentHeroStatus = HeroStatus.Hurt;
    currentHurtInvicibletime = 0f;

    if (heroRebirth != null) {
      // The rebirth effect is detached to the scrolling level so its ending plays in place; it is
      // destroyed after 4 seconds.
      heroRebirth.transform.SetParent (twGameManager.GetGameManager().ScrollingLevel.transform);
      heroRebirth.GetComponent<Animator> ().SetBool ("rebirthDone", true);

      GetComponent<twFingerDrag> ().GraphicalPosition.GetComponentInChildren<Animator>().SetBool("revival", true);

      Destroy (heroRebirth, 4f);
      // If the circle is still expanding after 4 seconds and FixedUpdate has not removed it,
      // DestroyCircleDeath removes it.
      Invoke ("DestroyCircleDeath", 4f);
      heroRebirth = null;
    }

    GetComponent<twFingerDrag> ().ScarfRenderer.sortingLayerName = "Avatar";
    GetComponent<twFingerDrag> ().ScarfRenderer.sortingOrder = 15;
  }

  void DestroyCircleDeath () {
    if (circleDeath != null && deathCircleExpanding) {
      deathCircleExpanding = false;
      Destroy (circleDeath);
      circleDeath = null;
    }
  }

  /// <summary>
  /// Only one bubble exists at a time. It sits 1.5 units below the avatar's graphical position and
  /// is parented to it.
  /// </summary>
  public void SpawnInvincibilityBubble () {
    if(InvincibilityBubblePrefab != null){
      if(currentInvincibilityBubble == null){
        currentInvincibilityBubble = Instantiate (InvincibilityBubblePrefab);
        var avatarFeet = this.GetComponent<twFingerDrag> ().GraphicalPosition;
        currentInvincibilityBubble.transform.position = avatarFeet.transform.position - new Vector3(0, 1.5f, 0);
        currentInvincibilityBubble.transform.SetParent (avatarFeet.transform, true);
      }
    }
  }

  public void RemoveInvincibilityBubble () {
    if(currentInvincibilityBubble != null){
      // Destruction waits one second so an animator with the end state can play it. The field is
      // cleared at once, so a new bubble can be spawned in the meantime.
      Destroy (currentInvincibilityBubble, 1f);
      foreach(Animator anim in currentInvincibilityBubble.GetComponentsInChildren<Animator>())
      if (anim.HasState(0, Animator.StringToHash("Invulnerability_Sphere_end")))
      {
        anim.Play("Invulnerability_Sphere_end");
      }
      currentInvincibilityBubble = null;
    }
  }

  /// <summary>
  /// The golden sword is placed on the wooden sword, and the wooden one is hidden by making its
  /// color fully transparent.
  /// </summary>
  public void SpawnGoldenSowrd () {
    if(GoldenSwordPrefab != null){
      if(currentGoldenSword == null && AvatarSword != null){
        currentGoldenSword = Instantiate (GoldenSwordPrefab);
        currentGoldenSword.GetComponentInChildren<TrailRenderer>().sortingLayerName = "Avatar";
        currentGoldenSword.GetComponentInChildren<TrailRenderer>().sortingOrder = 1;

        var avatarHand = AvatarSword;
        currentGoldenSword.transform.position = avatarHand.transform.position + new Vector3(0, 0, 0);
        currentGoldenSword.transform.SetParent (avatarHand.transform, true);

        AvatarSword.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
      }
    }
  }

  public void RemoveGoldenSword () {
    if(currentGoldenSword != null){
      Destroy (currentGoldenSword);
      currentGoldenSword = null;

      // The wooden sword's color comes back only when neither the golden nor the insane sword
      // remains.
      if(currentGoldenSword == null && currentInsaneSword == null){
        AvatarSword.GetComponent<SpriteRenderer>().color = baseWoodenSwordColor;
      }
    }
  }

  public void SpawnInsaneSword () {
    if(InsaneSwordPrefab != null){
      if(currentInsaneSword == null && AvatarSword != null && AvatarLeftHand != null){
        // Nothing is spawned when InsaneCape is unassigned. Otherwise the sword goes on the left
        // hand and the scarf takes the insane cape material.
        if(InsaneCape != null){
          currentInsaneSword = Instantiate (InsaneSwordPrefab);
          currentInsaneSword.GetComponentInChildren<TrailRenderer>().sortingLayerName = "Avatar";
          currentInsaneSword.GetComponentInChildren<TrailRenderer>().sortingOrder = 1;

          var avatarHand = AvatarLeftHand;
          currentInsaneSword.transform.position = avatarHand.transform.position + new Vector3(0, 0, 0);
          currentInsaneSword.transform.SetParent (avatarHand.transform, true);

          AvatarSword.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
          GetComponent<twFingerDrag>().ScarfRenderer.material = InsaneCape;
        }
      }
    }
  }

  public void RemoveInsaneSword () {
    if(currentInsaneSword != null){
      Destroy (currentInsaneSword);
      currentInsaneSword = null;

      if(currentGoldenSword == null && currentInsaneSword == null){
        AvatarSword.GetComponent<SpriteRenderer>().color = baseWoodenSwordColor;
      }
      // The cape returns to BaseCape whenever the insane sword is removed, and the blink chain
      // stops changing it because DoBlinkInsaneSword checks that the sword still exists.
      GetComponent<twFingerDrag>().ScarfRenderer.material = BaseCape;
    }
  }

  public void BlinkInsaneSword (float blinkTime) {
    // Resetting blinkCheck makes the first blink apply the insane cape.
    blinkCheck = false;
    StartCoroutine(DoBlinkInsaneSword(blinkTime));
  }

  public void SpawnGodMidas () {
    // Both swords are removed first so the wand is the only item on the sword hand.
    RemoveInsaneSword ();
    RemoveGoldenSword ();

    if(GodMidasCrown != null && AvatarCrown != null){
      currentGodMidasWand = Instantiate (GodMidasWandPrefab);

      var avatarHand = AvatarSword;
      currentGodMidasWand.transform.position = avatarHand.transform.position + new Vector3(0, 0, 0);
      currentGodMidasWand.transform.SetParent (avatarHand.transform, true);

      AvatarSword.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);

      AvatarCrown.GetComponent<SpriteRenderer>().sprite = GodMidasCrown;
      AvatarCrown.transform.localScale = ScaleGodMidasCrown;
      // The offset is added to the crown's current local position, and RemoveGodMidas resets that
      // position to zero.
      AvatarCrown.transform.localPosition += OffsetGodMidasCrown;
    }
  }

  public void RemoveGodMidas () {
    if(GodMidasCrown != null && AvatarCrown != null){
      if(currentGodMidasWand != null){
        Destroy (currentGodMidasWand);
        currentGodMidasWand = null;

        AvatarSword.GetComponent<SpriteRenderer>().color = baseWoodenSwordColor;
      }

      AvatarCrown.GetComponent<SpriteRenderer>().sprite = baseCrownSprite;
      AvatarCrown.transform.localScale = Vector3.one;
      AvatarCrown.transform.localPosition = Vector3.zero;
    }

    // Each sword is restored only if the component that grants it is still on the hero.
    if (GetComponent<SlashBonus> () != null) {
      SpawnGoldenSowrd ();
    }

    if (GetComponent<InsaneMadness> () != null) {
      SpawnInsaneSword ();
    }
  }

  /// <summary>
  /// Makes the next EndScore step with the hero Dead call finalDeath.
  /// </summary>
  public void ShortcutDeathTimer () {
    currentTimerDeath = TimerDeath;
    dontTimeout = false;
  }

  public void ReduceDeathTimer () {
    // Adds one second to the countdown. With TimerDeath 5 and 1.2 seconds elapsed, it becomes 2.2,
    // leaving 2.8 seconds.
    currentTimerDeath++;
  }

  bool blinkCheck = false;

  /// <summary>
  /// Swaps the scarf between the base and insane capes every blinkTime seconds by starting a new
  /// copy of itself. The chain ends once the game leaves Playing status or the insane sword is
  /// gone.
  /// </summary>
  IEnumerator DoBlinkInsaneSword (float blinkTime) {
    if (twGameManager.GetGameManager ().CurrentGameStatus == twGameManager.GameStatus.Playing) {
      if(currentInsaneSword != null){
        LineRenderer setScarf = GetComponent<twFingerDrag> ().ScarfRenderer;
        if (blinkCheck) {
          setScarf.material = BaseCape;
        } else {
          setScarf.material = InsaneCape;
        }

        blinkCheck = !blinkCheck;

        yield return new WaitForSeconds (blinkTime);

        StartCoroutine(DoBlinkInsaneSword(blinkTime));
      }
    }
  }

  public void SpawnMainMagic () {
    if(mainMagic == null){
      mainMagic = Instantiate (handClick);
      mainMagic.transform.position = this.transform.position;

      // The hint is mirrored on x when the hero is right of world x = 0.
      if (this.transform.position.x > 0) {
        mainMagic.transform.localScale = new Vector3 (-1, 1, 1);
      }
    }
  }

  public void RemoveMainMagic () {
    if(mainMagic != null){
      Destroy (mainMagic);
      mainMagic = null;
    }
  }

  public void SpawnMainMagicCanvas () {
    if(mainMagicCanvas == null){
      mainMagicCanvas = Instantiate (HandClickCanvasPrefab);
      mainMagicCanvas.transform.SetParent ((Transform)Singleton<twUIManager>.Instance.GetUIComponent ("PauseScreen_Transform"), true);
      RectTransform canvasRect = Singleton<twUIManager>.Instance.UICanvas.gameObject.GetComponent<RectTransform>();

      Vector2 ViewportPosition = Camera.main.WorldToViewportPoint(this.transform.position);
      // Maps viewport coordinates to canvas units measured from the canvas center. Viewport (0.75,
      // 0.5) on a 1080 by 1920 canvas gives (810 - 540, 960 - 960) = (270, 0).
      Vector3 ProportionalPosition = new Vector3(ViewportPosition.x * canvasRect.sizeDelta.x - canvasRect.sizeDelta.x*0.5f, ViewportPosition.y * canvasRect.sizeDelta.y - canvasRect.sizeDelta.y*0.5f, 1);

      mainMagicCanvas.GetComponent<RectTransform>().anchoredPosition3D = ProportionalPosition;

      if (this.transform.position.x > 0) {
        mainMagicCanvas.transform.localScale = new Vector3 (-1, 1, 1);
      } else {
        mainMagicCanvas.transform.localScale = Vector3.one;
      }
    }
  }

  public void RemoveMainMagicCanvas () {
    if(mainMagicCanvas != null){
      Destroy (mainMagicCanvas);
      mainMagicCanvas = null;
    }
  }

  public void OnDestroy () {
    // The canvas hint lives under the pause screen rather than under the hero, so it has to be
    // removed here when the hero is destroyed.
    RemoveMainMagicCanvas ();
  }
}

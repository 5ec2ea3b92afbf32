/*
 * Drives the player character. Start builds a PigSkin and hands the warnings, walls, particle
 * launchers, sounds, skeleton and heroStatus to one HeroAction, which then handles most calls.
 * While the hero lives, FixedUpdate and Update pass movement to it; after death, Update only sets
 * horizontal velocity. Burp, fire, fright and helmet skin changes are timed by an Invoke of
 * CallResetSkin or by the HelmetWarning coroutine, and each cancels the pending timer first.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class Hero : Character, IGroundable {
  [Header("Items")]
  public GameObject burpWall;
  public GameObject fireWall;
  public GameObject yellowWarning;
  public GameObject redWarning;

  [Header("Particles")]
  public ParticleSystem psFartLauncher;
  public ParticleSystem psBurpLauncher;
  public ParticleSystem psFireLauncher;
  public ParticleSystem psBoxPickup;

  public PigSkin skinManager;

  [Header("Sounds")]
  public AudioClip sndBurp;
  public AudioClip sndFart;
  public AudioClip sndBoxPickUp;
  public AudioClip sndSlap;
  public AudioClip sndPutHelmet;
  public AudioClip sndFire;
  public AudioClip sndDie;
  [Header("Transforms PowerUps")]
  public Transform pfSaw;
  public Transform pMeatExplosion;

  #region Methods

  /// <summary>
  /// Filled by the instance getter with a scene search the first time, and again whenever the
  /// cached object compares equal to null, as a destroyed Unity object does.
  /// </summary>
  private static Hero _instance;

  /// <summary>
  /// Gets the instance.
  /// </summary>
  /// <value>The instance.</value>
  public static Hero instance{
    get{
      if (_instance == null){
        _instance = FindObjectOfType<Hero>();
      }
      return _instance;
    }
  }

  public HeroStatus heroStatus = new HeroStatus();
  public HeroAction heroAction;

  [Header("Other")]
  [Range(-2f, 2f)]
  public float fixedPosition = -2;
  private float timeDuration = 10;

  /// <summary>
  /// Start this instance.
  /// </summary>
  public virtual void Start () {
    // Any PigSkin assigned in the inspector is replaced, and its type, skin and status are set
    // before GetSkin so the hero starts in the normal look.
    skinManager = new PigSkin();
    UICamera.fallThrough = gameObject;
    _transform = transform;
    _rigidbody2D = _transform.GetComponent<Rigidbody2D>();
    skeletonAnimation = _transform.GetComponent<SkeletonAnimation>();

    heroStatus.isGrounded = true;
    heroStatus.isDoubleJumping = false;
    skinManager.pigType = PigSkin.pigsTypes.character;
    skinManager.skinType = PigSkin.currentSkin;
    skinManager.statusType = PigSkin.statusTypes.normal;
    skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());

    // Built last because it takes the skin manager, skeleton and status set above; Update and
    // FixedUpdate call into it.
    heroAction = new HeroAction(yellowWarning,
                                redWarning,
                                fireWall,
                                burpWall,
                                psFartLauncher,
                                psBurpLauncher,
                                psFireLauncher,
                                sndFart,
                                sndDie,
                                skinManager,
                                skeletonAnimation,
                                heroStatus);
  }


  /// <summary>
  /// Fixeds the update.
  /// </summary>
  public virtual void FixedUpdate(){
    heroAction.MoveHeroFixed(_rigidbody2D);
  }

  /// <summary>
  /// Update this instance.
  /// </summary>
  public virtual void Update () {
    if (!heroStatus.isDead){
      heroAction.MoveHero(_transform,fixedPosition);
    } else {
      // After death, the body is moved left at IA's current speed, negated, while at or above y =
      // -3. A speed of 4 gives an x velocity of -4 with y kept; below -3 velocity is left alone.
      if(_transform.position.y >= -3){
        _rigidbody2D.velocity = new Vector2(IA.instance.GetCurrentSpeed()*-1,_rigidbody2D.velocity.y);
      }
    }
  }
  /// <summary>
  /// When Hero Dies
  /// </summary>
  public void Explode () {
    Transform meatExplode = PoolBoss.SpawnInPool(pMeatExplosion,_transform.position,Quaternion.identity);
    meatExplode.GetComponent<ParticleSystem>().Play();
    this.gameObject.SetActive(false);
    Invoke("ForceGameOver",1.5f);
  }

  private void ForceGameOver (){
    IA.instance.youLoose = true;
  }

  /// <summary>
  /// Call Saw PowerUP.
  /// </summary>
  public void CallSaw () {
    heroAction.CallSaw(pfSaw);
  }

  /// <summary>
  /// Burp.
  /// </summary>
  public void Burp () {
    // Stops a running helmet blink so its loop cannot overwrite the burping skin, which is reset
    // 0.5 s later.
    StopCoroutine("HelmetWarning");
    heroAction.Burp(sndBurp);
    skinManager.statusType = PigSkin.statusTypes.burping;
    skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());
    ResetDefaultSkin(0.5f);
  }

  public void Fire (){
    StopCoroutine("HelmetWarning");
    heroAction.Fire(sndBurp,sndFire);
    skinManager.statusType = PigSkin.statusTypes.burping;
    skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());
    ResetDefaultSkin(1.5f);
  }

  public void PreBurp () {
    // Drops a reset queued by an earlier Burp, Fire or fright, so it cannot change the skin during
    // the pre-burp.
    CancelInvoke("CallResetSkin");
    heroAction.PreBurp();
  }

  /// <summary>
  /// Replaces any pending reset with one new reset. A duration of 0 only cancels. Burp followed by
  /// Fire within 0.5 s leaves a single reset, 1.5 s after Fire.
  /// </summary>
  public void ResetDefaultSkin(float duration){
    CancelInvoke("CallResetSkin");
    if (duration != 0){
      Invoke("CallResetSkin",duration);
    }
  }

  private void CallResetSkin (){
    heroAction.SetDefaultSkin();
  }

  /// <summary>
  /// Gets the scared.
  /// </summary>
  public void GetScared(){
    // Only the None status can switch to the scared look, so a helmet is not cancelled by
    // fright.
    if(heroStatus.status == HeroStatus.StatusEffect.None){
      heroAction.GetScared();
      ResetDefaultSkin(1f);
    }
  }

  /// <summary>
  /// Puts the helmet on bonus.
  /// </summary>
  public void PutHelmetOnBonus (){
    // Restarting gives a fresh 10-second count. A dead hero gets neither the helmet nor the timer.
    StopCoroutine("HelmetWarning");
    if(!heroStatus.isDead){
      heroAction.PutHelmetOn(sndPutHelmet);
      StartCoroutine("HelmetWarning");
    }
  }

  /// <summary>
  /// From 10 down to 5 it reapplies the helmet skin once per second. Below 5 it blinks:
  /// tmpStatusType for 0.2 s, then the helmet for 0.5 s, taking 0.7 off the count each time. Trace:
  /// six 1 s steps (10 to 4), then six blinks (4 to -0.2), about 10.2 s in all.
  /// </summary>
  private IEnumerator HelmetWarning (){
    timeDuration = 10;
    skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());
    skeletonAnimation.skeleton.SetSlotsToSetupPose();
    while(timeDuration > 0f){
      if (timeDuration < 5){
        skinManager.statusType = skinManager.tmpStatusType;
        skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
        yield return new WaitForSeconds(0.2f);

        skinManager.statusType = PigSkin.statusTypes.helmet;
        skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
        yield return new WaitForSeconds (0.5f);
        timeDuration -= 0.7f;
      }else{
        skinManager.statusType = PigSkin.statusTypes.helmet;
        skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());
        skeletonAnimation.skeleton.SetSlotsToSetupPose();
        yield return new WaitForSeconds (1f);
        timeDuration -= 1;
      }
    }
    // Status is reset only if it is still Football, so an effect set in the meantime is kept.
    if(heroStatus.status == HeroStatus.StatusEffect.Football){
      heroAction.ResetStatus();
    }
  }

  /// <summary>
  /// Ons the press.
  /// </summary>
  /// <param name="isPressed">If set to <c>true</c> is pressed.</param>
  public void OnPress( bool isPressed){
    heroAction.OnPress(isPressed);
  }

  void OnDestroy(){
    heroAction.OnDisable();
  }

  /// <summary>
  /// Ignored after death; otherwise it clears both double-jump flags so the next jump starts fresh.
  /// </summary>
  public void OnGround (){
    if(!heroStatus.isDead){
      heroStatus.isGrounded = true;
      heroAction.doubleJump = false;
      heroStatus.isDoubleJumping = false;
      heroAction.Run();
    }
  }

  public void HelmetSlap(Collision2D theCollision){
    heroAction.HelmetSlap(theCollision, sndSlap);
  }

  public void HelmetPickUp(Collision2D theCollision){
    heroAction.HelmetPickup(theCollision,sndBoxPickUp,psBoxPickup);
  }

  public void BurpBoxPickUp (Collision2D theCollision){
    heroAction.BurpBoxPickUp(theCollision,sndBoxPickUp,psBoxPickup);
  }

  public void ShowRedWarning () {
    heroAction.ShowRedWarning();
  }

  public void ShowYellowWarning(){
    heroAction.ShowYellowWarning();
  }

  public void CleanWarning () {
    heroAction.CleanWarning();
  }
  #endregion
}

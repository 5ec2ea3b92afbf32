using UnityEngine;
using Spine.Unity;

/// <summary>
/// Boss that alternates knife throws and pig waves, then slides forward once the field is clear;
/// one hit sends it off and it is deactivated.
/// </summary>
public class Butcher : MonoBehaviour
{
  //Animation
  private SkeletonAnimation skeletonAnimation;
  [Header("Audio")]
  public AudioClip sndLaugh;
  public AudioClip sndGrunt;
  public AudioClip sndThrow;
  public AudioClip sndFoward;
  public AudioClip sndPoint;
  [Header("Others")]
  public GameObject psHit;
  public Transform pfKnife;
  private int _throwedKnifes;
  private bool _pigsSended = false;
  private int _lives;
  private bool _boxSended;
  private int _knifesAmount;
  private bool _isMoving = true;
  private bool _isAlive = true;
  private bool butcherWin, butcherDied;

  [SpineAnimation]
  public string idleAnimation;
  [SpineAnimation]
  public string laughAnimation;
  [SpineAnimation]
  public string hitAnimation;
  [SpineAnimation]
  public string pointAnimation;
  [SpineAnimation]
  public string knifeAttackAnimation;
  [SpineAnimation]
  public string fowardAttackAnimation;
  [SpineSkin]
  public string defaultSkin;
  public bool firstTime = true;

  #region Methods

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="Butcher"/> box was sended.
	/// </summary>
	/// <value><c>true</c> if box sended; otherwise, <c>false</c>.</value>
  bool boxSended{
    get{ return _boxSended; }
    set{ _boxSended = value; }
  }
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="Butcher"/> pigs sended.
	/// </summary>
	/// <value><c>true</c> if pigs sended; otherwise, <c>false</c>.</value>
  public bool pigsSended{
    get{ return _pigsSended; }
    set{ _pigsSended = value; }
  }
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="Butcher"/> is alive.
	/// </summary>
	/// <value><c>true</c> if is alive; otherwise, <c>false</c>.</value>
  public bool isAlive{
    get{ return _isAlive; }
    set{ _isAlive = value; }
  }
	/// <summary>
	/// Gets or sets the lives.
	/// </summary>
	/// <value>The lives.</value>
  public int lives{
    get{ return _lives; }
    set{ _lives = value; }
  }
	/// <summary>
	/// Gets or sets the throwed knifes.
	/// </summary>
	/// <value>The throwed knifes.</value>
  public int throwedKnifes{
    get{ return _throwedKnifes; }
    set{ _throwedKnifes = value; }
  }
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="Butcher"/> is moving.
	/// </summary>
	/// <value><c>true</c> if is moving; otherwise, <c>false</c>.</value>
  public bool isMoving{
    get{ return _isMoving;}
    set{ _isMoving = value; }
  }

  private int knifesAmount{
    get{return _knifesAmount;}
    set{_knifesAmount = value;}
  }

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
    skeletonAnimation = GetComponent<SkeletonAnimation>();
	}

	/// <summary>
	/// Begin this instance.
	/// </summary>
  public void Begin () {
    // A single life means the first Hit brings lives to 0, so the next BeginBehaviour takes the
    // exit path.
    lives = 1;
    knifesAmount = 4;

    skeletonAnimation.skeleton.SetToSetupPose();
    skeletonAnimation.state.ClearTracks();
    skeletonAnimation.skeleton.SetSkin(defaultSkin);
    skeletonAnimation.state.SetAnimation(0,"Idle",true);
    butcherWin = false;
    butcherDied = false;

    // Attacks wait for this tween: isMoving stays true until BeginBehaviour clears it about 5
    // seconds later.
    LeanTween.moveY(this.gameObject,-2.28f,5f).setOnComplete(BeginBehaviour);
    isMoving = true;
    IA.instance.butcherBoss = true;
    // The Spine event handler is added only once per object; re-adding on every Begin would spawn
    // one knife per subscription.
    if (firstTime){
      skeletonAnimation.state.Event += delegate(Spine.AnimationState state, int trackIndex,Spine.Event e){
      // Knives spawn on the "TirarCuchillo" animation event, not in ThrowKnife, so the projectile
      // lines up with the throw frame.
      if(e.Data.Name == "TirarCuchillo"){
        throwedKnifes++;
        var temp = PoolBoss.Spawn(pfKnife,new Vector2(5.5f,-0.1f),pfKnife.localRotation,transform);
        temp.GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(-450,0),ForceMode2D.Force);
        temp.GetComponent<Rigidbody2D>().AddTorque(200f);
        AudioManager.instance.PlaySfx(sndThrow);
      }
      };
      firstTime = false;
    }
    AudioManager.instance.PlaySfx(sndFoward);
    // First decision after 1 second, then every 2 seconds until cancelled in BeginBehaviour.
    InvokeRepeating("ButcherBehaviour",1,2);
  }

	/// <summary>
	/// Begins the behaviour.
	/// </summary>
  public void BeginBehaviour(){
    isMoving = false;
    throwedKnifes = 0;
    // Runs after both the entry tween and the retreat after Hit; only when lives has reached 0
    // does it stop the loop and fly off to Die.
    if(lives == 0){
      CancelInvoke("ButcherBehaviour");
      skeletonAnimation.state.SetAnimation(0,"Hit",true);
      LeanTween.move(this.gameObject,new Vector2(7.71f,7),3f).setOnComplete(Die);
    }
  }

	/// <summary>
	/// Butchers the behaviour.
	/// </summary>
  public void ButcherBehaviour(){
    // No action while the hero is dead, the boss has won or been hit, or a tween is still moving
    // it.
    if(!Hero.instance.heroStatus.isDead && !butcherWin && !butcherDied && !isMoving){
      // With 4 knives, at least four thrown knives and one wave are needed before the forward move
      // can start.
      if(knifesAmount == 0 && pigsSended && CheckPigs() && !isMoving){
        MovePlataform();
      }
      else if(knifesAmount > 0 && !pigsSended){
        // While knives remain and no wave is out, each tick is a coin flip between throwing and
        // sending pigs.
        if(Random.value < 0.5f){
          ThrowKnife();
        }else{
          SendPigs();
        }
      }
      else if(knifesAmount > 0 && pigsSended){
        ThrowKnife();
      }else if(knifesAmount == 0 && !pigsSended){
        SendPigs();
      }
    }
  }

	/// <summary>
	/// Die this instance.
	/// </summary>
  public void Die(){
    // Hands control back to IA so the normal waves resume.
    IA.instance.butcherBoss = false;
    IA.instance.sendBoss = true;
    IA.instance.checkCantidades();
    this.gameObject.SetActive(false);
  }

	/// <summary>
	/// Sends the pigs.
	/// </summary>
  public void SendPigs(){
    // A wave starts only when no pigs or boxes from the four pools are live; otherwise this tick
    // does nothing and pigsSended stays false.
    if(PoolBoss.PoolItemInfoByName("victima")._spawnedClones.Count == 0 &&
      PoolBoss.PoolItemInfoByName("ChanchoSalta")._spawnedClones.Count == 0 &&
    PoolBoss.PoolItemInfoByName("MeleeBox")._spawnedClones.Count == 0 &&
    PoolBoss.PoolItemInfoByName("RangeBox")._spawnedClones.Count == 0){
      IA.instance.SendPigs();
      IA.instance.SendMeleeAndPig();
      pigsSended = true;
      // Complete is subscribed on the new track entry each call, so Idle runs once when this Point
      // clip ends.
      skeletonAnimation.state.SetAnimation(0,"Point",false).Complete += Idle;
      AudioManager.instance.PlaySfx(sndPoint);
    }
  }

	/// <summary>
	/// Sends the melee.
	/// </summary>
  public void SendMelee(){
    if(PoolBoss.PoolItemInfoByName("victima")._spawnedClones.Count == 0 &&
      PoolBoss.PoolItemInfoByName("ChanchoSalta")._spawnedClones.Count == 0 &&
      PoolBoss.PoolItemInfoByName("MeleeBox")._spawnedClones.Count == 0 &&
      PoolBoss.PoolItemInfoByName("RangeBox")._spawnedClones.Count == 0){
      IA.instance.SendJumpingPig();
      IA.instance.SendMelee();
      pigsSended = true;
      skeletonAnimation.state.SetAnimation(0,"Point",false).Complete += Idle;
    }
  }

	/// <summary>
	/// Checks the pigs.
	/// </summary>
	/// <returns><c>true</c>, if pigs was checked, <c>false</c> otherwise.</returns>
  public bool CheckPigs(){
    if(PoolBoss.PoolItemInfoByName("victima")._spawnedClones.Count == 0 &&
      PoolBoss.PoolItemInfoByName("ChanchoSalta")._spawnedClones.Count == 0 &&
      PoolBoss.PoolItemInfoByName("MeleeBox")._spawnedClones.Count == 0 &&
      PoolBoss.PoolItemInfoByName("RangeBox")._spawnedClones.Count == 0){
      return true;
    }else{
      return false;
    }
  }

	/// <summary>
	/// Moves the plataform.
	/// </summary>
  private void MovePlataform(){
    AudioManager.instance.PlaySfx(sndFoward);
    // The Forward clip plays even when the field is not clear; only the tween depends on the
    // check.
    skeletonAnimation.state.SetAnimation(0,"Foward",false);
    if(PoolBoss.PoolItemInfoByName("victima")._spawnedClones.Count == 0 &&
      PoolBoss.PoolItemInfoByName("ChanchoSalta")._spawnedClones.Count == 0 &&
      PoolBoss.PoolItemInfoByName("MeleeBox")._spawnedClones.Count == 0 &&
      PoolBoss.PoolItemInfoByName("RangeBox")._spawnedClones.Count == 0){
      // No completion callback is set, so isMoving stays true after this tween and
      // ButcherBehaviour stays idle until something else clears it.
      isMoving = true;
      LeanTween.move(this.gameObject,new Vector2(0.5f,-3.38f),3f);
    }
  }

	/// <summary>
	/// Throws the knife.
	/// </summary>
  public void ThrowKnife(){
    if(!isMoving && PoolBoss.PoolItemInfoByName("victima")._spawnedClones.Count == 0 &&
      PoolBoss.PoolItemInfoByName("ChanchoSalta")._spawnedClones.Count == 0 &&
      PoolBoss.PoolItemInfoByName("MeleeBox")._spawnedClones.Count == 0 &&
      PoolBoss.PoolItemInfoByName("RangeBox")._spawnedClones.Count == 0){
      skeletonAnimation.state.SetAnimation(0,"Throw",false).Complete += Idle;
      // A knife is only counted when the throw actually starts; blocked calls keep knifesAmount
      // unchanged.
      knifesAmount--;
    }
  }

	/// <summary>
	/// Hit this instance.
	/// </summary>
  public void Hit(){
    psHit.SetActive(true);
    skeletonAnimation.state.SetAnimation(0,"Hit",false).Complete += Idle;
    // Retreat tween; its BeginBehaviour sees lives at 0 and triggers the exit.
    LeanTween.move(this.gameObject,new Vector2(7.71f,-2.28f),3f).setOnComplete(BeginBehaviour);
    lives--;
    pigsSended = false;
    // Freezes ButcherBehaviour immediately so no throw or wave starts during the retreat.
    butcherDied = true;
    AudioManager.instance.PlaySfx(sndGrunt);
  }

	/// <summary>
	/// Win this instance.
	/// </summary>
  public void Win(){
    butcherWin = true;
    AudioManager.instance.PlaySfx(sndLaugh);
    skeletonAnimation.state.SetAnimation(0,"Laugh",true);
    // Slower exit (10 s) than the defeat path, same Die at the end.
    LeanTween.move(this.gameObject,new Vector2(7.71f,7),10f).setOnComplete(Die);
  }

	/// <summary>
	/// Idle the specified state, trackIndex and loopCount.
	/// </summary>
	/// <param name="state">State.</param>
	/// <param name="trackIndex">Track index.</param>
	/// <param name="loopCount">Loop count.</param>
  public void Idle(Spine.AnimationState state, int trackIndex, int loopCount){
    // Shared completion handler; it also hides the hit particles turned on by Hit.
    psHit.SetActive(false);
    skeletonAnimation.state.SetAnimation(0,"Idle",true);
  }
  #endregion
}

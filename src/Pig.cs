/*
 * Base enemy pig that is reused through PoolBoss. OnSpawned resets the skin, animation, flags,
 * sorting order and gravity. It builds a PigController only when none exists, and all later damage
 * calls go to it. OnBecameInvisible returns a burped pig to the pool.
 */
using UnityEngine;
using Spine.Unity;

[AddComponentMenu("Characters/Enemies/Pig")]
public class Pig : Character, IBeameable, IBurneable,IBurpeable, IExploitable{
  [Header("Skin Config")]
  public PigSkin.pigsTypes pigType;
  public PigSkin.skinsTypes currentSkin;
  public PigSkin.statusTypes pigStatus;
  public string defaultAnimation;
  protected PigSkin skinManager;
  public PigController pigController;

  [Header("Pig Colliders")]
  public BoxCollider2D footCollider;
  public CircleCollider2D bodyCollider;
  public CircleCollider2D headCollider;

  [Header("Transforms")]
  public Transform tExplode;
  public Transform tBeamExplode;
  public Transform tSmoke;

  [Header("Bools")]
  public bool playSoundOnSpawn;

  [Header("Sounds")]
  public AudioClip sndDieSound;
  public AudioClip sndMeatExplode;
  public AudioClip sndSpawned;
  public AudioClip sndRoast;

  #region Methods

  public virtual void Start () {
    skinManager = new PigSkin();
  }

  private void OnSpawned(){
    // Creates its own PigSkin when none exists, so it does not depend on Start having run.
    if (skinManager == null){
      skinManager = new PigSkin();
    }

    skinManager.pigType = pigType;
    skinManager.skinType = PigSkin.currentSkin;
    skinManager.statusType = PigSkin.statusTypes.normal;

    if (pigController == null){
      pigController = new PigController(skeletonAnimation, skinManager, headCollider, bodyCollider, footCollider, tExplode, sndMeatExplode);
    }

    pigController.isBurped = false;
    skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());
    skeletonAnimation.state.SetAnimation(0,defaultAnimation,true);
    pigController.isBurped = false;
    pigController.isJumping = false;
    pigController.isFalling = false;
    // Undoes BeBurped's changes: sorting order goes from 5 back to 3, and gravity is set to 1.
    _transform.GetComponent<Renderer>().sortingOrder = 3;
    _rigidbody2D.gravityScale = 1;
    if(playSoundOnSpawn && sndSpawned != null){
      AudioManager.instance.PlaySfx(sndSpawned);
    }
  }

  private void OnDespawned(){
  }

  public void BeBurped(){
    pigController.BeBurped(_rigidbody2D, _transform, sndDieSound);
  }

  /// <summary>
  /// A disabled body collider marks a pig knocked out by BeBurped. Only then are the colliders,
  /// solid foot and rotation lock restored before the despawn, so the pooled pig comes back able to
  /// collide.
  /// </summary>
  private void OnBecameInvisible(){
    if (!bodyCollider.enabled){
      headCollider.enabled = true;
      bodyCollider.enabled = true;
      footCollider.enabled = true;

      footCollider.isTrigger = false;
      PoolBoss.Despawn(_transform);
      _rigidbody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
      pigController.isFalling = false;
      pigController.isJumping = false;
      IA.instance.checkCantidades();
    }
  }

  public void Explode(Vector2 position){
    pigController.Explode(_transform, position, tExplode);
  }

  public void BeamExplode(Vector2 position){
    pigController.Explode(_transform, position, tBeamExplode);
  }

  public void Burn(Vector2 position){
    pigController.Explode(_transform, position, tSmoke, sndRoast);
  }
  #endregion
}

/*
 * Holds a pig's colliders, skin and animation along with its jump, fall and burp flags, and
 * applies their effects. Move drives horizontal velocity unless the pig is falling. Explode plays
 * a sound, spawns a pooled particle effect at a point and despawns the pig. BeBurped disables
 * every collider and launches the pig spinning in its burped skin.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class PigController : IPigControllable
{
  #region Fields

  private SkeletonAnimation skeletonAnimation;
  private PigSkin skinManager;

  CircleCollider2D headCollider;
  CircleCollider2D bodyCollider;
  BoxCollider2D footCollider;

  private bool _isFalling;
  private bool _isBurped;
  private bool _isJumping;
  #endregion

  Transform tExplode;
  AudioClip sndMeatExplode;
  #region Methods

  public PigController (SkeletonAnimation skel,PigSkin skinManager, CircleCollider2D headCollider, CircleCollider2D bodyCollider, BoxCollider2D footCollider, Transform tExplode, AudioClip sndExplode) {
    this.headCollider = headCollider;
    this.bodyCollider = bodyCollider;
    this.footCollider = footCollider;
    this.skeletonAnimation = skel;
    this.skinManager = skinManager;
    this.sndMeatExplode = sndExplode;
    this.tExplode = tExplode;
  }

  public bool isJumping{
    get { return _isJumping; }
    set { _isJumping = value; }
  }

  public bool isFalling{
    get { return _isFalling; }
    set { _isFalling = value; }
  }
  public bool isBurped{
    get { return _isBurped; }
    set { _isBurped = value; }
  }

  public void SetSpeed(float amount, Pig pig){
    pig.speed = amount;
  }

  public void Jump()
  {
  }

  /// <summary>
  /// speedY is ignored and vertical velocity is kept. While falling, Fall leaves velocity
  /// unchanged, so only gravity and earlier forces move the pig.
  /// </summary>
  public void Move (Rigidbody2D rigidbody2D, float speedX, float speedY)
  {
    if(!isFalling){
      rigidbody2D.velocity = new Vector2(speedX,rigidbody2D.velocity.y);
    }else{
      Fall(rigidbody2D);
    }
  }

  public void Die()
  {
  }

  public void Idle()
  {
  }

  public void Fall(Rigidbody2D rigidbody2D){
    rigidbody2D.velocity = new Vector2 (rigidbody2D.velocity.x, rigidbody2D.velocity.y);
  }

  public void Explode(Transform _transform, Vector2 pos, Transform pExplosion){
    AudioManager.instance.PlaySfx(sndMeatExplode);
    // The effect always takes the stored tExplode's rotation, whatever prefab is passed, and is
    // placed at z = 0.
    Transform e = PoolBoss.SpawnInPool(pExplosion,new Vector3(pos.x,pos.y,0),tExplode.localRotation);
    e.GetComponent<ParticleSystem>().Play();
    PoolBoss.Despawn(_transform);
  }

  /// <summary>
  /// Same as the overload above, but plays the caller's sound instead of sndMeatExplode.
  /// </summary>
  public void Explode(Transform _transform, Vector2 pos, Transform pExplosion, AudioClip sndExplode){
    AudioManager.instance.PlaySfx(sndExplode);
    Transform e = PoolBoss.SpawnInPool(pExplosion,new Vector3(pos.x,pos.y,0),tExplode.localRotation);
    e.GetComponent<ParticleSystem>().Play();
    PoolBoss.Despawn(_transform);
  }

  /// <summary>
  /// Colliders go off and isFalling is set first, so Move stops driving x and nothing catches the
  /// pig. Velocity is zeroed so the (200, 150) force and -50 torque act from rest, and freed
  /// constraints let it spin.
  /// </summary>
  public void BeBurped(Rigidbody2D _rigidbody2D, Transform _transform, AudioClip sndDieSound){
    isBurped = true;
    headCollider.enabled = false;
    footCollider.enabled = false;
    bodyCollider.enabled = false;
    isFalling = true;
    _rigidbody2D.constraints = RigidbodyConstraints2D.None;
    _rigidbody2D.velocity = new Vector2(0,0);
    _rigidbody2D.AddForce(new Vector2(200f,150f));
    _rigidbody2D.AddTorque(-50f);
    _transform.GetComponent<Renderer>().sortingOrder = 5;
    skinManager.statusType = PigSkin.statusTypes.burped;
    skeletonAnimation.skeleton.SetSkin(skinManager.GetSkin());
    skeletonAnimation.skeleton.SetSlotsToSetupPose();
    skeletonAnimation.state.SetAnimation(0,"die",false);
  }

  #endregion
}

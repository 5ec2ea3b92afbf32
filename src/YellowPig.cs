/*
 * Jumping pig: while on the ground it walks and casts a line from viewOrigin to viewEnd, and jumps
 * with force (-50, 320) when the line hits a victima-tagged object. OnGround restores running
 * unless the pig is burped.
 */
using UnityEngine;
using Spine.Unity;

public class YellowPig : Pig,IGroundable{
  [Header("LineCast")]
  public Transform viewOrigin;
  public Transform viewEnd;

  public virtual void FixedUpdate () {
    // The foot collider is off while rising and back on while descending, unless the pig is
    // burped. Height is capped at y = -1.5.
    if(_rigidbody2D.velocity.y > 0){
      footCollider.enabled = false;
    }
    if(_rigidbody2D.velocity.y < 0 && !pigController.isBurped){
      footCollider.enabled = true;
    }

    if(_transform.position.y > -1.5){
      _transform.position = new Vector2(_transform.position.x,-1.5f);
    }
    if(!pigController.isJumping){
      if(!pigController.isFalling){
        pigController.Move (_rigidbody2D,speed,_rigidbody2D.velocity.y);
      }
      RaycastHit2D hit = Physics2D.Linecast(viewOrigin.position,viewEnd.position);
      if(hit && hit.transform.CompareTag("victima")){
        pigController.isJumping = true;
        _rigidbody2D.AddForce(new Vector2(-50f,320f));
        skeletonAnimation.state.SetAnimation(0,"jump",false);
      }
    }else{
      // While airborne, Move keeps the current x velocity instead of applying speed.
      pigController.Move (_rigidbody2D,_rigidbody2D.velocity.x,_rigidbody2D.velocity.y);
    }
  }

  public void OnGround(){
    if (!pigController.isBurped){
      skeletonAnimation.state.SetAnimation(0,"run",true);
      pigController.isFalling = false;
      pigController.isJumping = false;
    }
  }

  void OnBecameVisible(){
    IA.instance.ShowYellowWarning(false);
  }
}

/*
 * Pig that walks at its speed. On hitting a collider tagged victima, it explodes that collider's
 * IExploitable parent at its position. It calls ShowRedWarning(false) once visible.
 */
using UnityEngine;
using Spine.Unity;

public class RedPig : Pig{
  public virtual void FixedUpdate () {
    pigController.Move (_rigidbody2D,speed,_rigidbody2D.velocity.y);
  }

  private void OnCollisionEnter2D(Collision2D theCollision){
    if (theCollision.collider.CompareTag("victima")){
      IExploitable e = theCollision.collider.GetComponentInParent(typeof(IExploitable)) as IExploitable;
      if(e!=null){
        e.Explode(theCollision.collider.transform.position);
      }
    }
  }

  void OnBecameVisible(){
    IA.instance.ShowRedWarning(false);
  }
}

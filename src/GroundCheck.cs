/*
 * When this body lands on a piso or victima collider, it calls OnGround on the IGroundable in its
 * parent chain.
 */
using UnityEngine;

public class GroundCheck : MonoBehaviour {
	
	void OnCollisionEnter2D (Collision2D theCollision) {
		//Hero is back to the ground
		if(theCollision.transform.CompareTag("piso")|| theCollision.transform.CompareTag("victima")) {
			IGroundable groundable = GetComponentInParent(typeof(IGroundable)) as IGroundable;
			groundable.OnGround();
		}
	}
}

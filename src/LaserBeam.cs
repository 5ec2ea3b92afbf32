/*
 * When the beam hits an IBeameable, it blows the target up at the beam's position, resets
 * AlienGun, then runs checkCantidades.
 */
using UnityEngine;

public class LaserBeam : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D theCollider) {
		IBeameable beamVictim = theCollider.GetComponentInParent(typeof(IBeameable)) as IBeameable;
		if(beamVictim != null) {
			beamVictim.BeamExplode(transform.position);
			AlienGun.instance.ResetGun();
			IA.instance.checkCantidades();
		}
	}
}

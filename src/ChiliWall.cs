/*
 * Trigger that burns any object tagged victima or victima_loca whose parent chain has an
 * IBurneable. It counts toward BonAppetit like the burp wall, then calls checkCantidades.
 */
using UnityEngine;

public class ChiliWall : MonoBehaviour {
	
	void OnTriggerEnter2D (Collider2D theCollider) {
		//Hero is a victim!
		if(theCollider.CompareTag("victima")|| theCollider.CompareTag("victima_loca")) {
			IBurneable burnVictim = theCollider.GetComponentInParent(typeof(IBurneable)) as IBurneable;
			if(burnVictim != null) {

				// The collider's own position is passed as the burn point.
				burnVictim.Burn(theCollider.transform.position);

				if (PlayerPrefs.GetInt ("BonAppetit") < 50 && FacebookWrapper.instance.isLoggedIn) {
					int temp = PlayerPrefs.GetInt ("BonAppetit")+1;
					PlayerPrefs.SetInt ("BonAppetit",temp);
					PlayerPrefs.Save ();
					if(temp ==50){
						FacebookWrapper.instance.GiveAchievement(FacebookWrapper.achievementName.BonAppetit);
					}
				} 
				IA.instance.checkCantidades ();
			}
		}
	}
}

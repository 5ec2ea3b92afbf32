/*
 * Trigger that burps any object tagged victima or victima_loca whose parent chain has an
 * IBurpeable. While the player is logged in to Facebook it also counts burps toward the BonAppetit
 * achievement.
 */
using UnityEngine;

public class BurpWall : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D theCollider) {
		//Hero is a victim!
		if(theCollider.CompareTag("victima") || theCollider.CompareTag("victima_loca")) {
			IBurpeable burpVictim = theCollider.GetComponentInParent(typeof(IBurpeable)) as IBurpeable;
			if(burpVictim != null) {
				burpVictim.BeBurped();

				// The count stops at 50, and the achievement is granted once, on the step that
				// reaches 50.
				if (PlayerPrefs.GetInt ("BonAppetit") < 50 && FacebookWrapper.instance.isLoggedIn) {
					int temp = PlayerPrefs.GetInt ("BonAppetit")+1;
					PlayerPrefs.SetInt ("BonAppetit",temp);
					PlayerPrefs.Save ();
					if(temp ==50){
						FacebookWrapper.instance.GiveAchievement(FacebookWrapper.achievementName.BonAppetit);
					}
				} 
			}
		}
	}
}

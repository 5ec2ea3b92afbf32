/*
 * On start, asks MarketManager to center its melee market view.
 */
using UnityEngine;

public class CenterGridMelee : MonoBehaviour {

	void Start() {
		MarketManager.instance.CenterMeleeMarket ();
	}

}

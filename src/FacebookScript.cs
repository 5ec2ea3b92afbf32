/*
 * Persists across scenes and calls FB.Init in Awake. Its callbacks re-enable this component, set
 * Time.timeScale to 0 while the game is hidden and set it back to 1 once shown.
 */
using UnityEngine;

public class FacebookScript : MonoBehaviour {
	private bool facebookInited = false;

	void Awake() {
		DontDestroyOnLoad (transform.gameObject);

		if (!facebookInited) {
			FB.Init(SetInit, OnHideUnity, null);
		}
	}

	private void SetInit() {
		facebookInited = true;
		this.enabled = true; // "enabled" is a property inherited from MonoBehaviour
	}

	void OnHideUnity(bool isGameShown)
    {
		if (!isGameShown)
        {
			Time.timeScale = 0;
		}
        else
        {
			Time.timeScale = 1;
		}
	}
}

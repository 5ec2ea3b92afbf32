/*
 * Splash scene setup. It starts push notifications, Facebook and the language. It grants the
 * normal skin, Helmet and Burp when they are not yet owned, and equips Helmet and Burp when no
 * power is set. Then it loads the wallet. Each frame it checks whether the "splash" animation is
 * still playing, and when it is not, loads "menu".
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class splashCode : MonoBehaviour {

	Animator anim;

	/// <summary>
	/// Empty handler passed to GameThrive.Init; notifications do nothing here.
	/// </summary>
	static void HandleNotification (string message, Dictionary<string, object> additionalData, bool isActive) {
	}

	void Awake () {
		GameThrive.Init ("YOUR_GAMETHRIVE_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);	
	}
	
	// Use this for initialization
	void Start () {
		FacebookWrapper.instance.Init ();
		LanguageManager.SetLanguage();

		if(!ObscuredPrefs.HasKey("currentSkin")){
			PigSkin.currentSkin = PigSkin.skinsTypes.normal;
		}

		// Keys join a prefix and an enum name, e.g. "Skin" + normal; a missing key reads 0, which
		// marks it as not owned.
		if(ObscuredPrefs.GetInt("Skin"+PigSkin.skinsTypes.normal)==0){
			ObscuredPrefs.SetInt("Skin"+PigSkin.skinsTypes.normal,1);
			ObscuredPrefs.Save();
		}

		if(ObscuredPrefs.GetInt("Power"+PowerUpsManager.MeleePower.Helmet)==0){
			ObscuredPrefs.SetInt("Power"+PowerUpsManager.MeleePower.Helmet,1);
		}

		// Only fills an empty slot, so a power the player chose stays equipped.
		if(PowerUpsManager.instance.currentMeleePower==PowerUpsManager.MeleePower.None){
			PowerUpsManager.instance.currentMeleePower = PowerUpsManager.MeleePower.Helmet;
		}

		if(ObscuredPrefs.GetInt ("PowerRange" + PowerUpsManager.RangePower.Burp) == 0){
			ObscuredPrefs.SetInt ("PowerRange" + PowerUpsManager.RangePower.Burp,1);
		}
		
		if(PowerUpsManager.instance.currentRangePower==PowerUpsManager.RangePower.None){
			PowerUpsManager.instance.currentRangePower = PowerUpsManager.RangePower.Burp;
		}

		// Runs after the defaults above are in place.
		ManagerPrefs.instance.LoadWallet();
	}
	
	// Update is called once per frame
	void Update () {
		// Needs an Animation on this object with a "splash" clip.
		if (!GetComponent<Animation> ().IsPlaying ("splash")) {
			Application.LoadLevel("menu");
		}
	}
}

/*
 * Keeps the player's chosen range and melee power-ups in ObscuredPrefs under "currentRange" and
 * "currentMelee", and survives scene loads as a singleton. The first read of a missing key stores
 * a default (Burp or Helmet) through the setter, which saves at once.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PowerUpsManager : MonoBehaviour {

	static PowerUpsManager _instance;

	public RangePower currentRangePower {
		get {
			if (!ObscuredPrefs.HasKey ("currentRange")) {
				currentRangePower = RangePower.Burp;
			} 
			// None is the field's default value, so the first read loads the value from prefs. A
			// stored None makes every read go back to prefs.
			if (_currentRangePower == RangePower.None) {
				_currentRangePower = (RangePower) ObscuredPrefs.GetInt ("currentRange");
			}
			return _currentRangePower;
		} set {
			_currentRangePower = value;
			ObscuredPrefs.SetInt ("currentRange", (int) value);
			ObscuredPrefs.Save ();
		}
	}

	public MeleePower currentMeleePower {
		get {
			if (!ObscuredPrefs.HasKey ("currentMelee")) {
				currentMeleePower = MeleePower.Helmet;
			} 
			if (_currentMeleePower == MeleePower.None) {
				_currentMeleePower = (MeleePower) ObscuredPrefs.GetInt ("currentMelee");
			}
			return _currentMeleePower;
		} set {
			_currentMeleePower = value;
			ObscuredPrefs.SetInt ("currentMelee", (int) value);
			ObscuredPrefs.Save ();
		}
	}

	RangePower _currentRangePower;
	MeleePower _currentMeleePower;

	public static PowerUpsManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(PowerUpsManager)) as PowerUpsManager;
				DontDestroyOnLoad (_instance.gameObject);
			}
			return _instance;
		}
	}

	/// <summary>
	/// The first instance to wake is kept across loads, and later copies destroy their own
	/// GameObject.
	/// </summary>
	void Awake () {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (this); 
		} else if(this != _instance) {
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Stored as ints, so None is 0, Burp 1 and Fire 2.
	/// </summary>
	public enum RangePower {
		None,
		Burp,
		Fire
	}

	public enum MeleePower {
		None,
		Helmet,
		Saw
	}


}

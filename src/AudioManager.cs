/*
 * Owns two audio sources, one for one-shot effects and one for looping music, with a mute flag for
 * each. Awake restores both flags from PlayerPrefs and sets each volume to 0 or 1. Each toggle
 * flips its flag, sets the matching volume and saves the new value at once.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public AudioSource sourceSfx;
	public AudioSource sourceMusic;
	public bool sfxMuted;
	public bool musicMuted;

	private static AudioManager _instance;

	public static AudioManager instance
	{
		get
		{
			if(!_instance)
				_instance = FindObjectOfType<AudioManager>();
			
			return _instance;
		}
	}

	void Awake() {
		// A missing key reads as 0, so both sources start unmuted when nothing is stored.
		sfxMuted = PlayerPrefs.GetInt ("sfxMuted") == 1 ? true : false;
		musicMuted = PlayerPrefs.GetInt ("musicMuted") == 1 ? true : false;

        if (sfxMuted) {
			sourceSfx.volume = 0;
		} else {
			sourceSfx.volume = 1;
		}
		if (musicMuted) {
			sourceMusic.volume = 0;
		} else {
			sourceMusic.volume = 1;
		}
	}

	public void ToggleSfx() {
		if (sfxMuted) {
			sfxMuted = !sfxMuted;
			sourceSfx.volume = 1;
			PlayerPrefs.SetInt ("sfxMuted", 0);
		} else {
			sfxMuted = !sfxMuted;
			sourceSfx.volume = 0;
			PlayerPrefs.SetInt ("sfxMuted", 1);
		}
        PlayerPrefs.Save();
	}

	public void ToggleMusic() {
		if (musicMuted) {
			PlayerPrefs.SetInt("musicMuted", 0);
			musicMuted = !musicMuted;
			sourceMusic.volume = 1;
		} else {
			musicMuted = !musicMuted;
			sourceMusic.volume = 0;
			PlayerPrefs.SetInt("musicMuted", 1);
		}
        PlayerPrefs.Save();
	}

	public void PlaySfx(AudioClip sfx) {
		sourceSfx.PlayOneShot (sfx);
	}
	public void PlayMusic(AudioClip music) {
		sourceMusic.loop = true;
		sourceMusic.clip = music;
		sourceMusic.Play ();
	}
	/// <summary>
	/// Leaves sfxMuted untouched, so the next ToggleSfx sets the volume back to 0 or 1.
	/// </summary>
	public void ChangeVolumeSfx(float amount) {
		sourceSfx.volume = amount;
	}
	public void ChangeVolumeMusic(float amount) {
		sourceMusic.volume = amount;
	}
}

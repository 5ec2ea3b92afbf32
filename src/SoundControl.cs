using UnityEngine;

//Toggles the music and sound effect volumes on the main camera
public class SoundControl : MonoBehaviour
{
    public static bool MuteBgm;
    public static bool MuteSfx = false;
	/// <summary>
	/// The sources on MainCamera are index 0 for effects and index 1 for music. At least two are
	/// required.
	/// </summary>
	private static AudioSource[] audioSources;

    void Awake()
	{
	}
	
	//Toggles the music on or off when the player presses the mute button
	public static void ToggleMusic()
	{
		audioSources = GameObject.Find ("MainCamera").GetComponents<AudioSource>();
		MuteBgm = ! MuteBgm;
		// Volume switches between 0 and 0.5. MuteBgm flips separately from the volume.
		if (audioSources [1].volume == 0){
			audioSources [1].volume = 0.5f;
		}else{
			audioSources [1].volume = 0f;
		}
    }
	
	//Toggles the sound effects on or off when the player presses the mute button
	public static void ToggleSfx()
	{
		audioSources = GameObject.Find ("MainCamera").GetComponents<AudioSource>();
		MuteSfx = ! MuteSfx;
		if (audioSources [0].volume == 0){
			audioSources [0].volume = 0.5f;
		}else{
			audioSources [0].volume = 0f;
		}
	}
}

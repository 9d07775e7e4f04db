using UnityEngine;

/// <summary>
/// The main menu music, the AudioSource of the "Sound" object.
/// </summary>
public class mainmenusound : MonoBehaviour {

	// Plays silently while the "music" pref is off, as the in-game music does.
	public void playmenu(){
		audio.Play();
		if(PlayerPrefs.GetInt("music") == 1)
		{
			audio.volume = 1F;
		}
		else
		{
			audio.volume = 0F;
		}
	}

	public void stopmenu(){
		audio.Stop();
	}
}

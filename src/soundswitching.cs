/*
 * Holds the game's audio sources and sets their volumes for the music and sound-effect switches.
 * OnEnable gathers every ambient_sound-tagged source and assigns the named fields from this
 * object's own AudioSources by position, so it must run before the play and toggle methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class soundswitching : MonoBehaviour {

	private AudioSource[] sounds;
	public AudioSource menu;
	public AudioSource bg;
	public AudioSource amb;
	public AudioSource lowfuel;
	public AudioSource rule1;
	public AudioSource rule2;
	public AudioSource beep;
	public bool pickup;
	public bool musicon;
	public bool sfxon;
	private List<AudioSource> amb_sounds;

	void Start () {
	}

	void OnEnable () {
		amb_sounds = new List<AudioSource>();
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("ambient_sound"))
		{
			amb_sounds.Add(go.GetComponent <AudioSource>());
		}

		sounds = GetComponents<AudioSource>();
		// This object needs at least six AudioSources, ordered rule2, rule1, lowfuel, bg, menu,
		// beep.
		bg = sounds[3];
		menu = sounds[4];
		lowfuel = sounds[2];
		rule1 = sounds[1];
		rule2 = sounds[0];
		beep = sounds[5];
	}

	void FixedUpdate () {
	}

	// Update is called once per frame
	void Update () {

	}

	public void playbg(){
		bg.Play();
		// A music setting of 1 plays at 0.7; any other value plays muted, so the track keeps
		// running for turnmusicon to raise.
		if (PlayerPrefs.GetInt("music") == 1)
		{
			bg.volume = 0.7F;
		}
		else
		{
			bg.volume = 0F;
		}

	}

	public void playmenu(){
		menu.Play();
		if (PlayerPrefs.GetInt("music") == 1)
		{
			menu.volume = 1F;
		}
		else
		{
			menu.volume = 0F;
		}
	}

	public void turnmusicon(bool on)
	{
		if(on)
		{
			bg.volume = 0.7F;
			menu.volume = 1F;
			// Ambient sounds follow the music switch, not the sound-effect switch.
			for(int i = 0; i< amb_sounds.Count; i++)
			{
				amb_sounds[i].volume = 1F;
			}
		}
		else
		{
			bg.volume = 0F;
			menu.volume = 0F;
			for(int i = 0; i< amb_sounds.Count; i++)
			{
				amb_sounds[i].volume = 0F;
			}
		}
	}
	public void turnsfxon(bool on)
	{
		if(on)
		{
			lowfuel.volume = 0.8F;
			rule1.volume = 1F;
			rule2.volume = 1F;
			beep.volume = 0.5F;
		}
		else
		{
			lowfuel.volume =  0F;
			rule1.volume =  0F;
			rule2.volume =  0F;
			beep.volume = 0F;
		}
	}
}

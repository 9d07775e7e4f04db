/*
 * Shows a warning text on the HUD and clears it after about two seconds. A warning id that matches
 * the last one shown is ignored, and the last id is not reset when the text clears, so the same
 * warning stays silent until a different one arrives.
 */
using UnityEngine;
using System.Collections;

public class MessageHandler : MonoBehaviour {

	private int _current_warning = -1;
	
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}
	
	internal void QueueHudMessage(int warning_id, string msg = "")
	{ 
		if (_current_warning != warning_id)
        {
            showImmediateMessage(ControllerSettings.WARNINGS[warning_id]);
            _current_warning = warning_id;
        }
	} 
	
	private void showImmediateMessage(string msg)
	{
		// Stopping the running timer first gives a new warning a fresh two seconds, so the
		// previous timer cannot clear it early.
		StopCoroutine("scaleWarning");
		
		//Get the current component that is active right now
		if(MenuManager.current_component is Hud)
		{
			Hud hud = (Hud)MenuManager.current_component;	
			hud._text_warning_msg = msg;
		}
			
		StartCoroutine("scaleWarning");
	}
 
	
	
	private IEnumerator scaleWarning()
	{
		int duration = 2;
		float time = 0;
		
		while(time < duration)
		{
			time += Time.deltaTime;
			
			yield return null;
		}
		
		showImmediateMessage("");
		StopCoroutine("scaleWarning");
	}
}

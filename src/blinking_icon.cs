/*
 * Pulses the renderer's material colour as a grey between about 0.25 and 0.48 brightness, moving
 * one unit per second and restarting from the bright end, fading, on each enable.
 */
using UnityEngine;

public class blinking_icon : MonoBehaviour {

	float timer;
	Color c;
	float brightness = 0.48f;
	bool fade = true;
	// Use this for initialization
	void Start () {
		c = renderer.material.color;


		
		
	}
	
	void OnEnable(){
		brightness = 0.48f;
		fade = true;
	}
	// Update is called once per frame
	void Update () {
		if(fade){
			brightness-= Time.deltaTime*1;
		}else{
			brightness+= Time.deltaTime*1;
		}

		if(brightness < 0.25f || brightness > 0.48f){
			fade = !fade;
		}

		c.r = brightness;
		c.g = brightness;
		c.b = brightness;
		renderer.material.color = c;
	}
}

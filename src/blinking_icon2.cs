/*
 * Pulses the object's scale by shrinking and growing it each frame, reversing direction when the x
 * scale drops below 0.75 or rises above 1.
 */
using UnityEngine;

public class blinking_icon2 : MonoBehaviour {
	
	float timer;
	Color c;
	Vector3 scle;
	float brightness = 1f;
	bool fade = true;
	float speed = 2f;
	// Use this for initialization
	void Start () {
		scle = transform.localScale;

	}
	
	void OnEnable(){
	
		fade = true;
		scle = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		if(fade){
			scle = transform.localScale;
			// Each step changes the scale by its own size times deltaTime/speed, so it shrinks at
			// half its size per second; e.g. x 1.0 at deltaTime 0.02 becomes 0.99.
			scle = scle-new Vector3(Time.deltaTime*(scle.x/speed),Time.deltaTime*(scle.y/speed),Time.deltaTime*(scle.z/speed));  
			transform.localScale = scle;
		}else{
			scle = transform.localScale;
			scle = scle+new Vector3(Time.deltaTime*(scle.x/speed),Time.deltaTime*(scle.y/speed),Time.deltaTime*(scle.z/speed));  
			transform.localScale = scle;
		}
		
		if(scle.x < 0.75f){
			fade = false;
		}
		
		if(scle.x > 1f ){
			fade = true;
		}
		
		
		
		
	}
}

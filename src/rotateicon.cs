/*
 * Turns an icon to face the car and bobs it between height minus offset and height plus offset at
 * speed units per second, but only while the car is within 500 units.
 */
using UnityEngine;

public class rotateicon : MonoBehaviour{
	public float offset = 2;
	public float speed = 10;
	GameObject car;
	Vector3 rot;
	Vector3 pos;
	bool dir;
	float height;
	TrafficRules2 rules2;

	void Start () {
		car = GameObject.Find ("Car");
		height = transform.position.y;
	}
	
	void OnEnable(){
		car = GameObject.Find ("Car");
		// height is recaptured each time the icon is enabled, so the bob range centres on its
		// position at that moment.
		height = transform.position.y;
		rules2 = car.GetComponent<TrafficRules2> ();
	}

	void Update(){

	    // GameObject.Find returns only active objects, so an inactive car reference is swapped for
	    // any active object named Car.
	    if (!car.activeSelf) {
				car = GameObject.Find ("Car");
		}

		if (Vector3.Distance (transform.position, car.transform.position) < 500) {

						transform.LookAt (car.transform);
						rot = transform.eulerAngles;
						pos = transform.position;

						// Past either bound the position is clamped to it and the direction flips,
						// so the icon bounces between the two.
						if (pos.y > height + offset || pos.y < height - offset) {
								
							if(pos.y > height + offset){
								pos.y = height + offset;
							}
							else{
								pos.y = height - offset;
							}
							dir = !dir;
						}
			
						if (dir) {
								pos.y += Time.deltaTime * speed;
						} else {
								pos.y -= Time.deltaTime * speed;
						}
			
						// Forces the pitch to 90 after LookAt and keeps the other angles it
						// produced.
						rot.x = 90;

						transform.eulerAngles = rot;
						transform.position = pos;
				}
	}
}

/*
 * Turns the speedometer needle from the car's forward velocity and writes a scaled speed into its
 * TrafficRules2.
 */
using UnityEngine;

public class speedgauge : MonoBehaviour {
	public GameObject car;
	private float speed;
	private float timer;
	private TrafficRules2 trf; 
	
	void OnEnable ()
	{
		car=GameObject.Find ("Car");
		trf=GameObject.Find ("Car").GetComponent<TrafficRules2>();
	}
	// Use this for initialization
	void Start () {
		car=GameObject.Find ("Car");
		trf=GameObject.Find ("Car").GetComponent<TrafficRules2>();
	}

	// Update is called once per frame
	void Update () {
		if(!car.activeSelf)
		{
			car=GameObject.Find ("Car");
			trf=car.GetComponent<TrafficRules2>();
		}
		// Only the local z velocity counts, and reversing is clamped to zero.
		speed = car.transform.InverseTransformDirection(car.rigidbody.velocity).z;
		if(speed<0f)
		{
			speed=0f;
		}
		// 75 units map to full sweep. For example, 37.5 gives 0 degrees and a TrafficRules2 speed
		// of 70.
		transform.eulerAngles=new Vector3(0f,0f,105f-speed/75f*210f);
		trf.speed=speed/75f*140f;
	}
}

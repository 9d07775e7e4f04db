/*
 * Turns the needle to match the engine rpm read from the car's CarSound.
 */
using UnityEngine;

public class rpmgauge : MonoBehaviour {
	public GameObject car;
	public TrafficRules2 distance;
	private float rpm;
	public CarSound snd;
	// Use this for initialization
	void Start () {
	
	}
	void OnEnable ()
	{
		car=GameObject.Find ("Car");
		distance= car.GetComponent<TrafficRules2>();
		snd=car.GetComponent<CarSound>();
	}
	// Update is called once per frame
	void Update () {
		// GameObject.Find returns only active objects, so an inactive cached car is replaced by
		// the active "Car".
		if(!car.activeSelf)
		{
			car=GameObject.Find ("Car");
			distance= car.GetComponent<TrafficRules2>();
			snd=car.GetComponent<CarSound>();
		}
		rpm = snd.rpm;
		// 0 rpm gives 93 degrees, 3500 gives 0 and 7000 gives -93.
		transform.eulerAngles=new Vector3(0f,0f,93f-rpm/7000f*186f);
	}
}

/*
 * Turns the needle for the fuel level held by the UIFlow player object, and finds the car again
 * whenever the cached one is inactive.
 */
using UnityEngine;

public class meters : MonoBehaviour {
	public TrafficRules2 car;
	private float angle;
	private UIFlow ui;
	void Start ()
	{
		ui=GameObject.Find ("UI Root").GetComponent<UIFlow>();
	}
	void OnEnable ()
	{
		car=GameObject.Find ("Car").GetComponent<TrafficRules2>();
		ui=GameObject.Find ("UI Root").GetComponent<UIFlow>();
	}
	// Update is called once per frame
	void Update () {
		if(!car.gameObject.activeSelf)
		{
			car=GameObject.Find("Car").GetComponent<TrafficRules2>();
		}
		// A full tank gives -60 degrees, half gives 0 and empty gives 60.
		angle=60f-ui.plyr.Gas/ui.plyr.tank*120f;
		transform.eulerAngles=new Vector3(0f,0f,angle);
	}
}

using UnityEngine;

public class gas : MonoBehaviour {

	bool activated = false;
	TrafficRules2 traf;
	
	// Use this for initialization
	void Start () {
		traf = GameObject.Find("Car").GetComponent<TrafficRules2>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Any collider entering shows the button, which stays until it is pressed; each press adds 500
	/// to the car's gas.
	/// </summary>
	void OnTriggerEnter(Collider other){
		activated = true;
	}
	
	void OnGUI(){
		if(activated){
			if(GUI.Button(new Rect(100,100,100,100),"Buy Gas")){
				activated = false;
				traf.gas += 500f;
			}
		}
	}
}

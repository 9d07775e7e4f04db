/*
 * Ends a ride when any collider enters this trigger. It hides the meters and the map, freezes the
 * Car's rigidbody, shows the score panel with the car's score and adds 8 cash, plus 2 more when
 * the score is positive. It then clears the passenger flag and disables its own BoxCollider, so it
 * fires only once.
 */
using UnityEngine;

public class destinationReached : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	bool reached = false;

	public GameObject map;

	public TrafficRules2 car;
	void OnTriggerEnter(Collider other){

		GameObject.Find("UI Root").GetComponent<UIFlow>().displayMeters(false);
		car = GameObject.Find("Car").GetComponent<TrafficRules2>();
		car.rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;

			int cashReceived = 10;
			map.SetActive(false);
			score.SetActive(true);
			total.gameObject.GetComponent<UILabel>().text = car.score.ToString();
		car.cash += 8f;
		if(car.score > 0){
			car.cash += 2f;
		}
		Debug.Log("score "+ car.score);
		
			car.passenger = false;

		GetComponent<BoxCollider>().enabled = false;

	}

	public GameObject score;
	public GameObject total;
	
	void OnGUI(){
		
	}
}

using UnityEngine;

/// <summary>
/// A passenger's pickup or drop point in the street (a trigger). Nothing happens until the ride
/// is accepted (initialized). At the pickup the passenger gets in; at the drop, with the passenger
/// inside, the ride is paid and ends.
/// </summary>
public class pickupanddrop : MonoBehaviour {

	// true on the pickup point, false on the drop point.
	public bool pickupordrop;
	public bool initialized;
	// Read and cleared by passenger, which then opens the passenger screen.
	public bool pickedup;
	// The waiting passenger's model.
	public GameObject pass;
	public int fare;
	public int tip;
	// The score screen's total label: it shows what the ride paid.
	public GameObject total;

	void OnTriggerEnter(Collider other){
		// Only the player's car counts; it is the object named "Car", as everywhere in the taxi game.
		GameObject car = GameObject.Find("Car");
		if(other.attachedRigidbody != car.rigidbody || !initialized)
			return;

		TrafficRules2 rules = car.GetComponent<TrafficRules2>();
		if(pickupordrop){
			pickedup = true;
			pass.SetActive(false);
			initialized = false;
		}
		else if(rules.passenger_inside){
			passenger ride = transform.parent.GetComponent<passenger>();
			UIFlow ui = GameObject.Find("UI Root").GetComponent<UIFlow>();

			// The tip is paid only while the tip timer has time left.
			int paid = fare;
			if(ride.elapsedtime < ride.maximumtime){
				paid += tip;
			}
			ui.plyr.increasecash(paid);
			total.GetComponent<UILabel>().text = paid.ToString();

			rules.passenger_inside = false;
			rules.passenger_selected = false;
			rules.destination_position = car;
			ride.tiptimer.SetActive(false);
			ride.hideMinimapIcons();
			ride.selected = false;
			initialized = false;
			GetComponent<BoxCollider>().enabled = false;
			// The next map opening brings new customers.
			GameObject.Find("passengers").GetComponent<generatePassengers>().destroyCustomers();

			// The score screen holds the car until it is closed (UIFlow.closeScore).
			car.rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
			ui.displayMeters(false);
			ui.score_screen.SetActive(true);
		}
	}
}

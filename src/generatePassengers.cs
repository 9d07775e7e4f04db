using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The level's customers, on the object "passengers": each one is put at its own random pickup
/// point, and drops are picked among the other points. Points are the children of the
/// passengers' point_list, numbered by their order.
/// </summary>
public class generatePassengers : MonoBehaviour {

	public List<GameObject> passengers;
	// True while customers are out on the map.
	public bool active;
	List<int> pickups = new List<int>();

	Transform points(){
		return passengers[0].GetComponent<passenger>().point_list.transform;
	}

	/// <summary>
	/// Every pickup is chosen before any passenger is shown, so no drop lands on a pickup.
	/// </summary>
	public void generateCustomers(){
		List<int> free = new List<int>();
		for(int i = 0; i < points().childCount; i++){
			free.Add(i);
		}
		pickups = new List<int>();
		for(int i = 0; i < passengers.Count; i++){
			int point = free[Random.Range(0, free.Count)];
			free.Remove(point);
			pickups.Add(point);
		}
		for(int i = 0; i < passengers.Count; i++){
			passengers[i].GetComponent<passenger>().showPassenger(pickups[i]);
		}
		active = true;
	}

	// Shows every customer at its pickup point again, as showPassenger did.
	public void showCustomers(){
		foreach(GameObject customer in passengers){
			passenger pass = customer.GetComponent<passenger>();
			foreach(Transform child in points().GetChild(pass.start_index)){
				if(child.gameObject.name != "drop"){
					child.gameObject.SetActive(true);
				}
			}
		}
	}

	public void hideCustomers(){
		foreach(Transform point in points()){
			foreach(Transform child in point){
				child.gameObject.SetActive(false);
			}
		}
	}

	public void destroyCustomers(){
		hideCustomers();
		active = false;
	}

	/// <summary>
	/// Drops the ride of the chosen passenger: its points stop reacting and its icons and tip
	/// timer go, and the car has no destination left.
	/// </summary>
	public void abandonCustomer(){
		foreach(GameObject customer in passengers){
			passenger pass = customer.GetComponent<passenger>();
			if(pass.selected){
				pass.hideMinimapIcons();
				pass.tiptimer.SetActive(false);
				pass.pickuppoint.GetComponent<pickupanddrop>().initialized = false;
				pass.destination.GetComponent<pickupanddrop>().initialized = false;
				pass.destination.GetComponent<BoxCollider>().enabled = false;
				pass.selected = false;
			}
		}
		GameObject.Find("Car").GetComponent<TrafficRules2>().destination_position = GameObject.Find("Car");
	}

	// A random point that is no customer's pickup.
	public int getDestination(){
		List<int> free = new List<int>();
		for(int i = 0; i < points().childCount; i++){
			if(!pickups.Contains(i)){
				free.Add(i);
			}
		}
		return free[Random.Range(0, free.Count)];
	}
}

using UnityEngine;

/// <summary>
/// A gas station's trigger (tagged gas_station): the car driving in opens the gas purchase screen.
/// </summary>
public class gasStation : MonoBehaviour {

	// UIFlow clears it on every station after a purchase.
	public bool gas_station_selected;

	void OnTriggerEnter(Collider other){
		if(other.attachedRigidbody != GameObject.Find("Car").rigidbody)
			return;

		gas_station_selected = true;
		UIFlow ui = GameObject.Find("UI Root").GetComponent<UIFlow>();
		ui.displayMeters(false);
		ui.gas_stn_screen.SetActive(true);
	}
}

using UnityEngine;

/// <summary>
/// A taxi stand's trigger (UIFlow's taxi1_pos to taxi3_pos): the car driving in opens the
/// customer panel, the parent of UIFlow.customer_selected.
/// </summary>
public class TaxiStand : MonoBehaviour {

	// UIFlow clears it when a customer is confirmed.
	public bool taxi_stand_selected;

	void OnTriggerEnter(Collider other){
		if(other.attachedRigidbody != GameObject.Find("Car").rigidbody)
			return;

		taxi_stand_selected = true;
		UIFlow ui = GameObject.Find("UI Root").GetComponent<UIFlow>();
		ui.customer_selected.transform.parent.gameObject.SetActive(true);
	}
}

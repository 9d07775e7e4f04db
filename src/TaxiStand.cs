using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A taxi stand's trigger (UIFlow's taxi1_pos to taxi3_pos): the car driving in opens the
/// customer panel, the parent of UIFlow.customer_selected, showing this stand's row of customers
/// only (the panel's children "taxi stand 1" to "taxi stand 3", which confirming hides again).
/// </summary>
public class TaxiStand : MonoBehaviour {

	// UIFlow clears it when a customer is confirmed.
	public bool taxi_stand_selected;

	void OnTriggerEnter(Collider other){
		if(other.attachedRigidbody != GameObject.Find("Car").rigidbody)
			return;

		taxi_stand_selected = true;
		UIFlow ui = GameObject.Find("UI Root").GetComponent<UIFlow>();
		GameObject panel = ui.customer_selected.transform.parent.gameObject;
		panel.SetActive(true);
		string row = "taxi stand " + (new List<GameObject>{ui.taxi1_pos, ui.taxi2_pos, ui.taxi3_pos}.IndexOf(gameObject) + 1);
		foreach(Transform child in panel.transform){
			if(child.name.StartsWith("taxi stand ")){
				child.gameObject.SetActive(child.name == row);
			}
		}
		// The row points the car at its centred customer again (customerGUI.Update).
		panel.transform.Find(row).GetComponentInChildren<customerGUI>().initial_destination_set = false;
	}
}

using UnityEngine;

/// <summary>
/// GPS state on the "Main" object, which TrafficRules2 takes over when the car starts: the
/// destination (null for none) and whether a passenger is selected.
/// </summary>
public class gpsdata : MonoBehaviour {

	public GameObject destination;
	public bool passenger_selected;
}

using UnityEngine;

/// <summary>
/// A bus stop: the spot the bus stops at, the camera shown while boarding, the indicator shown
/// on approach and the passengers waiting there.
/// </summary>
public class BusStopData : MonoBehaviour {

	public Camera bus_stop_camera;
	public GameObject _indicator;

	public int _passengers_waiting;
	// One model per waiting passenger; boarding hides them from the last one down.
	public GameObject[] _passengers;
	// How many get down at the next stop; -1 means everyone.
	public int _passengers_to_get_down_on_next_bustop = -1;
	// Seconds given to reach the next stop.
	public int _time_to_next_bustop;
	// At the last stop the level ends instead of boarding.
	public bool _last_bus_stop;

	// The bus must come within 10 units of this point, the stop's own position.
	public Vector3 target_pos{
		get{ return transform.position; }
	}

	public void showIndicator(){
		_indicator.SetActive(true);
	}

	public void dontShowIndicator(){
		_indicator.SetActive(false);
	}

	/// <summary>
	/// Called once boarding here is over: the indicator goes off and the stop is done with.
	/// </summary>
	public void disable(){
		dontShowIndicator();
		enabled = false;
	}
}

using UnityEngine;

/// <summary>
/// The level's bus stops, visited in the order of _bus_stops.
/// </summary>
public class BusStopManager : MonoBehaviour {

	public BusStopData[] _bus_stops;
	private int _next_index;

	// null once every stop has been visited.
	public BusStopData next_bus_stop{
		get{
			if(_next_index < _bus_stops.Length)
				return _bus_stops[_next_index];
			return null;
		}
	}

	public void updateNextBusStop(){
		_next_index++;
	}
}

using UnityEngine;

/// <summary>
/// The AI car as the spawners set it up: a Driving car that is also given the route data, the
/// route it was put on and the waypoint it starts from.
/// </summary>
public class AiSetup : Driving {

	public ReadRoute _route_data;
	public int AI_route;
	public int AI_waypoint;

	/// <summary>
	/// Starts the car at waypoint wp: Start places it there, facing waypoint wp + 1.
	/// </summary>
	public void init(int wp){
		_current_waypoint = wp;
	}
}

/*
 * Builds one flat waypoint list per route from ReadRoute data at Start, and can spawn AI cars that
 * get a random route, a start index into its list and the shared route data. Start must run before
 * spawn, since spawn reads both the route data and the lists that Start fills.
 */
using UnityEngine;
using System.Collections.Generic;

public class aicarspawning : MonoBehaviour {

	public List<GameObject> ai_cars;

	List<List<Vector3>> waypoints;
	ReadRoute _route_data;
	public bool generated = false;
	// Use this for initialization
	void Start () {
		waypoints = new List<List<Vector3>>();
		_route_data = new ReadRoute();
		_route_data.Read();
		int segment_index = 0;
		for(var a = 0; a<_route_data.Routes.Count; a++){
			waypoints.Add(new List<Vector3>());
			for(var b = 0; b<_route_data.Routes[a].Roads.Count; b++){
				// A road with more than one segment contributes the waypoints of its second listed
				// segment, otherwise its first; a road whose first segment value equals 11 always
				// uses the first.
				if(_route_data.Routes[a].Roads[b].Segments.Count > 1){
				segment_index = 1;
				}else{
					segment_index = 0;
				}
				if(_route_data.Routes[a].Roads[b].Segments[0]==11){
					segment_index=0;
				}
				// Waypoints of every road are appended in order to the list of the current route,
				// which is the last list added.
				for(var c = 0; c<_route_data.Segments[_route_data.Routes[a].Roads[b].Segments[segment_index]].Waypoints.Count; c++){
				
					waypoints[waypoints.Count-1].Add( _route_data.Segments[_route_data.Routes[a].Roads[b].Segments[segment_index]].Waypoints[c] );
					
				}
			}		
		}



	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void genenrate(){
		// generated makes this a one-shot; later calls do nothing.
		if(!generated){
			generated = true;
			for(int a = 0; a<0; a++){
				spawn();
			}
		}
	}


	private void spawn(){
		GameObject car = Instantiate(ai_cars[Random.Range(0,ai_cars.Count)])as GameObject;
		car.GetComponent<AiSetup>()._route_data = _route_data;
		int route = Random.Range(0,_route_data.Routes.Count);
		// Random.Range excludes its int upper bound, so the start index runs from 1 to Count-6 and
		// leaves at least five waypoints ahead; e.g. 40 waypoints give 1..34.
		int wp = Random.Range(1,waypoints[route].Count-5);
		car.GetComponent<AiSetup>().AI_route = route;
		car.GetComponent<AiSetup>().AI_waypoint = wp;
		car.GetComponent<AiSetup>()._waypoints = waypoints[route];
		car.GetComponent<AiSetup>().init(wp);
	}
}

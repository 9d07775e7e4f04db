using UnityEngine;

/// <summary>
/// A flythrough path: sits on the parent of its FlythoughWaypoint objects, which are visited in
/// child order.
/// </summary>
public class FlythoughController : MonoBehaviour {

	// Draws the path, a line from each waypoint to the next; a selected waypoint asks for it.
	public void DrawGizmoStuff(){
		FlythoughWaypoint[] waypoints = GetComponentsInChildren<FlythoughWaypoint>();
		for(int i = 1; i < waypoints.Length; i++){
			Gizmos.DrawLine(waypoints[i - 1].CurrentPosition, waypoints[i].CurrentPosition);
		}
	}
}

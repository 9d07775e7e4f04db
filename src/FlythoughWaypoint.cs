/*
 * Marks a flythrough point with an icon gizmo and, when it is selected, has the
 * FlythoughController found under its parent draw its gizmos.
 */
using UnityEngine;

public class FlythoughWaypoint : MonoBehaviour 
{
	
	public Vector3 CurrentPosition {
		get {return transform.position;}
	}

	void OnDrawGizmos(){Gizmos.DrawIcon(transform.position, "s.tif");}
	
	void OnDrawGizmosSelected()
	{
		(transform.parent.GetComponentInChildren(typeof(FlythoughController)) as FlythoughController).DrawGizmoStuff();
	}
}

/*
 * Component whose selected-gizmo hook is empty, so it draws nothing.
 */
using UnityEngine;

public class WayPointNode : MonoBehaviour {
	 void OnDrawGizmosSelected() {
     
	} 
}

/*
 * Scene-view gizmo: a red sphere at child "start", a yellow sphere at child "end" and a yellow
 * line joining them. A missing child falls back to this object's position.
 */
using UnityEngine;

public class DrawGizmoVector : MonoBehaviour {
	
	void OnDrawGizmos() {
		Vector3 start = transform.position;
		Vector3 end = transform.position;
		
        foreach (Transform tf in transform)
        {
			if(tf != transform){
	            if(tf.name == "start"){
		            start = tf.position;
				}
		        if(tf.name == "end"){
			        end = tf.position;
				}
			}
        }
		
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(start, 0.2f);
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(end, 0.2f);
		
		Gizmos.DrawLine(start, end);
	}
}

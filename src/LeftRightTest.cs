/*
 * Each frame, sets dirNum to 1 if target lies to the right of this object, -1 if to the left, and
 * 0 if straight ahead or behind, judged about its up axis.
 */
using UnityEngine;

public class LeftRightTest : MonoBehaviour {

	public Transform target;
	public float dirNum;

	private void Update() {
		Vector3 faceDir  = (target.position - transform.position);
	
		dirNum = AngleDir( transform.forward, faceDir, transform.up);
		
	}

	float AngleDir(Vector3 fwd,Vector3 targetDir, Vector3 up){
	
		Vector3 perp = Vector3.Cross( fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		
	
	
		if (dir > 0){
			return 1;
		}
		
		if(dir < 0){
			return -1;
		}
		
		return 0;
	}
}

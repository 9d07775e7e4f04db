/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class FOVchanger : MonoBehaviour {


	void Start () {
	}
	
	void Update () {

	}
}

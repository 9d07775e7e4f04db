using UnityEngine;

public class GameObjectEditor : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Turns itself off at start, so it does no per-frame work.
		this.enabled = false;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

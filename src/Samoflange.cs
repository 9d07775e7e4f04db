using UnityEngine;

public class Samoflange : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Turns 30 degrees per second about the local Y axis, at any frame rate.
		transform.Rotate(new Vector3(0, 30 * Time.deltaTime, 0));
	}
}

using UnityEngine;

/// <summary>
/// Common base for the menu and overlay scripts; it adds no behaviour.
/// </summary>
public class BaseGui : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

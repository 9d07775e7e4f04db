using UnityEngine;

/// <summary>
/// Holds three control toggles for the inspector; no logic uses them here.
/// </summary>
public class PickControls : MonoBehaviour {
	public UIToggle control1;
	public UIToggle control2;
	public UIToggle control3;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

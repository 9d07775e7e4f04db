using UnityEngine;

public class minimapBorder : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Frame size tracks the screen: on 1920x1080 the inset is about 441.6 x 405 pixels,
		// anchored at the bottom-left corner.
		GetComponent<GUITexture> ().pixelInset = new Rect (0f, 0f, (0.23f * Screen.width), (0.375f * Screen.height));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

// Credits scroll within table
public class movecredits : MonoBehaviour {
	
	void Start () {
	}
	
	public UIScrollBar creditsscroll; //UIScrollBar script reference for value
	private float timer;
	Vector3 pos;
	
	void Update () {

		timer += Time.deltaTime;

		// At 0.05 per second a full pass of the credits takes about 20 seconds.
		creditsscroll.value = creditsscroll.value + (Time.deltaTime * 0.05f); // Speed of text scroll

		// Looks one frame ahead, so the scroll wraps to the top before the bar would reach 1
		// rather than after.
		if (creditsscroll.value + (Time.deltaTime * 0.05f) > 1f) { // Whenever the credits exceed the total max distance value, reset the text scroll to top
			creditsscroll.value = 0f;
		}

		pos = transform.localPosition;
		// Scrollbar value 0..1 maps to a 0..1750 local height, e.g. 0.5 puts the text at y = 875.
		pos.y = creditsscroll.value * 1750f; // Physical Transform of Text to match calculated text scroll through UIScrollBar

		transform.localPosition = pos;

	}
}

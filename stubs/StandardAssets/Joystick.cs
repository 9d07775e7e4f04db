// Stand-in for Unity's standard assets: the on-screen joystick, a behaviour whose position follows a touch on its GUITexture.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	/// <summary>
	/// The stick's tilt, -1 to 1 on each axis: where a touch on the GUITexture's pixelInset (screen pixels, y up) lies
	/// against its centre; zero with no touch on it.
	/// </summary>
	public Vector2 position;

	void Update()
	{
		Rect area = GetComponent<GUITexture>().pixelInset;
		position = Vector2.zero;
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled && area.Contains(touch.position))
				position = new Vector2((touch.position.x - area.center.x) / (area.width / 2), (touch.position.y - area.center.y) / (area.height / 2));
		}
	}
}

// Stand-in for FingerGestures: a component in the scene that turns a drag of the mouse or a touch, once let go, into a swipe event.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection { Right, Left, Up, Down }

	public delegate void SwipeEventHandler(int fingerIndex, Vector2 startPos, SwipeDirection direction, float velocity);

	/// <summary>A finger (0 for the mouse) was dragged and let go: where it started (screen pixels, y up), which way, and how fast (pixels a second).</summary>
	public static event SwipeEventHandler OnFingerSwipe;

	/// <summary>Shorter drags are taps, not swipes.</summary>
	const float MIN_SWIPE_DISTANCE = 10;

	Vector2 _mouse_start;
	float _mouse_start_time;
	readonly Dictionary<int, Vector2> _touch_starts = new Dictionary<int, Vector2>();
	readonly Dictionary<int, float> _touch_start_times = new Dictionary<int, float>();

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			_mouse_start = Input.mousePosition;
			_mouse_start_time = Time.time;
		}
		if (Input.GetMouseButtonUp(0))
			Swipe(0, _mouse_start, Input.mousePosition, Time.time - _mouse_start_time);

		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began)
			{
				_touch_starts[touch.fingerId] = touch.position;
				_touch_start_times[touch.fingerId] = Time.time;
			}
			else if (touch.phase == TouchPhase.Ended && _touch_starts.ContainsKey(touch.fingerId))
			{
				Swipe(touch.fingerId, _touch_starts[touch.fingerId], touch.position, Time.time - _touch_start_times[touch.fingerId]);
				_touch_starts.Remove(touch.fingerId);
			}
		}
	}

	/// <summary>Raises OnFingerSwipe for a drag long enough, its direction by the larger of its two moves.</summary>
	void Swipe(int finger, Vector2 start, Vector2 end, float duration)
	{
		Vector2 move = end - start;
		if (move.magnitude < MIN_SWIPE_DISTANCE || OnFingerSwipe == null)
			return;
		SwipeDirection direction;
		if (Mathf.Abs(move.x) >= Mathf.Abs(move.y))
			direction = move.x > 0 ? SwipeDirection.Right : SwipeDirection.Left;
		else
			direction = move.y > 0 ? SwipeDirection.Up : SwipeDirection.Down;
		OnFingerSwipe(finger, start, direction, move.magnitude / duration);
	}
}

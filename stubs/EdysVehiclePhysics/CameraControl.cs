// Stand-in for Edy's vehicle physics: the main camera's control: follows its target from the chosen view, or from above as a map.
using UnityEngine;

public class CameraControl : MonoBehaviour
{
	/// <summary>What the camera follows.</summary>
	public Transform Target;
	/// <summary>Whether the rear-view mirrors are shown.</summary>
	public bool showMirrors = false;

	// The views, as a place and a point to look at, both in the target's own space:
	// behind, far behind, driver's seat, bonnet, side, front.
	static readonly Vector3[] _view_positions = { new Vector3(0, 3, -8), new Vector3(0, 6, -16), new Vector3(-0.4f, 1.5f, 0.5f), new Vector3(0, 1.2f, 2), new Vector3(6, 2, 0), new Vector3(0, 3, 10) };
	static readonly Vector3[] _view_targets = { new Vector3(0, 1, 0), new Vector3(0, 1, 0), new Vector3(-0.4f, 1.2f, 10), new Vector3(0, 1, 12), new Vector3(0, 1, 0), new Vector3(0, 1, 0) };
	const float MAP_HEIGHT = 100;

	int _current_view = 0;
	bool _show_map = false;

	/// <summary>The next view, back to the first after the last.</summary>
	public void Next()
	{
		_current_view = (_current_view + 1) % _view_positions.Length;
	}

	/// <summary>Shows view n (0 to 5); the map gives way to it.</summary>
	public void SwitchTo(int n)
	{
		_current_view = n;
		_show_map = false;
	}

	/// <summary>Turns the map (the target seen from straight above) on or off.</summary>
	public void ToggleMap()
	{
		_show_map = !_show_map;
	}

	void LateUpdate()
	{
		if (!Target)
			return;
		if (_show_map)
		{
			transform.position = Target.position + Vector3.up * MAP_HEIGHT;
			transform.LookAt(Target.position, Target.forward);
		}
		else
		{
			transform.position = Target.TransformPoint(_view_positions[_current_view]);
			transform.LookAt(Target.TransformPoint(_view_targets[_current_view]));
		}
	}
}

// Stand-in for Edy's vehicle physics: the views fixed on the car (its child cameras), one shown at a time.
using UnityEngine;

public class CarCameras : MonoBehaviour
{
	/// <summary>Whether the chosen fixed camera is shown; the others are always off.</summary>
	public bool showFixedCams = false;

	int _current_camera = 0;

	/// <summary>Chooses the car's next fixed camera, back to the first after the last.</summary>
	public void Next()
	{
		int count = GetComponentsInChildren<Camera>(true).Length;
		_current_camera = count > 0 ? (_current_camera + 1) % count : 0;
	}

	void LateUpdate()
	{
		Camera[] cameras = GetComponentsInChildren<Camera>(true);
		for (int i = 0; i < cameras.Length; i++)
			cameras[i].enabled = showFixedCams && i == _current_camera;
	}
}

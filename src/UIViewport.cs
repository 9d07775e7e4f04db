using UnityEngine;

/// <summary>
/// This script allows you to adjust the size of a 2D camera's viewport by specifying the area in world coordinates that you wish to be visible. The camera will be adjusting
/// to show only the specified area and all UI work will be constrained to that visible region, effectively taking care of any cropping.
/// You can have multiple such cameras showing different world-space content on the screen simultaneously.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Source camera determines the rectangle that's used by this camera.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Top-left corner of the source rectangle.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Bottom-right corner of the source rectangle.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Full size is used to adjust the dynamic font sizes, to keep them crisp. Half the full size should equate to 100% in size.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	/// <summary>
	/// Cache the camera.
	/// </summary>

	void Start ()
	{
		mCam = camera;
		// Falls back to the main camera when no source camera is assigned, so LateUpdate always
		// has a camera to project the corners with.
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Move the camera and adjust the viewport after all of the objects in the scene have been moved.
	/// Doing it in LateUpdate() ensures that there won't be 1-frame visible glitches.
	/// </summary>

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Builds a normalized viewport rect; y comes from the bottom-right corner because
			// screen y grows upward. On 1000x500 with tl (100,400) and br (600,100) it gives (0.1,
			// 0.2, 0.5, 0.6).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

			// With fullSize 1 and rect height 0.6, the orthographic size is 0.6.
			float h = fullSize * rect.height;

			// Assigns only on change so an unchanged rect is not written every frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != h) mCam.orthographicSize = h;
		}
	}
}

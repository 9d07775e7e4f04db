// Stand-in for Edy's vehicle physics: a camera that follows its target smoothly, from behind and above.
using UnityEngine;

public class CamSmoothFollow : MonoBehaviour
{
	/// <summary>What the camera follows.</summary>
	public Transform target;
	/// <summary>How high above the target the camera stays.</summary>
	public float height = 5.0f;

	const float DISTANCE = 10;
	const float DAMPING = 3;

	void LateUpdate()
	{
		if (!target)
			return;
		Vector3 wanted = target.position - target.forward * DISTANCE + Vector3.up * height;
		transform.position = Vector3.Lerp(transform.position, wanted, DAMPING * Time.deltaTime);
		transform.LookAt(target);
	}
}

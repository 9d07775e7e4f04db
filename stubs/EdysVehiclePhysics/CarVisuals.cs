// Stand-in for Edy's vehicle physics: what the car shows: its brake and reverse lights, and the odometer (metres driven).
using UnityEngine;

public class CarVisuals : MonoBehaviour
{
	/// <summary>Metres driven, added up from the rigidbody's speed each fixed step.</summary>
	public float _distance_t_m = 0;

	bool _brake_left, _brake_right, _reverse_left, _reverse_right;

	/// <summary>Lights the left and right brake lights for this fixed step.</summary>
	public void doBrakeLights(bool left, bool right)
	{
		_brake_left = left;
		_brake_right = right;
	}

	/// <summary>Lights the left and right reverse lights for this fixed step.</summary>
	public void doReverseLights(bool left, bool right)
	{
		_reverse_left = left;
		_reverse_right = right;
	}

	/// <summary>
	/// Lights stay on only while the controls ask for them each step: this runs before the car's
	/// ControllerSetup, which [RequireComponent] adds after this component.
	/// </summary>
	void FixedUpdate()
	{
		_brake_left = _brake_right = _reverse_left = _reverse_right = false;
		_distance_t_m += rigidbody.velocity.magnitude * Time.deltaTime;
	}
}

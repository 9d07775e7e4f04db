// Stand-in for Edy's vehicle physics: the engine sound's state: the gear and engine rpm, following the car's speed and direction.
using UnityEngine;

public class CarSound : MonoBehaviour
{
	/// <summary>Engine revolutions a minute: idle at a stop, rising through each gear.</summary>
	public float rpm = 0;
	/// <summary>1 and up going forward, -1 in reverse, 0 (neutral) when stopped.</summary>
	public int currentGear = 0;

	const float IDLE_RPM = 800;
	const float MAX_RPM = 6000;
	const float GEAR_SPAN = 8;
	const int TOP_GEAR = 5;

	void Update()
	{
		float speed = Vector3.Dot(rigidbody.velocity, transform.forward);
		if (speed > 0.1f)
			currentGear = Mathf.Min(1 + (int)(speed / GEAR_SPAN), TOP_GEAR);
		else if (speed < -0.1f)
			currentGear = -1;
		else
			currentGear = 0;

		// How far into its gear the car is (m/s since the gear began).
		float inGear = currentGear > 0 ? speed - (currentGear - 1) * GEAR_SPAN : Mathf.Abs(speed);
		rpm = IDLE_RPM + Mathf.Clamp01(inGear / GEAR_SPAN) * (MAX_RPM - IDLE_RPM);
	}
}

// Stand-in for Edy's vehicle physics: the car's drive, moving its rigidbody by the steering, motor and brake inputs it is given.
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class CarControl : MonoBehaviour
{
	/// <summary>Motor push at full throttle, in steps of 2 m/s² (less as the car nears its top speed).</summary>
	public float motorPerformancePeak = 2;
	/// <summary>Braking at full pedal or handbrake, in steps of 4 m/s².</summary>
	public float brakeForceFactor = 2;
	/// <summary>Wheel angle at full steering, in degrees.</summary>
	public float steerMax = 20;
	/// <summary>Part of steerMax the wheels turn in one fixed step.</summary>
	public float _steering_speed = 0.03f;

	const float MOTOR_ACCELERATION = 2;
	const float BRAKE_DECELERATION = 4;
	const float ROLLING_DECELERATION = 2;
	const float TOP_SPEED = 30;
	const float WHEELBASE = 2.5f;

	float _steer, _motor, _brake, _handbrake;
	int _power_state;
	float _steer_angle;

	/// <summary>
	/// The inputs the car drives by from now on: steer -1 (left) to 1 (right), motor, brake and
	/// handbrake 0 to 1, power state 1 forward, -1 reverse, 0 none (the motor does not push).
	/// </summary>
	public void setControlParams(float steer, float motor, float brake, float handbrake, int powerState)
	{
		_steer = steer;
		_motor = motor;
		_brake = brake;
		_handbrake = handbrake;
		_power_state = powerState;
	}

	public bool isLeftBlinkerOn()
	{
		return GetComponent<ControllerSetup>()._user_inputs._left_blinker_input != 0;
	}

	public bool isRightBlinkerOn()
	{
		return GetComponent<ControllerSetup>()._user_inputs._right_blinker_input != 0;
	}

	void FixedUpdate()
	{
		Rigidbody body = rigidbody;
		Vector3 forward = transform.forward;
		float speed = Vector3.Dot(body.velocity, forward);

		// Brakes, and rolling resistance while the motor does not push, take speed away, down to a stop and no further.
		float braking = (Mathf.Clamp01(_brake + _handbrake) * brakeForceFactor * BRAKE_DECELERATION + (_power_state * _motor == 0 ? ROLLING_DECELERATION : 0)) * Time.deltaTime;
		speed -= Mathf.Clamp(speed, -braking, braking);

		// The motor pushes the way the power state says, less the closer the car is to its top speed that way.
		speed += _power_state * _motor * motorPerformancePeak * MOTOR_ACCELERATION * Mathf.Clamp01(1 - _power_state * speed / TOP_SPEED) * Time.deltaTime;

		// The wheels turn toward the steering input at _steering_speed, and grip: the car goes
		// where it points, turning by its speed and wheel angle.
		float step = steerMax * _steering_speed;
		_steer_angle += Mathf.Clamp(_steer * steerMax - _steer_angle, -step, step);
		body.velocity = forward * speed + Vector3.up * body.velocity.y;
		body.angularVelocity = transform.up * (speed * (float)System.Math.Tan(_steer_angle * Mathf.Deg2Rad) / WHEELBASE);
	}
}

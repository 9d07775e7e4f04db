using UnityEngine;

/// <summary>
/// Reads the device acceleration once a step, so every control scheme of that step sees the same
/// reading.
/// </summary>
public static class AccelerationHelper {

	private static Vector3 _acceleration;

	public static Vector3 Acceleration{
		get{ return _acceleration; }
	}

	public static void OnUpdate(){
		_acceleration = Input.acceleration;
	}
}

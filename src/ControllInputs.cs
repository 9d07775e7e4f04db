/*
 * Bundles the per-frame driving inputs and speeds into one plain value; since it is a struct, each
 * assignment copies it, so changes made to a copy stay local.
 */
using UnityEngine;

public struct ControllInputs
{
	public float _steering_input;
	public float _acceleration_input;
	public float _reverse_input;
	public float _handbrake_input;
	
	public float _acceleration_speed;
	public float _sideways_speed;
	public float _rotation_speed;
	public float _abs_speed;
	public float motor_input,brake_input;
	public int _left_blinker_input;
	public int _right_blinker_input;
	public int _open_doors;
};

using UnityEngine;

/// <summary>
/// These are the ways the vehicle can be controlled, from player input to AI.
/// </summary>
public enum ControllerOptions
{
	KEYBOARD,
	COMPLETE_ACCELEROMETER,
	LEFT_JOYSTICK,
	RIGHT_JOYSTICK,
	AI,
	LEFT_SLIDER,
	LEFT_SLIDER_ACCELEROMETER,
	GTA_STYLE_CONTOLLER,
	RIGHT_BUTTONS_ACCELEROMETER,
	STEERING_WHEEL,
	DISABLE
};

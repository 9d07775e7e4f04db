/// <summary>
/// Names for input controls as string constants, a minimum gear speed of 0.2, and WARNINGS, a list
/// of penalty and bonus messages.
/// </summary>
public class ControllerSettings
{
    public const string ACCELERATOR_TOUCHPAD = "accelerator_touchpad";
    public const string BRAKE_TOUCHPAD = "brake_touchpad";
    public const string OPEN_DOOR_TOUCHPAD = "open_door_touchpad";
    public const string LEFT_BLINKER_TOUCHPAD = "left_blinker_touchpad";
    public const string LEFT_JOYSTICK = "left_joystick";
    public const string MOVE_LEFT_TOUCHPAD = "move_left_touchpad";
    public const string MOVE_RIGHT_TOUCHPAD = "move_right_touchpad";
    public const string SLIDER = "slider";
    public const string STEERING = "steering";
    public const string RIGHT_BLINKER_TOUCHPAD = "right_blinker_touchpad";
    public const float GEAR_SPEED_MIN = 0.2f;
    
    /// <summary>
    /// Each message carries its own point value as text, such as "RED LIGHT PENALTY - 200". The
    /// array is static but not readonly, so any code can replace or edit it.
    /// </summary>
    public static string[] WARNINGS = {"COLLISION - 100",
										"OUT OF LANE - USE BLINKER - 10",
										"RED LIGHT PENALTY - 200",
										"DOOR NOT OPENED AT BUS STOP - 5",
										"SUDDEN BRAKES - 5",
										"PERFECRT MILE +5",
										"WRONG WAY -10"
										};
}

/// <summary>
/// The warning ids passed to MessageHandler.QueueHudMessage, as ints of WARNING_ID; each one
/// indexes ControllerSettings.WARNINGS.
/// </summary>
public class WARNING
{
	public const int COLLISION = (int)WARNING_ID.COLLISION;
	public const int LANE_CHANGE = (int)WARNING_ID.LANE_CHANGE;
	public const int SIGNAL_BROKEN = (int)WARNING_ID.RED_PENALTY;
	public const int BAD_DOOR_OPEN = (int)WARNING_ID.BAD_DOOR;
	public const int SUDDEN_BRAKES = (int)WARNING_ID.SUDDEN_BRAKES;
	public const int PERFECT = (int)WARNING_ID.PERFECRT_MILE;
	public const int WRONG_WAY = (int)WARNING_ID.WRONG_WAY;
}

/// <summary>
/// Warning kinds, numbered 0 to 6 in declaration order.
/// </summary>
public enum WARNING_ID
{
	COLLISION,
	LANE_CHANGE,
	RED_PENALTY,
	BAD_DOOR,
	SUDDEN_BRAKES,
	PERFECRT_MILE,
	WRONG_WAY
}

/// <summary>
/// Gathers sprite file names as compile-time string constants, so UI code refers to each image
/// through one named key instead of repeating the literal file name.
/// </summary>
public static class SpriteKeyConstants {

	public const string TOP_BAR_BASE="top_bar_base.png";
	/// <summary>
	/// The BOTTOM_BAR constants map to down_bar files, and the 2, 3 and 4 suffixes carry over to
	/// the file names.
	/// </summary>
	public const string BOTTOM_BAR_2="down_bar_2.png";
	public const string BOTTOM_BAR_3="down_bar_3.png";
	public const string BOTTOM_BAR_4="down_bar_4.png";
	public const string MINI_MAP="mini_map.png";

	/// <summary>
	/// The three net names do not follow their file names, so look these up by constant.
	/// </summary>
	public const string TRANSPARENT_NET_WIDE = "transparent_net_top.png";
	public const string TRANSPARENT_NET_SMALL_BOX = "transparent_net_2.png";
	public const string TRANSPARENT_NET_SMALL_WIDE = "transparent_net.png";

	public const string TOP_BAR_1 = "top_ui_1.png";
	public const string TOP_BAR_2 ="top_ui_2.png";
	public const string TOP_BAR_3="top_ui_3.png";
	//IN-GAME METERS
	public const string SPEEDOMETER_NEEDLE="speed_arrow.png";
	public const string BRAKE_METER_NEEDLE="brake_line.png";
}

/// <summary>
/// Shared game enums; members without an explicit number count up from zero in declared order.
/// </summary>
public enum ZoneType
{
	Residential_house,
	Factory
};

public enum STATE
{
	DEFAULT,
	MAIN_MENU,
	TIER_SELECTION,
	LOAD_LEVEL,
	LEVEL_SPLASH_SCREEN,
	LEVEL_PLAY,
	LEVEL_RESULT
};

public enum TrafficSignalKeys{
	red = 0,
	green =1,
	yellow =2,
}

/// <summary>
/// Uses the same numbers as TrafficSignalKeys for the three colours and adds off as 3.
/// </summary>
public enum TrafficSignalState{
	r =0,
	g =1,
	y = 2,
	off =3,
}

public enum wpar
{
	R1,
	R2,
	L1,
	L2
}

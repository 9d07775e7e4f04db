// Stand-in for the DebugConsole plug-in: keeps the watch variables (WatchVar.cs) by name.
using System.Collections.Generic;

public class DebugConsole
{
	/// <summary>The watch variables registered, by name.</summary>
	public static readonly Dictionary<string, WatchVar> watchVars = new Dictionary<string, WatchVar>();

	/// <summary>A later variable of the same name takes the place of the earlier one.</summary>
	public static void RegisterWatchVar(string name, WatchVar watchVar)
	{
		watchVars[name] = watchVar;
	}
}

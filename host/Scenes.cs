// The host's scenes: each builds, in code, the objects that the scripts of a level look up, as the level's scene file would hold them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Builders by level name; a level index loads the name at that place in Order.</summary>
		public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
		public static readonly List<string> Order = new List<string>();

		/// <summary>Builds the level given by name or index, as Application.LoadLevel asks; an unknown one is logged.</summary>
		public static void Load(object level)
		{
			string name = level is int && (int)level < Order.Count ? Order[(int)level] : level as string;
			Action build;
			if (name != null && Builders.TryGetValue(name, out build)) build();
			else Debug.Log("Level " + level + " is not a scene of the host");
		}
	}
}

// Test helpers: a fresh engine with a host scene, and the host's commands, as a player would type them.
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public static class Play
	{
		/// <summary>An empty engine, then the host scene named (none for an empty scene); numbers read and written as the host's Main has them, whatever the machine's culture.</summary>
		public static void Start(string scene = null)
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Engine.Reset();
			Engine.LevelLoader = Host.Scenes.Load;
			if (scene != null) Engine.Load(scene);
		}

		/// <summary>Runs host commands, one a line, and returns what they printed.</summary>
		public static string Do(string commands)
		{
			StringWriter output = new StringWriter();
			foreach (string line in commands.Split('\n'))
				if (line.Trim() != "") Host.Program.Run(line, output);
			return output.ToString();
		}
	}
}

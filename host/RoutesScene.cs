// The route editor's scene: a camera looking down and the route manager with its marker prefabs; the route file it edits is d:\waypoints.xml in the working directory.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The route editor: RouteManager loads d:\waypoints.xml (copied from Resources/waypoints.xml when missing) and edits it with the mouse and its buttons.</summary>
		public static void Routes()
		{
			if (!File.Exists("d:\\waypoints.xml"))
				File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "waypoints.xml"), "d:\\waypoints.xml");

			GameObject cam = Obj("Camera", null, "MainCamera");
			cam.transform.position = new Vector3(100, 100, 100);
			cam.transform.eulerAngles = new Vector3(90, 0, 0);
			cam.AddComponent<Camera>();
			cam.AddComponent<AdjustableCamera>().tool_or_game = true;

			RouteManager manager = Obj("RouteManager").AddComponent<RouteManager>();
			manager.start_prefab = Marker("start");
			manager.waypoint_prefab = Marker("waypoint");
			manager.end_prefab = Marker("end");
			GameObject heading = Obj("heading");
			heading.AddComponent<MeshRenderer>().sharedMaterial = new Material("heading");
			manager.heading_prefab = Engine.Prefab(heading);
			manager.route_prefab = Engine.Prefab(Obj("route"));
			manager.group_prefab = Engine.Prefab(Obj("group"));
		}

		/// <summary>A point of a segment: tagged waypoint, with a box the mouse's ray can pick.</summary>
		static GameObject Marker(string name)
		{
			GameObject go = Obj(name, null, "waypoint");
			Box(go, new Vector3(2, 1, 2));
			return Engine.Prefab(go);
		}
	}
}

// The host's scenes: each builds, in code, the objects that the scripts of a level look up, as the level's scene file would hold them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Builders by level name.</summary>
		public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();

		static Scenes()
		{
			Builders["mainmenu"] = MainMenu;
			Builders["level1"] = Level1;
			Builders["level2"] = Level2;
			Builders["routes"] = Routes;
			Builders["tools"] = Tools;
			Builders["bus"] = BusMenu;
			Builders["MainMenu"] = BusMenu;
			Builders["TransitionScene"] = TransitionScene;
			foreach (string level in BusLevelFiles) Builders[level] = BusLevel;
		}

		/// <summary>Builds the level given by name or index, as Application.LoadLevel asks; an unknown one is logged.</summary>
		public static void Load(object level)
		{
			string name = level as string;
			Action build;
			// Level indexes, as the build the first level belongs to lists them: from bus the bus game's, its menu first; else the
			// taxi game's, the main menu, then the taxi levels.
			if (Engine.Levels.Count == 0) Engine.Levels.AddRange(name == "bus" ? new[] { "MainMenu" } : new[] { "mainmenu", "level1", "level2" });
			if (name != null && Builders.TryGetValue(name, out build)) build();
			else Debug.Log("Level " + level + " is not a scene of the host");
		}

		/// <summary>A new object named name, under parent when one is given, with a tag when one is given.</summary>
		public static GameObject Obj(string name, GameObject parent = null, string tag = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			if (tag != null) go.tag = tag;
			return go;
		}

		/// <summary>A panel of the UI; shown says whether the scene starts with it open.</summary>
		public static GameObject Panel(string name, GameObject parent, bool shown)
		{
			GameObject go = Obj(name, parent);
			go.SetActive(shown);
			return go;
		}

		public static UIButton Button(string name, GameObject parent) { return Obj(name, parent).AddComponent<UIButton>(); }

		public static UILabel Label(string name, GameObject parent, string text = "")
		{
			UILabel label = Obj(name, parent).AddComponent<UILabel>();
			label.text = text;
			return label;
		}

		/// <summary>The driving controls of a car, wired to the UI's pedal and steering buttons and the main camera.</summary>
		public static ControllerSetup Controls(GameObject car, UIFlow ui, CameraControl camera)
		{
			ControllerSetup controls = car.AddComponent<ControllerSetup>();
			controls._accelerator_button = ui.accelerate;
			controls._break_button = ui.brake;
			controls._left_button = ui.left;
			controls._right_button = ui.right;
			controls._steering_wheel = ui.steering_wheel;
			controls._camera_controller = camera;
			return controls;
		}

		/// <summary>A box collider on go, a trigger when asked.</summary>
		public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			box.isTrigger = trigger;
			return box;
		}

		/// <summary>Missing art: a blank placeholder texture with the asset's name.</summary>
		public static Texture2D Art(string name, int width = 64, int height = 64)
		{
			return new Texture2D(width, height) { name = name };
		}
	}
}

// The "tools" scene: the stand-alone tool components in their plainest arrangement: screenshots on the main camera, frame-rate displays, cameras and screen layout, effects, editor helpers and the inventory example.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the whole scene in one pass, so objects that later ones refer to come first: the
		/// player before the camera that follows it, the GUI camera before the viewport, and the
		/// equipment before the slots and buttons that use it.
		/// </summary>
		static void Tools()
		{
			// Screenshots sit on the main camera, which also follows the free-roaming player.
			GameObject player = Obj("Player");
			GameObject shot = Obj("ShotCamera", null, "MainCamera");
			shot.AddComponent<Camera>();
			shot.AddComponent<HiResScreenShots>();
			shot.AddComponent<LargeScreenshot>().scale = 2;
			// CamSmoothFollow eases the camera each LateUpdate toward a point 10 units behind and
			// 5 above the player, moving 3 × deltaTime of the gap per frame, and keeps looking at
			// the player.
			shot.AddComponent<CamSmoothFollow>().target = player.transform;
			move walker = player.AddComponent<move>();
			walker.left = Obj("Left").AddComponent<nguiJoystick>();
			walker.right = Obj("Right").AddComponent<nguiJoystick>();
			walker.front = Obj("Front").AddComponent<nguiJoystick>();
			walker.back = Obj("Back").AddComponent<nguiJoystick>();

			GameObject fps = Obj("FPS");
			fps.AddComponent<FpsCounter>();
			fps.AddComponent<framespersecond>();
			fps.AddComponent<HUDFPS>();

			// Cameras and screen layout.
			GameObject tool = Obj("ToolCamera");
			tool.AddComponent<Camera>();
			tool.AddComponent<AdjustableCamera>().tool_or_game = true;
			GameObject layout = Obj("Layout");
			GameObject button = Obj("Button", layout);
			button.transform.position = new Vector3(512, 384, 0);
			button.AddComponent<MeshRenderer>();
			GameObject gui = Obj("GuiCamera");
			gui.AddComponent<Camera>().orthographic = true;
			// The Button object is a child of the layout object handed over here, so it belongs to
			// that layout.
			gui.AddComponent<EGuiManager>()._gui_object = layout;
			// The viewport shows the area between its corners, placed in the GUI camera's space (a unit a pixel, the origin at the centre).
			UIViewport viewport = Obj("ViewportCamera").AddComponent<UIViewport>();
			// The viewport uses the orthographic GUI camera made above.
			viewport.sourceCamera = gui.camera;
			viewport.topLeft = Obj("TopLeft").transform;
			// The corners span 500 units across (x from -412 to 88) and 568 down (y from 284 to
			// -284).
			viewport.topLeft.position = new Vector3(-412, 284, 10);
			viewport.bottomRight = Obj("BottomRight").transform;
			viewport.bottomRight.position = new Vector3(88, -284, 10);
			GameObject compass = Obj("Compass");
			compass.transform.localPosition = new Vector3(200, 100, 0);
			CustomGuiTexture image = compass.AddComponent<CustomGuiTexture>();
			image._texture = Art("compass");
			// The compass image is 100 by 50 and is aligned on its centre.
			image._size = new Vector2(100, 50);
			image._align = CustomGuiTexture.Alignment.CENTER;

			// Effects.
			Obj("Skidmarks").AddComponent<Skidmarks>();
			GameObject parts = Obj("Parts");
			parts.AddComponent<CombineChildren>();
			Material asphalt = new Material("asphalt");
			// Two parts, at x = 0 and x = 2, with a one-unit gap between them, both under Parts,
			// which carries CombineChildren.
			for (int i = 0; i < 2; i++)
			{
				GameObject part = Obj("Part" + i, parts);
				part.transform.position = new Vector3(i * 2, 0, 0);
				// Each mesh is a flat unit square from (0,0,0) to (1,0,1), made of two triangles,
				// 0-2-1 and 2-3-1, that share the edge from vertex 1 to vertex 2.
				part.AddComponent<MeshFilter>().mesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.forward, new Vector3(1, 0, 1) }, triangles = new[] { 0, 2, 1, 2, 3, 1 } };
				// Both parts use one shared material.
				part.AddComponent<MeshRenderer>().sharedMaterial = asphalt;
			}
			GameObject terrain = Obj("Terrain");
			terrain.AddComponent<MipMapBiasUpdater>();
			Obj("Ground", terrain).AddComponent<MeshRenderer>().sharedMaterial = new Material("ground") { mainTexture = Art("ground") };
			Obj("Samoflange").AddComponent<Samoflange>();
			SliderBar slider = Obj("Slider").AddComponent<SliderBar>();
			slider._container = Obj("Content").transform;
			// The edges are children of Content, 200 apart at x = -100 and 100. The anchors are
			// not children of Content and are 100 apart at x = -50 and 50.
			slider._left_edge = Obj("LeftEdge", slider._container.gameObject).transform;
			slider._left_edge.position = new Vector3(-100, 0, 0);
			slider._right_edge = Obj("RightEdge", slider._container.gameObject).transform;
			slider._right_edge.position = new Vector3(100, 0, 0);
			slider._left_anchor = Obj("LeftAnchor").transform;
			slider._left_anchor.position = new Vector3(-50, 0, 0);
			slider._right_anchor = Obj("RightAnchor").transform;
			slider._right_anchor.position = new Vector3(50, 0, 0);
			GameObject tilted = Obj("Tilted");
			// The body starts rolled 30 degrees about z.
			tilted.transform.eulerAngles = new Vector3(0, 0, 30);
			tilted.AddComponent<Rigidbody>();
			tilted.AddComponent<TorqueStabilizer>();
			GameObject jumper = Obj("Jumper");
			jumper.AddComponent<Animator>();
			jumper.AddComponent<Rigidbody>();
			Box(jumper, Vector3.one);
			jumper.AddComponent<AnimTriggers>();
			GameObject jump = Obj("JumpTrigger");
			jump.transform.position = new Vector3(0, 0, 5);
			Box(jump, Vector3.one, true);
			GameObject target = Obj("Target");
			target.transform.position = new Vector3(5, 0, 5);
			Obj("Heading").AddComponent<LeftRightTest>().target = target.transform;
			GameObject printer = Obj("Printer");
			printer.layer = 8;
			printer.AddComponent<printlevel>();
			Obj("EditorOnly").AddComponent<GameObjectEditor>();
			// Editor helpers: they paint and draw in the gizmo pass.
			GameObject painted = Obj("Painted");
			painted.AddComponent<MeshRenderer>();
			painted.AddComponent<applyMaterial>().mat = new Material("paint");
			GameObject vector = Obj("Vector");
			// The start and end children are 3 units apart along z, at x = 2.
			Obj("start", vector).transform.position = new Vector3(2, 0, 0);
			Obj("end", vector).transform.position = new Vector3(2, 0, 3);
			vector.AddComponent<DrawGizmoVector>();
			GameObject flythrough = Obj("Flythrough");
			flythrough.AddComponent<FlythoughController>();
			// Three waypoints under Flythrough, 10 up at z = 0, 5 and 10. DrawGizmoStuff joins
			// them in child order, drawing two segments: 0 to 1 and 1 to 2.
			for (int i = 0; i < 3; i++)
			{
				GameObject waypoint = Obj("Waypoint" + i, flythrough);
				waypoint.transform.position = new Vector3(0, 10, i * 5);
				waypoint.AddComponent<FlythoughWaypoint>();
			}
			GameObject lane = Obj("Lane");
			// The lane runs 10 units along x at z = 3, and its _sector is the lane object itself.
			Obj("start", lane).transform.position = new Vector3(0, 0, 3);
			Obj("end", lane).transform.position = new Vector3(10, 0, 3);
			LaneData laneData = lane.AddComponent<LaneData>();
			laneData._sector = lane.transform;
			Obj("Finder").AddComponent<directionFinder>()._lane_data = laneData;

			// The inventory example.
			InvDatabase database = Obj("Database").AddComponent<InvDatabase>();
			// The sword (id 1) spans levels 1 to 5 and carries a model to attach. The helmet (id
			// 2) is fixed at level 3 and has no attachment.
			database.items = new List<InvBaseItem> {
				new InvBaseItem { id = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 1, maxItemLevel = 5, attachment = Engine.Prefab(Obj("SwordModel")) },
				new InvBaseItem { id = 2, name = "Helmet", slot = InvBaseItem.Slot.Head, minItemLevel = 3, maxItemLevel = 3 } };
			GameObject character = Obj("Character");
			InvEquipment equipment = character.AddComponent<InvEquipment>();
			// The weapon point sits under the character at (0.5, 1, 0) and takes the Weapon slot,
			// the same slot as the sword.
			GameObject hand = Obj("WeaponPoint", character);
			hand.transform.position = new Vector3(0.5f, 1, 0);
			hand.AddComponent<InvAttachmentPoint>().slot = InvBaseItem.Slot.Weapon;
			// Ids 1 and 2 are the two database entries; 99 matches neither of them.
			character.AddComponent<EquipItems>().itemIDs = new[] { 1, 2, 99 };
			// The random-item button and the weapon slot below both use this one InvEquipment.
			Obj("RandomButton").AddComponent<EquipRandomItem>().equipment = equipment;
			UIEquipmentSlot weapon = Obj("WeaponSlot").AddComponent<UIEquipmentSlot>();
			weapon.equipment = equipment;
			weapon.slot = InvBaseItem.Slot.Weapon;
			// Each slot's UILabel is added to the slot's own object.
			weapon.label = weapon.gameObject.AddComponent<UILabel>();
			UIStorageSlot bag = Obj("BagSlot").AddComponent<UIStorageSlot>();
			bag.storage = Obj("Bag").AddComponent<UIItemStorage>();
			bag.label = bag.gameObject.AddComponent<UILabel>();
		}
	}
}

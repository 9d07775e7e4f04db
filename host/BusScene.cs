// The bus game's scenes: the menu (GuiHolder with MenuManager and its screens, kept across the loads it starts), the transition scene and the level files.
using System.Linq;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The level files gameConfig.xml names, "t" tier "_l" level.</summary>
		public static readonly string[] BusLevelFiles = { "t1_l1", "t1_l2", "t1_l3", "t1_l4", "t1_l5", "t1_l6", "t2_l1", "t2_l2", "t2_l3", "t2_l4", "t2_l5", "t2_l6" };

		/// <summary>
		/// The bus game's menu ("bus", and "MainMenu" that LevelResult loads): GuiHolder with MenuManager and its screens,
		/// which MenuManager turns on one at a time, a camera, and the swipe button over the level slider. GuiHolder is kept
		/// through the loads its LevelPreLoader starts (TransitionScene, then the level file), as it must run on until the
		/// level is there; LevelResult destroys it before it loads the menu again.
		/// </summary>
		public static void BusMenu()
		{
			GameObject cam = Obj("MainCamera", null, "MainCamera");
			Camera camera = cam.AddComponent<Camera>();
			// Orthographic over the screen, so a world unit is a pixel and the swipe button sits where the slider is drawn.
			camera.orthographic = true;
			camera.orthographicSize = 384;
			cam.transform.position = new Vector3(512, 384, -10);

			GameObject swipe = Obj("swipe_button");
			swipe.transform.position = new Vector3(517.5f, 88, 0);
			Box(swipe, new Vector3(845, 158, 1));

			GameObject gui = Obj("GuiHolder");
			Object.DontDestroyOnLoad(gui);
			gui.AddComponent<MenuManager>()._game_skin = new GUISkin { name = "game_skin" };

			MainMenu main = gui.AddComponent<MainMenu>();
			main.enabled = false;
			main._bg_slides = new[] { Art("bg_slide_1", 1024, 600), Art("bg_slide_2", 1024, 600), Art("bg_slide_3", 1024, 600) };
			main._top_bar = Art("top_bar");
			main._bottom_bar = Art("bottom_bar");
			main._info_btn = Art("info_btn");
			main._games_btn = Art("games_btn");
			main._achievement_btn = Art("achievement_btn");
			main._badges_btn = Art("badges_btn");
			main._go_race_btn = Art("go_race_btn");
			main._setting_btn = Art("setting_btn");

			TierSelection tiers = gui.AddComponent<TierSelection>();
			tiers.enabled = false;
			tiers._slider_btn = Art("slider_btn", 120, 140);
			tiers._slider_btn_rollover = Art("slider_btn_rollover", 120, 140);
			tiers._slider_btn_lock = Art("slider_btn_lock", 120, 140);
			tiers._slider_btn_lock_rollover = Art("slider_btn_lock_rollover", 120, 140);
			tiers._btn_lock = Art("btn_lock", 40, 40);
			tiers._slider_left_btn = Art("slider_left_btn");
			tiers._slider_right_btn = Art("slider_right_btn");
			tiers._map_texture = Art("map");
			tiers._top_bg_bar = Art("top_bg_bar");
			tiers._top_right_briefing_box = Art("briefing_box");
			tiers._show_bus_detail_box = Art("bus_detail_box");
			tiers._bottom_slider_bg = Art("slider_bg");
			tiers._home_btn = Art("home_btn");
			tiers._home_btn_rollover = Art("home_btn_rollover");
			tiers._get_full_ver_btn = Art("full_version_btn");
			tiers._get_full_ver_btn_rollover = Art("full_version_btn_rollover");
			tiers._game_play_btn = Art("game_play_btn");
			tiers._game_play_btn_rollover = Art("game_play_btn_rollover");
			tiers._weather_01 = Art("weather_01");
			tiers._weather_02 = Art("weather_02");
			tiers._weather_03 = Art("weather_03");
			tiers._swipe_button = swipe.transform;

			LevelPreLoader loader = gui.AddComponent<LevelPreLoader>();
			loader.enabled = false;
			loader._splash_screen = Art("splash_screen");
			loader._level_to_load = "";

			Hud hud = gui.AddComponent<Hud>();
			hud.enabled = false;
			hud._hud_font = new Font { name = "hud_font" };
			hud._warning_msg_font = new Font { name = "warning_font" };
			hud._tex_setting_btn = Art("hud_setting_btn");
			hud._tex_warning_bar = Art("warning_bar");
			hud._tex_score_status_bg = Art("score_status_bg");
			hud._tex_minimap = new RenderTexture { name = "minimap" };
			hud._tex_mini_map_overlay = Art("minimap_overlay");
			hud._tex_left_mirror = new RenderTexture { name = "left_mirror" };
			hud._tex_right_mirror = new RenderTexture { name = "right_mirror" };
			hud._tex_mirror_overlay = Art("mirror_overlay");
			hud._tex_dashboard = Art("dashboard");
			hud._tex_brakemeter = Art("brakemeter");
			hud._topSpeed = 60;
			hud.stopAngle = -120;
			hud.topSpeedAngle = 120;
			hud.centre = new Vector2(410, 760);

			LevelResult result = gui.AddComponent<LevelResult>();
			result.enabled = false;
			result._splash_screen = Art("result_screen");

			gui.AddComponent<DebugHud>().enabled = false;
			gui.AddComponent<FingerGestures>();
		}

		/// <summary>The scene loaded between the menu and a level; nothing in it is looked up.</summary>
		public static void TransitionScene()
		{
		}

		/// <summary>
		/// A bus level (every level file): Main with the world setup, timer, stops and AI spawner; the main camera; UI Root with
		/// the taxi game's UIFlow and what its reads need; the touch pads; two buses ("Car", the one selected first, and "Car2"
		/// in the depot) and the first one's dials; three lanes along +z (lane_1 on the right, lane_3 the oncoming one), a side
		/// walk, a crossing's lights, a parked car, three stops (the last ends the level) and the end_game trigger; the fly-by
		/// camera and a city block.
		/// </summary>
		public static void BusLevel()
		{
			GameObject cam = Obj("MainCamera", null, "MainCamera");
			cam.AddComponent<Camera>();
			CameraControl control = cam.AddComponent<CameraControl>();
			for (int i = 0; i < 6; i++) cam.AddComponent<AudioSource>();
			cam.AddComponent<soundswitching>();

			GameObject main = Obj("Main");
			SetupWorld world = main.AddComponent<SetupWorld>();
			world._main_camera = control;
			main.AddComponent<GameTimer>();
			BusStopManager stops = main.AddComponent<BusStopManager>();
			world.ai_cars = main.AddComponent<aicarspawning>();

			UIFlow ui = UIRoot();
			TouchPad("left_joystick", 40, 420);
			TouchPad("slider", 200, 420).GetComponent<nJoystick>()._is_slider_bar = true;
			TouchPad("steering", 360, 420).GetComponent<nJoystick>()._is_steering_wheel = true;
			TouchPad("left_blinker_touchpad", 560, 420, true, true);
			TouchPad("right_blinker_touchpad", 720, 420, true, true);
			TouchPad("open_door_touchpad", 880, 420, true);
			TouchPad("move_left_touchpad", 40, 600, true);
			TouchPad("move_right_touchpad", 200, 600, true);
			TouchPad("brake_touchpad", 720, 600, true);
			TouchPad("accelerator_touchpad", 880, 600, true);

			GameObject bus = Bus("Car", new Vector3(3, 0, 0), world, ui, control);
			Bus("Car2", new Vector3(30, 0, 0), world, ui, control);
			// The dials, GUITextures whose frames (blank art) follow the first bus: its speed in km/h, and its brakes.
			GameObject dial = Obj("speedometer");
			dial.AddComponent<GUITexture>();
			FakeSpeedometer speedometer = dial.AddComponent<FakeSpeedometer>();
			speedometer._speedometer = Enumerable.Range(0, 30).Select(i => Art("speedometer_" + i)).ToArray();
			speedometer._kmph_text = Obj("kmph", dial).AddComponent<GUIText>();
			speedometer._car_sound = bus.GetComponent<CarSound>();
			speedometer._bus = bus.rigidbody;
			dial = Obj("brakes");
			dial.AddComponent<GUITexture>();
			FakeBrakes brakes = dial.AddComponent<FakeBrakes>();
			brakes._brakes = Enumerable.Range(0, 40).Select(i => Art("brakes_" + i)).ToArray();
			brakes._bus = bus.GetComponent<ControllerSetup>();

			// Lanes: the lane's sector runs from "start" to "end" against its traffic, as TrafficRules reads it.
			Lane("lane_1", 3, -1);
			Lane("lane_2", -3, -1);
			Lane("lane_3", -9, 1);
			Obstacle("side_walk", "side_walk", new Vector3(7.5f, 0, 280), new Vector3(2, 2, 600), false);
			Obstacle("parked_car", "ai_car", new Vector3(-3, 0, 200), new Vector3(2, 2, 4), false);
			Obstacle("end_game", "end_game", new Vector3(-3, 0, 400), new Vector3(18, 2, 1), true);
			// The crossing's lights beside the road, cycled by TrafficSignalHandler (signals named traffic_signal, lamps by colour);
			// each signal's Collider, on only while red, is the trigger across the lanes it stops: lanes 1 and 2, then lane 3.
			GameObject junction = Obj("junction");
			junction.transform.position = new Vector3(-30, 0, 70);
			junction.AddComponent<TrafficSignalHandler>();
			for (int i = 0; i < 2; i++)
			{
				GameObject signal = Obj("traffic_signal", junction);
				foreach (string lamp in new[] { "Red", "Yellow", "Green" }) Obj(lamp, signal);
				Obstacle("Collider", "traffic_signal", new Vector3(i == 0 ? 0 : -9, 0, 70), new Vector3(i == 0 ? 12 : 6, 2, 1), true).transform.parent = signal.transform;
			}
			stops._bus_stops = new[] {
				Stop("bus_stop_1", 40, 12, 4, 30, false),
				Stop("bus_stop_2", 100, 14, -1, 40, false),
				Stop("bus_stop_3", 160, 0, -1, 0, true) };

			GameObject fly = Obj("FlyByCamera");
			fly.transform.position = new Vector3(0, 40, -20);
			fly.AddComponent<Camera>().enabled = false;
			FlyBy flyBy = fly.AddComponent<FlyBy>();
			flyBy._world = world;
			// The fly sticks' areas in screen pixels (y up): moving at the bottom left, looking at the bottom right.
			flyBy._look_at_joystick = Stick("look_at_joystick", false);
			flyBy._look_at_joystick.GetComponent<GUITexture>().pixelInset = new Rect(824, 40, 160, 160);
			flyBy._fly_by_joystick = Stick("fly_by_joystick", false);
			flyBy._fly_by_joystick.GetComponent<GUITexture>().pixelInset = new Rect(40, 40, 160, 160);
			flyBy._brake = Stick("brake_joystick", true);
			flyBy._left_blinker = Stick("left_blinker_joystick", true);
			flyBy._right_blinker = Stick("right_blinker_joystick", true);
			flyBy._horn = Stick("horn_joystick", true);

			GameObject city = Obj("city");
			city.AddComponent<MipMapBiasUpdater>();
			Obj("building", city).AddComponent<MeshRenderer>().sharedMaterial = new Material("building") { mainTexture = Art("building") };

			// GuiHolder came through the two loads its preloader started; from here on it belongs to the level (a root named
			// after the level file), so a load that leaves the level (the end_game trigger's or the R key's level 0) ends it too.
			GameObject holder = GameObject.Find("GuiHolder");
			if (holder != null) holder.transform.parent = Obj(Application.loadedLevelName).transform;
		}

		/// <summary>UI Root with UIFlow: the tutorials, HUD buttons, meters and pedal buttons that ControllerSetup and UIFlow read.</summary>
		static UIFlow UIRoot()
		{
			GameObject root = Obj("UI Root");
			UIFlow ui = root.AddComponent<UIFlow>();
			ui.welcome_tutorial = Panel("welcome_tutorial", root, false);
			ui.gaspedal_tutorial = Panel("gaspedal_tutorial", root, false);
			ui.brakepedal_tutorial = Panel("brakepedal_tutorial", root, false);
			ui.steer_tutorial = Panel("steer_tutorial", root, false);
			ui.fuellow_tutorial = Panel("fuellow_tutorial", root, false);
			ui.taptocontinue = Panel("taptocontinue", root, false);
			ui.pause_button = Panel("pause_button", root, false);
			ui.respawn = Panel("respawn", root, false);
			ui.home_button = Panel("home_button", root, false);
			ui.map_button = Panel("map_button", root, false);
			foreach (GameObject button in new[] { ui.pause_button, ui.respawn, ui.home_button, ui.map_button }) button.AddComponent<UIButton>();
			ui.meters = Panel("meters", root, false);
			ui.distance = Panel("distance", root, false);
			ui.minimap = Panel("minimap", root, false);
			ui.accelerate = Panel("accelerate", root, false);
			ui.brake = Panel("brake", root, false);
			ui.left = Panel("left", root, false);
			ui.right = Panel("right", root, false);
			ui.steering_wheel = Panel("steering_wheel", root, false);
			foreach (GameObject button in new[] { ui.accelerate, ui.brake, ui.left, ui.right, ui.steering_wheel }) button.AddComponent<nguiJoystick>();
			ui.customer_back = Obj("customer_back", root).AddComponent<nguiJoystick>();
			ui.customer_selected = Obj("customer_selected", root).AddComponent<nguiJoystick>();
			ui.achtab = Engine.Prefab(Obj("achievement tab"));
			ui.achievementlist = Obj("achievement list", root);
			// The taxi's rules, which UIFlow reads the fuel of each frame; this level has no taxi, so it stays inactive.
			ui.car = Panel("taxi", root, false).AddComponent<TrafficRules2>();
			return ui;
		}

		/// <summary>An on-screen pad (nJoystick) tagged as ControllerSetup finds it, its top left at (x, y) on a 1024 x 768 screen.</summary>
		static GameObject TouchPad(string tag, float x, float y, bool button = false, bool toggle = false)
		{
			GameObject go = Obj(tag, null, tag);
			nJoystick pad = go.AddComponent<nJoystick>();
			pad._joystick = Art(tag, 80, 80);
			pad._joystick_init_position = new Vector2(x / 1024, y / 768);
			pad._joystick_radius = new Vector2(60, 60);
			pad._is_button = button;
			pad._is_toggle_button = toggle;
			return go;
		}

		/// <summary>A bus: ControllerSetup (with the car parts it requires), TrafficRules, PassengerHandler with two doors, MessageHandler and the tuning window BusEditor (off).</summary>
		static GameObject Bus(string name, Vector3 at, SetupWorld world, UIFlow ui, CameraControl camera)
		{
			GameObject bus = Obj(name);
			Box(bus, new Vector3(2.5f, 3, 10));
			Controls(bus, ui, camera);
			bus.AddComponent<TrafficRules>()._world_setup = world;
			PassengerHandler passengers = bus.AddComponent<PassengerHandler>();
			passengers._door_1 = Door("door_1", bus);
			passengers._door_2 = Door("door_2", bus);
			bus.AddComponent<MessageHandler>();
			BusEditor editor = bus.AddComponent<BusEditor>();
			editor._skin_tex = Art("bus_editor");
			editor.enabled = false;
			bus.transform.position = at;
			return bus;
		}

		static Animation Door(string name, GameObject bus)
		{
			Animation door = Obj(name, bus).AddComponent<Animation>();
			door.clip = new AnimationClip { name = name + "_open", length = 1.5f };
			return door;
		}

		/// <summary>A lane trigger 6 wide along z, its material named as the lane; dir is the sector's direction along z.</summary>
		static void Lane(string lane, float x, float dir)
		{
			GameObject go = Obstacle(lane, lane, new Vector3(x, 0, 280), new Vector3(6, 2, 600), true);
			GameObject sector = Obj("sector", go);
			Obj("start", sector).transform.position = new Vector3(x, 0, 280 - dir * 300);
			Obj("end", sector).transform.position = new Vector3(x, 0, 280 + dir * 300);
			go.AddComponent<LaneData>()._sector = sector.transform;
		}

		static GameObject Obstacle(string name, string material, Vector3 at, Vector3 size, bool trigger)
		{
			GameObject go = Obj(name);
			go.transform.position = at;
			Box(go, size, trigger).sharedMaterial = new PhysicMaterial(material);
			return go;
		}

		/// <summary>A stop beside lane_1 at z: its camera (off), indicator (hidden) and the passengers waiting there.</summary>
		static BusStopData Stop(string name, float z, int waiting, int getDown, int seconds, bool last)
		{
			GameObject go = Obj(name);
			BusStopData stop = go.AddComponent<BusStopData>();
			GameObject camera = Obj("stop_camera", go);
			camera.transform.localPosition = new Vector3(8, 4, -6);
			stop.bus_stop_camera = camera.AddComponent<Camera>();
			stop.bus_stop_camera.enabled = false;
			stop._indicator = Panel("indicator", go, false);
			stop._passengers = new GameObject[waiting];
			for (int i = 0; i < waiting; i++)
			{
				stop._passengers[i] = Obj("passenger_" + (i + 1), go);
				stop._passengers[i].transform.localPosition = new Vector3(5, 0, i - waiting / 2);
			}
			stop._passengers_waiting = waiting;
			stop._passengers_to_get_down_on_next_bustop = getDown;
			stop._time_to_next_bustop = seconds;
			stop._last_bus_stop = last;
			go.transform.position = new Vector3(3, 0, z);
			return stop;
		}

		/// <summary>A standard-assets joystick with its screen texture, on or off.</summary>
		static Joystick Stick(string name, bool on)
		{
			GameObject go = Obj(name);
			go.AddComponent<GUITexture>().enabled = on;
			Joystick stick = go.AddComponent<Joystick>();
			stick.enabled = on;
			return stick;
		}
	}
}

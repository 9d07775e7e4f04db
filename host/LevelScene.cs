// The taxi game's levels (level1, level2): the city on the roads of the level's route file, the taxis, the HUD, screens and tutorials that UIFlow drives, the map, fares, fuel, signals, sound and AI traffic.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void Level1() { TaxiLevel.Build(TaxiLevel.One()); }
		static void Level2() { TaxiLevel.Build(TaxiLevel.Two()); }

		/// <summary>
		/// What the scripts of a taxi level look up, as the level's scene file would hold them. The roads are
		/// those of waypoints.xml (level 1, a 200 m square) and waypoints2.xml (level 2, 600 m by 300 m): lanes
		/// 1.75 m and 5.25 m either side of each road's middle, driving on the right.
		/// </summary>
		static class TaxiLevel
		{
			public class Layout
			{
				public int level;
				// garage_spawn: in the group the level starts in, in the right lane, facing along it.
				public Vector3 spawn;
				public float spawnYaw;
				// Junctions, and per junction the directions its roads come in from.
				public Vector3[] junctions;
				public Vector3[][] approaches;
				// Gas stations (map ids 20 up), the garage (map id 30), taxi stands (x, y, z, yaw).
				public Vector3[] gas;
				public Vector3 garage;
				public Vector4[] stands;
				// Passenger points beside the lanes (map ids 0 up), x, y, z, yaw.
				public Vector4[] points;
				// customerGUI's places, in the order SportsShop, Prison, College, ShoppingMall, Museum, ChocoCafe,
				// Hotel, Office, ResidentArea, Airport, Villa.
				public Vector3[] places;
				public Vector3 mapCentre;
				public float mapSize;
			}

			static readonly Vector3 E = Vector3.right, W = Vector3.left, N = Vector3.forward, S = Vector3.back;
			// The height of the roads and all on them: Driving puts every AI car at this height.
			const float ROAD_Y = -7.2f;

			public static Layout One()
			{
				return new Layout {
					level = 1,
					spawn = new Vector3(100, ROAD_Y, -1.75f), spawnYaw = 90,
					junctions = new[] { new Vector3(0, ROAD_Y, 0), new Vector3(200, ROAD_Y, 0), new Vector3(200, ROAD_Y, 200), new Vector3(0, ROAD_Y, 200) },
					approaches = new[] { new[] { E, N }, new[] { W, N }, new[] { W, S }, new[] { E, S } },
					gas = new[] { new Vector3(40, ROAD_Y, -13), new Vector3(213, ROAD_Y, 150) },
					garage = new Vector3(100, ROAD_Y, -20),
					stands = new[] { new Vector4(150, ROAD_Y, -10, 90), new Vector4(-10, ROAD_Y, 100, 180), new Vector4(100, ROAD_Y, 210, 270) },
					points = new[] {
						new Vector4(60, ROAD_Y, -9, 90), new Vector4(140, ROAD_Y, -9, 90), new Vector4(120, ROAD_Y, 9, 270), new Vector4(209, ROAD_Y, 60, 0),
						new Vector4(209, ROAD_Y, 140, 0), new Vector4(140, ROAD_Y, 209, 270), new Vector4(60, ROAD_Y, 209, 270), new Vector4(-9, ROAD_Y, 140, 180),
						new Vector4(-9, ROAD_Y, 60, 180), new Vector4(100, ROAD_Y, 191, 90) },
					places = new[] {
						new Vector3(30, ROAD_Y, -10), new Vector3(170, ROAD_Y, 10), new Vector3(210, ROAD_Y, 40), new Vector3(190, ROAD_Y, 110),
						new Vector3(210, ROAD_Y, 170), new Vector3(160, ROAD_Y, 210), new Vector3(110, ROAD_Y, 190), new Vector3(40, ROAD_Y, 210),
						new Vector3(-10, ROAD_Y, 160), new Vector3(10, ROAD_Y, 90), new Vector3(-10, ROAD_Y, 30) },
					mapCentre = new Vector3(100, 0, 100), mapSize = 120
				};
			}

			public static Layout Two()
			{
				return new Layout {
					level = 2,
					spawn = new Vector3(150, ROAD_Y, -1.75f), spawnYaw = 90,
					junctions = new[] { new Vector3(0, ROAD_Y, 0), new Vector3(300, ROAD_Y, 0), new Vector3(600, ROAD_Y, 0), new Vector3(0, ROAD_Y, 300), new Vector3(300, ROAD_Y, 300), new Vector3(600, ROAD_Y, 300) },
					approaches = new[] { new[] { E, N }, new[] { W, E, N }, new[] { W, N }, new[] { E, S }, new[] { W, E, S }, new[] { W, S } },
					gas = new[] { new Vector3(100, ROAD_Y, -13), new Vector3(313, ROAD_Y, 150), new Vector3(500, ROAD_Y, 313) },
					garage = new Vector3(150, ROAD_Y, -20),
					stands = new[] { new Vector4(250, ROAD_Y, -10, 90), new Vector4(-10, ROAD_Y, 150, 180), new Vector4(450, ROAD_Y, 310, 270) },
					points = new[] {
						new Vector4(80, ROAD_Y, -9, 90), new Vector4(220, ROAD_Y, -9, 90), new Vector4(450, ROAD_Y, -9, 90), new Vector4(380, ROAD_Y, 9, 270),
						new Vector4(609, ROAD_Y, 150, 0), new Vector4(309, ROAD_Y, 80, 0), new Vector4(520, ROAD_Y, 309, 270), new Vector4(150, ROAD_Y, 309, 270),
						new Vector4(-9, ROAD_Y, 200, 180), new Vector4(291, ROAD_Y, 220, 180) },
					places = new[] {
						new Vector3(40, ROAD_Y, -10), new Vector3(260, ROAD_Y, 10), new Vector3(340, ROAD_Y, -10), new Vector3(560, ROAD_Y, 10),
						new Vector3(610, ROAD_Y, 60), new Vector3(590, ROAD_Y, 240), new Vector3(480, ROAD_Y, 290), new Vector3(310, ROAD_Y, 200),
						new Vector3(290, ROAD_Y, 120), new Vector3(200, ROAD_Y, 310), new Vector3(-10, ROAD_Y, 80) },
					mapCentre = new Vector3(300, 0, 150), mapSize = 180
				};
			}

			static readonly string[] PassengerNames = { "College Boy", "College Girl", "Construction Worker", "Female Shopper", "Male Lawyer", "Male Shopper", "Mr Smith", "Mrs Smith", "Nun", "Sports Woman" };
			static readonly string[] PlaceNames = { "Sports Shop", "Prison", "College", "Shopping Mall", "Museum", "Choco Cafe", "Hotel", "Office", "Resident Area", "Airport", "Villa" };
			// The tank of each taxi (carmodels 0 to 5), as the garage lists them.
			static readonly float[] Tanks = { 12, 12, 16, 16, 20, 20 };
			const float MAP_ICON_HEIGHT = 50;

			static nguiJoystick Pedal(string name, GameObject parent)
			{
				return Obj(name, parent).AddComponent<nguiJoystick>();
			}

			// A thing drawn with its own material over a placeholder texture.
			static GameObject Shown(string name, GameObject parent, string art, Vector3 position)
			{
				GameObject go = Obj(name, parent);
				go.transform.position = position;
				go.AddComponent<MeshRenderer>().sharedMaterial = new Material(art) { mainTexture = Art(art) };
				return go;
			}

			static void Place(GameObject go, Vector3 position, float yaw)
			{
				go.transform.position = position;
				go.transform.eulerAngles = new Vector3(0, yaw, 0);
			}

			// At x, y, z facing yaw w.
			static void Place(GameObject go, Vector4 at)
			{
				Place(go, new Vector3(at.x, at.y, at.z), at.w);
			}

			// A trigger the car drives into, 4 m high from the road.
			static BoxCollider Zone(GameObject go, float width, float length)
			{
				BoxCollider box = Box(go, new Vector3(width, 4, length), true);
				box.center = new Vector3(0, 2, 0);
				return box;
			}

			// A marker of the route, as PathFollowing and the AI cars place them.
			static GameObject Marker()
			{
				return Engine.Prefab(Shown("heading", null, "heading marker", Vector3.zero));
			}

			public static void Build(Layout map)
			{
				Light sun = Obj("Directional light").AddComponent<Light>();
				Obj("GAv3").AddComponent<GoogleAnalytics>();
				foreach (string name in new[] { "city ambience", "traffic ambience" })
					Obj(name, null, "ambient_sound").AddComponent<AudioSource>().loop = true;

				// The main camera: follows the taxi, and plays the music and sounds (soundswitching takes its
				// sources by their order: rule 2, rule 1, low fuel, background, menu, beep).
				GameObject mainCamera = Obj("MainCamera", null, "MainCamera");
				mainCamera.AddComponent<Camera>();
				CameraControl cameraControl = mainCamera.AddComponent<CameraControl>();
				foreach (string clip in new[] { "rule broken 2", "rule broken 1", "low fuel", "background", "menu", "beep" })
				{
					AudioSource source = mainCamera.AddComponent<AudioSource>();
					source.clip = new AudioClip { name = clip };
					source.loop = clip == "background" || clip == "menu" || clip == "low fuel";
				}
				mainCamera.AddComponent<soundswitching>();

				// Main: the world's start (SetupWorld stops everything but itself until UIFlow starts the game).
				GameObject main = Obj("Main");
				SetupWorld world = main.AddComponent<SetupWorld>();
				world._main_camera = cameraControl;
				world._main_lights = sun;
				main.AddComponent<GameTimer>();
				main.AddComponent<gpsdata>();
				main.AddComponent<BusStopManager>()._bus_stops = new BusStopData[0];

				GameObject root = Obj("UI Root");
				UIFlow ui = root.AddComponent<UIFlow>();
				ui.level = map.level;

				// The HUD.
				GameObject minimap = Obj("minimap");
				minimap.transform.position = map.mapCentre + Vector3.up * 300;
				minimap.transform.eulerAngles = new Vector3(90, 0, 0);
				Camera minimapCamera = minimap.AddComponent<Camera>();
				minimapCamera.orthographic = true;
				minimapCamera.orthographicSize = 60;
				minimapCamera.rect = new Rect(0, 0, 0.23f, 0.375f);
				GameObject frame = Obj("minimap frame", minimap);
				frame.AddComponent<GUITexture>().texture = Art("minimap frame");
				frame.AddComponent<minimapBorder>();
				ui.minimap = minimap;
				ui.minimap_frame = frame;

				GameObject hud = Obj("HUD", root);
				ui.meters = Obj("meters", hud);
				world.meter = ui.meters;
				Obj("speed needle", ui.meters).AddComponent<speedgauge>();
				Obj("rpm needle", ui.meters).AddComponent<rpmgauge>();
				Obj("fuel needle", ui.meters).AddComponent<meters>();

				// The cash meter: the balance, and a plus or minus that rises and fades when it changes; at the
				// end of the fade the meter shows the new balance.
				GameObject cashMeter = Obj("cash meter", hud, "cash_meter");
				Label("cash", cashMeter);
				foreach (string sign in new[] { "plus", "minus" })
				{
					GameObject change = Panel(sign, cashMeter, false);
					change.AddComponent<UISprite>();
					TweenPosition rise = change.AddComponent<TweenPosition>();
					rise.to = new Vector3(0, 40, 0);
					rise.enabled = false;
					TweenAlpha fade = change.AddComponent<TweenAlpha>();
					fade.from = 1;
					fade.enabled = false;
					fade.eventReceiver = cashMeter;
					fade.callWhenFinished = "finalset";
					Label("Label", change);
				}
				cashMeter.AddComponent<distanceMeter>();
				ui.distance = cashMeter;
				world.distance = cashMeter;

				ui.map_screen = Obj("map panel", hud);
				ui.map_screen.AddComponent<UISprite>();
				ui.pause_button = Button("pause", hud).gameObject;
				ui.respawn = Button("respawn", hud).gameObject;
				ui.home_button = Button("home", hud).gameObject;
				ui.map_button = Button("map button", hud).gameObject;
				ui.map_button.AddComponent<TweenColor>().enabled = false;
				ui.accelerate = Pedal("accelerate", hud).gameObject;
				ui.brake = Pedal("brake", hud).gameObject;
				ui.left = Pedal("left", hud).gameObject;
				ui.right = Pedal("right", hud).gameObject;
				foreach (GameObject arrow in new[] { ui.left, ui.right }) arrow.SetActive(false);
				ui.steering_wheel = Panel("steering wheel", hud, false);
				ui.steering_wheel.AddComponent<UISprite>();
				nguiJoystick leftBlinker = Pedal("left blinker", hud);
				nguiJoystick rightBlinker = Pedal("right blinker", hud);
				ui.left_blinker = leftBlinker.gameObject;
				ui.right_blinker = rightBlinker.gameObject;
				ui.taptocontinue = Label("taptocontinue", hud, "Tap to continue").gameObject;
				ui.taptocontinue.SetActive(false);
				ui.Countdown = Label("Countdown", hud, "3").gameObject;
				ui.Countdown.SetActive(false);
				ui.lowfuellight = Panel("low fuel light", hud, false);
				ui.lowfuelmessage = Label("low fuel message", hud, "Fuel low").gameObject;
				ui.lowfuelmessage.SetActive(false);
				GameObject changedLanes = Label("changed lanes", hud, "Changed lanes").gameObject;
				GameObject wrongWay = Label("wrong way", hud, "Wrong way").gameObject;
				GameObject crossedRed = Label("crossed red", hud, "Crossed a red light").gameObject;
				GameObject hitCar = Label("hit car", hud, "Hit a car").gameObject;
				GameObject hitLamppost = Label("hit lamppost", hud, "Hit a lamp post").gameObject;
				foreach (GameObject notice in new[] { changedLanes, wrongWay, crossedRed, hitCar, hitLamppost }) notice.SetActive(false);
				ui.tiptimer = Panel("tiptimer", hud, false);
				ui.tiptimer.AddComponent<UISlider>().value = 1;
				UILabel tipClock = Label("timer", ui.tiptimer, "0:00");
				ui.load = Panel("loading", root, false);
				ui.load.AddComponent<UISprite>();

				// The achievement popup slides in from above (y 600 to 300) and back; each end tells UIFlow.
				GameObject popup = Obj("achievement pop up", root);
				popup.transform.localPosition = new Vector3(0, 600, 0);
				TweenPosition slide = popup.AddComponent<TweenPosition>();
				slide.from = new Vector3(0, 600, 0);
				slide.to = new Vector3(0, 300, 0);
				slide.duration = 0.5f;
				slide.eventReceiver = root;
				slide.callWhenFinished = "achievementhide";
				slide.enabled = false;

				// One row of the objectives list, made 34 times by UIFlow.
				GameObject tab = Obj("achievement tab");
				tab.AddComponent<UISprite>();
				Obj("icon", tab).AddComponent<UISprite>();
				Label("Label", tab);
				Label("name", tab);
				GameObject progress = Obj("Sprite", tab);
				progress.AddComponent<UISprite>();
				Label("Label", progress);
				ui.achtab = Engine.Prefab(tab);

				// The screens.
				ui.pause_screen = Panel("pause screen", root, false);
				ui.settings_screen = Panel("settings screen", root, false);
				ui.objectives_screen = Panel("objectives screen", root, false);
				ui.achievementlist = Obj("achievement list", ui.objectives_screen);
				ui.achievementlist.AddComponent<objectives>().achtab = ui.achtab;
				ui.quit_screen = Panel("quit screen", root, false);
				ui.quittomainmenu = Panel("quit to main menu", root, false);
				ui.levelselection_screen = Panel("level selection screen", root, false);
				ui.credits_screen = Panel("credits screen", root, false);
				ui.awards_screen = Panel("awards screen", root, false);
				ui.getcash_screen = Panel("get cash screen", root, false);
				GameObject menuButtons = Panel("menu buttons", root, false);
				ui.credits_button = Button("credits button", menuButtons);
				ui.getcash_button = Button("get cash button", menuButtons);
				ui.awards_button = Button("awards button", menuButtons);
				ui.play_button = Button("play button", menuButtons);
				ui.settings_button = Button("settings button", menuButtons);
				ui.quit_button = Button("quit button", menuButtons);
				// The garage, as the main menu's; moved 10000 behind the city, so that its camera's rays meet only its cars.
				ui.garage_screen = Panel("garage screen", root, false);
				slidingcars sliding = Garage(ui.garage_screen);
				ui.garage_screen.transform.position = new Vector3(0, 0, -10000);
				ui.cars = sliding.cars;
				ui.back_button = sliding.back_button;
				ui.lock_button = sliding.lock_button;
				ui.score_screen = Panel("score screen", root, false);
				GameObject scoreTotal = Label("score total", ui.score_screen).gameObject;
				ui.no_gas_popup = Panel("no gas popup", root, false);
				ui.no_gas_passenger = Panel("no gas passenger", root, false);
				ui.cash_over = Panel("cash over", root, false);

				// The gas purchase screen, opened by driving into a station.
				ui.gas_stn_screen = Panel("gas station screen", root, false);
				foreach (string name in new[] { "buy Full", "buy Half" })
				{
					GameObject buy = Obj(name, ui.gas_stn_screen);
					buy.AddComponent<UIButton>();
					buy.AddComponent<UIImageButton>();
					buy.AddComponent<disablegasbuttons>();
					if (name == "buy Full") ui.buy_gas_full = buy.AddComponent<nguiJoystick>();
					else ui.buy_gas_half = buy.AddComponent<nguiJoystick>();
				}
				ui.buy_gas_close = Pedal("close gas", ui.gas_stn_screen);

				// The tutorials, in the order they follow one another.
				ui.welcome_tutorial = Panel("welcome tutorial", root, false);
				ui.gaspedal_tutorial = Panel("gas pedal tutorial", root, false);
				ui.brakepedal_tutorial = Panel("brake pedal tutorial", root, false);
				ui.steer_tutorial = Panel("steer tutorial", root, false);
				Label("click minimap", ui.steer_tutorial, "Press the left or right button to steer");
				ui.fuellow_tutorial = Panel("fuel low tutorial", root, false);
				ui.gasstation_tutorial = Panel("gas station tutorial", root, false);
				ui.gps_tutorial = Panel("gps tutorial", root, false);
				ui.followrules_tutorial = Panel("follow rules tutorial", root, false);
				ui.Avoidhitting_tutorial = Panel("avoid hitting tutorial", root, false);
				ui.purchasegas_tutorial = Panel("purchase gas tutorial", root, false);
				ui.passengers_tutorial = Panel("passengers tutorial", root, false);
				ui.passengerselect_tutorial = Panel("passenger select tutorial", root, false);

				// The map screen: its buttons and the popups of what was tapped on the map.
				ui.map_screen2 = Panel("map screen", root, false);
				Button("back_map", ui.map_screen2);
				UIButton passengerButton = Button("passenger button", ui.map_screen2);
				UIButton gasButton = Button("gas button", ui.map_screen2);
				UIButton garageButton = Button("garage button", ui.map_screen2);
				ui.passenger_screen = Panel("passenger details", ui.map_screen2, false);
				ui.gas_screen = Panel("gas details", ui.map_screen2, false);
				ui.garage_popup = Panel("garage details", ui.map_screen2, false);

				// The taxi models (carmodels), all named Car; the chosen one is active.
				GameObject spawn = Obj("garage_spawn");
				Place(spawn, map.spawn, map.spawnYaw);
				ui.garage_spawn = spawn;
				GameObject marker = Marker();
				ui.carmodels = new List<GameObject>();
				for (int i = 0; i < Tanks.Length; i++)
				{
					GameObject car = Obj("Car");
					Place(car, map.spawn, map.spawnYaw);
					car.AddComponent<Rigidbody>().mass = 1200;
					Box(car, new Vector3(2, 1.5f, 4.5f)).center = new Vector3(0, 0.75f, 0);
					car.collider.sharedMaterial = new PhysicMaterial("player_car");
					ControllerSetup controls = Controls(car, ui, cameraControl);
					controls.ui = root;
					car.AddComponent<TrafficRules>()._world_setup = world;
					TrafficRules2 rules = car.AddComponent<TrafficRules2>();
					rules._world_setup = world;
					rules._heading_prefab = marker;
					rules._map_camera = minimap;
					rules.changed_lanes = changedLanes;
					rules.wrong_way = wrongWay;
					rules.crossed_red = crossedRed;
					rules.hit_car = hitCar;
					rules.hit_lamppost = hitLamppost;
					rules.left_blinker = leftBlinker;
					rules.right_blinker = rightBlinker;
					rules.tank = Tanks[i];
					car.AddComponent<MessageHandler>();
					car.AddComponent<BusEditor>().enabled = false;
					// The 3D arrow above the car points at the destination.
					GameObject arrow = Shown("direction arrow", car, "arrow", map.spawn + Vector3.up * 4);
					arrow.AddComponent<blinking_icon2>();
					arrow.SetActive(false);
					rules._direction_arrow = arrow;
					// The fixed views: on the bonnet looking ahead, at the back looking behind.
					foreach (float z in new[] { 1.5f, -2.25f })
					{
						Transform view = Obj(z > 0 ? "bonnet camera" : "rear camera", car).transform;
						view.localPosition = new Vector3(0, 1.2f, z);
						view.localEulerAngles = new Vector3(0, z > 0 ? 0 : 180, 0);
						view.gameObject.AddComponent<Camera>().enabled = false;
					}
					car.SetActive(i == 0);
					ui.carmodels.Add(car);
				}
				ui.car = ui.carmodels[0].GetComponent<TrafficRules2>();

				// The car picker (carSelectionGUI): a panel a car model, 200 apart, the first shown, and its arrows and labels.
				GameObject carSelection = Obj("car selection", root);
				carSelectionGUI picker = Obj("car panels", carSelection).AddComponent<carSelectionGUI>();
				picker.cars = ui.carmodels;
				for (int i = 0; i < ui.carmodels.Count; i++)
				{
					GameObject panel = Obj("car panel " + (i + 1), picker.gameObject);
					panel.transform.localPosition = new Vector3(200 * i, 0, 0);
					panel.AddComponent<UISprite>().color.a = i == 0 ? 1 : 0;
					panel.AddComponent<TweenPosition>().enabled = false;
					panel.AddComponent<TweenAlpha>().enabled = false;
				}
				picker.left_button = Obj("previous car", carSelection).AddComponent<UIImageButton>().gameObject;
				picker.right_button = Obj("next car", carSelection).AddComponent<UIImageButton>().gameObject;
				picker.name = Label("car name", carSelection);
				picker.topspeed = Label("car top speed", carSelection);
				picker.acceleration = Label("car acceleration", carSelection);
				picker.handling = Label("car handling", carSelection);

				// The touch pads of the other control schemes, drawn by nJoystick.
				GameObject pads = Obj("touch pads");
				Texture2D knob = Art("joystick", 100, 100);
				System.Func<string, string, float, float, nJoystick> pad = (name, tag, x, y) => {
					nJoystick j = Obj(name, pads, tag).AddComponent<nJoystick>();
					j._joystick = knob;
					j._joystick_init_position = new Vector2(x, y);
					j._joystick_radius = new Vector2(60, 80);
					return j;
				};
				pad("left joystick", "left_joystick", 0.05f, 0.55f)._joystick_bg = Art("joystick background", 200, 200);
				pad("brake pad", "brake_touchpad", 0.7f, 0.75f)._is_button = true;
				nJoystick leftPad = pad("left blinker pad", "left_blinker_touchpad", 0.05f, 0.05f);
				nJoystick rightPad = pad("right blinker pad", "right_blinker_touchpad", 0.85f, 0.05f);
				foreach (nJoystick blinker in new[] { leftPad, rightPad }) blinker._is_button = blinker._is_toggle_button = true;
				nJoystick slider = pad("slider", "slider", 0.05f, 0.3f);
				slider._is_slider_bar = true;
				slider._freeze_horizontal_movement = true;
				slider._vertical_bg = Art("slider background", 40, 200);
				pad("move left pad", "move_left_touchpad", 0.05f, 0.8f)._is_button = true;
				pad("move right pad", "move_right_touchpad", 0.2f, 0.8f)._is_button = true;
				pad("open door pad", "open_door_touchpad", 0.45f, 0.8f)._is_button = true;
				pad("accelerator pad", "accelerator_touchpad", 0.85f, 0.75f)._is_button = true;
				pad("steering pad", "steering", 0.3f, 0.55f)._is_steering_wheel = true;

				// Junctions: Signals turns one approach green at a time. Each approach's signal stands 30 m before
				// the junction on the incoming lanes, its Collider across them (a trigger the AI cars' rays see).
				for (int j = 0; j < map.junctions.Length; j++)
				{
					GameObject junction = Obj("junction " + (j + 1), null, "Junction");
					junction.transform.position = map.junctions[j];
					for (int a = 0; a < map.approaches[j].Length; a++)
					{
						Vector3 from = map.approaches[j][a];
						Vector3 travel = -from;
						Vector3 right = new Vector3(travel.z, 0, -travel.x);
						GameObject signal = Obj("signal " + (a + 1), junction);
						signal.transform.position = map.junctions[j] + from * 30 + right * 3.5f;
						signal.transform.rotation = Quaternion.LookRotation(travel);
						// Made at the origin, so put on the signal (a child keeps its place in the world when parented).
						GameObject box = Obj("Collider", signal);
						box.transform.localPosition = Vector3.zero;
						box.transform.localRotation = Quaternion.identity;
						BoxCollider stop = Zone(box, 7, 2);
						stop.sharedMaterial = new PhysicMaterial("traffic_signal");
						foreach (string lamp in new[] { "red", "yellow", "green" })
						{
							GameObject light = Obj(lamp, signal);
							light.transform.localPosition = new Vector3(4.5f, 5, 0);
							light.AddComponent<MeshRenderer>().sharedMaterial = new Material(lamp + " lamp");
						}
					}
					junction.AddComponent<Signals>();
					// Lamp posts on the corners, off the lanes (TrafficRules2 knows them by the name LAMP); not under the
					// junction, whose children are its signals to Signals and TrafficRules2.
					foreach (Vector3 corner in new[] { new Vector3(-9, 0, -9), new Vector3(9, 0, -9), new Vector3(-9, 0, 9), new Vector3(9, 0, 9) })
					{
						GameObject lamp = Obj("LAMP");
						lamp.transform.position = map.junctions[j] + corner;
						Box(lamp, new Vector3(0.5f, 6, 0.5f)).center = new Vector3(0, 3, 0);
					}
				}

				// Gas stations beside the road, each with its map icon (map ids 20 up) and the Buy Gas button of gas.
				selectPassenger select;
				GameObject mapCamera = Panel("map camera", null, false);
				mapCamera.transform.position = map.mapCentre + Vector3.up * 300;
				mapCamera.transform.eulerAngles = new Vector3(90, 0, 0);
				Camera mapView = mapCamera.AddComponent<Camera>();
				mapView.orthographic = true;
				mapView.orthographicSize = map.mapSize;
				select = mapCamera.AddComponent<selectPassenger>();
				ui.map = mapCamera;
				GameObject[] gasIcons = new GameObject[map.gas.Length];
				for (int g = 0; g < map.gas.Length; g++)
				{
					GameObject station = Obj("gas station " + (20 + g), null, "gas_station");
					station.transform.position = map.gas[g];
					Zone(station, 10, 10);
					station.AddComponent<gasStation>();
					station.AddComponent<gas>();
					GameObject icon = gasIcons[g] = Shown((20 + g).ToString(), station, "gas icon", map.gas[g] + Vector3.up * MAP_ICON_HEIGHT);
					Box(icon, new Vector3(15, 2, 15));
					icon.AddComponent<blinking_icon>();
				}
				ui.gas1_pos = ui.gas1orientation = gasIcons[0].transform.parent.gameObject;
				ui.gas2_pos = ui.gas2orientation = gasIcons[1].transform.parent.gameObject;

				GameObject garage = Obj("garage");
				garage.transform.position = map.garage;
				GameObject garageIcon = Shown("30", garage, "garage icon", map.garage + Vector3.up * MAP_ICON_HEIGHT);
				Box(garageIcon, new Vector3(15, 2, 15));
				garageIcon.SetActive(false);

				// Taxi stands: driving in opens the customer panel; a confirmed customer puts the car at the stand.
				GameObject[] stands = new GameObject[3];
				for (int s = 0; s < 3; s++)
				{
					stands[s] = Obj("taxi stand " + (s + 1) + " position");
					Place(stands[s], map.stands[s]);
					Zone(stands[s], 8, 8);
					stands[s].AddComponent<TaxiStand>();
				}
				ui.taxi1_pos = stands[0];
				ui.taxi2_pos = stands[1];
				ui.taxi3_pos = stands[2];

				// The places customers ask for: reaching the chosen one ends the ride.
				GameObject[] places = new GameObject[PlaceNames.Length];
				for (int p = 0; p < places.Length; p++)
				{
					places[p] = Obj(PlaceNames[p]);
					places[p].transform.position = map.places[p];
					Zone(places[p], 10, 10).enabled = false;
					destinationReached reached = places[p].AddComponent<destinationReached>();
					reached.map = ui.map_screen;
					reached.score = ui.score_screen;
					reached.total = scoreTotal;
				}

				// The customer panel: back and select, and at each stand a carousel of five customers.
				GameObject customers = Panel("customer panel", root, false);
				ui.customer_back = Pedal("customer back", customers);
				ui.customer_selected = Pedal("customer select", customers);
				for (int s = 0; s < 3; s++)
				{
					GameObject stand = Obj("taxi stand " + (s + 1), customers);
					GameObject row = Obj("customers", stand);
					for (int c = 0; c < 5; c++)
					{
						GameObject face = Obj("customer " + (c + 1), row);
						face.AddComponent<UISprite>();
						face.transform.localPosition = new Vector3(-280 * c, 0, 0);
						face.transform.localScale = Vector3.one * (c == 0 ? 1 : 0.75f);
						TweenPosition move = face.AddComponent<TweenPosition>();
						move.from = move.to = face.transform.localPosition;
						move.duration = 0.3f;
						move.enabled = false;
						TweenScale size = face.AddComponent<TweenScale>();
						size.from = size.to = face.transform.localScale;
						size.duration = 0.3f;
						size.enabled = false;
					}
					customerGUI carousel = row.AddComponent<customerGUI>();
					carousel.left = Pedal("previous", stand);
					carousel.right = Pedal("next", stand);
					carousel.taxi_stand_no = s;
					carousel.SportsShop = places[0];
					carousel.Prison = places[1];
					carousel.College = places[2];
					carousel.ShoppingMall = places[3];
					carousel.Museum = places[4];
					carousel.ChocoCafe = places[5];
					carousel.Hotel = places[6];
					carousel.Office = places[7];
					carousel.ResidentArea = places[8];
					carousel.Airport = places[9];
					carousel.Villa = places[10];
					if (s == 0) ui.destinations = carousel;
				}

				// The passenger points beside the lanes: the waiting passenger, the drop icon and the map icon
				// (named by its map id, with the passenger's name and destination under it).
				GameObject points = Obj("points");
				for (int p = 0; p < map.points.Length; p++)
				{
					GameObject point = Obj("point " + p, points);
					Place(point, map.points[p]);
					Shown("passenger", point, PassengerNames[p], point.transform.position);
					Shown("drop", point, "drop icon", point.transform.position + Vector3.up * MAP_ICON_HEIGHT).AddComponent<blinking_icon2>();
					GameObject icon = Shown(p.ToString(), point, "pickup icon", point.transform.position + Vector3.up * MAP_ICON_HEIGHT);
					icon.transform.eulerAngles = new Vector3(90, 0, 0);
					Box(icon, new Vector3(15, 15, 2));
					icon.AddComponent<rotateicon>();
					Obj(PassengerNames[p], icon, "passenger_name");
					Obj(PlaceNames[(p + 3) % PlaceNames.Length], icon);
					foreach (Transform child in point.transform) child.gameObject.SetActive(false);
				}

				// The popup of a passenger getting in, with its accept and reject.
				GameObject pickup = Panel("pickup screen", root, false);
				UILabel pickupDistance = Label("pickup distance", pickup);
				UILabel pickupFare = Label("pickup fare", pickup);
				UILabel pickupTip = Label("pickup tip", pickup);
				UILabel pickupName = Label("pickup name", pickup);
				UILabel pickupDestination = Label("pickup destination", pickup);
				GameObject pickupImage = Obj("pickup image", pickup);
				pickupImage.AddComponent<UISprite>();
				Button("accept", pickup);
				Button("reject", pickup);

				// The customers on the object "passengers": each moves its pickup and drop points onto points.
				GameObject passengers = Obj("passengers");
				generatePassengers generator = passengers.AddComponent<generatePassengers>();
				generator.passengers = new List<GameObject>();
				Texture2D normal = Art("pickup icon"), highlighted = Art("pickup icon highlighted");
				for (int p = 0; p < 3; p++)
				{
					GameObject fare = Obj("passenger " + (p + 1), passengers);
					foreach (string end in new[] { "pickuppoint", "droppoint" })
					{
						GameObject zone = Obj(end, fare);
						Zone(zone, 8, 8).enabled = end == "pickuppoint";
						zone.AddComponent<pickupanddrop>().total = scoreTotal;
						GameObject icon = Shown("marker", zone, end == "pickuppoint" ? "pickup marker" : "drop marker", Vector3.zero);
						icon.transform.localPosition = Vector3.up * MAP_ICON_HEIGHT;
						icon.SetActive(false);
					}
					passenger rider = fare.AddComponent<passenger>();
					rider.point_list = points;
					rider.passenger_screen = pickup;
					rider.distance_label = pickupDistance.gameObject;
					rider.fare_label = pickupFare.gameObject;
					rider.tip_label = pickupTip.gameObject;
					rider.name = pickupName.gameObject;
					rider.passenger_image = pickupImage;
					rider.destination_label = pickupDestination.gameObject;
					rider.tiptimer = ui.tiptimer;
					rider.digital_timer = tipClock;
					rider.normal = normal;
					rider.highlighted = highlighted;
					generator.passengers.Add(fare);
				}
				ui.passengers = passengers;

				// The map camera's popups and buttons.
				select.passengers = select.genpas = generator;
				select.ui = ui;
				select.passenger_screen = ui.passenger_screen;
				select.gas_screen = ui.gas_screen;
				select.garage_screen = ui.garage_popup;
				select.fare = Label("details fare", ui.passenger_screen).gameObject;
				select.distance = Label("details distance", ui.passenger_screen).gameObject;
				select.name = Label("details name", ui.passenger_screen).gameObject;
				select.tip = Label("details tip", ui.passenger_screen).gameObject;
				select.destination_label = Label("details destination", ui.passenger_screen).gameObject;
				select.passenger_image = Obj("details image", ui.passenger_screen);
				select.passenger_image.AddComponent<UISprite>();
				select.passengerclose_button = Button("passenger close", ui.passenger_screen);
				select.gasDistance = Label("gas distance", ui.gas_screen).gameObject;
				select.gas_name = Label("gas name", ui.gas_screen).gameObject;
				select.gas_loc = Label("gas location", ui.gas_screen).gameObject;
				select.gasclose_button = Button("gas close", ui.gas_screen);
				select.garageDistance = Label("garage distance", ui.garage_popup).gameObject;
				select.gas1 = gasIcons[0];
				select.gas2 = gasIcons[1];
				select.gas3 = gasIcons.Length > 2 ? gasIcons[2] : null;
				select.garage = garageIcon;
				select.passenger_button = passengerButton;
				select.gas_button = gasButton;
				select.garage_button = garageButton;
				select.gashighlight = Art("gas icon highlighted");
				select.gasnormal = Art("gas icon");

				// AI traffic: AiManager sends a car now and then, aicarspawning holds the route data for more.
				GameObject aiCar = Obj("ai car", null, "ai_car");
				aiCar.AddComponent<Rigidbody>().mass = 1000;
				Box(aiCar, new Vector3(2, 1.5f, 4.5f)).sharedMaterial = new PhysicMaterial("ai_car");
				aiCar.AddComponent<AudioSource>().loop = true;
				AiSetup driver = aiCar.AddComponent<AiSetup>();
				driver._front_left_wheel = Obj("front left wheel", aiCar).AddComponent<WheelCollider>();
				driver._front_right_wheel = Obj("front right wheel", aiCar).AddComponent<WheelCollider>();
				driver._front_left_wheel.transform.localPosition = new Vector3(-0.9f, 0, 1.5f);
				driver._front_right_wheel.transform.localPosition = new Vector3(0.9f, 0, 1.5f);
				driver._ray_target_container = Obj("rays", aiCar).transform;
				driver._ray_target_container.localPosition = new Vector3(0, 0.5f, 2.5f);
				foreach (Vector3 target in new[] { new Vector3(-1.5f, 0, 8), new Vector3(0, 0, 12), new Vector3(1.5f, 0, 8), new Vector3(0, 0, 5) })
					Obj("ray target", driver._ray_target_container.gameObject).transform.localPosition = target;
				driver._left_blinker = Obj("left blinker", aiCar).transform;
				driver._right_blinker = Obj("right blinker", aiCar).transform;
				driver._front_left_blinker = Obj("front left blinker", aiCar).transform;
				driver._front_right_blinker = Obj("front right blinker", aiCar).transform;
				driver._gear_ratio = new[] { 4f, 3f, 2f, 1.5f, 1f };
				driver._heading_prefab = marker;
				Engine.Prefab(aiCar);

				GameObject cache = Obj("waypoints cache");
				WayPointsCache waypoints = cache.AddComponent<WayPointsCache>();
				GameObject traffic = Obj("AI manager");
				AiManager manager = traffic.AddComponent<AiManager>();
				manager._ai_cars = new[] { aiCar };
				manager._cache = waypoints;
				GameObject spawner = Obj("AI cars");
				aicarspawning spawning = spawner.AddComponent<aicarspawning>();
				spawning.ai_cars = new List<GameObject> { aiCar };
				world.ai_cars = spawning;
				spawn_AI_cars pair = Obj("spawn AI cars").AddComponent<spawn_AI_cars>();
				pair.car1 = pair.car2 = aiCar;

				// The route preview: PathFollowing marks route 1 once and drifts along z.
				GameObject path = Obj("route preview");
				path.AddComponent<Rigidbody>();
				path.AddComponent<PathFollowing>()._heading_prefab = marker;
			}
		}
	}
}

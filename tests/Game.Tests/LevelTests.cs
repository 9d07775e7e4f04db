// Tests of the taxi level: its start (UIFlow, SetupWorld), its screens, garage, car picker, map and tutorials, and its sound (soundswitching).
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The taxi level as the main menu leaves it: the menu's prefs, then the scene.</summary>
	public static class Taxi
	{
		/// <summary>Level 1 with car 1 owned and selected, cash 500, 3 of gas, music and sounds on; prefs may change them before the load.</summary>
		public static void Start(bool welcomeDone = true, Action prefs = null)
		{
			// The defaults are written before the custom prefs and the scene load. Later writes
			// therefore override earlier ones, and the scene reads the final values.
			Play.Start();
			PlayerPrefs.SetInt("level", 1);
			PlayerPrefs.SetInt("cash", 500);
			PlayerPrefs.SetFloat("gas", 3);
			PlayerPrefs.SetInt("music", 1);
			PlayerPrefs.SetInt("sfx", 1);
			PlayerPrefs.SetInt("car1", 1);
			for (int i = 1; i <= 68; i++) PlayerPrefs.SetFloat("goal" + i, 1000);
			// Leaving welcome unset makes the welcome tutorial show when the level starts (see the
			// first level test).
			if (welcomeDone) PlayerPrefs.SetInt("welcome", 1);
			// Custom prefs run after the defaults so they can replace them, and before the load
			// that reads them.
			if (prefs != null) prefs();
			Play.Do("scene level1");
		}

		/// <summary>The height of the level's roads, where the AI cars are spawned.</summary>
		public const float Road = -7.2f;

		/// <summary>
		/// Each property looks its object up by name on every call, so after selectcar swaps models
		/// these properties find the new car.
		/// </summary>
		public static UIFlow Ui { get { return GameObject.Find("UI Root").GetComponent<UIFlow>(); } }
		public static GameObject Car { get { return GameObject.Find("Car"); } }
		public static ControllerSetup Controls { get { return Car.GetComponent<ControllerSetup>(); } }
		/// <summary>
		/// This is signed forward speed, negative when reversing. For example, velocity (0, 0, -2)
		/// on a car facing +z gives -2.
		/// </summary>
		public static float Speed { get { return Vector3.Dot(Car.rigidbody.velocity, Car.transform.forward); } }
		public static soundswitching Sound { get { return GameObject.Find("MainCamera").GetComponent<soundswitching>(); } }

		/// <summary>An NGUI button held down or let go.</summary>
		public static void Hold(string button, bool down = true)
		{
			// The bool is written as True or False. For example, Hold("brake", false) sends "send
			// brake OnPress False".
			Play.Do("send " + button + " OnPress " + down);
		}

		/// <summary>Runs frames until the object is active, at most limit.</summary>
		public static void StepUntil(GameObject go, int limit = 300)
		{
			// The loop stops as soon as the object is active. If it never becomes active, the
			// assertion fails with the object's name.
			for (int i = 0; i < limit && !go.activeSelf; i++) Engine.Step();
			Assert.True(go.activeSelf, go.name + " never showed");
		}
	}

	public class LevelTests
	{
		/// <summary>
		/// Before any step, UIFlow has started and SetupWorld has not: the car is at the garage
		/// spawn with its rules off and no main camera. One step reverses those flags, starts the
		/// world and the welcome tutorial, and disables the pause, respawn, home and map buttons.
		/// </summary>
		[Fact]
		public void TheLevelStartsTheWorldOnTheOwnedCarWithTheWelcomeTutorial()
		{
			Taxi.Start(welcomeDone: false);
			UIFlow ui = Taxi.Ui;
			SetupWorld world = GameObject.Find("Main").GetComponent<SetupWorld>();
			Assert.True(ui.started);
			Assert.False(world.started);
			Assert.True(ui.load.activeSelf);
			Assert.Equal(ui.garage_spawn.transform.position, Taxi.Car.transform.position);
			Assert.False(Taxi.Car.GetComponent<TrafficRules2>().enabled);
			Assert.Null(Camera.main);

			Engine.Step();
			Assert.False(ui.started);
			Assert.True(world.started);
			Assert.True(Taxi.Controls.enabled && Taxi.Car.GetComponent<TrafficRules2>().enabled && Taxi.Car.GetComponent<TrafficRules>().enabled);
			Assert.False(Taxi.Car.GetComponent<BusEditor>().enabled);
			Assert.NotNull(Camera.main);
			Assert.True(world._main_camera.enabled);
			Assert.True(GameObject.Find("AI cars").GetComponent<aicarspawning>().generated);
			Assert.True(ui.meters.activeSelf && ui.distance.activeSelf);
			Assert.True(ui.welcome_tutorial.activeSelf && ui.tutson);
			foreach (GameObject button in new[] { ui.pause_button, ui.respawn, ui.home_button, ui.map_button })
				Assert.False(button.GetComponent<UIButton>().isEnabled);
			Assert.Empty(Engine.Errors);
		}

		/// <summary>
		/// The control pref 0 picks the GTA style scheme and 1 the right-buttons accelerometer
		/// scheme. Both the UI and the car's ControllerSetup report the choice.
		/// </summary>
		[Theory]
		[InlineData(0, ControllerOptions.GTA_STYLE_CONTOLLER)]
		[InlineData(1, ControllerOptions.RIGHT_BUTTONS_ACCELEROMETER)]
		public void TheControlPrefPicksTheScheme(int control, ControllerOptions scheme)
		{
			Taxi.Start(prefs: () => PlayerPrefs.SetInt("control", control));
			Engine.Step(3);
			Assert.Equal(scheme, Taxi.Ui.controls);
			Assert.Equal(scheme, Taxi.Controls._current_controller);
		}

		/// <summary>
		/// With car 1 not owned, the world does not start and the load screen stays hidden.
		/// </summary>
		[Fact]
		public void WithCarOneNotOwnedTheWorldWaitsUntilSelectcarSwitchesToTheSelectedCar()
		{
			Taxi.Start(prefs: () => {
				PlayerPrefs.SetInt("car1", 0);
				PlayerPrefs.SetInt("car2", 1);
				PlayerPrefs.SetInt("selectedcar", 1);
			});
			Engine.Step(3);
			UIFlow ui = Taxi.Ui;
			SetupWorld world = GameObject.Find("Main").GetComponent<SetupWorld>();
			Assert.False(world.started);
			Assert.False(ui.load.activeSelf);

			// The second model is moved away first, so the test shows that selectcar puts it back
			// at the garage spawn.
			ui.carmodels[1].transform.position = new Vector3(30, 0, 5);
			ui.selectcar();
			Engine.Step();
			GameObject car = ui.carmodels[1];
			Assert.False(ui.carmodels[0].activeSelf);
			// After selectcar, the chosen model is the object found as "Car", and SetupWorld
			// drives its controller.
			Assert.Same(car, Taxi.Car);
			Assert.Equal(ui.garage_spawn.transform.position, car.transform.position);
			Assert.Same(car.GetComponent<ControllerSetup>(), world._all_vehicles[0]);
			Assert.True(world.started);
			Assert.False(car.GetComponent<BusEditor>().enabled);
			Assert.Empty(Engine.Errors);
		}

		/// <summary>
		/// The script drags 250 pixels left, which makes the second car selected, then tries to buy
		/// it. With 500 cash the can't-buy popup shows; with 2100 the buy popup shows and buying
		/// sets car2. Escape closes the popup without opening the quit screen.
		/// </summary>
		[Theory]
		[InlineData(500, "cant buy popup", 0)]
		[InlineData(2100, "buy popup", 1)]
		public void TheLevelsGarageSellsTheDraggedCarAndSelectcarDrivesIt(int cash, string popup, int owned)
		{
			Taxi.Start(prefs: () => PlayerPrefs.SetInt("cash", cash));
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			ui.openGarage();
			Play.Do("frames 1\nmouse 640 384\ndown\nframes 1\nmouse 390 384\nframes 1\nup\nframes 80\ncall \"car selection camera\" slidingcars buyCar");
			GameObject shown = GameObject.Find(popup);
			Assert.Equal(1, PlayerPrefs.GetInt("selectedcar"));
			Assert.True(shown.activeSelf);
			if (owned == 1) Play.Do("call \"car selection camera\" slidingcars buy");
			else Play.Do("press Escape\nframes 1");
			Assert.False(shown.activeSelf || ui.quit_screen.activeSelf);
			Assert.Equal(owned, PlayerPrefs.GetInt("car2"));

			// The owned index also selects the model driven: model 0 if the car was not bought,
			// model 1 if it was.
			ui.selectcar();
			Engine.Step();
			Taxi.Hold("accelerate");
			Engine.Step(50);
			Assert.Same(ui.carmodels[owned], Taxi.Car);
			Assert.Same(Taxi.Car.transform, GameObject.Find("MainCamera").GetComponent<CameraControl>().Target);
			Assert.True(Taxi.Speed > 1);
			// After 50 steps of driving the car's z is still exactly the spawn's, so it has moved
			// only in x and y.
			Assert.Equal(ui.garage_spawn.transform.position.z, Taxi.Car.transform.position.z);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheCarPanelsSlideBy200AndTheChosenCarIsTheOneSetupWorldDrives()
		{
			Taxi.Start();
			Engine.Step(2);
			SetupWorld world = GameObject.Find("Main").GetComponent<SetupWorld>();
			Transform panels = GameObject.Find("car panels").transform;
			// One step left and two steps right, a net one step right, leave the panels at -200, 0
			// and 200. Only the centred panel is opaque.
			Play.Do("call \"car panels\" carSelectionGUI left\nframes 60\ncall \"car panels\" carSelectionGUI right\ncall \"car panels\" carSelectionGUI right\nframes 60");
			Assert.Equal(new[] { -200f, 0f, 200f }, new[] { 0, 1, 2 }.Select(i => panels.GetChild(i).localPosition.x));
			Assert.Equal(new[] { 0f, 1f, 0f }, new[] { 0, 1, 2 }.Select(i => panels.GetChild(i).GetComponent<UISprite>().color.a));
			Assert.Same(Taxi.Ui.carmodels[1].GetComponent<ControllerSetup>(), world._all_vehicles[0]);
			Assert.Same(Taxi.Ui.carmodels[1], Taxi.Car);
			Assert.Same(Taxi.Car.transform, world._main_camera.Target);
			Assert.True(GameObject.Find("previous car").GetComponent<UIImageButton>().isEnabled);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void PauseFreezesTheCarAndATapAfterContinueGivesItsSpeedBack()
		{
			Taxi.Start();
			Engine.Step(2);
			Taxi.Hold("accelerate");
			Engine.Step(50);
			Taxi.Hold("accelerate", false);
			UIFlow ui = Taxi.Ui;
			// Pause stores the velocity in vel and freezes the car. Continue shows tap to continue
			// with the car still at zero velocity. The tap restores the stored velocity exactly
			// and unfreezes the car.
			Vector3 velocity = Taxi.Car.rigidbody.velocity;
			ui.pauseGame();
			Assert.Equal(velocity, ui.vel);
			Assert.Equal(RigidbodyConstraints.FreezeAll, Taxi.Car.rigidbody.constraints);
			Assert.True(ui.paused && ui.pause_screen.activeSelf);
			Assert.False(ui.meters.activeSelf);

			ui.continu();
			Engine.Step(5);
			Assert.True(ui.taptocontinue.activeSelf);
			Assert.False(ui.pause_screen.activeSelf);
			Assert.Equal(Vector3.zero, Taxi.Car.rigidbody.velocity);

			Engine.Click(500, 300);
			Engine.Step();
			Assert.False(ui.taptocontinue.activeSelf || ui.paused);
			Assert.Equal(velocity, Taxi.Car.rigidbody.velocity);
			Assert.Equal(RigidbodyConstraints.None, Taxi.Car.rigidbody.constraints);
			Assert.True(ui.meters.activeSelf);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void EscapeOpensTheQuitMenuButNotDuringATutorial(bool welcomeDone)
		{
			// Escape opens the quit screen and pauses only once the welcome tutorial is done;
			// during it nothing happens. noQuit then hands over to tap to continue.
			Taxi.Start(welcomeDone);
			Engine.Step(2);
			Engine.Press(KeyCode.Escape);
			Engine.Step();
			UIFlow ui = Taxi.Ui;
			Assert.Equal(welcomeDone, ui.quit_screen.activeSelf);
			Assert.Equal(welcomeDone, ui.paused);
			if (!welcomeDone) return;
			ui.noQuit();
			Assert.False(ui.quit_screen.activeSelf);
			Assert.True(ui.taptocontinue.activeSelf);
		}

		[Fact]
		public void EscapeWhilePausedClosesEveryOpenScreen()
		{
			Taxi.Start();
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			ui.openquittomainmenu();
			ui.openSettings();
			ui.openobjectives();
			Assert.True(ui.quittomainmenu.activeSelf && ui.settings_screen.activeSelf && ui.objectives_screen.activeSelf);
			Assert.False(ui.pause_screen.activeSelf);
			// The second achievement row reads "Drive 20Km".
			Assert.Equal("Drive 20Km", ui.achievementlist.transform.GetChild(1).Find("Label").GetComponent<UILabel>().text);

			Engine.Press(KeyCode.Escape);
			Engine.Step();
			Assert.False(ui.quittomainmenu.activeSelf || ui.settings_screen.activeSelf || ui.objectives_screen.activeSelf);
			// The car stood still, so tap to continue gives way at once.
			Assert.False(ui.paused || ui.taptocontinue.activeSelf);
			Assert.True(ui.meters.activeSelf);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void TheMapPausesWithCustomersAndClosingRemovesThemUnlessOneIsChosen(bool chosen)
		{
			Taxi.Start(prefs: () => PlayerPrefs.SetInt("minimap_tutorial", 1));
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			generatePassengers customers = ui.passengers.GetComponent<generatePassengers>();
			ui.openMap();
			Engine.Step();
			Assert.True(ui.paused && ui.map_screen2.activeSelf && ui.map.activeSelf);
			Assert.Equal(RigidbodyConstraints.FreezeAll, Taxi.Car.rigidbody.constraints);
			Assert.True(customers.active);
			int point = customers.passengers[0].GetComponent<passenger>().start_index;
			GameObject icon = GameObject.Find("points/point " + point + "/" + point);
			Assert.NotNull(icon);

			Taxi.Car.GetComponent<TrafficRules2>().passenger_selected = chosen;
			ui.closeMap();
			Assert.False(ui.map_screen2.activeSelf || ui.map.activeSelf || icon.activeSelf);
			Assert.Equal(chosen, customers.active);
			Assert.True(ui.taptocontinue.activeSelf);
			// Opened again, the map shows the same view, not one zoomed out further.
			Camera view = ui.map.GetComponent<Camera>();
			// The map camera's size and pixel width are recorded before reopening.
			float size = view.orthographicSize, width = view.pixelRect.width;
			ui.openMap();
			Assert.Equal(size, view.orthographicSize);
			Assert.Equal(width, view.pixelRect.width);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(2, 3, RigidbodyConstraints.FreezeAll)]
		[InlineData(1, 1, RigidbodyConstraints.None)]
		public void StartGpsMovesTheMinimapTutorialFromTwoToThree(int before, int after, RigidbodyConstraints constraints)
		{
			Taxi.Start(prefs: () => PlayerPrefs.SetInt("minimap_tutorial", before));
			Engine.Step(2);
			Taxi.Ui.startGPS();
			Assert.Equal(after, PlayerPrefs.GetInt("minimap_tutorial"));
			Assert.Equal(constraints, Taxi.Car.rigidbody.constraints);
			Assert.True(Taxi.Ui.taptocontinue.activeSelf);
		}

		[Theory]
		[InlineData(120)]
		[InlineData(60)]
		public void RespawnPutsTheCarTwoAboveItsNearestWaypointFacingTheRoad(float yaw)
		{
			Taxi.Start();
			Engine.Step(2);
			Taxi.Car.transform.position = new Vector3(130, Taxi.Road, -8);
			Taxi.Car.transform.eulerAngles = new Vector3(0, yaw, 0);
			Taxi.Ui.respawnCar();
			Assert.Equal(new Vector3(136.67f, Taxi.Road + 2, -5.25f), Taxi.Car.transform.position);
			Assert.Equal(90, Taxi.Car.transform.eulerAngles.y, 2);
		}

		[Fact]
		public void TheTutorialsRunInTurnAndTheLastSavesWelcome()
		{
			Taxi.Start(welcomeDone: false);
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			Assert.Equal(0, PlayerPrefs.GetInt("welcome"));
			// Closing the welcome starts the gas pedal tutorial. Accelerating brings the brake
			// pedal tutorial. Reversing brings the steer tutorial, and steering brings the fuel
			// low one, which enables the map button.
			ui.closewelcome();
			Assert.True(ui.gaspedal_tutorial.activeSelf);
			Taxi.Hold("accelerate");
			Taxi.StepUntil(ui.brakepedal_tutorial);
			Taxi.Hold("accelerate", false);
			Taxi.Hold("brake");
			// This is the stop, release and press-again sequence that ControlsTests uses to
			// reverse.
			Engine.Step(60);
			Taxi.Hold("brake", false);
			Engine.Step();
			Taxi.Hold("brake");
			Taxi.StepUntil(ui.steer_tutorial);
			Taxi.Hold("brake", false);
			Taxi.Hold("right");
			Taxi.StepUntil(ui.fuellow_tutorial);
			Assert.True(ui.map_button.GetComponent<UIButton>().isEnabled);

			ui.openMap();
			Engine.Step();
			// Opening the map starts the gas station tutorial, and tapping station "20" ends it
			// and opens the gas screen.
			Assert.True(ui.gasstation_tutorial.activeSelf);
			Vector3 icon = ui.map.GetComponent<Camera>().WorldToScreenPoint(GameObject.Find("20").transform.position);
			Engine.Click(icon.x, Screen.height - icon.y);
			Engine.Step();
			Assert.False(ui.gasstation_tutorial.activeSelf);
			Assert.True(ui.gas_screen.activeSelf);
			// Activating the station starts the GPS tutorial and disables the map button.
			ui.map.GetComponent<selectPassenger>().activateGasStation();
			Assert.True(ui.gps_tutorial.activeSelf);
			Assert.False(ui.map_button.GetComponent<UIButton>().isEnabled);
			// The GPS, follow rules and avoid hitting tutorials close in turn. The last one turns
			// tutorials off and saves welcome as 1.
			ui.startGPS();
			ui.closegpstutorial();
			Assert.True(ui.followrules_tutorial.activeSelf);
			ui.closefollowrules();
			Assert.True(ui.Avoidhitting_tutorial.activeSelf);
			ui.closeavoidhitting();
			Assert.False(ui.tutson);
			Assert.Equal(1, PlayerPrefs.GetInt("welcome"));
			Assert.True(ui.taptocontinue.activeSelf);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(ControllerOptions.GTA_STYLE_CONTOLLER, true, false)]
		[InlineData(ControllerOptions.STEERING_WHEEL, false, true)]
		[InlineData(ControllerOptions.RIGHT_BUTTONS_ACCELEROMETER, false, false)]
		public void TheMetersShowTheControlsOfTheSchemeOnly(ControllerOptions scheme, bool arrows, bool wheel)
		{
			Taxi.Start();
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			ui.displayMeters(false);
			foreach (GameObject go in new[] { ui.meters, ui.distance, ui.pause_button, ui.map_button, ui.minimap, ui.accelerate, ui.left, ui.steering_wheel })
				Assert.False(go.activeSelf);
			Taxi.Controls._current_controller = scheme;
			ui.displayMeters(true);
			foreach (GameObject go in new[] { ui.meters, ui.distance, ui.pause_button, ui.respawn, ui.home_button, ui.map_button, ui.minimap, ui.accelerate, ui.brake })
				Assert.True(go.activeSelf);
			Assert.Equal(arrows, ui.left.activeSelf && ui.right.activeSelf);
			Assert.Equal(wheel, ui.steering_wheel.activeSelf);
		}

		[Theory]
		[InlineData(1, 0f, 0f, 0f, 0f)]
		[InlineData(0, 0.7f, 1f, 0.8f, 0.5f)]
		public void MusicAndSfxFlipTheirPrefsAndVolumes(int on, float background, float menuAndAmbient, float lowFuel, float beep)
		{
			Taxi.Start(prefs: () => { PlayerPrefs.SetInt("music", on); PlayerPrefs.SetInt("sfx", on); });
			Engine.Step(2);
			Taxi.Ui.music();
			Taxi.Ui.sfx();
			soundswitching sound = Taxi.Sound;
			Assert.Equal(1 - on, PlayerPrefs.GetInt("music"));
			Assert.Equal(1 - on, PlayerPrefs.GetInt("sfx"));
			Assert.Equal(background, sound.bg.volume);
			Assert.Equal(menuAndAmbient, sound.menu.volume);
			Assert.Equal(menuAndAmbient, GameObject.Find("city ambience").audio.volume);
			Assert.Equal(lowFuel, sound.lowfuel.volume);
			Assert.Equal(menuAndAmbient, sound.rule1.volume);
			Assert.Equal(menuAndAmbient, sound.rule2.volume);
			Assert.Equal(beep, sound.beep.volume);
		}

		[Fact]
		public void WithMusicOffTheBackgroundPlaysSilently()
		{
			Taxi.Start(prefs: () => PlayerPrefs.SetInt("music", 0));
			Engine.Step(2);
			// With music off, the background source still plays, at volume 0.
			Assert.True(Taxi.Sound.bg.isPlaying);
			Assert.Equal(0, Taxi.Sound.bg.volume);
		}
	}
}

// Tests of the bus game: the menu flow, the HUD, stops and boarding with the traffic rules, and the world setup and its tools.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Every test starts a game through Play.Start, directly or via Level. It then drives the game
	/// with host command scripts (frames, clicks, buttons, axes, key presses and touches) and
	/// checks component fields and the GUI record in Engine.Gui. Most tests finish by asserting
	/// that Engine.Errors is empty, so any error the engine records during the run fails them.
	/// </summary>
	public class BusTests
	{
		/// <summary>
		/// This is the main menu path to a played level, which MenuFlow_MainMenuToLevelAndBack
		/// checks step by step. It clicks the tier selection button, the first level slot (t1_l1)
		/// and Play, then waits 12 frames. That test shows those frames cover the loading count
		/// (3), the TransitionScene (4 more) and t1_l1 itself (5 more). A last tap leaves the
		/// splash for LEVEL_PLAY.
		/// </summary>
		const string ToLevel = "frames 3\nclick 930 710\nframes 3\nclick 150 650\nframes 2\nclick 920 510\nframes 12\ndown\nframes 2\nup\nframes 3";
		/// <summary>
		/// Opens the HUD settings, then Change Bus Controller, then picks Keyboard, with one frame
		/// between presses; Boarding_TheDoorPadInTheSliderScheme reuses it with Keyboard replaced
		/// by Slider Controller.
		/// </summary>
		const string KeyboardScheme = "button hud_setting_btn\nframes 1\nbutton Change Bus Controller\nframes 1\nbutton Keyboard\nframes 2";
		// From the stand to bus_stop_1 (about 3.3 short of it), stopped.
		const string ToStop = "axis Vertical 1\nframes 200\naxis Vertical -1\nframes 100\naxis Vertical 0\nframes 10";
		// Away at about 7 m/s, the throttle held (a coasting bus slows), then one lane to the left, or to the right at the speed a lane to the left leaves, and straight again.
		const string Away = "axis Vertical 1\nframes 100\n";
		/// <summary>
		/// Left runs 28 + 53 + 30 + 20 = 131 frames and Right runs 20 + 40 + 26 + 20 = 106. Each is
		/// a steer one way, a longer steer back and a shorter one to level out, then 20 frames
		/// straight.
		/// </summary>
		const string Left = "axis Horizontal -1\nframes 28\naxis Horizontal 1\nframes 53\naxis Horizontal -1\nframes 30\naxis Horizontal 0\nframes 20\n";
		const string Right = "axis Horizontal 1\nframes 20\naxis Horizontal -1\nframes 40\naxis Horizontal 1\nframes 26\naxis Horizontal 0\nframes 20\n";

		/// <summary>The player's saved state the taxi game's UIFlow (on UI Root in the bus level too) needs before it lets the bus drive: fuel, and the welcome tutorial done.</summary>
		static void Saved()
		{
			PlayerPrefs.SetFloat("gas", 25);
			PlayerPrefs.SetInt("welcome", 1);
		}

		/// <summary>From the bus menu into level 1, played; with the keyboard chosen in the HUD settings when asked.</summary>
		static void Level(bool keyboard = true)
		{
			// Saved runs after Play.Start and before any frame. No test here passes keyboard as
			// false, and Hud_TheBusStartsOnTheSavedScheme repeats these steps by hand so it can
			// set control first.
			Play.Start("bus");
			Saved();
			Play.Do(ToLevel);
			if (keyboard) Play.Do(KeyboardScheme);
		}

		/// <summary>
		/// Names may be paths below an object, as bus_stop_1/indicator or speedometer/kmph.
		/// </summary>
		static GameObject Find(string name) { return Engine.Find(name); }
		static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
		/// <summary>
		/// True when any element recorded in Engine.Gui carries exactly this text, whatever its
		/// kind.
		/// </summary>
		static bool Drawn(string text) { return Engine.Gui.Any(e => e.Text == text); }
		/// <summary>The text of the HUD's label at one of its rects (to within float rounding of the GUI matrix).</summary>
		static string HudLabel(System.Func<Hud, Rect> rect)
		{
			// The rect is read from the live Hud on GuiHolder; Single fails the test when no
			// label, or more than one, sits at that corner.
			Rect r = rect(Get<Hud>("GuiHolder"));
			return Engine.Gui.Single(e => e.Kind == "Label" && Mathf.Abs(e.Rect.x - r.x) < 0.01f && Mathf.Abs(e.Rect.y - r.y) < 0.01f).Text;
		}
		static STATE State { get { return Get<MenuManager>("GuiHolder")._current_state; } }
		/// <summary>
		/// Lists the enabled MonoBehaviours in the order GetComponents returns them; the tests that
		/// compare whole arrays depend on that order and on nothing else being enabled.
		/// </summary>
		static string[] On(string name) { return Find(name).GetComponents<MonoBehaviour>().Where(b => b.enabled).Select(b => b.GetType().Name).ToArray(); }

		/// <summary>Runs host commands, frame by frame, and returns each HUD warning as it comes up.</summary>
		static List<string> Warnings(string commands)
		{
			// Unlike Play.Do, this steps one frame at a time, so each change of the warning text
			// is caught between frames. A message counts only when it is non-empty and differs
			// from the text before that step. So a message shown for many frames counts once, and
			// a message being cleared does not count.
			Hud hud = Get<Hud>("GuiHolder");
			List<string> seen = new List<string>();
			foreach (string line in commands.Split('\n'))
			{
				if (!line.StartsWith("frames ")) { Play.Do(line); continue; }
				// Seven is the length of the word frames plus its space; every other line,
				// including the empty one a trailing newline leaves, goes to Play.Do whole.
				for (int i = int.Parse(line.Substring(7)); i > 0; i--)
				{
					string before = hud._text_warning_msg;
					Engine.Step();
					if (!string.IsNullOrEmpty(hud._text_warning_msg) && hud._text_warning_msg != before) seen.Add(hud._text_warning_msg);
				}
			}
			return seen;
		}

		// -- 1. menu flow --

		[Fact]
		public void MenuFlow_MainMenuToLevelAndBack()
		{
			Play.Start("bus");
			Saved();
			Play.Do("frames 3");
			Assert.True(Drawn("bg_slide_1"));
			// 150 frames at the default 0.02 s frame length are 3 seconds.
			Play.Do("frames 150");
			Assert.True(Drawn("bg_slide_2"));
			// The level splash state draws no screen.
			Play.Do("set GuiHolder MenuManager _current_state LEVEL_SPLASH_SCREEN\nframes 2");
			Assert.False(Drawn("go_race_btn"));
			// Back on the main menu, so the clicks below start from it.
			Play.Do("set GuiHolder MenuManager _current_state MAIN_MENU\nframes 1");

			// Twelve level slots are drawn and 11 of them are locked, so only the first is open
			// before any play.
			Play.Do("click 930 710\nframes 3");
			Assert.Equal(STATE.TIER_SELECTION, State);
			Assert.True(Drawn("Tier 1"));
			Assert.Equal(12, Engine.Gui.Count(e => e.Kind == "Button" && e.Text.StartsWith("slider_btn")));
			Assert.Equal(11, Engine.Gui.Count(e => e.Text == "btn_lock"));
			// Play with no level picked does nothing.
			Play.Do("click 920 510\nframes 1");
			Assert.Equal(STATE.TIER_SELECTION, State);
			Assert.Empty(Engine.Errors);

			Play.Do("click 150 650\nframes 2");
			Assert.Equal("t1_l1", Get<LevelPreLoader>("GuiHolder")._level_to_load);
			Assert.Contains(Engine.Gui, e => e.Text == "t1_l1" && e.Rect.x > 143 && e.Rect.x < 144);

			// A loading Box shows 0 three frames after Play; 4 frames later the TransitionScene is
			// up with 100, and 5 more reach t1_l1.
			Play.Do("click 920 510\nframes 3");
			Assert.Contains(Engine.Gui, e => e.Kind == "Box" && e.Text == "0");
			Play.Do("frames 4");
			Assert.Equal("TransitionScene", Application.loadedLevelName);
			Assert.Contains(Engine.Gui, e => e.Kind == "Box" && e.Text == "100");
			Play.Do("frames 5");
			Assert.Equal("t1_l1", Application.loadedLevelName);
			Assert.True(Drawn("Tap to start Game"));
			// The down/up pair is the tap the splash asks for; ToLevel ends with the same pair.
			Play.Do("down\nframes 2\nup\nframes 3");
			Assert.Equal(STATE.LEVEL_PLAY, State);
			Assert.Contains("ControllerSetup", On("Car"));
			// 50.00 FPS is 1 / 0.02, the default frame length.
			Assert.True(Drawn("50.00 FPS"));
			Assert.True(Drawn("scene : t1_l1"));
			Assert.True(Drawn("position : x:03.00 /y:03.00 /z:-08.00"));

			// EXIT in the HUD settings ends on the result screen, whose Go to Main Menu is clicked
			// at 500 400.
			Play.Do("button hud_setting_btn\nframes 1\nbutton EXIT\nframes 3");
			Assert.Equal(STATE.LEVEL_RESULT, State);
			Assert.True(Drawn("Go to Main Menu"));
			Play.Do("click 500 400\nframes 5");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			// Exactly one MenuManager remains after the scene changes to MainMenu.
			Assert.Single(Object.FindSceneObjectsOfType(typeof(MenuManager)));
			Assert.True(Drawn("go_race_btn"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TierSelection_LockedLevelPlaysNothing()
		{
			Play.Start("bus");
			// The slot at 270 650 is t1_l2, which is still locked, so nothing is picked and
			// _level_to_load stays empty.
			Play.Do("frames 3\nclick 930 710\nframes 3\nclick 270 650\nframes 2");
			Assert.Equal("", Get<LevelPreLoader>("GuiHolder")._level_to_load);
			Assert.True(Drawn("t1_l2"));
			Play.Do("click 920 510\nframes 3");
			Assert.Equal(STATE.TIER_SELECTION, State);
			// Play then stays on tier selection in the bus scene the game started in.
			Assert.Equal("bus", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(4, 10)]
		[InlineData(7, 13)]
		public void TierSelection_ATierOfFewerOrMoreLevels(int levels, int buttons)
		{
			Play.Start("bus");
			Play.Do("frames 3");
			// Tier 1 is rebuilt with the given number of entries: the old tier's first entries, up
			// to six, then new t1_l7 entries for any beyond. In both rows there are six more
			// slider buttons than levels.
			LevelInfo[] tier = ProfileManager.tier_data["1"];
			ProfileManager.tier_data["1"] = Enumerable.Range(0, levels).Select(i => i < 6 ? tier[i] : new LevelInfo("7", "1", "0", "0", "t1_l7", "t1_l7")).ToArray();
			Play.Do("click 930 710\nframes 3");
			Assert.Equal(buttons, Engine.Gui.Count(e => e.Kind == "Button" && e.Text.StartsWith("slider_btn")));
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData("700 680", "300 680", 1, "Tier 2")]
		[InlineData("700 680", "300 680", 2, "Tier 2")]
		[InlineData("700 300", "300 300", 1, "Tier 1")]
		[InlineData("300 680", "700 680", 1, "Tier 1")]
		public void TierSelection_SwipeOnTheSwipeButtonTurnsThePage(string from, string to, int swipes, string tier)
		{
			Play.Start("bus");
			Play.Do("frames 3\nclick 930 710\nframes 3");
			// Each swipe presses at from, moves to to a frame later, releases, then waits 200
			// frames (4 s). A right-to-left swipe at y 680 reaches Tier 2, and a second swipe
			// stays there; the same swipe at y 300, or a left-to-right one, leaves Tier 1.
			for (int i = 0; i < swipes; i++) Play.Do("mouse " + from + "\ndown\nframes 1\nmouse " + to + "\nup\nframes 200");
			Assert.True(Drawn(tier));
			Assert.Empty(Engine.Errors);
		}

		// -- 2. the HUD --

		[Fact]
		public void Hud_ShowsTheBus()
		{
			Level();
			Assert.Equal("N", HudLabel(h => h._rect_gear));
			Assert.Equal("- 00:10", HudLabel(h => h._bus_stop_timer_text_rect));
			Assert.False(Drawn("left_mirror") || Drawn("right_mirror"));
			// 100 frames of throttle are 2 seconds, taking the stop timer from 00:10 to 00:08. Z
			// and X, the blinkers in the rules theory below, bring up the left and the right
			// mirror.
			Play.Do("axis Vertical 1\nframes 100\npress Z\nframes 1");
			Assert.Equal("1", HudLabel(h => h._rect_gear));
			Assert.Equal("- 00:08", HudLabel(h => h._bus_stop_timer_text_rect));
			Assert.Equal(Mathf.Round(Get<CarVisuals>("Car")._distance_t_m).ToString(), HudLabel(h => h._odometer_rect));
			Assert.True(Drawn("left_mirror"));
			Play.Do("press X\nframes 1");
			Assert.True(Drawn("right_mirror"));
			// 150 frames of brake, a two-frame release and 20 more frames of negative Vertical
			// show gear R.
			Play.Do("axis Vertical -1\nframes 150\naxis Vertical 0\nframes 2\naxis Vertical -1\nframes 20");
			Assert.Equal("R", HudLabel(h => h._rect_gear));

			// The controller menu lists Steering Wheel; choosing Slider Controller sets
			// LEFT_SLIDER and closes Settings.
			Play.Do("button hud_setting_btn\nframes 1\nbutton Change Bus Controller\nframes 2");
			Assert.True(Drawn("Steering Wheel"));
			Play.Do("button Slider Controller\nframes 2");
			Assert.Equal(ControllerOptions.LEFT_SLIDER, Get<ControllerSetup>("Car")._current_controller);
			Assert.False(Drawn("Settings"));

			// Two increases and one decrease leave the city's MipMapBiasUpdater at 0.1, compared
			// to four decimals.
			Play.Do("button hud_setting_btn\nframes 1\nbutton Increase Bias\nframes 1\nbutton Increase Bias\nframes 1\nbutton Decrease Bias\nframes 1");
			Assert.Equal(0.1f, Get<MipMapBiasUpdater>("city")._bias, 4);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Hud_TheBusStartsOnTheSavedScheme()
		{
			Play.Start("bus");
			Saved();
			PlayerPrefs.SetInt("control", 1);
			// ToLevel runs without KeyboardScheme, so the scheme comes from the saved control
			// value: 1 gives RIGHT_BUTTONS_ACCELEROMETER.
			Play.Do(ToLevel);
			Assert.Equal(ControllerOptions.RIGHT_BUTTONS_ACCELEROMETER, Get<ControllerSetup>("Car")._current_controller);
		}

		[Fact]
		public void Dials_FollowTheFirstBus()
		{
			Level();
			Play.Do("axis Vertical 1\nframes 100");
			FakeSpeedometer meter = Get<FakeSpeedometer>("speedometer");
			string text = Get<GUIText>("speedometer/kmph").text;
			// The kmph text is the rigidbody's speed in m/s times 3.6, rounded; 100 frames of
			// throttle make it non-zero.
			Assert.Equal(Mathf.RoundToInt(Get<Rigidbody>("Car").velocity.magnitude * 3.6f).ToString(), text);
			Assert.NotEqual("0", text);
			// Eased by 60% a frame toward the reading, in whole frames: up to two short of it.
			Assert.InRange(meter._kmph - meter._count, 0, 2);
			Assert.Equal("speedometer_" + meter._count, Get<GUITexture>("speedometer").texture.name);
			Play.Do("axis Vertical -1\nframes 10");
			// Eased by 20% a frame toward the brake count, 2 more each frame braked, and rounded: 0, 1, 2, 3, 5, 6, 8, 9, 11, 13.
			Assert.Equal("brakes_13", Get<GUITexture>("brakes").texture.name);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(65, "01:05")]
		[InlineData(0, "00:00")]
		public void Hud_ClockFromTheCountdown(int countdown, string clock)
		{
			Level();
			// The world stopped (as the fly-by does), so GameTimer counts nothing while the HUD still draws.
			Get<SetupWorld>("Main").stopWorld();
			// 65 seconds show as 01:05, minutes then seconds, and 0 shows as 00:00, without the
			// minus sign shown at the start of the level.
			Get<TrafficRules>("Car").time_for_next_destination = countdown;
			Play.Do("frames 1");
			Assert.Equal(clock, HudLabel(h => h._bus_stop_timer_text_rect));
		}

		[Fact]
		public void Hud_WarningShowsTwoSecondsAndNotTwiceInARow()
		{
			Level();
			Hud hud = Get<Hud>("GuiHolder");
			// Return away from a stop warns DOOR NOT OPENED. The warning is still up 96 frames
			// later (1.92 s) and gone after 106 (2.12 s), so it lasts about 2 seconds.
			Play.Do("press Return\nframes 1\nframes 95");
			Assert.Equal("DOOR NOT OPENED AT BUS STOP - 5", hud._text_warning_msg);
			Assert.True(Drawn("DOOR NOT OPENED AT BUS STOP - 5"));
			Play.Do("frames 10");
			Assert.Equal("", hud._text_warning_msg);
			// The same warning again straight away is held back; a different one (WRONG WAY) in
			// between lets it show once more.
			Play.Do("press Return\nframes 1");
			Assert.Equal("", hud._text_warning_msg);
			Get<TrafficRules>("Car").onWrongWayDetected();
			Assert.Equal("WRONG WAY -10", hud._text_warning_msg);
			Play.Do("press Return\nframes 1");
			Assert.Equal("DOOR NOT OPENED AT BUS STOP - 5", hud._text_warning_msg);
			Assert.Empty(Engine.Errors);
		}

		// -- 3. stops, boarding and rules --

		[Fact]
		public void Boarding_AtTheStopAndOff()
		{
			Level();
			Play.Do(ToStop);
			Assert.True(Find("bus_stop_1/indicator").activeSelf);
			PassengerHandler bus = Get<PassengerHandler>("Car");
			// Opening the doors switches to the stop's camera and turns off every bus script but
			// CarControl and ControllerSetup, TrafficRules among them.
			Play.Do("press Return\nframes 1");
			Assert.True(Get<Camera>("bus_stop_1/stop_camera").enabled);
			Assert.Equal(new[] { "CarControl", "ControllerSetup" }, On("Car"));
			Assert.True(bus._door_1.isPlaying && bus._door_2.isPlaying);
			Assert.Equal(0, bus._total_passengers);
			// One passenger is aboard within 10 frames and a second by 35; by 335 frames all 12
			// are aboard, 10 sitting and 2 standing.
			Play.Do("frames 10");
			Assert.Equal(1, bus._total_passengers);
			Play.Do("frames 25");
			Assert.Equal(2, bus._total_passengers);
			Play.Do("frames 300");
			Assert.Equal(new[] { 12, 10, 2 }, new[] { bus._total_passengers, bus._passengers_sitting, bus._passengers_standing });
			Assert.False(bus.is_boarding_passengers);
			Assert.False(Find("bus_stop_1/passenger_1").activeSelf);
			// The doors played their clip through and rest open at its end.
			Assert.False(bus._door_1.isPlaying || bus._door_2.isPlaying);
			Assert.Equal(new[] { 1.5f, 1.5f }, new[] { bus._door_1.time, bus._door_2.time });

			Play.Do("press Return\nframes 1");
			// Shut: at the clip's first frame.
			Assert.Equal(new[] { 0f, 0f }, new[] { bus._door_1.time, bus._door_2.time });
			TrafficRules rules = Get<TrafficRules>("Car");
			Assert.False(Get<Camera>("bus_stop_1/stop_camera").enabled);
			Assert.False(Get<BusStopData>("bus_stop_1").enabled);
			Assert.False(Find("bus_stop_1/indicator").activeSelf);
			// Minus the stop's 30 s, and GameTimer, on again, counts the time it was off as one second at once.
			Assert.Equal(-29, rules.time_for_next_destination);
			Assert.Equal("bus_stop_2", rules._next_bus_stop.name);
			Assert.Contains("TrafficRules", On("Car"));
			Assert.True(Get<GameTimer>("Main").enabled);
			Play.Do("frames 2");
			// 4 is the number LastStop_EndsTheLevelWithTheResult sees get down at bus_stop_2.
			Assert.Equal("4", HudLabel(h => h._passengers_out_text_rect));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Boarding_MinusOneGetsEveryoneDownAtTheNextStop()
		{
			Level();
			// -1 on bus_stop_1 marks everyone aboard to get down at bus_stop_2. The script boards
			// for 400 frames, shuts the doors and drives 280 frames. It then brakes for 150, rests
			// 5 and opens the doors again for 600.
			Get<BusStopData>("bus_stop_1")._passengers_to_get_down_on_next_bustop = -1;
			Play.Do(ToStop + "\npress Return\nframes 400\npress Return\nframes 2\naxis Vertical 1\nframes 280\naxis Vertical -1\nframes 150\naxis Vertical 0\nframes 5\npress Return\nframes 600");
			PassengerHandler bus = Get<PassengerHandler>("Car");
			// The 12 aboard get down as the 14 waiting get on.
			Assert.Equal(new[] { 14, 10, 4, 0, 0 }, new[] { bus._total_passengers, bus._passengers_sitting, bus._passengers_standing, Get<BusStopData>("bus_stop_2")._passengers_waiting, bus.passengers_getting_down_on_next_stop });
			Assert.False(bus.is_boarding_passengers);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Boarding_MinusOneCountsOnlyThoseAboard()
		{
			Level();
			Get<BusStopData>("bus_stop_1")._passengers_to_get_down_on_next_bustop = -1;
			Get<BusStopData>("bus_stop_2")._passengers_waiting = 0;
			// Doors shut after 4 of the 12 got on: those 4 get down at the next stop, where nobody waits.
			Play.Do(ToStop + "\npress Return\nframes 100\npress Return\nframes 2");
			PassengerHandler bus = Get<PassengerHandler>("Car");
			// -1 took the 4 aboard when the doors shut, not the 12 who were waiting.
			Assert.Equal(new[] { 4, 4 }, new[] { bus._total_passengers, bus.passengers_getting_down_on_next_stop });
			Play.Do("axis Vertical 1\nframes 280\naxis Vertical -1\nframes 150\naxis Vertical 0\nframes 5\npress Return\nframes 200");
			Assert.Equal(new[] { 0, 0 }, new[] { bus._total_passengers, bus.passengers_getting_down_on_next_stop });
			Assert.False(bus.is_boarding_passengers);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Boarding_TheDoorPadInTheSliderScheme()
		{
			Level();
			// After the switch to the slider scheme, a touch that begins and ends at 930 470 opens
			// the doors, as Return does in the keyboard scheme.
			Play.Do(ToStop + "\n" + KeyboardScheme.Replace("Keyboard", "Slider Controller") + "\ntouch 1 930 470 Began\nframes 1\ntouch 1 930 470 Ended\nframes 1");
			Assert.True(Get<PassengerHandler>("Car").is_boarding_passengers);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void Boarding_NotWhileMoving()
		{
			Level();
			// 200 frames of throttle, then 40 of coasting, reach a point where stopping is
			// allowed, but the bus still moves at 3 m/s or more.
			Play.Do("axis Vertical 1\nframes 200\naxis Vertical 0\nframes 40");
			Assert.True(Get<TrafficRules>("Car").can_stop_at_bus_stop);
			Assert.True(Get<Rigidbody>("Car").velocity.magnitude >= 3);
			Play.Do("press Return\nframes 1");
			Assert.False(Get<PassengerHandler>("Car").is_boarding_passengers);
			// The value is null, not the empty string a cleared warning leaves, so no warning at
			// all was set in this level.
			Assert.Null(Get<Hud>("GuiHolder")._text_warning_msg);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void LastStop_EndsTheLevelWithTheResult()
		{
			Level();
			// One stop's cycle: board for 400 frames, shut the doors, drive 280, brake 150 and
			// rest 5. Run twice from bus_stop_1, it reaches the last stop, where opening the doors
			// ends the level.
			string next = "\npress Return\nframes 400\npress Return\nframes 2\naxis Vertical 1\nframes 280\naxis Vertical -1\nframes 150\naxis Vertical 0\nframes 5";
			Play.Do(ToStop + next + next + "\npress Return\nframes 2");
			Assert.Equal(STATE.LEVEL_RESULT, State);
			// On the result screen the bus keeps only CarControl and ControllerSetup enabled.
			Assert.Equal(new[] { "CarControl", "ControllerSetup" }, On("Car"));
			// Full at the second stop (4 got down, 12 of its 14 got on), so two were left waiting there.
			PassengerHandler bus = Get<PassengerHandler>("Car");
			Assert.Equal(new[] { 20, 10, 10, 2 }, new[] { bus._total_passengers, bus._passengers_sitting, bus._passengers_standing, Get<BusStopData>("bus_stop_2")._passengers_waiting });
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void EndGameAndR_LoadLevelZero_TheBusMenu()
		{
			Level();
			ControllerSetup bus = Get<ControllerSetup>("Car");
			// 1020 frames of throttle (20.4 s) end the game: ControllerSetup is off and MainMenu
			// is loaded with a single MenuManager.
			Play.Do("axis Vertical 1\nframes 1020\naxis Vertical 0");
			Assert.False(bus.enabled);
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Single(Object.FindSceneObjectsOfType(typeof(MenuManager)));
			Assert.Contains(Engine.Gui, e => e.Text.StartsWith("bg_slide_"));
			// From that menu into the level again, where R (the keyboard scheme's) loads level 0 too.
			Play.Do(ToLevel + "\n" + KeyboardScheme);
			Assert.Equal("t1_l1", Application.loadedLevelName);
			// R loads MainMenu again within 3 frames.
			Play.Do("press R\nframes 3");
			Assert.Equal("MainMenu", Application.loadedLevelName);
			Assert.Single(Object.FindSceneObjectsOfType(typeof(MenuManager)));
			Assert.Contains(Engine.Gui, e => e.Text.StartsWith("bg_slide_"));
			Assert.Empty(Engine.Errors);
		}

		/// <summary>
		/// Warnings are listed in the order they come, joined by |. Z before a left change spares
		/// the blinker penalty and X does not. After Z and a left change, going back right needs X.
		/// Two left changes give WRONG WAY. A right change, or a left change followed by 520 more
		/// frames of throttle, ends in a collision. 19 frames of braking pass unwarned and 20
		/// frames warn SUDDEN BRAKES.
		/// </summary>
		[Theory]
		[InlineData(Away + Left, "OUT OF LANE - USE BLINKER - 10")]
		[InlineData(Away + "press Z\n" + Left, "")]
		[InlineData(Away + "press X\n" + Left, "OUT OF LANE - USE BLINKER - 10")]
		[InlineData(Away + "press Z\n" + Left + Right, "OUT OF LANE - USE BLINKER - 10")]
		[InlineData(Away + "press Z\n" + Left + "press X\n" + Right, "")]
		[InlineData(Away + "press Z\n" + Left + Left, "WRONG WAY -10")]
		[InlineData(Away + Right, "COLLISION - 100")]
		// The crossing's first green is the bus's lanes' (the seeded Random's pick): green 10 s, yellow 10 s, red 20 s. Through on green, then on red.
		[InlineData("axis Vertical 1\nframes 830", "PERFECRT MILE +5")]
		[InlineData("frames 1000\naxis Vertical 1\nframes 830", "RED LIGHT PENALTY - 200|PERFECRT MILE +5")]
		[InlineData(Away + "press Z\n" + Left + "axis Vertical 1\nframes 520", "COLLISION - 100")]
		[InlineData(Away + "axis Vertical -1\nframes 19", "")]
		[InlineData(Away + "axis Vertical -1\nframes 20", "SUDDEN BRAKES - 5")]
		public void Rules_WarnWhatTheBusDoes(string drive, string warnings)
		{
			Level();
			// An empty row means no warning came at all.
			Assert.Equal(warnings, string.Join("|", Warnings(drive)));
			Assert.Empty(Engine.Errors);
		}

		// -- 4. world setup and tools --

		[Fact]
		public void World_HeldUntilUIFlowStarts()
		{
			// Play.Start without a name, then scene t1_l1, loads the level directly, so no menu
			// starts UIFlow. Until started is set, the bus runs only CarControl and the main
			// camera is off.
			Play.Start();
			Saved();
			Play.Do("scene t1_l1\nframes 5");
			Assert.Equal(new[] { "CarControl" }, On("Car"));
			Assert.False(Get<Camera>("MainCamera").enabled);
			Get<UIFlow>("UI Root").started = true;
			Play.Do("frames 2");
			Assert.DoesNotContain("BusEditor", On("Car"));
			Assert.Contains("TrafficRules", On("Car"));
			Assert.True(Get<Camera>("MainCamera").enabled);
			Assert.True(Get<SetupWorld>("Main").started);

			// pauseGame returns the bus to CarControl and ControllerSetup alone.
			Get<SetupWorld>("Main").pauseGame();
			Assert.Equal(new[] { "CarControl", "ControllerSetup" }, On("Car"));
			// F1 moves the camera to Car2, and GameTimer follows with Car2's TrafficRules.
			Play.Do("press F1\nframes 2");
			Assert.Equal("Car2", Get<CameraControl>("MainCamera").Target.name);
			Assert.Equal(Get<TrafficRules>("Car2"), Get<GameTimer>("Main")._traffic_rules);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void FlyBy_AndBusEditor()
		{
			Level();
			// Map Controls hands over to the fly-by camera: its two sticks turn on, the horn and
			// brake sticks turn off, and the bus is left with only CarControl.
			Play.Do("button Map Controls\nframes 1");
			Assert.True(Get<Camera>("FlyByCamera").enabled);
			Assert.True(Get<Joystick>("fly_by_joystick").enabled && Get<GUITexture>("look_at_joystick").enabled);
			Assert.False(Get<Joystick>("horn_joystick").enabled || Get<GUITexture>("brake_joystick").enabled);
			Assert.Equal(new[] { "CarControl" }, On("Car"));
			Assert.False(Get<Camera>("MainCamera").enabled);
			// The fly stick pushed up moves the camera ahead; the look stick pushed right turns it.
			Transform fly = Find("FlyByCamera").transform;
			// Touch 1 held 10 frames at 120 590 works the fly stick, and touch 2 held 10 frames at
			// 960 648 works the look stick. The camera ends between 0 and 10 on z, turned 10 to 15
			// degrees.
			Play.Do("touch 1 120 590 Began\nframes 10\ntouch 1 120 590 Ended\ntouch 2 960 648 Began\nframes 10\ntouch 2 960 648 Ended");
			Assert.InRange(fly.position.z, 0, 10);
			Assert.InRange(fly.eulerAngles.y, 10, 15);
			Play.Do("frames 1\nbutton Bus Control\nframes 1");
			Assert.True(Get<Joystick>("brake_joystick").enabled && Get<GUITexture>("horn_joystick").enabled);
			Assert.False(Get<Joystick>("fly_by_joystick").enabled || Get<GUITexture>("look_at_joystick").enabled);
			Assert.False(Get<Camera>("FlyByCamera").enabled);
			Assert.True(Get<Camera>("MainCamera").enabled);
			Assert.Contains("ControllerSetup", On("Car"));

			CarControl car = Get<CarControl>("Car");
			// In Tune Bus Handling, the clicks at 441 233 and 481 404 leave the motor peak at 6,
			// the brake factor at 2 and steerMax at about 54. Reset restores 2, 2, 20 and 0.03,
			// and Done turns BusEditor off.
			Play.Do("button hud_setting_btn\nframes 1\nbutton Tune Bus Handling\nframes 2\nclick 441 233\nframes 1\nclick 481 404\nframes 2");
			Assert.Equal(new[] { 6f, 2f }, new[] { car.motorPerformancePeak, car.brakeForceFactor });
			Assert.InRange(car.steerMax, 54, 54.2f);
			Play.Do("button Reset\nframes 1");
			Assert.Equal(new[] { 2f, 2f, 20f, 0.03f }, new[] { car.motorPerformancePeak, car.brakeForceFactor, car.steerMax, car._steering_speed });
			Play.Do("button Done\nframes 1");
			Assert.False(Get<BusEditor>("Car").enabled);
			Assert.Empty(Engine.Errors);
		}
	}
}

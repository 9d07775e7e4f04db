// Tests of the taxi game's main menu scene: first run, panels, sign-in, Facebook stories, and the garage.
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.Android;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Drives the main menu scene through the engine and checks the results: each test starts a
	/// fresh engine, calls mainmenuui or slidingcars handlers directly or sends mouse and key
	/// input, and steps frames. It then checks PlayerPrefs, which objects are active, whether
	/// buttons are enabled, and label text. The static helpers look objects up by scene path on
	/// every call, so they see whatever scene is current after a Step or Load. Garage tests open
	/// the garage and step one frame before any drag or purchase.
	/// </summary>
	public class MainMenuTests
	{
		/// <summary>
		/// Looked up again on each access, so it follows a reloaded scene rather than keeping a
		/// component from an earlier one.
		/// </summary>
		static mainmenuui Menu { get { return Engine.Find("UI Root").GetComponent<mainmenuui>(); } }
		static slidingcars Garage { get { return Engine.Find("car selection camera").GetComponent<slidingcars>(); } }
		/// <summary>
		/// Reads activeSelf, the object's own flag, so a child can read as shown even while a
		/// parent is inactive.
		/// </summary>
		static bool Shown(string path) { return Engine.Find(path).activeSelf; }
		/// <summary>
		/// The tests use this to see which controls an open panel disables and whether closing it
		/// enables them again.
		/// </summary>
		static bool On(string path) { return Engine.Find(path).GetComponent<UIButton>().isEnabled; }
		static string Label(string path) { return Engine.Find(path).GetComponent<UILabel>().text; }
		static float RowX { get { return Engine.Find("cars").transform.localPosition.x; } }
		/// <summary>
		/// Reads each key as an int, in the order given; a missing key reads as 0.
		/// </summary>
		static int[] Prefs(params string[] keys) { return keys.Select(k => PlayerPrefs.GetInt(k)).ToArray(); }

		static void StartMenu()
		{
			Play.Start("mainmenu");
			// One frame runs before any assertion, so the values the menu writes on its first
			// frame are already in place.
			Engine.Step();
		}

		static void StartGarage()
		{
			StartMenu();
			Menu.opengarage();
			// The extra frame lets the garage camera's slidingcars run before a drag or purchase
			// reads its state.
			Engine.Step();
		}

		// Presses at (640, y) (the middle of the garage camera's rect), moves dx to the left, lets go and lets the row settle.
		static void Drag(float y, float dx)
		{
			Engine.Mouse(640, y);
			Engine.MouseDown();
			Engine.Step();
			// Moving to 640 - dx drags the row leftwards, which advances toward the next car.
			Engine.Mouse(640 - dx, y);
			Engine.Step();
			Engine.MouseUp();
			// Eighty frames give the row room to snap after release; the snap test expects it
			// within one unit of -4000 times the car index.
			Engine.Step(80);
		}

		[Fact]
		public void MenuWritesFirstRunDefaultsOpensPanelsAndLoadsLevel1()
		{
			StartMenu();
			// The engine starts with no saved prefs, so these values come from the menu's first
			// run; the saved-game test checks that existing values are not overwritten.
			Assert.Equal(new[] { 500, 0, 1, 1, 1, 0 }, Prefs("cash", "control", "sfx", "music", "fbinit", "objdone68"));
			// A default of -1 separates a written 0 from a missing key, so obj68 at 0 shows the
			// key was written.
			Assert.Equal(new[] { 3f, 1000f, 0f }, new[] { "gas", "goal4", "obj68" }.Select(k => PlayerPrefs.GetFloat(k, -1)));
			Assert.True(Engine.Find("Sound").audio.isPlaying);
			Assert.Contains("Main Menu Screen", GoogleAnalytics.instance.screens);

			Menu.opencredits();
			// While credits are open their button is disabled; Escape plus one frame closes the
			// panel and enables the button again.
			Assert.False(On("credits button"));
			Engine.Press(KeyCode.Escape);
			Engine.Step();
			Assert.False(Shown("credits"));
			Assert.True(On("credits button"));

			Menu.opengarage();
			// The level panel opens straight after the garage here because the selected car is
			// owned; with an unowned car selected, the garage stays up instead.
			Menu.openlevelselection();
			Assert.True(Shown("levelselection"));
			// The label is fetched once and read after each frame to record loading progress.
			UILabel percent = Engine.Find("level1 loading/percentage").GetComponent<UILabel>();
			Menu.level1();
			Assert.True(Shown("level1 loading"));
			List<string> seen = new List<string>();
			for (int i = 0; i < 4; i++)
			{
				Engine.Step();
				seen.Add(percent.text);
			}
			// Four frames give one reading each: 0, then round(100/3) = 33, round(200/3) = 67,
			// then 100.
			Assert.Equal(new[] { "0%", "33%", "67%", "100%" }, seen);
			Assert.Equal(1, PlayerPrefs.GetInt("level"));
			Assert.Equal("level1", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(2, "level2")]
		[InlineData(3, "")] // level 3 is no scene of the host
		public void LaterLevelsShowTheirOwnLoadingScreenAndSaveTheLevelPlayed(int level, string scene)
		{
			StartMenu();
			// Level is set to 1 first, so the check below shows that the handler overwrote it with
			// the level chosen.
			PlayerPrefs.SetInt("level", 1);
			UILabel percent = Engine.Find("level" + level + " loading/percentage").GetComponent<UILabel>();
			// The handler is found by name through reflection, so one theory covers level2 and
			// level3.
			typeof(mainmenuui).GetMethod("level" + level).Invoke(Menu, null);
			Assert.True(Shown("level" + level + " loading"));
			Assert.False(Shown("level1 loading"));
			Engine.Step(4);
			Assert.Equal("100%", percent.text);
			Assert.Equal(level, PlayerPrefs.GetInt("level"));
			Assert.Equal(scene, Application.loadedLevelName);
		}

		[Fact]
		public void ASavedGameKeepsItsPrefsAndTheMusicPlaysSilentWhenOff()
		{
			Play.Start();
			PlayerPrefs.SetInt("control", 1);
			PlayerPrefs.SetInt("cash", 42);
			PlayerPrefs.SetInt("music", 0);
			// With no scene, Play.Start leaves an empty engine, so prefs can be seeded before the
			// menu's first frame; Load then runs the menu over them.
			Engine.Load("mainmenu");
			Assert.Equal(new[] { 1, 42 }, Prefs("control", "cash"));
			// goal4 belongs to the first-run defaults; with saved prefs present, it is not
			// written.
			Assert.False(PlayerPrefs.HasKey("goal4"));
			AudioSource music = Engine.Find("Sound").audio;
			Assert.True(music.isPlaying);
			// Music off still plays, only at volume 0; turning music off from settings instead
			// stops playback.
			Assert.Equal(0f, music.volume);
		}

		[Fact]
		public void SettingsFlipTheirPrefsAndTheMenuMusic()
		{
			StartMenu();
			Menu.music();
			Menu.sfx();
			// music and sfx each toggle their pref; accelerometer sets control to 1 and arrows
			// sets it back to 0.
			Menu.accelerometer();
			Assert.Equal(new[] { 0, 0, 1 }, Prefs("music", "sfx", "control"));
			Assert.False(Engine.Find("Sound").audio.isPlaying);
			Menu.music();
			Menu.sfx();
			Menu.arrows();
			Assert.Equal(new[] { 1, 1, 0 }, Prefs("music", "sfx", "control"));
			Assert.True(Engine.Find("Sound").audio.isPlaying);
			Assert.Equal(1f, Engine.Find("Sound").audio.volume);
		}

		[Theory]
		[InlineData(null, false, "quit", true)]
		[InlineData(null, true, "quit", false)] // Escape while the mouse is held does nothing
		[InlineData("opensettings", false, "settings", false)]
		public void EscapeClosesTheOpenPanelElseAsksToQuit(string open, bool mouseHeld, string panel, bool shown)
		{
			StartMenu();
			// A null name leaves the menu with no panel open.
			if (open != null) typeof(mainmenuui).GetMethod(open).Invoke(Menu, null);
			// With the mouse held, Escape does nothing, so quit stays hidden and play stays
			// enabled.
			if (mouseHeld) Engine.MouseDown();
			Engine.Press(KeyCode.Escape);
			Engine.Step();
			Assert.Equal(shown, Shown(panel));
			// The play button is expected disabled only when the quit panel came up.
			Assert.Equal(!shown, On("play button"));
		}

		[Theory]
		[InlineData(0, false)]
		[InlineData(1, true)]
		public void CloseQuitPutsBackWhatOpenQuitHid(int level2, bool play2)
		{
			StartGarage();
			// level2 decides whether play2 comes back enabled after closequit; play1 always comes
			// back enabled.
			PlayerPrefs.SetInt("level2", level2);
			Menu.openlevelselection();
			Menu.openquit();
			// openquit lifts the car row to y 1000 and disables garage and level buttons;
			// closequit puts the row back at y 0 and enables them.
			Assert.Equal(1000f, Engine.Find("cars").transform.position.y);
			Assert.False(On("garage/next"));
			Assert.False(On("levelselection/play1"));
			Assert.False(On("levelselection/play2"));
			Menu.closequit();
			Assert.False(Shown("quit"));
			Assert.Equal(0f, Engine.Find("cars").transform.position.y);
			Assert.True(On("garage/next"));
			Assert.True(On("levelselection/play1"));
			Assert.Equal(play2, On("levelselection/play2"));
			Assert.True(On("play button"));
		}

		[Theory]
		[InlineData(false, "AndroidClient", 1)]
		[InlineData(true, "DummyClient", 0)]
		public void MenuSignsInThroughThePlayersClientAndShowsAchievements(bool editor, string client, int shown)
		{
			// The counter is static and outlives earlier tests in the process, so it is cleared
			// first.
			AndroidClient.AchievementsUIShown = 0;
			Play.Start();
			// isEditor is set before the load, so the menu's sign-in sees it: false activates
			// AndroidClient, and true activates DummyClient, which does not count the achievements
			// UI.
			Application.isEditor = editor;
			Engine.Load("mainmenu");
			Menu.openawards();
			Assert.Contains("PlayGamesPlatform: activated with " + client, Engine.Log);
			Assert.Equal(!editor, Social.localUser.authenticated);
			Assert.Equal(shown, AndroidClient.AchievementsUIShown);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void OpenFBPostsTheStoryOfTheOpenPanel()
		{
			// FB.Posts is static, so it is cleared to count only this test's stories.
			FB.Posts.Clear();
			StartMenu();
			Menu.OpenFB();
			Menu.opengarage();
			PlayerPrefs.SetInt("selectedcar", 2);
			Menu.OpenFB();
			// selectedcar 2 shows in the garage story's picture as car_2.png; it goes back to 0
			// before the level story.
			PlayerPrefs.SetInt("selectedcar", 0);
			Menu.openlevelselection();
			Menu.OpenFB();
			// Only the caption text before the first " - " is compared.
			Assert.Equal(new[] { "Playing the Game", "Bought a new taxi", "New level" }, FB.Posts.Select(p => p.linkCaption.Split(" - ")[0]));
			Assert.EndsWith("/car_2.png", FB.Posts[1].picture);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(0, 0)]
		[InlineData(1, 1)]
		public void GarageSharesTheNewTaxiOnlyAfterFacebookInit(int fbinit, int posts)
		{
			StartGarage();
			FB.Posts.Clear();
			// fbinit is set after the garage opens; OpenFB reads it at the call, so 0 posts
			// nothing and 1 posts one story.
			PlayerPrefs.SetInt("fbinit", fbinit);
			Garage.OpenFB();
			Assert.Equal(posts, FB.Posts.Count);
			// Assert.All passes on an empty list, so in the fbinit 0 case only the count is
			// checked.
			Assert.All(FB.Posts, p => Assert.EndsWith("/car_0.png", p.picture));
		}

		[Fact]
		public void GarageDragSelectsTheNextCarWhichCashCannotBuy()
		{
			StartGarage();
			// Car prefs count from 1 while selectedcar counts from 0: selecting car 1 refers to
			// the car2 pref, as the buying test shows.
			Assert.Equal(new[] { 1, 0, 0, 0, 0, 0 }, Prefs("car1", "car2", "car3", "car4", "car5", "car6"));
			Assert.Equal("Omni Bolt", Label("car name label"));
			Assert.False(Shown("lock icon"));
			Assert.Equal("500", Label("garagecash/cash"));

			// A 250-pixel drag at y 384 lands on selectedcar 1, which is locked and costs 2100.
			Drag(384, 250);
			Assert.Equal(1, PlayerPrefs.GetInt("selectedcar"));
			Assert.Equal("Warden", Label("car name label"));
			Assert.True(Shown("lock icon"));
			Assert.Equal("2100", Label("lock icon/cost"));
			Assert.Equal(-50f, Engine.Find("top speed/bar").transform.localPosition.x);
			Assert.Equal(new[] { false, true }, new[] { "tab1/selected", "tab2/selected" }.Select(Shown));

			// Cash of 500 is below 2100, so the can't-buy popup opens; Escape then closes only
			// that popup and does not open quit.
			Garage.buyCar();
			Assert.True(Shown("cant buy popup"));
			Engine.Press(KeyCode.Escape);
			Engine.Step();
			Assert.False(Shown("cant buy popup"));
			Assert.False(Shown("quit"));
			// With an unowned car selected, openlevelselection leaves the garage showing.
			Menu.openlevelselection();
			Assert.True(Shown("garage"));
			Assert.False(Shown("levelselection"));
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(384, 100, 0)] // 1837 units: back to car 0
		[InlineData(384, 120, 1)] // 2205 units: nearer car 1
		[InlineData(50, 354, 0)] // pressed above the cars: no drag
		public void ReleasingSnapsTheRowToTheNearestCar(float y, float dx, int car)
		{
			StartGarage();
			// At y 50 the press starts above the car row, so nothing moves; otherwise the row
			// settles at x = -4000 times the car index, such as -4000 for car 1.
			Drag(y, dx);
			Assert.Equal(car, PlayerPrefs.GetInt("selectedcar"));
			Assert.InRange(RowX, -4000f * car - 1, -4000f * car + 1);
		}

		[Theory]
		[InlineData(2100, "buy popup", 0, 1)]
		[InlineData(2099, "cant buy popup", 2099, 0)]
		public void BuyingTakesTheCostWhenCashCoversIt(int cash, string popup, int left, int owned)
		{
			StartMenu();
			PlayerPrefs.SetInt("cash", cash);
			PlayerPrefs.SetInt("car1", 1);
			// Owning car1 and selecting car 1 puts the purchase on the car stored as car2, which
			// costs 2100.
			PlayerPrefs.SetInt("selectedcar", 1);
			Menu.opengarage();
			Engine.Step();
			// Cash of 2100 exactly covers the cost, so the buy popup opens; 2099 is one short, so
			// the can't-buy popup opens.
			Garage.buyCar();
			Assert.True(Shown(popup));
			// Either popup lifts the car row to y 1000 and disables garage/back until the popup is
			// closed.
			Assert.Equal(1000f, Engine.Find("cars").transform.position.y);
			Assert.False(On("garage/back"));
			// buy leaves 2100 - 2100 = 0 cash and car2 owned; closecantbuyscreen leaves 2099 cash
			// and car2 at 0.
			if (owned == 1) Garage.buy();
			else Garage.closecantbuyscreen();
			Engine.Step();
			Assert.False(Shown(popup));
			Assert.True(On("garage/back"));
			Assert.Equal(new[] { left, owned }, Prefs("cash", "car2"));
			Assert.Equal(left.ToString(), Label("garagecash/cash"));
			Menu.openlevelselection();
			// Level selection opens only once the selected car is owned.
			Assert.Equal(owned == 1, Shown("levelselection"));
		}

		[Fact]
		public void GarageCashSeeds1000WhenNoCashIsSaved()
		{
			StartMenu();
			// DeleteAll runs after the menu's first frame, so opening the garage finds no cash and
			// seeds 1000 rather than 500.
			PlayerPrefs.DeleteAll();
			Menu.opengarage();
			Engine.Step();
			Assert.Equal(1000, PlayerPrefs.GetInt("cash"));
			Assert.Equal("1000", Label("garagecash/cash"));
		}
	}
}

// The small components, part one: gauges, frame-rate and debug displays, screenshots, cameras and screen layout, credits.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ComponentsTests : IDisposable
	{
		public ComponentsTests()
		{
			Play.Start();
			// The screenshot tests check whether files exist, so the output file and folder from
			// earlier runs are removed before each test.
			File.Delete("d:\\screenshot.png");
			if (Directory.Exists("Screenshots")) Directory.Delete("Screenshots", true);
		}

		public void Dispose()
		{
			// xUnit calls Dispose after each test. Restoring 1024x768 matters because the GUI
			// manager test enlarges the screen, and Pixels and the layout checks assume this size.
			Screen.width = 1024;
			Screen.height = 768;
		}

		// -- helpers --

		/// <summary>An angle in -180..180, to compare rotations.</summary>
		static float Deg(float a) { return ((a % 360) + 540) % 360 - 180; }

		/// <summary>
		/// Both sides go through Deg, so a stored 270 compares equal to an expected -90: ((270 %
		/// 360) + 540) % 360 - 180 = -90.
		/// </summary>
		static void Angle(float expected, GameObject go) { Assert.Equal(Deg(expected), Deg(go.transform.eulerAngles.z), 2); }

		/// <summary>The taxi, as the level holds it; its own rules need the whole level, the gauges only read and write its speed. Call inside Engine.Build.</summary>
		static GameObject Car(Vector3 velocity, float yaw = 0)
		{
			// The car must be named "Car" because the gauges, icons and level look it up by that
			// name. Its rules are disabled so only its velocity and yaw matter.
			GameObject car = new GameObject("Car");
			car.transform.eulerAngles = new Vector3(0, yaw, 0);
			car.AddComponent<Rigidbody>().velocity = velocity;
			car.AddComponent<CarSound>();
			car.AddComponent<TrafficRules2>().enabled = false;
			return car;
		}

		static Camera MainCamera()
		{
			GameObject go = new GameObject("Main Camera");
			go.tag = "MainCamera";
			return go.AddComponent<Camera>();
		}

		/// <summary>A viewport rect in whole pixels.</summary>
		static float[] Pixels(Rect r) { return new[] { r.x * 1024, r.y * 768, r.width * 1024, r.height * 768 }.Select(v => (float)Math.Round(v, 2)).ToArray(); }

		/// <summary>
		/// In a PNG file the image width is the big-endian 32-bit value at bytes 16..19 of the IHDR
		/// chunk, right after the 8-byte signature and the chunk's length and type.
		/// </summary>
		static int PngWidth(string path) { byte[] b = File.ReadAllBytes(path); return b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19]; }

		// -- 1. gauges --

		[Fact]
		public void GaugesShowTheCarsSpeedRpmAndFuel()
		{
			GameObject car = null, speed = null, rpm = null, fuel = null;
			GUITexture border = null;
			Engine.Build(() =>
			{
				car = Car(new Vector3(0, 0, 15));
				UIFlow ui = new GameObject("UI Root").AddComponent<UIFlow>();
				// The UI flow is disabled and only carries a player with 5 fuel for the fuel meter
				// to read.
				ui.enabled = false;
				ui.plyr = new citcplayer();
				ui.plyr.setgas(5);
				(speed = new GameObject("speed")).AddComponent<speedgauge>();
				(rpm = new GameObject("rpm")).AddComponent<rpmgauge>();
				(fuel = new GameObject("fuel")).AddComponent<meters>();
				border = new GameObject("minimap border").AddComponent<GUITexture>();
				border.gameObject.AddComponent<minimapBorder>();
			});
			Engine.Step(3);

			// A speed of 15 out of 75 swings the needle from 105 by 15 / 75 * 210 = 42, giving 63.
			// The rules speed becomes 15 / 75 * 140 = 28, and fuel 5 of 25 gives 60 - 24 = 36.
			Angle(105 - 15 / 75f * 210, speed);
			Assert.Equal(15 / 75f * 140, car.GetComponent<TrafficRules2>().speed, 3);
			Angle(93 - car.GetComponent<CarSound>().rpm / 7000 * 186, rpm);
			Angle(60 - 5 / 25f * 120, fuel);
			// The border inset takes 23% of the screen width and 37.5% of its height, here 235.52
			// by 288 pixels.
			Assert.Equal(new Rect(0, 0, 0.23f * 1024, 0.375f * 768), border.pixelInset);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(0, 0, 37.5f, 0, 70)]      // full ahead: the needle at the middle
		[InlineData(0, 0, -10, 105, 0)]       // reversing reads as standing still
		[InlineData(90, 37.5f, 0, 0, 70)]     // the car's own forward, whichever way it faces
		[InlineData(0, 20, 0, 105, 0)]        // sliding sideways is no forward speed
		public void SpeedNeedleReadsTheForwardSpeedOnly(float yaw, float vx, float vz, float needle, float rulesSpeed)
		{
			GameObject car = null, speed = null;
			Engine.Build(() =>
			{
				car = Car(new Vector3(vx, 0, vz), yaw);
				(speed = new GameObject("speed")).AddComponent<speedgauge>();
			});
			Engine.Step(1);
			Angle(needle, speed);
			Assert.Equal(rulesSpeed, car.GetComponent<TrafficRules2>().speed, 3);
		}

		[Fact]
		public void NeedlesFollowTheCarThatTakesTheOldOnesPlace()
		{
			GameObject old = null, speed = null, rpm = null;
			Engine.Build(() =>
			{
				old = Car(Vector3.zero);
				(speed = new GameObject("speed")).AddComponent<speedgauge>();
				(rpm = new GameObject("rpm")).AddComponent<rpmgauge>();
			});
			Engine.Step(1);
			// The old car is deactivated and a new one is built in its place. The gauges must find
			// the new one rather than hold on to the old.
			old.SetActive(false);
			GameObject swapped = null;
			Engine.Build(() => swapped = Car(new Vector3(0, 0, 37.5f)));
			Engine.Step(2);   // the new car's engine sound reads its rpm after the needle's first look
			Angle(0, speed);
			Assert.Equal(70, swapped.GetComponent<TrafficRules2>().speed, 3);
			Angle(93 - swapped.GetComponent<CarSound>().rpm / 7000 * 186, rpm);
			Assert.Empty(Engine.Errors);
		}

		// -- 2. frame-rate and debug displays --

		[Fact]
		public void FrameRateDisplaysShowFiftyFramesASecond()
		{
			Play.Start("tools");
			DebugConsole.watchVars.Clear();
			Play.Do("frames 30");

			// FramesPerSec is called as a getter through the command script. Its reply is text, so
			// it is trimmed before comparing.
			Assert.Equal("50", Play.Do("call FPS FpsCounter get_FramesPerSec").Trim());
			Assert.Equal("50.00", Engine.Find("FPS").guiText.text);
			Assert.Contains(Engine.Gui, e => e.Kind == "Window" && e.Rect == new Rect(10, 10, 75, 50));
			Assert.Contains(Engine.Gui, e => e.Kind == "Label" && e.Text == "(0.0, 0.0, 0.0)\n Version 0.6.15");
			// At 50 frames a second the colour on the GUI is green.
			Assert.Equal(Color.green, GUI.color);
			WatchFloat watch = new WatchFloat("speed");
			// Creating a WatchFloat registers it under its name in the console's shared watch
			// list, which is why the list is cleared first.
			Assert.Same(watch, DebugConsole.watchVars["speed"]);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(0.05f, 20, "20.00", "yellow")]
		[InlineData(0.2f, 5, "5.00", "red")]
		public void FrameRateFollowsTheFrameTime(float frameTime, int counted, string text, string colour)
		{
			GameObject fps = new GameObject("fps");
			Engine.FrameTime = frameTime;
			fps.AddComponent<FpsCounter>();
			fps.AddComponent<framespersecond>();
			fps.AddComponent<HUDFPS>();
			// The number of steps covers a little over one second at the given frame time. That
			// gives 20 frames at 0.05 s and 5 at 0.2 s, shown in yellow and red.
			Engine.Step((int)(1.1f / frameTime));
			Assert.Equal(counted, fps.GetComponent<FpsCounter>().FramesPerSec);
			Assert.Equal(text, fps.guiText.text);
			Assert.Equal(colour == "green" ? Color.green : colour == "yellow" ? Color.yellow : Color.red, GUI.color);
		}

		[Fact]
		public void FrameCounterCountsRealTimeNotGameTime()
		{
			GameObject fps = new GameObject("fps");
			fps.AddComponent<FpsCounter>();
			fps.AddComponent<framespersecond>();
			Time.timeScale = 0.5f;
			Engine.Step(60);
			// Half-speed game time: 0.5 s of it takes 50 frames, a second of real time.
			Assert.Equal(50, fps.GetComponent<FpsCounter>().FramesPerSec);
			Assert.Equal("50.00", fps.guiText.text);
		}

		[Fact]
		public void FrameRateWindowIsKeptOnScreen()
		{
			GameObject fps = new GameObject("fps");
			fps.transform.position = new Vector3(1, 2, 3);
			// The start rect lies off screen to the right and above. It is clamped so the 75-wide
			// window ends at the right edge (x 949) and y 0.
			fps.AddComponent<HUDFPS>().startRect = new Rect(2000, -20, 75, 50);
			Engine.Step(2);
			Assert.Contains(Engine.Gui, e => e.Kind == "Window" && e.Rect == new Rect(1024 - 75, 0, 75, 50));
			Assert.Contains(Engine.Gui, e => e.Kind == "Label" && e.Text.StartsWith("(1.0, 2.0, 3.0)"));
		}

		[Fact]
		public void FramesPerSecondWithoutItsTextTurnsItselfOff()
		{
			// Without a GUIText on its object, the component logs a message and disables itself
			// instead of raising an error.
			framespersecond fps = new GameObject("fps").AddComponent<framespersecond>();
			Engine.Step(30);
			Assert.False(fps.enabled);
			Assert.Contains("FramesPerSecond needs a GUIText component!", Engine.Log);
			Assert.Empty(Engine.Errors);
		}

		// -- 3. screenshots --

		[Fact]
		public void ScreenshotKeysWriteTheShotAndTheTiles()
		{
			Play.Start("tools");
			Play.Do("press K\nframes 1");
			// In the tools scene the K shot is rendered at five times the screen width.
			Assert.Equal(5 * 1024, PngWidth("d:\\screenshot.png"));

			// Space produces a 2 by 2 tiled shot, each tile at screen width, saved under
			// Screenshots/1 in the data path. Time runs again afterwards.
			Play.Do("press Space\nframes 8");
			string folder = Path.Combine(Application.dataPath, "Screenshots", "1");
			foreach (string tile in new[] { "0_0", "1_0", "0_1", "1_1" })
				Assert.Equal(1024, PngWidth(Path.Combine(folder, "screenshot_" + tile + ".png")));
			Assert.Equal(1, Time.timeScale);
			// The frame-rate displays beside it count no paused frame.
			Play.Do("frames 30");
			Assert.Equal("50.00", Engine.Find("FPS").guiText.text);
			Assert.Equal(Color.green, GUI.color);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void HiResShotNeedsACameraToRenderIt()
		{
			GameObject go = new GameObject("no camera");
			go.AddComponent<HiResScreenShots>();
			Engine.Press(KeyCode.K);
			Engine.Step(2);
			Assert.False(File.Exists("d:\\screenshot.png"));
			// On a tagged main camera, TakeHiResShot writes the file once a frame has passed.
			MainCamera().gameObject.AddComponent<HiResScreenShots>().TakeHiResShot();
			Engine.Step(1);
			Assert.True(File.Exists("d:\\screenshot.png"));
		}

		[Fact]
		public void LargeScreenshotFreezesTimeAndShiftsTheProjectionTileByTile()
		{
			Camera cam = MainCamera();
			// Scale 2 splits the shot into four tiles. Each tile doubles the projection's x and y
			// scale and shifts its centre, with -1 in m02 and m12 for the bottom-left tile.
			cam.gameObject.AddComponent<LargeScreenshot>().scale = 2;
			Matrix4x4 normal = cam.projectionMatrix;
			// The starting time scale of 0.5 must come back once shooting ends, while time is
			// frozen at 0 during the shots.
			Time.timeScale = 0.5f;
			Engine.Press(KeyCode.Space);
			Engine.Step(3);   // let go in the 2nd frame, started in the 3rd

			// The first tile, bottom left: half the width and height, off centre down and left.
			Assert.Equal(0, Time.timeScale);
			Assert.Equal(2 * normal.m00, cam.projectionMatrix.m00, 3);
			Assert.Equal(2 * normal.m11, cam.projectionMatrix.m11, 3);
			Assert.Equal(-1, cam.projectionMatrix.m02, 3);
			Assert.Equal(-1, cam.projectionMatrix.m12, 3);
			Engine.Press(KeyCode.Space);   // a request while shooting is dropped
			Engine.Step(10);

			// The second press is ignored, so only the four tiles of the first request are saved.
			Assert.Equal(4, Engine.Log.Count(l => l.StartsWith("Savign to path")));
			Assert.Equal(0.5f, Time.timeScale);
			Assert.Equal(normal.m00, cam.projectionMatrix.m00);
			Assert.Equal(0, cam.projectionMatrix.m02);
		}

		[Fact]
		public void EscapeTogglesTheFolderFields()
		{
			MainCamera().gameObject.AddComponent<LargeScreenshot>();
			Engine.Press(KeyCode.Escape);
			Engine.Step(2);
			// The GUI shows the folder and sub-directory labels and fields with their defaults,
			// and the second Escape hides them again.
			Assert.Equal(new[] { "Folder :", "Screenshots", "Sub-Directory name :", "1" }, Engine.Gui.Select(e => e.Text));
			Engine.Press(KeyCode.Escape);
			Engine.Step(2);
			Assert.Empty(Engine.Gui);
		}

		// -- 4. cameras and screen layout --

		[Fact]
		public void CamerasAndLayoutFollowInputAndScreen()
		{
			Play.Start("tools");
			// The horizontal axis is set for two frames and then cleared, which moves the tool
			// camera to x 20 at height 100 looking straight down.
			Play.Do("axis Horizontal 1\nframes 2\naxis Horizontal 0");
			Assert.Equal(new Vector3(20, 100, 0), Engine.Find("ToolCamera").transform.position);
			Assert.Equal(90, Engine.Find("ToolCamera").transform.eulerAngles.x, 1);
			// The GUI camera's orthographic size is half the 768-pixel screen height.
			Assert.Equal(384, Engine.Find("GuiCamera").camera.orthographicSize);
			// The viewport is placed in pixels as 100,100 with size 500 by 568, and its
			// orthographic size is that height as a fraction of the screen, 568 / 768.
			Assert.Equal(new[] { 100f, 100, 500, 568 }, Pixels(Engine.Find("ViewportCamera").camera.rect));
			Assert.Equal(568 / 768f, Engine.Find("ViewportCamera").camera.orthographicSize, 4);

			Play.Do("send Right OnPress true\nframes 10\nsend Right OnPress false\nsend Front OnPress true\nframes 1");
			// A seventh of a quarter turn: the step is shared between z and x in that proportion.
			Assert.Equal(14, Engine.Find("Player").transform.eulerAngles.y, 3);
			// Turning right for 10 frames gives 14 degrees. One forward step of 0.7 is then split
			// as z = 0.7 * (1 - 14/90) ≈ 0.591 and x = 0.7 * 14/90 ≈ 0.109.
			Assert.Equal(0.7f * (1 - 14 / 90f), Engine.Find("Player").transform.position.z, 3);
			Assert.Equal(0.7f * 14 / 90f, Engine.Find("Player").transform.position.x, 3);
			Assert.Contains(Engine.Gui, e => e.Kind == "Texture" && e.Text == "compass" && e.Rect == new Rect(150, 75, 100, 50));
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(true, "Horizontal", 3, 25, 100, 5)]          // one axis unit at most: 10 a frame
		[InlineData(true, "Mouse ScrollWheel", 0.5f, 5, 200, 5)] // 100 a scroll unit
		[InlineData(false, "Vertical", 1, 5, 20, 5)]             // in game mode the camera stays put
		public void AdjustableCameraMovesOnlyInToolMode(bool tool, string axis, float value, float x, float y, float z)
		{
			GameObject cam = new GameObject("cam");
			cam.transform.position = new Vector3(5, 20, 5);
			cam.AddComponent<Camera>();
			cam.AddComponent<AdjustableCamera>().tool_or_game = tool;
			Engine.SetAxis(axis, value);
			Engine.Step(2);
			Assert.Equal(new Vector3(x, y, z), cam.transform.position);
		}

		[Fact]
		public void GuiManagerScalesMeshChildrenToTheScreen()
		{
			// The screen is doubled from 1024x768. Only children with a MeshRenderer are scaled,
			// both in position (512,384 to 1024,768) and in x/y scale, with z left as is. The
			// child without a renderer stays put, and the orthographic size becomes half of 1536.
			Screen.width = 2048;
			Screen.height = 1536;
			GameObject layout = new GameObject("layout"), button = new GameObject("button"), empty = new GameObject("empty");
			button.transform.parent = empty.transform.parent = layout.transform;
			button.transform.position = empty.transform.position = new Vector3(512, 384, 3);
			button.AddComponent<MeshRenderer>();
			GameObject cam = new GameObject("gui camera");
			cam.AddComponent<Camera>().orthographic = true;
			cam.AddComponent<EGuiManager>()._gui_object = layout;
			Engine.Step(1);
			Assert.Equal(new Vector3(1024, 768, 3), button.transform.position);
			Assert.Equal(new Vector3(2, 2, 1), button.transform.localScale);
			Assert.Equal(new Vector3(512, 384, 3), empty.transform.position);
			Assert.Equal(768, cam.camera.orthographicSize);
		}

		[Fact]
		public void MoveTurnsWalksAndSetsTheCameraHeight()
		{
			Camera main = MainCamera();
			CamSmoothFollow follow = main.gameObject.AddComponent<CamSmoothFollow>();
			GameObject player = new GameObject("player");
			move walker = player.AddComponent<move>();
			foreach (string b in new[] { "left", "right", "front", "back" })
				typeof(move).GetField(b).SetValue(walker, new GameObject(b).AddComponent<nguiJoystick>());
			walker.left.gameObject.SendMessage("OnPress", true);
			Engine.Step(1);
			walker.left.gameObject.SendMessage("OnPress", false);
			// Turning left from 0 wraps to 360, which faces the same way.
			Assert.Equal(0, Deg(player.transform.eulerAngles.y), 3);

			// The mouse position picks the camera height. High up at the top of the screen (1000)
			// the walk is fast: 0.7 on the first step, then 5 more per step.
			Engine.Mouse(1000, 100);   // the upper camera area: high above, walking fast
			Engine.MouseDown();
			walker.back.gameObject.SendMessage("OnPress", true);
			Engine.Step(1);
			Assert.Equal(1000, follow.height);
			Assert.Equal(-0.7f, player.transform.position.z, 3);
			Engine.Step(1);
			Assert.Equal(-5.7f, player.transform.position.z, 3);
			// Lower on the screen the follow height drops to 5 and the walk is slow again.
			Engine.Mouse(1000, 700);   // the lower one: back down, walking slowly
			Engine.Step(1);
			Assert.Equal(5, follow.height);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void MoveWalksTheWayItFacesFromATurnedStart()
		{
			MainCamera().gameObject.AddComponent<CamSmoothFollow>();
			GameObject player = new GameObject("player");
			player.transform.eulerAngles = new Vector3(0, 90, 0);
			move walker = player.AddComponent<move>();
			foreach (string b in new[] { "left", "right", "front", "back" })
				typeof(move).GetField(b).SetValue(walker, new GameObject(b).AddComponent<nguiJoystick>());
			walker.left.gameObject.SendMessage("OnPress", true);
			// One frame of turning left takes 1.4 degrees off, leaving 88.6. A forward step of 0.7
			// then splits as x = 0.7 * 88.6/90 ≈ 0.689 and z = 0.7 * 1.4/90 ≈ 0.011.
			Engine.Step(1);   // 88.6, just below its start
			walker.left.gameObject.SendMessage("OnPress", false);
			walker.front.gameObject.SendMessage("OnPress", true);
			Engine.Step(1);
			Assert.Equal(0.689f, player.transform.position.x, 3);
			Assert.Equal(0.011f, player.transform.position.z, 3);
		}

		[Theory]
		[InlineData(CustomGuiTexture.Alignment.CENTER, 0, 150, 75, 100, 50)]
		[InlineData(CustomGuiTexture.Alignment.BOTTOM_RIGHT, 0, 100, 50, 100, 50)]
		[InlineData(CustomGuiTexture.Alignment.TOP_LEFT, 90, 225, 75, 50, 100)]   // turned a quarter about its centre (250, 125)
		public void GuiTextureDrawsAtItsAlignedRect(CustomGuiTexture.Alignment align, float angle, float x, float y, float w, float h)
		{
			GameObject go = new GameObject("image");
			go.transform.localPosition = new Vector3(200, 100, 0);
			CustomGuiTexture image = go.AddComponent<CustomGuiTexture>();
			image._texture = new Texture2D(64, 32) { name = "image" };
			image._size = new Vector2(100, 50);
			image._align = align;
			image._angle = angle;
			Engine.Step(1);
			GuiEntry e = Assert.Single(Engine.Gui);
			Assert.Equal(new[] { x, y, w, h }, new[] { e.Rect.x, e.Rect.y, e.Rect.width, e.Rect.height }.Select(v => (float)Math.Round(v, 2)));
		}

		[Fact]
		public void GuiTextureLayoutIsFixedAtStartOutsideTheEditor()
		{
			GameObject go = new GameObject("image");
			CustomGuiTexture image = go.AddComponent<CustomGuiTexture>();
			image._texture = new Texture2D(64, 32) { name = "image" };
			// Auto size takes the texture's 64 by 32.
			image._auto_size = true;
			Engine.Step(1);
			// Outside the editor the rect is fixed at the first step, so moving the object
			// afterwards changes nothing until isEditor is set.
			go.transform.localPosition = new Vector3(300, 200, 0);
			Engine.Step(1);
			Assert.Equal(new Rect(0, 0, 64, 32), Engine.Gui[0].Rect);
			Application.isEditor = true;
			Engine.Step(1);
			Assert.Equal(new Rect(300, 200, 64, 32), Engine.Gui[0].Rect);
			// With no texture, nothing is drawn at all.
			image._texture = null;
			Engine.Step(1);
			Assert.Empty(Engine.Gui);
		}

		// -- 7. credits --

		[Fact]
		public void CreditsScrollUpAndWrapBeforeTheEnd()
		{
			GameObject text = new GameObject("credits text");
			UIScrollBar bar = new GameObject("credits scroll").AddComponent<UIScrollBar>();
			text.AddComponent<movecredits>().creditsscroll = bar;
			// In 100 steps, which is two seconds here, the bar advances to 0.1 and the text rises
			// to 175.
			Engine.Step(100);   // two seconds
			Assert.Equal(0.1f, bar.value, 4);
			Assert.Equal(175, text.transform.localPosition.y, 2);
			// Near the end of its range, the scroll wraps both the bar value and the text position
			// back to 0.
			bar.value = 0.9985f;   // the next step would pass 1
			Engine.Step(1);
			Assert.Equal(0, bar.value);
			Assert.Equal(0, text.transform.localPosition.y);
			Assert.Empty(Engine.Errors);
		}
	}
}

// Tests of the traffic in the taxi level: the junctions' signals (Signals), the signal handler (TrafficSignalHandler,
// TrafficSignal), and the AI cars (AiManager, Driving/AiSetup, aicarspawning, spawn_AI_cars, PathFollowing, WayPointsCache).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TrafficTests : System.IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance per test and disposes it after, so the 0.02 s physics step
		/// changed by FiveFramesASecond never carries into the next test.
		/// </summary>
		public void Dispose() { Time.fixedDeltaTime = 0.02f; }

		/// <summary>A slow machine on a coarse fixed step: five frames, and five physics steps, a second.</summary>
		static void FiveFramesASecond() { Engine.FrameTime = Time.fixedDeltaTime = 0.2f; }

		static T Private<T>(System.Type type, object o, string field)
		{
			// A misspelt field makes GetField return null, so the call throws.
			return (T)type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}

		// -- signals --

		/// <summary>The lamps a signal shows, and "+box" while its Collider box is on.</summary>
		static string Shows(Transform signal)
		{
			// The lamps are the children other than "Collider" whose renderers are enabled, joined
			// in child order.
			string lamps = string.Join(" ", signal.Cast<Transform>().Where(l => l.name != "Collider" && l.renderer.enabled).Select(l => l.name));
			return lamps + (signal.Find("Collider").collider.enabled ? "+box" : "");
		}

		[Fact]
		public void AJunctionShowsGreenThenYellowThenTurnsTheNextSignalGreen()
		{
			Taxi.Start();
			Engine.Step();
			Transform junction = GameObject.Find("junction 1").transform;
			Transform first = junction.GetChild(0), second = junction.GetChild(1);
			Assert.Equal(2, junction.GetComponent<Signals>().noofsignals);
			Assert.Equal("green", Shows(first));
			Assert.Equal("red+box", Shows(second));

			// Green still shows at frame 246 and yellow by 256. The box comes on with the yellow.
			Engine.Step(245);
			Assert.Equal("green", Shows(first));
			Engine.Step(10);
			Assert.Equal("yellow+box", Shows(first));
			Assert.Equal("red+box", Shows(second));
			// Yellow lasts until between frames 401 and 411, when the first signal goes red and
			// the second green.
			Engine.Step(145);
			Assert.Equal("yellow+box", Shows(first));
			Engine.Step(10);
			Assert.Equal("red+box", Shows(first));
			Assert.Equal("green", Shows(second));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheCycleStandsStillWhilePausedAndWrapsAfterTheLastSignal()
		{
			Taxi.Start();
			Engine.Step(100);
			Signals signals = GameObject.Find("junction 2").GetComponent<Signals>();
			Taxi.Ui.paused = true;
			float timer = signals.timer;
			Engine.Step(500);
			// While paused the timer does not move, so the active signal stays 0.
			Assert.Equal(timer, signals.timer);
			Assert.Equal(0, signals.active_signal);

			Taxi.Ui.paused = false;
			Engine.Step(310);
			// After 310 unpaused frames the active signal is 1, and 402 frames later it wraps back
			// to 0.
			Assert.Equal(1, signals.active_signal);
			Engine.Step(402);
			Assert.Equal(0, signals.active_signal);
			Assert.Equal("green", Shows(signals.transform.GetChild(0)));
		}

		/// <summary>Which lamp of a handler's signal is on, and "+box" while its collider is.</summary>
		static string Lit(Transform signal)
		{
			// Unlike Shows, this reads activeSelf and compares lower-cased names, since the lamps
			// built below mix cases ("Red", "YELLOW", "green", "COLLIDER").
			string lamps = string.Join(" ", signal.Cast<Transform>().Where(l => l.name.ToLower() != "collider" && l.gameObject.activeSelf).Select(l => l.name.ToLower()));
			return lamps + (signal.Find("COLLIDER").gameObject.activeSelf ? "+box" : "");
		}

		[Fact]
		public void TheSignalHandlerMovesEachSignalGreenYellowRedInTurnAndHoldsTheOthersRed()
		{
			Play.Start();
			GameObject crossing = Scenes.Obj("crossing");
			for (int i = 0; i < 3; i++)
			{
				GameObject signal = Scenes.Obj("traffic_signal", crossing);
				foreach (string lamp in new[] { "Red", "YELLOW", "green", "COLLIDER" }) Scenes.Obj(lamp, signal);
			}
			// The post is a fourth child with a "red" lamp but no signal layout. Take(3) leaves it
			// out of the checks, and it must stay lit at the end.
			GameObject post = Scenes.Obj("post", crossing);
			GameObject red = Scenes.Obj("red", post);
			crossing.AddComponent<TrafficSignalHandler>();
			Engine.Step();
			Transform[] signals = crossing.transform.Cast<Transform>().Take(3).ToArray();
			// The starting green is whichever the handler picked; the loop then follows it round.
			int current = System.Array.FindIndex(signals, s => Lit(s) == "green");
			Assert.True(current >= 0);

			// The changes come every 10 s from the start; each check falls halfway between two.
			for (int turn = 0; turn < 4; turn++, current = (current + 1) % 3)
			{
				// Each turn is 1000 frames: green is checked 250 in, yellow 750 in. The yellow
				// signal shows no box while every other signal shows red+box.
				Engine.Step(250);
				Assert.Equal("green", Lit(signals[current]));
				Assert.All(signals.Where((s, i) => i != current), s => Assert.Equal("red+box", Lit(s)));
				Engine.Step(500);
				Assert.Equal("yellow", Lit(signals[current]));
				Assert.All(signals.Where((s, i) => i != current), s => Assert.Equal("red+box", Lit(s)));
				Engine.Step(250);
			}
			Assert.True(red.activeSelf);
			Assert.Empty(Engine.Errors);
		}

		// -- AI cars --

		static AiManager Manager { get { return GameObject.Find("AI manager").GetComponent<AiManager>(); } }
		/// <summary>
		/// Reads the manager's private count, which the tests expect to drop when a car is removed.
		/// </summary>
		static int Alive { get { return Private<int>(typeof(AiManager), Manager, "current_number_of_ai"); } }
		static GameObject[] Cars { get { return GameObject.FindGameObjectsWithTag("ai_car"); } }

		/// <summary>The level with the manager sending a car after a second; the car, started and driving toward its third point.</summary>
		static AiSetup Spawn(bool markers = false)
		{
			Taxi.Start();
			// Zero intervals let a car come within a second; the manager is then disabled so no
			// second car joins.
			Manager._min_interval = Manager._max_interval = 0;
			Manager._ai_cars[0].GetComponent<AiSetup>()._render_route = markers;
			while (Cars.Length == 0) Engine.Step();
			Manager.enabled = false;
			Engine.Step(3);
			return Cars[0].GetComponent<AiSetup>();
		}

		[Fact]
		public void TheManagerSendsACarThatDrivesRouteZeroFromItsFirstPoint()
		{
			Taxi.Start();
			while (Cars.Length == 0) Engine.Step();
			// A draw of 10 to 19 s, counted in whole seconds past it.
			Assert.InRange(Time.time, 11, 20);
			// Time.time sits on a whole second to three decimals.
			Assert.Equal(Mathf.Round(Time.time), Time.time, 3);
			Assert.Equal(1, Alive);
			Engine.Step();
			AiSetup car = Cars[0].GetComponent<AiSetup>();
			Assert.Same(Manager, car._ai_manager);
			// Route 0 has 40 points. The car starts on the first and faces the second, at x 23.09
			// in the same lane.
			Assert.Equal(40, car._waypoints.Count);
			Assert.Equal(new Vector3(10, Taxi.Road, -1.75f), car.transform.position);
			Assert.True(Vector3.Angle(new Vector3(23.09f, Taxi.Road, -1.75f) - car.transform.position, car.transform.forward) < 0.01f);

			Engine.Step(500);
			// 500 frames later the car targets index 2, is at x 19.40 in the lane and has an
			// engine pitch of 1.046.
			Assert.Equal(2, car._current_waypoint);
			Assert.Equal(19.40f, car.transform.position.x, 2);
			Assert.Equal(-1.75f, car.transform.position.z, 2);
			Assert.Equal(1.046f, car.audio.pitch, 3);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheManagerCountsInWholeSecondsAndSendsNoMoreThanFifteen()
		{
			Taxi.Start();
			// With a 3 s interval at five frames a second, there is no car at frame 19 (3.8 s) and
			// one by frame 21 (4.2 s).
			Manager._min_interval = Manager._max_interval = 3;
			FiveFramesASecond();
			Engine.Step(19);
			Assert.Empty(Cars);
			Engine.Step(2);
			Assert.Single(Cars);

			Manager._min_interval = Manager._max_interval = 0;
			while (Alive < 15) Engine.Step();
			Engine.Step(6);
			Assert.Equal(15, Cars.Length);
			AiSetup first = Cars[0].GetComponent<AiSetup>();
			// Moved to index 38 at (-1.75, -7.2, 28), the car is destroyed within a frame. Unity's
			// bool test on it turns false, and the manager refills to 15 within six frames.
			first._current_waypoint = 38;
			first.transform.position = new Vector3(-1.75f, -7.2f, 28);
			Engine.Step();
			Assert.False(first);
			Assert.Equal(14, Alive);
			Engine.Step(6);
			Assert.Equal(15, Alive);
			Assert.Equal(15, Cars.Length);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(100, -0.174f, 0.811f)]
		[InlineData(45, 0.707f, 0)]
		public void ACarSteersByTheSidewaysShareAndCutsTorqueInSharpTurns(float yaw, float steer, float torque)
		{
			// The car heads east toward point 2, so yaw 100 is 10 degrees off and yaw 45 is 45
			// off. -0.174 and 0.707 are the sines of those offsets.
			AiSetup car = Spawn();
			car.transform.eulerAngles = new Vector3(0, yaw, 0);
			Engine.Step();
			Assert.Equal(2, car._current_waypoint);
			// A steer share of 1 gives 20 degrees, so 0.707 gives 14.1.
			Assert.Equal(20 * steer, car._front_left_wheel.steerAngle, 1);
			Assert.Equal(torque, car._input_torque, 2);
			// Each front wheel gets a quarter of the maximum torque times the input; at 45 degrees
			// the input is 0.
			Assert.Equal(car._max_engine_torque / 4 * torque, car._front_right_wheel.motorTorque, 1);
			Assert.Equal(car._brake_input, car._front_right_wheel.brakeTorque);
		}

		/// <summary>
		/// At 50 in gear 0 the car shifts up to 1 and the pitch caps at 1.5. At 20 in gear 4 it
		/// drops to 1. At 5 in gear 0 it stays. Both slower cases give a pitch of 1.127.
		/// </summary>
		[Theory]
		[InlineData(50, 0, 1, 1.5f)]
		[InlineData(20, 4, 1, 1.127f)]
		[InlineData(5, 0, 0, 1.127f)]
		public void GearsShiftByEngineRpmAndThePitchFollowsUpToOneAndAHalf(float speed, int gear, int shifted, float pitch)
		{
			AiSetup car = Spawn();
			car.transform.eulerAngles = new Vector3(0, 90, 0);
			car.rigidbody.velocity = car.transform.forward * speed;
			car._current_gear = gear;
			Engine.Step();
			Assert.Equal(shifted, car._current_gear);
			Assert.Equal(pitch, car.audio.pitch, 2);
		}

		[Theory]
		[InlineData("player_car")]
		[InlineData("traffic_signal")]
		[InlineData(null)]
		public void TheRaysFlagACarOrASignalAhead(string ahead)
		{
			AiSetup car = Spawn();
			// The probe point is 6 ahead of the ray targets. The taxi goes 0.75 below it and the
			// signal collider 2 below it.
			Vector3 point = car._ray_target_container.position + car._ray_target_container.forward * 6;
			if (ahead == "player_car") Taxi.Car.transform.position = point - new Vector3(0, 0.75f, 0);
			// Signal 2 of junction 1 is red while signal 1 is green.
			if (ahead == "traffic_signal") GameObject.Find("junction 1/signal 2/Collider").transform.position = point - new Vector3(0, 2, 0);
			Engine.Step();
			Assert.Equal(ahead == "player_car", car._car_ahead);
			Assert.Equal(ahead == "traffic_signal", car._signal_ahead);
			// A hit of either kind sets _points_of_authority to 4.
			Assert.Equal(ahead == null ? 0 : 4, car._points_of_authority);
			// Either cuts the torque and brakes.
			Assert.Equal(ahead == null, car._front_left_wheel.motorTorque > 0);
			// The list keeps the hits of earlier frames (the first frame's rays look back through the car itself).
			if (ahead != null) Assert.Equal(ahead, car._collision_list[0]);
		}

		[Fact]
		public void ACarStaysOnTheRoadAndItsRaysFlagTheTaxiStandingInItsLaneAndARedSignal()
		{
			Taxi.Start();
			Engine.Step(2);
			// The taxi stands in the lane at x 60, ahead of the car from route 0. After 1500
			// frames the car must still be at road height and z -1.75.
			Taxi.Car.transform.position = new Vector3(60, Taxi.Road, -1.75f);
			Engine.Step(1500);
			AiSetup car = Cars[0].GetComponent<AiSetup>();
			Assert.Equal(Taxi.Road, car.transform.position.y, 3);
			Assert.Equal(-1.75f, car.transform.position.z, 2);
			for (int i = 0; i < 500 && !car._car_ahead; i++) Engine.Step();
			Assert.True(car._car_ahead);

			// Further on, the west signal of junction 2 (200, 0) red.
			Taxi.Car.transform.position = new Vector3(100, Taxi.Road, 100);
			// The car is moved to x 150 and told to target point 8, short of junction 2.
			// setGreen(1) turns the west signal red.
			car.transform.position = new Vector3(150, Taxi.Road, -1.75f);
			car._current_waypoint = 8;
			Signals junction = GameObject.Find("junction 2").GetComponent<Signals>();
			junction.setGreen(1);
			junction.timer = 0;
			for (int i = 0; i < 300 && !car._signal_ahead; i++) Engine.Step();
			Assert.True(car._signal_ahead);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void HitByThePlayerACarFlashesItsFourBlinkersAndGoesSevenSecondsLater()
		{
			AiSetup car = Spawn();
			Taxi.Car.transform.position = car.transform.position + car.transform.forward * 2 - new Vector3(0, 0.75f, 0);
			Engine.Step();
			// One frame after the taxi is placed 2 ahead, the car is stopped.
			Assert.True(car._stop_car);
			bool left = false, right = false;
			for (int f = 0; f < 340; f++)
			{
				Engine.Step();
				// Front and rear blinkers on each side agree every frame, and each side lights at
				// least once.
				Assert.Equal(car._left_blinker.gameObject.activeSelf, car._front_left_blinker.gameObject.activeSelf);
				Assert.Equal(car._right_blinker.gameObject.activeSelf, car._front_right_blinker.gameObject.activeSelf);
				left |= car._left_blinker.gameObject.activeSelf;
				right |= car._right_blinker.gameObject.activeSelf;
			}
			Assert.True(left && right);
			Assert.True(car);
			Assert.Equal(1, Alive);
			// The car is still there after 341 frames and gone by 356; the seven seconds of the
			// name fall in that gap.
			Engine.Step(15);
			Assert.False(car);
			Assert.Equal(0, Alive);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ACarStandingStillMoreThanSixtySecondsIsRemoved()
		{
			AiSetup car = Spawn();
			car.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			FiveFramesASecond();
			// At five frames a second, 300 frames is 60 s and the frozen car remains; by 306
			// frames (61.2 s) it is gone.
			Engine.Step(300);
			Assert.True(car);
			Engine.Step(6);
			Assert.False(car);
			Assert.Equal(0, Alive);
		}

		[Fact]
		public void ACarReachingThePointBeforeTheRoutesLastTargetsTheLast()
		{
			AiSetup car = Spawn();
			car._current_waypoint = 37;
			Vector3 point = car._waypoints[37];
			// The car stands 5 beyond point 37 in z. One frame moves the target to 38 without
			// removing the car.
			car.transform.position = new Vector3(point.x, -7.2f, point.z + 5);
			Engine.Step();
			Assert.True(car);
			Assert.Equal(1, Alive);
			Assert.Equal(38, car._current_waypoint);
		}

		static List<GameObject> Markers()
		{
			// Markers are the mesh renderers named "heading(Clone)", from both the cars and the
			// route preview.
			return Object.FindSceneObjectsOfType(typeof(MeshRenderer)).Cast<MeshRenderer>().Select(r => r.gameObject).Where(g => g.name == "heading(Clone)").ToList();
		}

		[Fact]
		public void WithMarkersOnACarMarksItsCurrentTargetPoint()
		{
			AiSetup car = Spawn(markers: true);
			// The route preview's 40 markers are on route 1, the car's on route 0.
			List<GameObject> own = Markers().Where(m => car._waypoints.Contains(m.transform.position)).ToList();
			Assert.Equal(80, Markers().Count);
			Assert.Equal(40, own.Count);
			// The current target's marker is red, and another point's marker (index 10) is white.
			Assert.Equal(Color.red, own.Single(m => m.transform.position == car._waypoints[car._current_waypoint]).renderer.material.color);
			Assert.Equal(Color.white, own.Single(m => m.transform.position == car._waypoints[10]).renderer.material.color);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void UnderACommaLocaleTheCarsAndTheRoutePreviewReadTheRouteFile()
		{
			Taxi.Start();
			// de-DE writes decimals with a comma. Reading under it must still give 23.09 and 190,
			// and the culture is restored before the asserts.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			Manager._min_interval = Manager._max_interval = 0;
			while (Cars.Length == 0) Engine.Step();
			Engine.Step();
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Assert.Equal(new Vector3(23.09f, Taxi.Road, -1.75f), Cars[0].GetComponent<AiSetup>()._waypoints[1]);
			Assert.Equal(new Vector3(190, Taxi.Road, 1.75f), Markers()[0].transform.position);
		}

		[Fact]
		public void TheSpawnerBuildsAPointListPerRouteAndItsGenerateCallSendsNone()
		{
			Taxi.Start();
			Engine.Step(2);
			aicarspawning spawning = GameObject.Find("AI cars").GetComponent<aicarspawning>();
			// The spawner has built its lists but sent no car.
			Assert.True(spawning.generated);
			Assert.Empty(Cars);
			List<List<Vector3>> routes = Private<List<List<Vector3>>>(typeof(aicarspawning), spawning, "waypoints");
			Assert.Equal(new[] { 40, 40 }, routes.Select(r => r.Count));
			// Each road's second segment (the outer lane), so segment 1 begins route 0 and segment 11 is route 1's third road.
			Assert.Equal(new Vector3(10, Taxi.Road, -5.25f), routes[0][0]);
			Assert.Equal(new Vector3(10, Taxi.Road, 194.75f), routes[1][20]);
		}

		[Fact]
		public void SettingSpawnAddsOneCopyOfEachCarUnderIt()
		{
			Taxi.Start();
			spawn_AI_cars pair = GameObject.Find("spawn AI cars").GetComponent<spawn_AI_cars>();
			pair.spawn = true;
			Engine.Step(2);
			// The flag clears after one use, so two more frames add nothing. Both copies stand at
			// (10, -7.2, -1.75).
			Assert.False(pair.spawn);
			Assert.Equal(2, pair.transform.childCount);
			Assert.All(pair.transform.Cast<Transform>(), t => Assert.Equal(new Vector3(10, -7.2f, -1.75f), t.position));
			Engine.Step(2);
			Assert.Equal(2, pair.transform.childCount);
		}

		[Fact]
		public void ThePathMarksRouteOneOnceAndDriftsAlongZ()
		{
			Taxi.Start();
			Engine.Step(50);
			GameObject path = GameObject.Find("route preview");
			List<GameObject> markers = Markers();
			// After 50 frames there are 40 preview markers, the first at (190, road, 1.75), and
			// the path moves at 10 along +z.
			Assert.Equal(40, markers.Count);
			Assert.Equal(new Vector3(190, Taxi.Road, 1.75f), markers[0].transform.position);
			Assert.Contains(markers, m => m.transform.position == new Vector3(10, Taxi.Road, 198.25f));
			Assert.Equal(new Vector3(0, 0, 10), path.rigidbody.velocity, new Near());
		}

		[Fact]
		public void InLevelTwoTheCarsAndThePathFollowLevelTwosRoutes()
		{
			Taxi.Start(prefs: () => PlayerPrefs.SetInt("level", 2));
			Engine.Load("level2");
			while (Cars.Length == 0) Engine.Step();
			Engine.Step();
			// Level 2's route 0 has its second point at x 30.36.
			Assert.Equal(new Vector3(30.36f, Taxi.Road, -1.75f), Cars[0].GetComponent<AiSetup>()._waypoints[1]);
			Assert.Equal(298.25f, Markers().Max(m => m.transform.position.x));   // level 1's roads end at 200
			Assert.Empty(Engine.Errors);
		}

		class Near : IEqualityComparer<Vector3>
		{
			/// <summary>
			/// Vectors within 0.01 of each other count as equal.
			/// </summary>
			public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.01f; }
			/// <summary>
			/// A constant hash keeps vectors that are near but not identical from hashing apart.
			/// </summary>
			public int GetHashCode(Vector3 v) { return 0; }
		}

		[Fact]
		public void TheWaypointCacheFillsTheChosenCacheUpToFifteenUntilReset()
		{
			Taxi.Start();
			WayPointsCache cache = GameObject.Find("waypoints cache").GetComponent<WayPointsCache>();
			Transform[] points = Enumerable.Range(0, 16).Select(i => Scenes.Obj("point " + i).transform).ToArray();
			// Sixteen points are queued with only point 3 reversed; the first cache keeps the
			// first 15.
			foreach (Transform p in points) cache.queueToWaypointCache(p, p.name == "point 3");
			Assert.Equal(points.Take(15), cache._total_cache_l1.Select(w => w._wp_container));
			Assert.True(cache._total_cache_l1[3]._reverse);
			Assert.False(cache._total_cache_l1[4]._reverse);

			cache.current_stat = wpar.R1;
			// After switching to R1, a queue call adds nothing until resetQueue. Once reset, the
			// point goes into the R1 cache, and the L1 cache keeps its entries.
			cache.queueToWaypointCache(points[15], true);
			Assert.Null(cache._total_cache_r1[0]);
			cache.resetQueue();
			cache.queueToWaypointCache(points[15], true);
			Assert.Same(points[15], cache._total_cache_r1[0]._wp_container);
			Assert.Same(points[0], cache._total_cache_l1[0]._wp_container);
		}
	}
}

// Tests of the taxi level's traffic rules (TrafficRules2), fuel and cash (UIFlow's purchases, citcplayer, gasStation, gas, meters, distanceMeter) and achievements (UIFlow, objectives).
using System.Reflection;
using GooglePlayGames.Android;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class RulesTests
	{
		/// <summary>
		/// Looked up again on every access, so it always reads the component on whichever car the
		/// latest Taxi.Start created.
		/// </summary>
		static TrafficRules2 Rules { get { return Taxi.Car.GetComponent<TrafficRules2>(); } }

		/// <summary>Puts the car at x, z facing yaw, moving at speed along its facing (backwards when negative).</summary>
		static void Drive(float x, float z, float yaw, float speed)
		{
			Transform car = Taxi.Car.transform;
			// The height always comes from Taxi.Road, so callers give only the ground position.
			car.position = new Vector3(x, Taxi.Road, z);
			car.eulerAngles = new Vector3(0, yaw, 0);
			// The velocity follows car.forward after the yaw is set: yaw 90 faces +x and yaw 270
			// faces -x, so Drive(140, -1.75f, 90, 25) moves east at 25, and a negative speed
			// reverses along the facing.
			Taxi.Car.rigidbody.velocity = car.forward * speed;
		}

		// Junction 2 (200, 0) shows green only to the road from the north (signal 2), or only to the road from the west (signal 1).
		static void SignalsOfJunctionTwo(bool westGreen)
		{
			Signals junction = GameObject.Find("junction 2").GetComponent<Signals>();
			// Index 0 greens the west road and index 1 the north road, the signals the comment
			// above counts from one.
			junction.setGreen(westGreen ? 0 : 1);
			// Zeroing the timer restarts the phase, so the chosen light holds through the 220 to
			// 225 frames the callers step. TrafficTests sees a fresh green last past frame 245.
			junction.timer = 0;
		}

		/// <summary>
		/// Objective progress lives in float prefs named "obj" plus a number.
		/// </summary>
		static float Pref(string key) { return PlayerPrefs.GetFloat(key); }

		[Fact]
		public void DrivingThroughARedLightShowsItsNoticeTakesFifteenAndTheNoticeEndCountsObjectiveEleven()
		{
			Taxi.Start();
			// Two frames let the level's start-up run before the test moves anything.
			Engine.Step(2);
			SignalsOfJunctionTwo(false);
			// This puts the car 60 west of junction 2 at x 200, in the lane at z -1.75, heading
			// east at 25 toward the signal just set red.
			Drive(140, -1.75f, 90, 25);
			// After 220 frames the crossing is flagged: 500 less 15 leaves 485, and obj9 counts
			// the red light. obj11 stays 0 while the notice is still up.
			Engine.Step(220);
			Assert.True(Rules.crossed_red.activeSelf);
			Assert.Equal(485, PlayerPrefs.GetInt("cash"));
			Assert.Equal(1, Pref("obj9"));
			Assert.Equal(0, Pref("obj11"));
			// Only when the notice ends, within 250 more frames, does obj11 count it.
			Engine.Step(250);
			Assert.False(Rules.crossed_red.activeSelf);
			Assert.Equal(1, Pref("obj11"));
			Assert.Empty(Engine.Errors);
		}

		/// <summary>
		/// Yaw 270 at 10 faces -x against the lane's waypoints and is the one wrong case. Yaw 90
		/// follows them; -10 at yaw 90 backs against them but not forward; 0.8 is under the speed
		/// of one.
		/// </summary>
		[Theory]
		[InlineData(270, 10, true)]
		[InlineData(90, 10, false)]
		[InlineData(90, -10, false)]
		[InlineData(270, 0.8f, false)]
		public void OnlyDrivingForwardAgainstTheWaypointsFasterThanOneIsTheWrongWay(float yaw, float speed, bool wrong)
		{
			Taxi.Start();
			Engine.Step(2);
			// x 100 lies between the lane's ends at x 10 and 190.
			Drive(100, -1.75f, yaw, speed);
			Engine.Step(50);
			Assert.Equal(wrong, Rules.wrong_way.activeSelf);
			Assert.Equal(wrong, Rules.goingwrongway);
			// Only the wrong way costs 10: 500 becomes 490.
			Assert.Equal(wrong ? 490 : 500, PlayerPrefs.GetInt("cash"));
			Assert.Equal(wrong, Taxi.Sound.rule1.isPlaying || Taxi.Sound.rule2.isPlaying);
		}

		[Fact]
		public void ASegmentOfTwoWaypointsTakesItsDirectionFromItsOnlyStep()
		{
			Taxi.Start();
			Engine.Step(2);
			// Reflection reaches the private route the rules object holds, so the edit below
			// changes the list it reads. This breaks if the field is renamed.
			ReadRoute route = (ReadRoute)typeof(TrafficRules2).GetField("_route_data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Rules);
			route.Segments[0].Waypoints.RemoveRange(1, 8); // the lane keeps its two ends, x 10 and 190
			// At x 4 the car is before the first remaining point, heading +x along the lane.
			Drive(4, -1.75f, 90, 10);
			Engine.Step(50);
			// Compared to three decimal places.
			Assert.Equal(0, Rules.disre, 3);
			Assert.Empty(Engine.Errors);
		}

		/// <summary>
		/// Red and carrying on costs 15 and counts obj9. Green counts obj15 with no penalty. Red
		/// but turning back counts neither.
		/// </summary>
		[Theory]
		[InlineData(false, false, 485, 1, 0)]
		[InlineData(true, false, 500, 0, 1)]
		[InlineData(false, true, 500, 0, 0)]
		public void AJunctionCountsAsCrossedWhenTheCarEndsNearerItAndTheLightThenDecides(bool green, bool turnBack, int cash, int red, int followed)
		{
			Taxi.Start();
			Engine.Step(2);
			SignalsOfJunctionTwo(green);
			Drive(140, -1.75f, 90, 25);
			// After 45 frames the car is still short of the junction at x 200; reversing the
			// velocity then sends it back west.
			Engine.Step(45);
			if (turnBack) Taxi.Car.rigidbody.velocity = -Taxi.Car.rigidbody.velocity;
			Engine.Step(180);
			Assert.Equal(cash, PlayerPrefs.GetInt("cash"));
			Assert.Equal(red, Pref("obj9"));
			Assert.Equal(followed, Pref("obj15"));
			// The red-light notice is up in exactly the red case.
			Assert.Equal(red == 1, Rules.crossed_red.activeSelf);
		}

		[Fact]
		public void ACrossingTrackedWhenTheCarIsMovedNearAnotherJunctionEndsThere()
		{
			// The level pref is written in the callback Taxi.Start runs, before level2 is loaded.
			Taxi.Start(prefs: () => PlayerPrefs.SetInt("level", 2));
			Engine.Load("level2");
			Engine.Step(2);
			// Red at junction 5's third signal (from the south); then, as out of fuel, by junction 1, which has two.
			GameObject.Find("junction 5").GetComponent<Signals>().setGreen(0);
			// Yaw 0 faces +z, so the car runs north at 5 from (303.5, 255) toward junction 5's red
			// south signal.
			Drive(303.5f, 255, 0, 5);
			Engine.Step(10);
			// Ten frames later the car jumps to the lane at x 100, heading west by junction 1. The
			// test checks only that no error is logged.
			Drive(100, -1.75f, 270, 10);
			Engine.Step(60);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void HittingACarOrALampPostShowsItsNoticeAndTakesFive(bool aiCar)
		{
			Taxi.Start();
			Engine.Step(2);
			if (aiCar)
			{
				// Setting spawn makes spawn_AI_cars add its cars as children, and three frames let
				// that happen.
				GameObject.Find("spawn AI cars").GetComponent<spawn_AI_cars>().spawn = true;
				Engine.Step(3);
				// The first child is placed 10 ahead of where the taxi starts, in the same lane.
				GameObject.Find("spawn AI cars").transform.GetChild(0).position = new Vector3(120, Taxi.Road, -1.75f);
				Drive(110, -1.75f, 90, 10);
			}
			else Drive(191, -25, 0, 10);
			Engine.Step(150);
			Assert.Equal(aiCar, Rules.hit_car.activeSelf);
			Assert.Equal(!aiCar, Rules.hit_lamppost.activeSelf);
			// Only the lamp post sets crashed.
			Assert.Equal(!aiCar, Rules.crashed);
			// Both hits cost 5: 500 becomes 495.
			Assert.Equal(495, PlayerPrefs.GetInt("cash"));
		}

		[Fact]
		public void NoticesShowOneAtATimeInOrderAndTheLowFuelMessageOnlyOnce()
		{
			// Gas 2 is under the 2.5 the burn test finds at the low-fuel message.
			Taxi.Start(prefs: () => PlayerPrefs.SetFloat("gas", 2));
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			// Driving the wrong way at the same time makes both notices due together.
			Drive(100, -1.75f, 270, 10);
			Engine.Step(20);
			// Both are flagged; the fuel message comes first and the wrong way waits for it.
			Assert.True(ui.lowfuelmessage.activeSelf && ui.lowfuellight.activeSelf && Taxi.Sound.lowfuel.isPlaying);
			Assert.False(Rules.wrong_way.activeSelf);
			Assert.Equal(500, PlayerPrefs.GetInt("cash"));
			// After 240 more frames the fuel message is gone, and the wrong-way notice follows
			// with its 10 penalty. obj11 has counted the ended fuel message.
			Engine.Step(240);
			Assert.False(ui.lowfuelmessage.activeSelf);
			Assert.True(Rules.wrong_way.activeSelf);
			Assert.Equal(490, PlayerPrefs.GetInt("cash"));
			Assert.Equal(1, Pref("obj11"));
			// Stopped and facing the right way, the car raises no new notice. 500 frames later
			// both messages are gone, the light stays lit since gas is still low, and obj11 has
			// counted the second notice.
			Drive(100, -1.75f, 90, 0);
			Engine.Step(500);
			Assert.False(ui.lowfuelmessage.activeSelf || Rules.wrong_way.activeSelf);
			Assert.True(ui.lowfuellight.activeSelf);
			Assert.Equal(2, Pref("obj11"));
		}

		[Fact]
		public void DrivingBurnsItsKilometresOverTheMileageThroughLowFuelDownToNone()
		{
			Taxi.Start();
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			Vector3 start = Taxi.Car.transform.position;
			Taxi.Hold("accelerate");
			Engine.Step(200);
			// Gas starts at 3 here and, at the default mileage, falls one unit per 1000 m of
			// straight-line distance: a 200 m drive leaves 2.8.
			Assert.Equal(3 - Vector3.Distance(start, Taxi.Car.transform.position) / 1000, ui.plyr.Gas, 4);
			// The needle angle is 60 minus gas/12 × 120, so 3 gives 30. The formula matches
			// eulerAngles.z directly only while gas is at most 6; above that the angle wraps past
			// 360.
			Assert.Equal(60 - ui.plyr.Gas / 12 * 120, GameObject.Find("fuel needle").transform.eulerAngles.z, 2);
			// A hundredth of the mileage: a tenth of the tank every metre.
			Rules.mileage = 0.01f;
			// Taxi.Hold from above keeps the car accelerating while the fuel runs down.
			Taxi.StepUntil(ui.lowfuelmessage, 20);
			Assert.True(ui.lowfuellight.activeSelf && ui.plyr.Gas < 2.5f);
			Taxi.StepUntil(ui.no_gas_popup);
			// The gas stops at 0 and does not go negative, and the car is frozen on every axis.
			Assert.Equal(0, ui.plyr.Gas);
			Assert.Equal(RigidbodyConstraints.FreezeAll, Taxi.Car.rigidbody.constraints);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(100, true)]
		[InlineData(60, false)]
		public void TheArrowShowsOverFiftyAwayPointingAtTheDestination(float x, bool shown)
		{
			Taxi.Start();
			Engine.Step(2);
			GameObject station = GameObject.Find("gas station 20");
			Rules.destination_position = station;
			Drive(x, -1.75f, 90, 0);
			Engine.Step(2);
			GameObject arrow = Rules._direction_arrow;
			Assert.Equal(shown, arrow.activeSelf);
			Vector3 to = station.transform.position - arrow.transform.position;
			// The expected yaw is the heading of the vector to the station, atan2(x, z) in
			// degrees, plus 360. That matches eulerAngles.y when the heading comes out negative,
			// with the station toward -x.
			if (shown) Assert.Equal(Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg + 360, arrow.transform.eulerAngles.y, 1);
		}

		/// <summary>
		/// In level 1 with nothing done, the notice and cash counts go to objectives 11 and 4. With
		/// 11 and 4 done they go to 28 and 21, and they still go there with all four done. Level 2
		/// begins at 45 and 38.
		/// </summary>
		[Theory]
		[InlineData(1, "", 11, 4)]
		[InlineData(1, "objdone11 objdone4", 28, 21)]
		[InlineData(1, "objdone11 objdone28 objdone4 objdone21", 28, 21)]
		[InlineData(2, "", 45, 38)]
		public void ObjectivesCountInTheFirstUnfinishedBlockOfTheLevel(int level, string done, int notice, int cash)
		{
			Taxi.Start(prefs: () => {
				PlayerPrefs.SetInt("level", level);
				PlayerPrefs.SetFloat("gas", 2);
				// Splitting "" gives one empty item, hence the skip.
				foreach (string key in done.Split(' ')) if (key != "") PlayerPrefs.SetInt(key, 1);
			});
			if (level == 2) Engine.Load("level2");
			Engine.Step(2);
			// Cash 500 drops to 499, which the cash objective must record.
			Taxi.Ui.plyr.increasecash(-1);
			// 260 frames let the low-fuel message from gas 2 end, which counts the notice
			// objective.
			Engine.Step(260);
			Assert.Equal(1, Pref("obj" + notice));
			Assert.Equal(499, Pref("obj" + cash));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void APenaltyPastTheCashLeavesNoneAndOpensOutOfCoinsUntilSentBackToTheGarage()
		{
			// Cash 8 is less than the wrong-way penalty of 10.
			Taxi.Start(prefs: () => PlayerPrefs.SetInt("cash", 8));
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			Drive(100, -1.75f, 270, 10);
			Engine.Step(60);
			// The cash stops at 0 instead of -2, and the out-of-coins screen freezes the car.
			Assert.Equal(0, PlayerPrefs.GetInt("cash"));
			Assert.True(ui.cash_over.activeSelf);
			Assert.Equal(RigidbodyConstraints.FreezeAll, Taxi.Car.rigidbody.constraints);
			// Called directly rather than through a button, so its effects are checked in the same
			// frame.
			ui.sendhimback();
			Assert.False(ui.cash_over.activeSelf);
			Assert.Equal(100, ui.plyr.Cash);
			Assert.Equal(ui.garage_spawn.transform.position, Taxi.Car.transform.position);
			Assert.Equal(RigidbodyConstraints.None, Taxi.Car.rigidbody.constraints);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AGasStationTappedOnTheMapIsDrivenToAndSellsHalfATank()
		{
			Taxi.Start();
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			Transform needle = GameObject.Find("fuel needle").transform;
			// Starting gas 3 gives 60 - 3/12 × 120 = 30.
			Assert.Equal(30, needle.eulerAngles.z, 2);
			ui.openMap();
			Engine.Step();
			// This uses a helper from FaresTests to click the map where the object named "20"
			// sits.
			FaresTests.ClickMap(GameObject.Find("20").transform.position);
			Assert.True(ui.gas_screen.activeSelf);
			Assert.Equal("0.08 Km", GameObject.Find("gas distance").GetComponent<UILabel>().text);
			Assert.Equal("           RP Gas", GameObject.Find("gas name").GetComponent<UILabel>().text);
			Assert.Equal("Airport", GameObject.Find("gas location").GetComponent<UILabel>().text);
			// Choosing the station and then starting the GPS makes the station the rules'
			// destination.
			ui.map.GetComponent<selectPassenger>().activateGasStation();
			ui.startGPS();
			Engine.Step();
			Assert.Equal("gas station 20", Rules.destination_position.name);

			// Placed at (20, -13) heading east at 10, the car drives into the station.
			Drive(20, -13, 90, 10);
			Taxi.StepUntil(ui.gas_stn_screen);
			// The meters are hidden while the station screen is open.
			Assert.False(ui.meters.activeSelf);
			ui.buyHalfTank();
			Engine.Step();
			Assert.False(ui.gas_stn_screen.activeSelf);
			// 3, less what the drive into the station burned (13 m: 0.013), and 6.
			Assert.Equal(8.99, ui.plyr.Gas, 2);
			// Half a tank costs 30: 500 becomes 470.
			Assert.Equal(470, PlayerPrefs.GetInt("cash"));
			// 60 - 8.987/12 × 120 = -29.87, which eulerAngles reads as 330.13.
			Assert.Equal(330.1, needle.eulerAngles.z, 1);
			Assert.Empty(Engine.Errors);
		}

		/// <summary>
		/// Half adds up to 6 and full fills to the tank of 12. From 10, half stops at 12 but still
		/// costs 30. When the cash only equals the price (30 for half, 60 for full), the fuel is
		/// given and nothing is taken. With 0 cash nothing changes.
		/// </summary>
		[Theory]
		[InlineData(500, 10, false, 470, 12)]
		[InlineData(30, 3, false, 30, 9)]
		[InlineData(0, 3, false, 0, 3)]
		[InlineData(500, 3, true, 440, 12)]
		[InlineData(60, 3, true, 60, 12)]
		public void PurchasesFillUpToTheTankAndChargeOnlyAboveThePrice(int cash, float gas, bool full, int cashAfter, float gasAfter)
		{
			Taxi.Start(prefs: () => { PlayerPrefs.SetInt("cash", cash); PlayerPrefs.SetFloat("gas", gas); });
			Engine.Step(2);
			if (full) Taxi.Ui.buyFullTank();
			else Taxi.Ui.buyHalfTank();
			Assert.Equal(cashAfter, Taxi.Ui.plyr.Cash);
			// The result is read back from prefs, so the purchase must be saved.
			Assert.Equal(gasAfter, PlayerPrefs.GetFloat("gas"));
		}

		[Theory]
		[InlineData(6, true, true)]
		[InlineData(6.5f, false, true)]
		[InlineData(12, false, false)]
		public void ThePurchaseScreenDisablesFullAboveHalfATankAndAllWhenFull(float gas, bool full, bool half)
		{
			Taxi.Start(prefs: () => PlayerPrefs.SetFloat("gas", gas));
			Engine.Step(2);
			// Put at the station, so that no fuel is burned on the way.
			Drive(40, -13, 90, 0);
			Taxi.StepUntil(Taxi.Ui.gas_stn_screen);
			// Full is enabled only at 6 or less; at 12 half is disabled too. Both the UIButton and
			// UIImageButton of Full must agree.
			Assert.Equal(full, GameObject.Find("buy Full").GetComponent<UIButton>().isEnabled);
			Assert.Equal(half, GameObject.Find("buy Half").GetComponent<UIButton>().isEnabled);
			Assert.Equal(full, GameObject.Find("buy Full").GetComponent<UIImageButton>().isEnabled);
		}

		[Theory]
		[InlineData(false, 500, 480)]
		[InlineData(true, 500, 480)]
		[InlineData(false, 20, 20)]
		public void OutOfFuelFreezesTheCarAndMovesItToAStationForTwentyAbandoningARide(bool rider, int cash, int cashAfter)
		{
			Taxi.Start(prefs: () => PlayerPrefs.SetInt("cash", cash));
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			// The first passenger of generatePassengers is watched in both cases, so its state can
			// be checked as cleared.
			passenger ride = ui.passengers.GetComponent<generatePassengers>().passengers[0].GetComponent<passenger>();
			if (rider)
			{
				// Generating customers, generating this ride at its start index, accepting it and
				// setting passenger_selected puts a rider in the car.
				ui.passengers.GetComponent<generatePassengers>().generateCustomers();
				ride.generate(ride.start_index);
				ride.accept();
				Rules.passenger_selected = true;
			}
			// Zero gas set directly; one frame is enough for the popup and the freeze.
			Rules.gas = 0;
			Engine.Step();
			Assert.True(ui.no_gas_popup.activeSelf);
			Assert.Equal(RigidbodyConstraints.FreezeAll, Taxi.Car.rigidbody.constraints);
			// With 500 the move costs 20, leaving 480. The case with 20 in hand expects the cash
			// to stay at 20.
			ui.outoffuel();
			Assert.Equal(cashAfter, ui.plyr.Cash);
			Assert.Equal(rider, ui.no_gas_passenger.activeSelf);
			Assert.False(Rules.passenger_inside || Rules.passenger_selected || ride.selected || ride.tiptimer.activeSelf);
			// Only the rider case has the passenger popup, which this call closes.
			if (rider) ui.outoffueladjustments();
			Assert.False(ui.no_gas_popup.activeSelf || ui.no_gas_passenger.activeSelf);
			Vector3 station = GameObject.FindGameObjectsWithTag("gas_station")[0].transform.position;
			// The car ends on the first object tagged gas_station, at road height, turned to yaw
			// 200 and free to move.
			Assert.Equal(new Vector3(station.x, Taxi.Road, station.z), Taxi.Car.transform.position);
			Assert.Equal(200, Taxi.Car.transform.eulerAngles.y, 2);
			Assert.Equal(RigidbodyConstraints.None, Taxi.Car.rigidbody.constraints);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void EachBuyGasPressAtAStationAddsFiveHundredToTheCarsGas()
		{
			Taxi.Start();
			Engine.Step(3);
			// Engine.Gui holds the immediate-mode controls drawn; the Buy Gas button is absent
			// before the car reaches a station.
			Assert.DoesNotContain(Engine.Gui, e => e.ToString().Contains("Buy Gas"));
			Drive(20, -13, 90, 10);
			Taxi.StepUntil(Taxi.Ui.gas_stn_screen);
			Engine.Step();
			Assert.Contains(Engine.Gui, e => e.ToString().Contains("Buy Gas"));
			// The Play script presses the button and then runs two frames; the button is gone
			// afterwards.
			Play.Do("button Buy Gas\nframes 2");
			Assert.Equal(501, Rules.gas);
			Assert.DoesNotContain(Engine.Gui, e => e.ToString().Contains("Buy Gas"));
		}

		[Theory]
		[InlineData(-10, "minus", "10")]
		[InlineData(40, "plus", null)]
		public void TheCashMeterShowsTheChangeThenTheNewBalanceAndCountsObjectiveFour(int change, string sign, string shown)
		{
			Taxi.Start();
			Engine.Step(2);
			// The object called distance serves here as the cash meter, with plus, minus and cash
			// children.
			GameObject meter = Taxi.Ui.distance;
			Taxi.Ui.plyr.increasecash(change);
			Engine.Step();
			Assert.True(meter.transform.Find(sign).gameObject.activeSelf);
			// Only the minus case checks the amount label, which shows the size of the change
			// without its sign.
			if (shown != null) Assert.Equal(shown, meter.transform.Find(sign + "/Label").GetComponent<UILabel>().text);
			// obj4 holds the new balance at once.
			Assert.Equal(500 + change, Pref("obj4"));
			Engine.Step(60);
			// After 60 frames the sign is hidden and the cash label shows the new balance.
			Assert.False(meter.transform.Find(sign).gameObject.activeSelf);
			Assert.Equal((500 + change).ToString(), meter.transform.Find("cash").GetComponent<UILabel>().text);
		}

		/// <summary>The level as reached from the main menu, which signs the player in to Play Games.</summary>
		static void StartFromTheMenu(System.Action prefs)
		{
			// The unlocked list is static, so it is emptied before each start.
			AndroidClient.UnlockedAchievements.Clear();
			// The main menu loads inside the prefs callback, ahead of the caller's own prefs.
			Taxi.Start(prefs: () => { Engine.Load("mainmenu"); prefs(); });
		}

		[Fact]
		public void AnAchievementReachedUnlocksOnceSlidesItsPopupInAndOutAndAQueuedOneFollows()
		{
			StartFromTheMenu(() => {
				// Objectives 9 and 11 both sit at their goal of 1.
				foreach (int n in new[] { 9, 11 }) { PlayerPrefs.SetFloat("obj" + n, 1); PlayerPrefs.SetFloat("goal" + n, 1); }
			});
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			Transform popup = GameObject.Find("achievement pop up").transform;
			ui.achievementpop(9);
			// The second call is queued behind the first: 11 is neither marked done nor unlocked
			// yet.
			ui.achievementpop(11);
			Assert.Equal(1, PlayerPrefs.GetInt("objdone9"));
			Assert.Equal(0, PlayerPrefs.GetInt("objdone11"));
			Assert.Equal(new[] { "ACHIEVEMENT_ID_09" }, AndroidClient.UnlockedAchievements);
			Engine.Step(40);
			// The popup is at y 300 at frames 40 and 60.
			Assert.Equal(300, popup.localPosition.y);
			Engine.Step(20);
			Assert.Equal(300, popup.localPosition.y);
			Engine.Step(45);
			// By frame 105 the queued 11 has run.
			Assert.Equal(1, PlayerPrefs.GetInt("objdone11"));
			Assert.Equal(new[] { "ACHIEVEMENT_ID_09", "ACHIEVEMENT_ID_11" }, AndroidClient.UnlockedAchievements);
			Engine.Step(150);
			// By frame 255 the popup is back at y 600.
			Assert.Equal(600, popup.localPosition.y);
			ui.achievementpop(9);
			// A second pop for 9 unlocks nothing more.
			Assert.Equal(2, AndroidClient.UnlockedAchievements.Count);
			Assert.Empty(Engine.Errors);
		}

		[Theory]
		[InlineData(0.5f, 1, 0, true, false)]
		[InlineData(1, 1, 0, false, true)]
		public void AnAchievementUnlocksOnlyAtItsGoalAndReachesPlayGamesOnlyWhenSignedIn(float obj, float goal, int done, bool menu, bool unlocked)
		{
			System.Action prefs = () => { PlayerPrefs.SetFloat("obj5", obj); PlayerPrefs.SetFloat("goal5", goal); PlayerPrefs.SetInt("objdone5", done); };
			if (menu) StartFromTheMenu(prefs);
			else { AndroidClient.UnlockedAchievements.Clear(); Taxi.Start(prefs: prefs); }
			Engine.Step(2);
			Taxi.Ui.achievementpop(5);
			Assert.Equal(unlocked ? 1 : 0, PlayerPrefs.GetInt("objdone5"));
			Assert.Equal(unlocked && menu, AndroidClient.UnlockedAchievements.Contains("ACHIEVEMENT_ID_05"));
			Assert.Equal(unlocked, GameObject.Find("achievement pop up").GetComponent<TweenPosition>().enabled);
		}

		/// <summary>
		/// Done rows use tab2_b and icon achievement2_a and show goal/goal; row 19 shows 0.5/0.5
		/// although obj is 0. Open rows use tab1_a and their own numbered _b icon. Progress is
		/// capped at the goal (25 shows 20/20), 7.5 shows as 7, and goals under one keep decimals
		/// (0.3/0.5).
		/// </summary>
		[Theory]
		[InlineData(2, 1, 7.5f, 20, "objective_tab2_b", "achievement2_a", "20/20")]
		[InlineData(2, 0, 7.5f, 20, "objective_tab1_a", "achievement2_b", "7/20")]
		[InlineData(2, 0, 25, 20, "objective_tab1_a", "achievement2_b", "20/20")]
		[InlineData(3, 0, 0.3f, 0.5f, "objective_tab1_a", "achievement3_b", "0.3/0.5")]
		[InlineData(19, 1, 0, 0.5f, "objective_tab2_b", "achievement2_a", "0.5/0.5")]
		public void TheObjectivesScreenFillsEachRowFromThePrefs(int n, int done, float obj, float goal, string tab, string icon, string progress)
		{
			Taxi.Start(prefs: () => { PlayerPrefs.SetInt("objdone" + n, done); PlayerPrefs.SetFloat("obj" + n, obj); PlayerPrefs.SetFloat("goal" + n, goal); });
			Engine.Step(2);
			Taxi.Ui.openobjectives();
			Transform row = Taxi.Ui.achievementlist.transform.GetChild(n - 1);
			Assert.Equal(tab, row.GetComponent<UISprite>().spriteName);
			Assert.Equal(icon, row.Find("icon").GetComponent<UISprite>().spriteName);
			Assert.Equal(progress, row.Find("Sprite/Label").GetComponent<UILabel>().text);
			// Row n takes its text and name from index n - 1 of the two arrays.
			Assert.Equal(Taxi.Ui.achievementtext[n - 1], row.Find("Label").GetComponent<UILabel>().text);
			Assert.Equal(Taxi.Ui.achievementname[n - 1], row.Find("name").GetComponent<UILabel>().text);
		}
	}
}

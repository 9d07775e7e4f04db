// Tests of the taxi level's fares: customers on the map (selectPassenger, generatePassengers, passenger), their pickup and drop (pickupanddrop), and the taxi stands (TaxiStand, customerGUI, destinationReached).
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FaresTests
	{
		/// <summary>
		/// TrafficRules2 on the car holds the target, the passenger flags, the score and the cash
		/// that these tests check.
		/// </summary>
		static TrafficRules2 Rules { get { return Taxi.Car.GetComponent<TrafficRules2>(); } }

		/// <summary>A tap on the map (through the map camera) at a world point.</summary>
		internal static void ClickMap(Vector3 world)
		{
			Vector3 p = Taxi.Ui.map.GetComponent<Camera>().WorldToScreenPoint(world);
			// The camera gives y counted up from the bottom of the screen; the click is passed
			// Screen.height minus that y.
			Engine.Click(p.x, Screen.height - p.y);
			// One step lets the tap take effect before the caller asserts.
			Engine.Step();
		}

		/// <summary>Puts the car at 10 m/s in the outer lane, 12 m before the roadside point it then drives into.</summary>
		internal static void DriveInto(Transform point)
		{
			Transform car = Taxi.Car.transform;
			// This is forward turned a quarter turn clockwise about y. For example, forward (0, 0,
			// 1) gives right (1, 0, 0).
			Vector3 right = new Vector3(point.forward.z, 0, -point.forward.x);
			// The car is placed 12 m behind the point and 3.75 m to its left. For a point at the
			// origin facing +z, the car goes to (-3.75, 0, -12).
			car.position = point.position - point.forward * 12 - right * 3.75f;
			car.rotation = point.rotation;
			// The velocity is set after the rotation, so the car moves along the point's forward
			// direction.
			Taxi.Car.rigidbody.velocity = car.forward * 10;
		}

		static passenger Rider(int i)
		{
			// Customers come from the generatePassengers list, indexed from 0.
			return Taxi.Ui.passengers.GetComponent<generatePassengers>().passengers[i].GetComponent<passenger>();
		}

		static string Text(string label)
		{
			return GameObject.Find(label).GetComponent<UILabel>().text;
		}

		// The map shows customers, the first is tapped and accepted, and the car drives into its pickup point.
		static passenger PickUp()
		{
			// With minimap_tutorial at 1, customer icons appear on the map. Before that tutorial
			// they do not (see the test at 451).
			Taxi.Start(prefs: () => PlayerPrefs.SetInt("minimap_tutorial", 1));
			Engine.Step(2);
			Taxi.Ui.openMap();
			Engine.Step();
			passenger rider = Rider(0);
			// "points/point N/N" is the map icon of the customer whose start index is N.
			ClickMap(GameObject.Find("points/point " + rider.start_index + "/" + rider.start_index).transform.position);
			Taxi.Ui.map.GetComponent<selectPassenger>().acceptPassenger();
			Taxi.Ui.startGPS();
			Engine.Step();
			DriveInto(rider.pickuppoint.transform);
			// Steps run until the customer's pickup screen shows, then ten more, so callers start
			// at the pickup.
			Taxi.StepUntil(rider.passenger_screen);
			Engine.Step(10);
			return rider;
		}

		[Fact]
		public void AFareTappedOnTheMapIsPickedUpAndPaysItsFareAndTipAtTheDrop()
		{
			Taxi.Start(prefs: () => PlayerPrefs.SetInt("minimap_tutorial", 1));
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			ui.openMap();
			Engine.Step();
			passenger rider = Rider(0);
			Transform icon = GameObject.Find("points/point " + rider.start_index + "/" + rider.start_index).transform;
			Assert.True(icon.gameObject.activeSelf);
			ClickMap(icon.position);
			// The expected distance is the straight line from pickup to destination in km, shown
			// to two decimals.
			float km = Vector3.Distance(rider.pickuppoint.transform.position, rider.destination.transform.position) / 1000;
			Assert.True(ui.passenger_screen.activeSelf);
			Assert.Equal(km.ToString("F2") + " Km", Text("details distance"));
			Assert.Equal("30", Text("details fare"));
			Assert.Equal("10", Text("details tip"));
			// The icon's first child is named for the customer and its second for the destination.
			Assert.Equal(icon.GetChild(0).name, Text("details name"));
			Assert.Equal(icon.GetChild(1).name, Text("details destination"));

			ui.map.GetComponent<selectPassenger>().acceptPassenger();
			ui.startGPS();
			// Accepting and starting the GPS make the pickup point the target.
			Assert.Same(rider.pickuppoint, Rules.destination_position);
			Assert.True(Rules.passenger_selected);
			Engine.Step();
			DriveInto(rider.pickuppoint.transform);
			Taxi.StepUntil(rider.passenger_screen);
			Engine.Step(10);
			// The car is frozen while the pickup screen is up.
			Assert.Equal(RigidbodyConstraints.FreezeAll, Taxi.Car.rigidbody.constraints);
			Assert.Equal(icon.GetChild(0).name, Text("pickup name"));

			rider.accept();
			Engine.Step(2);
			// In the tip-timer test, 55 steps are about a second of game time, so 110 steps take
			// the display from 1:00 to 0:58.
			Assert.Equal("1:00", rider.digital_timer.text);
			Engine.Step(110);
			Assert.Equal("0:58", rider.digital_timer.text);
			Assert.Same(rider.destination, Rules.destination_position);
			DriveInto(rider.destination.transform);
			Taxi.StepUntil(ui.score_screen);
			// The cash is 500 + 30 fare + 10 tip = 540.
			Assert.Equal(540, PlayerPrefs.GetInt("cash"));
			Assert.Equal("40", Text("score total"));
			Assert.False(Rules.passenger_inside || Rules.passenger_selected || rider.tiptimer.activeSelf);
			// After the drop, the target reverts to the car itself and the passenger flags clear.
			Assert.Same(Taxi.Car, Rules.destination_position);
			Assert.Empty(Engine.Errors);
		}

		/// <summary>
		/// Every point is moved `apart` km along z, then each customer's start point is put back at
		/// the origin. This places the pickup at the origin and the destination `apart` km away. In
		/// this data the reported distance equals `apart` up to 0.5 and is 0.2 km more above it.
		/// Fare, tip and tip time (in seconds) rise with that distance. The destination's
		/// pickupanddrop receives the same fare and tip.
		/// </summary>
		[Theory]
		[InlineData(0.4f, 0.4f, 30, 10, 61)]
		[InlineData(0.5f, 0.5f, 40, 20, 91)]
		[InlineData(0.6f, 0.8f, 40, 20, 91)]
		[InlineData(0.9f, 1.1f, 60, 30, 121)]
		[InlineData(1.5f, 1.7f, 80, 40, 151)]
		[InlineData(1.9f, 2.1f, 100, 50, 181)]
		public void TheFareTipAndTipTimeGoByDistanceBands(float apart, float km, int fare, int tip, int seconds)
		{
			Taxi.Start();
			Engine.Step(2);
			// Customers are generated directly, without opening the map.
			Taxi.Ui.passengers.GetComponent<generatePassengers>().generateCustomers();
			passenger rider = Rider(0);
			// Every point that is no customer's pickup stands `apart` km from this customer's pickup.
			Transform points = rider.point_list.transform;
			foreach (Transform point in points) point.position = new Vector3(0, 0, apart * 1000);
			foreach (GameObject other in Taxi.Ui.passengers.GetComponent<generatePassengers>().passengers)
				points.GetChild(other.GetComponent<passenger>().start_index).position = Vector3.zero;
			// showPassenger recomputes distance, fare, tip and time from the moved points.
			rider.showPassenger(rider.start_index);
			Assert.Equal(km, rider.distance, 4);
			Assert.Equal(fare, rider.fare);
			Assert.Equal(tip, rider.tip);
			Assert.Equal(seconds, rider.maximumtime);
			Assert.Equal(fare, rider.destination.GetComponent<pickupanddrop>().fare);
			Assert.Equal(tip, rider.destination.GetComponent<pickupanddrop>().tip);
		}

		[Fact]
		public void TheTipIsNotPaidOnceTheTipTimerHasRunOut()
		{
			passenger rider = PickUp();
			rider.accept();
			Engine.Step(2);
			// A long way round: a second short of the tip time, then that second.
			rider.elapsedtime = rider.maximumtime - 1;
			// Fifty-five steps use up that last second, and the timer shows 0:00.
			Engine.Step(55);
			Assert.Equal("0:00", rider.digital_timer.text);
			DriveInto(rider.destination.transform);
			Taxi.StepUntil(Taxi.Ui.score_screen);
			// No tip is paid: 500 + 30 = 530.
			Assert.Equal(530, PlayerPrefs.GetInt("cash"));
			Assert.Equal("30", Text("score total"));
		}

		[Fact]
		public void BeforeTheMapTutorialCustomersShowByTheirButtonAndATappedOneIsPickedUpAfterLookingAtAStation()
		{
			Taxi.Start();
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			selectPassenger select = ui.map.GetComponent<selectPassenger>();
			ui.openMap();
			Engine.Step();
			passenger rider = Rider(0);
			GameObject icon = GameObject.Find("points/point " + rider.start_index + "/" + rider.start_index);
			// Before the map tutorial, no customer icon exists on the map.
			Assert.Null(icon);
			// "20" is the station the map tutorial has the player tap (see LevelTests).
			Vector3 station = GameObject.Find("20").transform.position;
			ClickMap(station);
			ui.hideGasStation();
			// After the station is hidden, the buttons are enabled and the icons shown by hand.
			select.enableButtons();
			select.showPassengerIcons();
			icon = GameObject.Find("points/point " + rider.start_index + "/" + rider.start_index);
			ClickMap(icon.transform.position);
			ClickMap(station);
			// A customer tap then a station tap leave both screens up at once, and the customer
			// can still be accepted and picked up.
			Assert.True(ui.passenger_screen.activeSelf && ui.gas_screen.activeSelf);
			select.acceptPassenger();
			ui.startGPS();
			Engine.Step();
			DriveInto(rider.pickuppoint.transform);
			Taxi.StepUntil(rider.passenger_screen);
			// After the pickup, the customer figure beside the icon is hidden.
			Assert.False(icon.transform.parent.Find("passenger").gameObject.activeSelf);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void RejectClearsTheMarkersAndThePassengerAndFreesTheCar()
		{
			passenger rider = PickUp();
			rider.reject();
			Assert.False(rider.passenger_screen.activeSelf || rider.selected || Rules.passenger_selected);
			// Every marker under the pickup point is switched off.
			foreach (Transform child in rider.pickuppoint.transform) Assert.False(child.gameObject.activeSelf);
			Assert.False(GameObject.Find("points").transform.GetChild(rider.start_index).Find("passenger").gameObject.activeSelf);
			Assert.Same(Taxi.Car, Rules.destination_position);
			Assert.Equal(RigidbodyConstraints.None, Taxi.Car.rigidbody.constraints);
			Engine.Step(50);
			// Fifty steps after a reject, the cash is still the starting 500.
			Assert.Equal(500, PlayerPrefs.GetInt("cash"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AtAStandTheChosenCustomerRidesFromTheStandToItsPlaceForTen()
		{
			Taxi.Start();
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			GameObject panel = ui.customer_selected.transform.parent.gameObject;
			// Driving into stand 1 brings up the customer panel, aimed at the Sports Shop. Next
			// moves on to the College.
			DriveInto(ui.taxi1_pos.transform);
			Taxi.StepUntil(panel);
			Engine.Step();
			Assert.Equal("Sports Shop", Rules.destination_position.name);
			Play.Do("send \"customer panel/taxi stand 1/next\" OnClick");
			Engine.Step(20);
			Assert.Equal("College", Rules.destination_position.name);

			Play.Do("send \"customer panel/customer select\" OnClick");
			Engine.Step();
			Assert.False(panel.activeSelf);
			// Choosing a customer leaves the car exactly at the stand.
			Assert.Equal(ui.taxi1_pos.transform.position, Taxi.Car.transform.position);
			Assert.True(Rules.passenger);
			Assert.Equal(400, Rules.score);
			// From x 205.25 on the road at z 20, driving along +z at 10 m/s reaches the College.
			Taxi.Car.transform.position = new Vector3(205.25f, Taxi.Road, 20);
			Taxi.Car.transform.eulerAngles = Vector3.zero;
			Taxi.Car.rigidbody.velocity = new Vector3(0, 0, 10);
			Taxi.StepUntil(ui.score_screen);
			Assert.Equal("400", GameObject.Find("score total").GetComponent<UILabel>().text);
			// The score screen shows 400 while the cash rises by only 10: 500 + 10 = 510.
			Assert.Equal(510, Rules.cash);
			Assert.False(Rules.passenger);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void EachStandShowsItsOwnRowAndAimsAtItsCentredCustomerOnEveryVisit()
		{
			Taxi.Start();
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			GameObject panel = ui.customer_selected.transform.parent.gameObject;
			GameObject[] stands = { ui.taxi1_pos, ui.taxi2_pos, ui.taxi3_pos };
			// Stands 1, 3 and 1 are visited in turn. Each visit shows only that stand's row. Stand
			// 1 aims at the Sports Shop each time, even after a customer was taken there, and
			// stand 3 aims at the Prison.
			foreach (int visit in new[] { 1, 3, 1 })
			{
				DriveInto(stands[visit - 1].transform);
				Taxi.StepUntil(panel);
				Engine.Step();
				for (int s = 1; s <= 3; s++) Assert.Equal(s == visit, panel.transform.Find("taxi stand " + s).gameObject.activeSelf);
				Assert.Equal(visit == 1 ? "Sports Shop" : "Prison", Rules.destination_position.name);
				Play.Do("send \"customer panel/customer select\" OnClick");
				Engine.Step();
				// Choosing enables the destination's collider, the same collider whose arrival
				// pays in the next test.
				Assert.True(Rules.destination_position.collider.enabled);
			}
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ReachingAPlaceWithoutAScorePaysEight()
		{
			Taxi.Start();
			Engine.Step(2);
			GameObject college = GameObject.Find("College");
			// The collider is enabled by hand, as a stand choice would do, and the car is set 12 m
			// south of the College heading north at 10 m/s.
			college.collider.enabled = true;
			Taxi.Car.transform.position = college.transform.position + new Vector3(0, 0, -12);
			Taxi.Car.transform.eulerAngles = Vector3.zero;
			Taxi.Car.rigidbody.velocity = new Vector3(0, 0, 10);
			Taxi.StepUntil(Taxi.Ui.score_screen);
			// Arrival pays 8, 500 + 8 = 508, and switches the collider off again.
			Assert.Equal(508, Rules.cash);
			Assert.False(college.collider.enabled);
		}
	}
}

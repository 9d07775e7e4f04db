// Tests of the taxi's driving controls in level 1 (ControllerSetup, nJoystick, nguiJoystick, AccelerationHelper): the schemes, the direction latch, sudden brakes and the tutorial masks.
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ControlsTests
	{
		/// <summary>
		/// Reads the car's ControllerSetup inputs each time, so the steering, acceleration and
		/// reverse values the assertions check are always those of the current car.
		/// </summary>
		static ControllInputs Inputs { get { return Taxi.Controls._user_inputs; } }

		/// <summary>
		/// Forward speed must be positive and still rising. A right steer must give a positive yaw
		/// rate and a left steer a negative one. A held brake must stop the car and keep it
		/// stopped. Braking again after a one-step release must reverse it.
		/// </summary>
		[Fact]
		public void TheButtonsDriveBrakeToAStopReverseAfterTheStopAndSteer()
		{
			Taxi.Start();
			// After two steps the level's start has run: LevelTests shows the world started and
			// the controls enabled after the first step.
			Engine.Step(2);
			Taxi.Hold("accelerate");
			Engine.Step(40);
			float speed = Taxi.Speed;
			Engine.Step(10);
			Assert.True(speed > 0 && Taxi.Speed > speed);

			Taxi.Hold("right");
			Engine.Step(20);
			Assert.True(Taxi.Car.rigidbody.angularVelocity.y > 0);
			Taxi.Hold("right", false);
			Taxi.Hold("left");
			// Left is held 60 steps, three times as long as right was, so the yaw rate has time to
			// pass through zero from its positive value before it is checked.
			Engine.Step(60);
			Assert.True(Taxi.Car.rigidbody.angularVelocity.y < 0);
			Taxi.Hold("left", false);

			Taxi.Hold("accelerate", false);
			Taxi.Hold("brake");
			Engine.Step(80);
			Assert.Equal(0, Taxi.Speed, 3);
			// Twenty more steps on the same held brake still give a speed of 0 to three places: a
			// brake kept down after the stop does not turn into reverse.
			Engine.Step(20);
			Assert.Equal(0, Taxi.Speed, 3);
			Taxi.Hold("brake", false);
			// One step with the brake up ends that hold, so the next press is a fresh one, and the
			// car then reverses to below -1 within 30 steps.
			Engine.Step();
			Taxi.Hold("brake");
			Engine.Step(30);
			Assert.True(Taxi.Speed < -1);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void WithThePedalsUpTheCarRollsToAStopAndAfterReversingDrivesForwardAgain()
		{
			Taxi.Start();
			Engine.Step(2);
			Taxi.Hold("accelerate");
			Engine.Step(100);
			Taxi.Hold("accelerate", false);
			Engine.Step(200);
			// With no pedal the car coasts to exactly 0, not merely near it.
			Assert.Equal(0f, Taxi.Speed);
			// From a full stop with the brake up, the brake reverses at once, with no release
			// needed first.
			Taxi.Hold("brake");
			Engine.Step(60);
			Taxi.Hold("brake", false);
			Assert.True(Taxi.Speed < -1);
			Engine.Step(150);
			// Rolling back with no pedal also ends at exactly 0, and the accelerator then drives
			// forward again.
			Assert.Equal(0f, Taxi.Speed);
			Taxi.Hold("accelerate");
			Engine.Step(20);
			Assert.True(Taxi.Speed > 0);
		}

		[Fact]
		public void TheTwentiethBrakingStepInARowReportsASuddenBrake()
		{
			Taxi.Start();
			Engine.Step(2);
			Taxi.Hold("accelerate");
			Engine.Step(50);
			Taxi.Hold("accelerate", false);
			MessageHandler messages = Taxi.Car.GetComponent<MessageHandler>();
			// MessageHandler keeps the warning on show in a private field; reflection reads it,
			// and -1 means no warning.
			FieldInfo shown = typeof(MessageHandler).GetField("_current_warning", BindingFlags.Instance | BindingFlags.NonPublic);
			Taxi.Hold("brake");
			Engine.Step(19);
			// Nineteen braking steps take the float count to 38 with no warning yet. The twentieth
			// step takes it to 39 and raises SUDDEN_BRAKES. Ten more braking steps leave it at 39,
			// and a single step off the brake brings it down to 37.9.
			Assert.Equal(38, Taxi.Controls._brake_count, 3);
			Assert.Equal(-1, shown.GetValue(messages));
			Engine.Step();
			Assert.Equal(39, Taxi.Controls._brake_count);
			Assert.Equal(WARNING.SUDDEN_BRAKES, shown.GetValue(messages));
			Engine.Step(10);
			Assert.Equal(39, Taxi.Controls._brake_count);
			Taxi.Hold("brake", false);
			Engine.Step();
			Assert.Equal(37.9f, Taxi.Controls._brake_count, 3);
		}

		/// <summary>
		/// With the latch on, 100 steps of held brake from forward speed stop the car without
		/// reversing, and the brake count is 39. With the latch off, the same hold reverses the car
		/// and the count is 0.
		/// </summary>
		[Theory]
		[InlineData(true, 39f)]
		[InlineData(false, 0f)]
		public void OnlyTheLatchedModeNeedsTheBrakeLetGoBeforeReversing(bool latched, float brakeCount)
		{
			Taxi.Start();
			Engine.Step(2);
			// The latch is set after the level has started, so it overrides whatever value the
			// scene gave it.
			Taxi.Controls._reverse_requires_stop = latched;
			Taxi.Hold("accelerate");
			Engine.Step(50);
			Taxi.Hold("accelerate", false);
			Taxi.Hold("brake");
			Engine.Step(100);
			Assert.Equal(latched, Taxi.Speed > -0.01f);
			Assert.Equal(brakeCount, Taxi.Controls._brake_count);
		}

		/// <summary>
		/// The control pref 1 selects the accelerometer scheme (see LevelTests). The data fit twice
		/// the sideways tilt capped at 1: 0.25 gives 0.5, and 0.75 gives 1.5, capped to 1. Each is
		/// checked to four places.
		/// </summary>
		[Theory]
		[InlineData(0.25f, 0.5f)]
		[InlineData(0.75f, 1f)]
		public void DeviceTiltSteersTheAccelerometerScheme(float tilt, float steering)
		{
			Taxi.Start(prefs: () => PlayerPrefs.SetInt("control", 1));
			Engine.Step(2);
			Engine.Acceleration = new Vector3(tilt, 0, 0);
			Engine.Step();
			Assert.Equal(steering, Inputs._steering_input, 4);
		}

		/// <summary>
		/// The same tilt and the same touch are given to each scheme. The touch is 30 pixels right
		/// of the joystick's centre, which is 0.6 of the 50-pixel radius. Each scheme must turn its
		/// own input into a steering value between 0.55 and 0.75.
		/// </summary>
		[Theory]
		[InlineData("COMPLETE_ACCELEROMETER")]
		[InlineData("LEFT_JOYSTICK")]
		[InlineData("RIGHT_JOYSTICK")]
		public void TheCompleteAccelerometerAndTheJoystickSchemesSteer(string scheme)
		{
			Taxi.Start();
			Engine.Step(2);
			Play.Do("set Car ControllerSetup current_controller " + scheme);
			Engine.Acceleration = new Vector3(0, -0.5f, 0);
			// getPosition plus 50 on each axis is the pad's centre, which the knob's radius of 50
			// pixels implies.
			Vector2 knob = GameObject.Find("left joystick").GetComponent<nJoystick>().getPosition + new Vector2(50, 50);
			Engine.Touch(0, knob.x + 30, knob.y, TouchPhase.Began);
			Engine.Step(80);
			Assert.InRange(Inputs._steering_input, 0.55f, 0.75f);
		}

		/// <summary>
		/// With the wheel scheme, a rotation of 90 degrees gives -0.5 and 270 degrees gives 0.5.
		/// The accelerate button still gives full acceleration.
		/// </summary>
		[Theory]
		[InlineData(90f, -0.5f)]
		[InlineData(270f, 0.5f)]
		public void TheWheelAngleSteersTheSteeringWheelScheme(float angle, float steering)
		{
			Taxi.Start();
			Engine.Step(2);
			Taxi.Ui.steeringControl();
			Taxi.Ui.steering_wheel.transform.eulerAngles = new Vector3(0, 0, angle);
			Taxi.Hold("accelerate");
			Engine.Step();
			Assert.Equal(steering, Inputs._steering_input, 4);
			Assert.Equal(1, Inputs._acceleration_input);
		}

		[Fact]
		public void TheKeyboardDrivesSteersBlinksWorksTheCamerasAndReloads()
		{
			Taxi.Start();
			Engine.Step(2);
			Play.Do("set Car ControllerSetup current_controller KEYBOARD");
			// Setting the scheme on the car's ControllerSetup is also reflected in
			// UIFlow.controls.
			Assert.Equal(ControllerOptions.KEYBOARD, Taxi.Ui.controls);
			Engine.SetAxis("Vertical", 1);
			Engine.SetAxis("Horizontal", -1);
			Engine.Step(40);
			Assert.True(Taxi.Speed > 0);
			Assert.Equal(-1, Inputs._steering_input);
			// The vertical axis is released before the key checks, so the car is not driving while
			// the blinkers and cameras are tested.
			Engine.SetAxis("Vertical", 0);

			// Z then X then X: left on, then right on with left off, then right off.
			CarControl car = Taxi.Car.GetComponent<CarControl>();
			// Expected blinker states after each press, in order.
			KeyCode[] keys = { KeyCode.Z, KeyCode.X, KeyCode.X };
			bool[] left = { true, false, false }, right = { false, true, false };
			for (int i = 0; i < keys.Length; i++)
			{
				Engine.Press(keys[i]);
				Engine.Step();
				Assert.Equal(left[i], car.isLeftBlinkerOn());
				Assert.Equal(right[i], car.isRightBlinkerOn());
			}

			Transform view = GameObject.Find("MainCamera").transform;
			// The camera is measured in the car's local space, so the car's own movement does not
			// count as a camera change.
			Vector3 first = Taxi.Car.transform.InverseTransformPoint(view.position);
			foreach (KeyCode key in new[] { KeyCode.C, KeyCode.F1, KeyCode.M })
			{
				Engine.Press(key);
				Engine.Step();
				// Each key is compared with the first view, not the previous one. C moves the
				// view, F1 brings it back within 0.01, and M moves it away again.
				Assert.Equal(key == KeyCode.F1, (Taxi.Car.transform.InverseTransformPoint(view.position) - first).magnitude < 0.01f);
			}
			Engine.Press(KeyCode.N);
			Engine.Step();
			Assert.True(view.GetComponent<CameraControl>().showMirrors);
			// The rear camera is off until V turns it on; N alone only sets showMirrors.
			Camera rear = GameObject.Find("Car/rear camera").camera;
			Assert.False(rear.enabled);
			Engine.Press(KeyCode.V);
			Engine.Step();
			Assert.True(rear.enabled);

			// R loads level 0, the main menu.
			Engine.Press(KeyCode.R);
			Engine.Step();
			Assert.Equal("mainmenu", Application.loadedLevelName);
		}

		[Fact]
		public void ATouchClicksAPadAndTheJoystickFollowsTheFingerWithinItsRadius()
		{
			Taxi.Start();
			Engine.Step(2);
			nJoystick brake = GameObject.Find("brake pad").GetComponent<nJoystick>();
			Vector2 centre = brake.getPosition + new Vector2(50, 50);
			// A touch 10 pixels right and up from the brake pad's centre marks the pad as clicked;
			// ending that touch clears it.
			Engine.Touch(0, centre.x + 10, centre.y + 10, TouchPhase.Began);
			Engine.Step();
			Assert.Equal(1, brake.getIsClicked);
			Engine.Touch(0, centre.x + 10, centre.y + 10, TouchPhase.Ended);
			Engine.Step();
			Assert.Equal(0, brake.getIsClicked);

			Play.Do("set Car ControllerSetup current_controller LEFT_JOYSTICK");
			nJoystick stick = GameObject.Find("left joystick").GetComponent<nJoystick>();
			Vector2 knob = stick.getPosition + new Vector2(50, 50);
			// At 30 pixels the axis settles near 30 / 50 = 0.6. At 200 pixels, past the radius, it
			// is clamped to 1. The y axis stays near 0 because the finger only moves in x.
			foreach (float dx in new[] { 30f, 200f })
			{
				Engine.Touch(2, knob.x + dx, knob.y, dx == 30 ? TouchPhase.Began : TouchPhase.Moved);
				Engine.Step(80);
				// The knob eases to within a pixel of the finger: 1 / 50 of the axis.
				float expected = dx == 30 ? 0.6f : 1f;
				Assert.InRange(stick.getAxis.x, expected - 0.03f, expected);
				Assert.InRange(stick.getAxis.y, -0.03f, 0.03f);
			}
			// Another finger's tap ends elsewhere; the joystick stays held.
			Engine.Touch(3, 600, 300, TouchPhase.Began);
			Engine.Step();
			Engine.Touch(3, 600, 300, TouchPhase.Ended);
			Engine.Step(80);
			Assert.InRange(stick.getAxis.x, 0.97f, 1f);
			// Ending the finger that holds the joystick brings the axis back to exactly zero.
			Engine.Touch(2, knob.x, knob.y, TouchPhase.Ended);
			Engine.Step(80);
			Assert.Equal(Vector2.zero, stick.getAxis);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheSliderKnobStaysWhereItIsLeftAndDrivesAndTheMovePadsSteer()
		{
			Taxi.Start();
			Engine.Step(2);
			Play.Do("set Car ControllerSetup current_controller LEFT_SLIDER");
			nJoystick slider = GameObject.Find("slider").GetComponent<nJoystick>();
			// start is the slider's resting position; knob is its centre, where the finger lands.
			Vector2 start = slider.getPosition, knob = start + new Vector2(50, 50);
			Engine.Touch(0, knob.x, knob.y, TouchPhase.Began);
			Engine.Step();
			Engine.Touch(0, knob.x, knob.y - 60, TouchPhase.Moved);
			Engine.Step(80);
			Engine.Touch(0, knob.x, knob.y - 60, TouchPhase.Ended);
			Engine.Step(20);
			// The finger goes 60 pixels in y, but the knob's y ends only 48 to 50 less than at the
			// start, about its 50-pixel travel. It stays there after the release and keeps the
			// axis above 0.95, so the car drives on.
			Assert.InRange(slider.getPosition.y, start.y - 50, start.y - 48);
			Assert.True(slider.getAxis.y > 0.95f && Taxi.Speed > 0);
			Vector2 pad = GameObject.Find("move right pad").GetComponent<nJoystick>().getPosition + new Vector2(50, 50);
			// A second finger on the move-right pad gives full right steering while the slider
			// still holds the throttle.
			Engine.Touch(1, pad.x, pad.y, TouchPhase.Began);
			Engine.Step(2);
			Assert.Equal(1, Inputs._steering_input);
		}

		[Fact]
		public void WithNoGasNothingDrives()
		{
			// With gas 0 the no-gas popup is up at the start. After its out-of-fuel and close
			// handlers run, held accelerate and right give zero input and the car stays still.
			Taxi.Start(prefs: () => PlayerPrefs.SetFloat("gas", 0));
			Engine.Step(2);
			UIFlow ui = Taxi.Ui;
			Assert.True(ui.no_gas_popup.activeSelf);
			ui.outoffueladjustments();
			Engine.Step();
			ui.closeGas();
			Taxi.Hold("accelerate");
			Taxi.Hold("right");
			Engine.Step(30);
			Assert.Equal(0, Inputs._acceleration_input);
			Assert.Equal(0, Inputs._steering_input);
			Assert.Equal(0f, Taxi.Speed);
			Assert.Empty(Engine.Errors);
		}

		/// <summary>
		/// Each tutorial lets through only the control it teaches. Welcome blocks all of them, the
		/// pedal tutorials pass acceleration or reverse, and the steer tutorial passes steering.
		/// </summary>
		[Theory]
		[InlineData("welcome tutorial", 0f, 0f, 0f)]
		[InlineData("gas pedal tutorial", 0f, 1f, 0f)]
		[InlineData("brake pedal tutorial", 0f, 0f, 1f)]
		[InlineData("steer tutorial", 1f, 0f, 0f)]
		public void EachTutorialLeavesOnlyTheControlItTeaches(string tutorial, float steering, float acceleration, float reverse)
		{
			Taxi.Start();
			Engine.Step(2);
			Engine.Find(tutorial).SetActive(true);
			Taxi.Hold("accelerate");
			Taxi.Hold("right");
			Engine.Step();
			Assert.Equal(steering, Inputs._steering_input);
			Assert.Equal(acceleration, Inputs._acceleration_input);
			Taxi.Hold("accelerate", false);
			Taxi.Hold("right", false);
			// In LevelTests, steering under the steer tutorial leads on to the fuel low one. So
			// before the brake check, that tutorial is closed and the one under test is shown
			// again.
			Engine.Find("fuel low tutorial").SetActive(false);
			Engine.Find(tutorial).SetActive(true);
			Taxi.Hold("brake");
			Engine.Step();
			Assert.Equal(reverse, Inputs._reverse_input);
		}
	}
}

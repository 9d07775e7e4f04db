/*
 * Turns player input from one of several control schemes into driving commands for a car on each
 * physics step, and runs bus-stop door and sudden-braking checks along the way. The chosen scheme
 * is kept in UIFlow.controls. Start seeds it from PlayerPrefs, the current_controller setter and
 * nextControl write it, and updateController reads it back, rebuilds the tilt calibration and
 * turns on the matching on-screen controls. FixedUpdate dispatches on _current_controller to a
 * reader method, which fills the shared _user_inputs buffer with clamped steering, throttle and
 * reverse values plus speed measures. Each reader then hands the buffer to sendInput, which picks
 * the drive direction, maps the pedals to motor and brake, and calls CarControl.setControlParams.
 */
using UnityEngine;

/// <summary>
/// Specifies the available controllers for the user
/// </summary>
public enum ControllerOptions {
	/// <summary>
	/// Only the first two values are numbered; the rest follow as 2 to 10 in declaration order,
	/// which is also the order nextControl cycles through.
	/// </summary>
	DISABLE = 0,
	KEYBOARD = 1,
	COMPLETE_ACCELEROMETER,
	LEFT_JOYSTICK,
	RIGHT_JOYSTICK,
	AI,
	LEFT_SLIDER,
	RIGHT_BUTTONS_ACCELEROMETER,
	LEFT_SLIDER_ACCELEROMETER,
	GTA_STYLE_CONTOLLER,
	STEERING_WHEEL
}

///<summary>
/// ControlSetup tiene la capacidad para poder cambiar entre cámaras distintas. Asume que lo que controlas es un vehiculo. 
///</summary>

[RequireComponent(typeof(CarCameras))]
[RequireComponent(typeof(CarVisuals))]
[RequireComponent(typeof(CarSettings))]
[RequireComponent(typeof(CarSound))]
[RequireComponent(typeof(CarControl))]
[RequireComponent(typeof(CarAntiRollBar))]
public class ControllerSetup : MonoBehaviour {


	public float TiltLimit = 1.0f;


	public float iPhoneTILT=0.0f;
	public float iPhoneTiltClamped=0.0f;
	public float iPhoneTiltSmoothed=0.0f;
	public float iPhoneTiltNormalised=0.0f;
	public float iPhoneTiltSmoothing=0.5f;

	/// <summary>
	/// Inverse of the tilt rotation built in updateController. FixAcceleration multiplies
	/// accelerometer vectors by it before the tilt schemes read them.
	/// </summary>
	Matrix4x4 calibrationMatrix;
	public Vector3 CallibratedAccel;




	private float Internal_Tilt_Y;
	private float Calibrated_Tilt_Y;

	private CarSettings _car_setting;
	private CarControl _car_controller;
	/// <summary>
	/// Direction latch flag handed to sendInput and replaced by its return value on each step; see
	/// the reverse_requires_stop branch there.
	/// </summary>
	private bool _brakes_release;
	private CarCameras _car_cameras;
	private bool _is_selected = false;

	/// <summary>
	/// Whether the default direction requires to have the car stop before changing direction and applying power
	/// 
	/// When set to true, if the car is moving forward, then it will be harder to go backwards. 
	/// Also, applying the brakes does the same as reverting the direction of the engine
	/// </summary>
	public bool _reverse_requires_stop = true;

	/// <summary>
	/// Scratch buffer reused on every physics step. A reader method overwrites the fields its
	/// scheme drives, and any field it leaves alone keeps its value from earlier steps. It is
	/// created in Start, so nothing may read it before then.
	/// </summary>
	public ControllInputs _user_inputs;

	/// <summary>
	/// Indicates how much the user is pushing the brakes
	/// </summary>
	public float control_brake {
		// Reports the handbrake channel, not the brake value that sendInput derives into
		// brake_input.
		get {
			return _user_inputs._handbrake_input;
		}
	}

	/// <summary>
	/// Set at the end of Start, once every control reference has been looked up. Until then
	/// updateController only rebuilds the calibration and skips the enabling switch, which
	/// dereferences the control fields that Start fills.
	/// </summary>
	private bool _is_ready = false;

	/// <summary>
	/// The controller option to use. Change this value to change the control scheme
	/// </summary>
	public ControllerOptions _current_controller;

	private TrafficRules _traffic_rules;

	private TrafficRules2 _traffic_rules2;

	public ControllerOptions current_controller
	{
		get{
			return _current_controller;
		}
		set{
			_current_controller = value;
			// updateController reads the scheme from UIFlow.controls, so the choice is kept there.
			uif.controls = value;
			updateController();
		}
	}

	/// <summary>
	/// Setting it runs updateSelection, which reapplies the scheme through updateController.
	/// </summary>
	public bool is_selected
	{
		get{
			return _is_selected;
		}
		set{
			_is_selected = value;
			updateSelection();
		}
	}

	/// <summary>
	/// The camera controller to switch camera positions
	/// </summary>
	public CameraControl _camera_controller;
	
	/// <summary>
	/// The Joystick that controlls, left-right, the direction of the wheels
	/// </summary>
	public nJoystick _left_joystick_controll;

	/// <summary>
	/// The Joystick that brakes the car
	/// </summary>
	public nJoystick _break_touch_pad;

	public nJoystick _left_blinker_pad;

	public nJoystick _right_blinker_pad;

	public nJoystick _left_slider_controll;

	public nJoystick _left_move_touchpad;
	public nJoystick _right_move_touchpad;

	public nJoystick _open_door_touchpad;

	public nJoystick _acclerator_touchpad;

	public nJoystick _steering_wheel_control;

	public GameObject _accelerator_button;

	public GameObject _break_button;

	public GameObject _left_button;

	public GameObject _right_button;

	public GameObject _steering_wheel;
	/**
	* A customized skin for the keybindings 
	**/
	public GUISkin _custom_skin;

	public float _acceleration_factor;

	/// <summary>
	/// Steps through the enum values by position, using _current_selected_controls as a cursor that
	/// starts at 0. With 11 values, the first call picks index 0 (DISABLE). Once the cursor reaches
	/// 11 it is reset to 0 before use, so the sequence wraps back to DISABLE. The choice goes
	/// through current_controller, so it is stored in UIFlow and applied immediately.
	/// </summary>
	public void nextControl()
	{
		var values = System.Enum.GetValues(typeof(ControllerOptions));
		if(_current_selected_controls > (values.Length - 1))
		{
			_current_selected_controls = 0;
		}

		current_controller = (ControllerOptions)((int)values.GetValue(_current_selected_controls));

		_current_selected_controls = _current_selected_controls + 1;
	}

	/// <summary>
	/// Applies the scheme held by UIFlow.controls. It looks up the UI root again, shows the meters
	/// and rebuilds the tilt calibration. Once Start has finished, it also turns every touch
	/// control off and then turns on only those the scheme uses.
	/// </summary>
	private void updateController() {
		ui = GameObject.Find ("UI Root");
		// The scheme is taken from UIFlow.controls, where the property keeps a chosen one.
		_current_controller = ui.GetComponent<UIFlow>().controls;
		ui.GetComponent<UIFlow> ().displayMeters (true);
		Vector3 facingtiltdirection = new Vector3 (1.3f, 0, 1);// clamp = 1 
		// Both vectors lie in the x-z plane, so this is a rotation of about 128 degrees around the
		// y axis. Its inverse therefore leaves the y reading unchanged and only mixes x with z.
		Quaternion groundTilt = Quaternion.FromToRotation (new Vector3 (0, 0, -1), facingtiltdirection);

		Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, groundTilt, new Vector3(1,1,1));
		calibrationMatrix = m.inverse;
	

		if(_is_ready)
		{
			// Resetting first means each case lists only what it turns on; any control a case does
			// not mention stays off. The accelerator, brake, left and right button objects are not
			// touched by this reset, so a SetActive(true) from an earlier scheme remains in
			// effect.
			disableAllJoysticks();
			// Cleared on every scheme change so the reader methods forward their results through
			// sendInput. While it is true, they still fill _user_inputs but skip sending.
			_car_setting.externalInput = false;
			switch(_current_controller)
			{
				case ControllerOptions.DISABLE:
					// blank
					disableAllJoysticks();
				break;
				
				case ControllerOptions.KEYBOARD:
					
				break;
				case ControllerOptions.COMPLETE_ACCELEROMETER:{
					// Rebuilds the same calibration as above, from the same vectors.
					facingtiltdirection = new Vector3 (1.3f, 0, 1);// clamp = 1 
					groundTilt = Quaternion.FromToRotation (new Vector3 (0, 0, -1), facingtiltdirection);
					m = Matrix4x4.TRS(Vector3.zero, groundTilt, new Vector3(1,1,1));
					calibrationMatrix = m.inverse;
					_left_joystick_controll.enabled = false;
					_left_slider_controll.enabled = false;
					_left_blinker_pad.enabled = true;
					_right_blinker_pad.enabled = true;
					_open_door_touchpad.enabled = true;
				}break;
				case ControllerOptions.LEFT_JOYSTICK:
				{
					_left_joystick_controll.enabled = true;
					_left_slider_controll.enabled = false;
					// _break_button is a GameObject, so it is shown with SetActive rather than
					// enabled; this scheme reads its handbrake from it.
					_break_button.SetActive(true);
				}break;
				
				case ControllerOptions.RIGHT_JOYSTICK:
				{
					_left_joystick_controll.enabled = true;
					_left_slider_controll.enabled = false;
					_left_blinker_pad.enabled = true;
					_right_blinker_pad.enabled = true;
					_break_button.SetActive(true);
					Debug.Log("Right_joystick");
				}break;
				
				case ControllerOptions.AI:
					//AI
				break;

				// Slider throttle with left/right touchpads for steering, matching what
				// sliderControll(false) reads.
				case ControllerOptions.LEFT_SLIDER:
				{
					_left_joystick_controll.enabled = false;
					_left_slider_controll.enabled = true;
					_left_move_touchpad.enabled = true;
					_right_move_touchpad.enabled = true;
					_left_blinker_pad.enabled = true;
					_right_blinker_pad.enabled = true;
					_open_door_touchpad.enabled = true;
				}break;

				// Only the calibration is rebuilt. gtaStyleControl(true) steers from
				// AccelerationHelper and reads button objects that the reset above does not turn
				// off.
				case ControllerOptions.RIGHT_BUTTONS_ACCELEROMETER:{

					facingtiltdirection = new Vector3 (1.3f, 0, 1);// clamp = 1 
						groundTilt = Quaternion.FromToRotation (new Vector3 (0, 0, -1), facingtiltdirection);
					m = Matrix4x4.TRS(Vector3.zero, groundTilt, new Vector3(1,1,1));
					calibrationMatrix = m.inverse;
				}break;

				case ControllerOptions.LEFT_SLIDER_ACCELEROMETER:{
					facingtiltdirection = new Vector3 (1.3f, 0, 1);// clamp = 1 
						groundTilt = Quaternion.FromToRotation (new Vector3 (0, 0, -1), facingtiltdirection);

					m = Matrix4x4.TRS(Vector3.zero, groundTilt, new Vector3(1,1,1));
					calibrationMatrix = m.inverse;
					_left_slider_controll.enabled = true;
					_left_blinker_pad.enabled = true;
					_right_blinker_pad.enabled = true;
					_open_door_touchpad.enabled = true;
					break;
				}

				// The buttons gtaStyleControl reads are GameObjects the reset does not touch, so
				// nothing is enabled here.
				case ControllerOptions.GTA_STYLE_CONTOLLER:{
				}break;
				
				// _steering_wheel_control stays disabled here; steeringWheelControl reads the
				// rotation of the _steering_wheel object directly.
				case ControllerOptions.STEERING_WHEEL:{
					
				}break;
			}
		}
	}
	
	/// <summary>
	/// Reapplies the controls through updateController after is_selected changes.
	/// </summary>
	private void updateSelection () {
		if(!_is_selected)
		{
			_current_controller = ControllerOptions.GTA_STYLE_CONTOLLER;
		}
		else
		{
			_current_controller = ControllerOptions.GTA_STYLE_CONTOLLER;
		}
		
		updateController();
	}

	/***
	 * We disable all possible controlls. 
	 * 
	 ***/
	private void disableAllJoysticks() {
		_left_joystick_controll.enabled = false;
		_left_blinker_pad.enabled = false;
		_right_blinker_pad.enabled = false;
		_left_move_touchpad.enabled = false;
		_right_move_touchpad.enabled = false;
		_left_slider_controll.enabled = false;
		_steering_wheel_control.enabled = false;
		_open_door_touchpad.enabled = false;
	}

	/// <summary>
	/// Unity calls this before Start and again on every re-enable. It sets uif early, and
	/// _current_controller follows whatever UIFlow holds at that moment. Unlike updateController,
	/// it enables no controls.
	/// </summary>
	private void OnEnable()
	{
		ui = GameObject.Find ("UI Root");
		uif = ui.GetComponent<UIFlow> ();

		_traffic_rules2 = GetComponent<TrafficRules2> ();

		_current_controller = ui.GetComponent<UIFlow> ().controls;
	}

	/// <summary>
	/// Collects the car components and finds the touch controls by tag, stores the saved scheme in
	/// UIFlow, then marks the object ready and applies the scheme. The tag lookups must come before
	/// _is_ready and updateController, because the enabling switch and every reader use these
	/// references.
	/// </summary>
	void Start()
	{
		ui = GameObject.Find ("UI Root");
		uif = ui.GetComponent<UIFlow> ();

		_traffic_rules = GetComponent<TrafficRules> ();


		_traffic_rules2 = GetComponent<TrafficRules2> ();

		_user_inputs = new ControllInputs();

		_car_setting = GetComponent<CarSettings>();
		_car_controller = GetComponent<CarControl>();
		_car_cameras = GetComponent<CarCameras>();

		// Pre-fill all controllers
		_left_joystick_controll = GameObject.FindGameObjectWithTag("left_joystick").GetComponent<nJoystick>();
		_break_touch_pad =  GameObject.FindGameObjectWithTag("brake_touchpad").GetComponent<nJoystick>();
		_left_blinker_pad = GameObject.FindGameObjectWithTag("left_blinker_touchpad").GetComponent<nJoystick>();
		_right_blinker_pad = GameObject.FindGameObjectWithTag("right_blinker_touchpad").GetComponent<nJoystick>();
		_left_slider_controll = GameObject.FindGameObjectWithTag("slider").GetComponent<nJoystick>();
		_left_move_touchpad = GameObject.FindGameObjectWithTag("move_left_touchpad").GetComponent<nJoystick>();
		_right_move_touchpad = GameObject.FindGameObjectWithTag("move_right_touchpad").GetComponent<nJoystick>();
		_open_door_touchpad = GameObject.FindGameObjectWithTag("open_door_touchpad").GetComponent<nJoystick>();
		_acclerator_touchpad = GameObject.FindGameObjectWithTag("accelerator_touchpad").GetComponent<nJoystick>();
		_steering_wheel_control = GameObject.FindGameObjectWithTag("steering").GetComponent<nJoystick>();

		_left_blinker_pad.toggleGroup(_right_blinker_pad);

		bool is_mobil = GameObject.Find("Main").GetComponent<SetupWorld>().controls;

		// GetInt returns 0 when the key is missing, so the default is GTA_STYLE_CONTOLLER. Any
		// other stored value selects tilt steering. The scheme is kept in UIFlow.controls, which
		// updateController reads.
		if(PlayerPrefs.GetInt("control")==0){
			uif.controls = ControllerOptions.GTA_STYLE_CONTOLLER;
		}else{
			uif.controls = ControllerOptions.RIGHT_BUTTONS_ACCELEROMETER;		
		}

		_is_ready = true;

		updateController ();
	}
	
	/// <summary>
	/// Latched to true when the brake button or a fully held reverse key is seen; nothing in this
	/// class clears it.
	/// </summary>
	public bool pressed_brakes = false;
	public UIFlow uif;
	
	/// <summary>
	/// Runs at the physics rate, so while Config.GAME_PAUSE is false each step calls one reader,
	/// which then calls sendInput. While paused, nothing is read or sent.
	/// </summary>
	void FixedUpdate ()
	{
		if(!Config.GAME_PAUSE){

			// Called before the switch, ahead of any reader that uses
			// AccelerationHelper.Acceleration.
			AccelerationHelper.OnUpdate();
			// DISABLE has no case here, so nothing is sent to the car for it.
			switch(_current_controller)
			{
			case ControllerOptions.KEYBOARD:
				{
					updateKeys ();
				}
				break;
			case ControllerOptions.COMPLETE_ACCELEROMETER:{
				updateAccelerometer();
			}break;
			case ControllerOptions.LEFT_JOYSTICK:{
				updateCompleteJoystick();
			}break;
			case ControllerOptions.RIGHT_JOYSTICK:{
				hyrbridControll();
			}break;
			case ControllerOptions.AI:
			{
							// blank
			}break;
			case ControllerOptions.LEFT_SLIDER:{
				sliderControll(false);
			}break;
			case ControllerOptions.LEFT_SLIDER_ACCELEROMETER:{
				sliderControll(true);
			}break;
			case ControllerOptions.GTA_STYLE_CONTOLLER:{
				gtaStyleControl (false);
			}break;
			case ControllerOptions.RIGHT_BUTTONS_ACCELEROMETER:{
				gtaStyleControl(true);
			}break;
			case ControllerOptions.STEERING_WHEEL:{
				steeringWheelControl();
			}break;
			}
		}
	}
	/// <summary>
	/// Reads the z rotation of the on-screen wheel as steering, and the accelerator button minus
	/// the brake button as a single pedal axis.
	/// </summary>
	private void steeringWheelControl() {
		Vector3 updated_axis = Vector3.zero;
		updated_axis.y = _accelerator_button.GetComponent<nguiJoystick>().getIsClicked - _break_button.GetComponent<nguiJoystick>().getIsClicked;
		updated_axis.x = _steering_wheel.transform.eulerAngles.z;
		// eulerAngles.z lies in 0 to 360. Folding values above 180 gives -180 to 180, and dividing
		// by -180 makes turning the wheel one way positive. Example: z = 45 gives -0.25; z = 300
		// becomes -60 and then 0.333.
		if(updated_axis.x > 180)
			updated_axis.x -= 360;

		updated_axis.x /= -180;

		_user_inputs._steering_input = Mathf.Clamp (updated_axis.x, -1, 1);
		// The single pedal axis is split in two: y = 1 gives full throttle, y = -1 gives reverse
		// input 1, and pressing both buttons gives 0 for each.
		_user_inputs._acceleration_input = Mathf.Clamp (updated_axis.y, 0, 1);
		_user_inputs._reverse_input = -1 * Mathf.Clamp (updated_axis.y, -1, 0);
		_user_inputs._handbrake_input = Mathf.Clamp (0, 0, 1);
		_user_inputs._left_blinker_input = _left_blinker_pad.getClick;
		_user_inputs._right_blinker_input = _right_blinker_pad.getClick;
		_user_inputs._open_doors = _open_door_touchpad.getClick;
		
		// Forward speed is the velocity projected on the car's forward axis and is squared into
		// _abs_speed; the sideways projection is squared in place. The 0.2 thresholds in sendInput
		// therefore compare squared speeds, roughly 0.45 units per second, while rotation speed
		// stays unsquared.
		_user_inputs._acceleration_speed = Vector3.Dot(_car_controller.rigidbody.velocity, _car_controller.transform.forward);
		_user_inputs._sideways_speed = Vector3.Dot(_car_controller.rigidbody.velocity, _car_controller.transform.right);
		_user_inputs._rotation_speed = _car_controller.rigidbody.angularVelocity.magnitude;
		_user_inputs._abs_speed = _user_inputs._acceleration_speed * _user_inputs._acceleration_speed;
		_user_inputs._sideways_speed *= _user_inputs._sideways_speed;
		
		// We need these two variables to contain the processed acceleration and brakes values
		_user_inputs.motor_input = 0;
		_user_inputs.brake_input = 0;

		if(!_car_setting.externalInput)
			_brakes_release = sendInput(_car_controller, _reverse_requires_stop, _brakes_release, _user_inputs);	

	}
	/// <summary>
	/// Drives the car from on-screen accelerator and brake buttons, steering with the left/right
	/// buttons or, when use_acclerometer is true, with device tilt. It also applies the fuel
	/// cut-off and the tutorial sequence before sending.
	/// </summary>
	private void gtaStyleControl(bool use_acclerometer) {
		Vector3 updated_axis = Vector3.zero;
		float z_forces = _accelerator_button.GetComponent<nguiJoystick>().getIsClicked - _break_button.GetComponent<nguiJoystick>().getIsClicked;
		if(_break_button.GetComponent<nguiJoystick>().getIsClicked==1){
			pressed_brakes = true;
		}
		// Hiding the accelerator button's object turns off both throttle and brake for this
		// scheme, even while the brake is clicked.
		if(_accelerator_button.activeSelf){
			updated_axis.y = z_forces;
		}else{
			updated_axis.y = 0;
		}

		if(!use_acclerometer){

			var x_forces = _right_move_touchpad.getIsClicked - _left_move_touchpad.getIsClicked;
			
			x_forces = _right_button.GetComponent<nguiJoystick>().getIsClicked - _left_button.GetComponent<nguiJoystick>().getIsClicked;
			// Likewise, an inactive right button turns steering off.
			if(_right_button.activeSelf){
				updated_axis.x = x_forces;
			}else{
				updated_axis.x = 0;
			}
		}else{
			Vector3 accelerator = AccelerationHelper.Acceleration;
			Vector3 fixedAxes = FixAcceleration(accelerator);
			
			// Tilt steering uses AccelerationHelper's x reading, doubled: x = 0.3 steers 0.6, and
			// anything past 0.5 in either direction clamps to full lock.
			updated_axis.x = accelerator.x * 2.0f;
		}
		
		_user_inputs._steering_input = Mathf.Clamp(updated_axis.x, -1, 1);
		_user_inputs._acceleration_input = Mathf.Clamp(updated_axis.y, 0, 1);
		_user_inputs._reverse_input = -1 * Mathf.Clamp(updated_axis.y, -1, 0);
		_user_inputs._handbrake_input = Mathf.Clamp(0, 0, 1);
		// With the player's gas at or below zero, all driving inputs are zeroed; the door input
		// below still passes through.
		if(uif.plyr.Gas <= 0 ){
			_user_inputs._steering_input = 0f;
			_user_inputs._acceleration_input = 0f;
			_user_inputs._reverse_input = 0f;
			_user_inputs._handbrake_input = 0f;
		}
		_user_inputs._open_doors = _open_door_touchpad.getClick;

		float forward_speed;
		// Local z velocity, positive when moving forward; the light and tutorial checks below use
		// it.
		forward_speed= transform.InverseTransformDirection(rigidbody.velocity).z;
		// Pressing brake while still rolling forward faster than 0.1 also pulls the handbrake and
		// lights the brake lights. At 0.1 or below, the same input means reversing, so the reverse
		// lights come on instead.
		if(forward_speed>0.1f && _user_inputs._reverse_input > 0 ){
			_user_inputs._handbrake_input = 1.0f;
			GetComponent<CarVisuals>().doBrakeLights(true ,true);
		}
		if(forward_speed<=0.1f && _user_inputs._reverse_input > 0 ){
			GetComponent<CarVisuals>().doReverseLights(true ,true);
		}
		// Tutorial panels mask inputs after the fuel check. The welcome and low-fuel panels freeze
		// everything, the gas panel leaves only throttle, the brake panel leaves only reverse and
		// handbrake, and the steer panel leaves only steering.
		if(uif.welcome_tutorial.activeSelf || uif.fuellow_tutorial.activeSelf){
			_user_inputs._steering_input = 0f;
			_user_inputs._acceleration_input = 0f;
			_user_inputs._reverse_input = 0f;
			_user_inputs._handbrake_input = 0f;
		}

		if(uif.gaspedal_tutorial.activeSelf){
			_user_inputs._steering_input = 0f;
			_user_inputs._reverse_input = 0f;
			_user_inputs._handbrake_input = 0f;
		}
		if(uif.brakepedal_tutorial.activeSelf){
			_user_inputs._steering_input = 0f;
			_user_inputs._acceleration_input = 0f;
		}
		if(uif.steer_tutorial.activeSelf){
			_user_inputs._acceleration_input = 0f;
			_user_inputs._reverse_input = 0f;
			_user_inputs._handbrake_input = 0f;
		}
		// Tutorial progress: more than 5 forward ends the gas step, more than 5 backward ends the
		// brake step, and steering past 0.5 either way ends the steer step and enables the map
		// button. These checks run after the masking above, so a newly shown panel masks inputs
		// from the next step on.
		if(forward_speed>5f && uif.gaspedal_tutorial.activeSelf){
			uif.gaspedal_tutorial.SetActive(false);
			uif.brakepedal_tutorial.SetActive(true);
		}
		if(forward_speed<-5f && uif.brakepedal_tutorial.activeSelf){
			uif.brakepedal_tutorial.SetActive(false);
			uif.steer_tutorial.SetActive(true);
			if(use_acclerometer){
				// Only the child named "click minimap" gets the tilt hint text; other children
				// keep theirs.
				foreach(Transform childs in uif.steer_tutorial.transform){
					if(childs.gameObject.name == "click minimap")
						childs.gameObject.GetComponent<UILabel>().text = "Tilt the device to the left or right to steer";
				}
			}
		}

		if(_user_inputs._steering_input > 0.5f || _user_inputs._steering_input < -0.5f){
			if(uif.steer_tutorial.activeSelf){
				uif.steer_tutorial.SetActive(false);
				uif.fuellow_tutorial.SetActive(true);
				uif.map_button.GetComponent<UIButton>().isEnabled = true;
			}
		}

		_user_inputs._acceleration_speed = Vector3.Dot(_car_controller.rigidbody.velocity, _car_controller.transform.forward);
		_user_inputs._sideways_speed = Vector3.Dot(_car_controller.rigidbody.velocity, _car_controller.transform.right);
		_user_inputs._rotation_speed = _car_controller.rigidbody.angularVelocity.magnitude;
		_user_inputs._abs_speed = _user_inputs._acceleration_speed * _user_inputs._acceleration_speed;
		_user_inputs._sideways_speed *= _user_inputs._sideways_speed;
		
		// We need these two variables to contain the processed acceleration and brakes values
		_user_inputs.motor_input = 0;
		_user_inputs.brake_input = 0;

		if(!_car_setting.externalInput)
			_brakes_release = sendInput(_car_controller, _reverse_requires_stop, _brakes_release, _user_inputs);	
	}

	
	/// <summary>
	/// Throttle and reverse come from the slider's vertical axis. Steering comes from the
	/// left/right touchpads, or from calibrated tilt when use_acclerometer is true. The handbrake
	/// follows the brake button.
	/// </summary>
	private void sliderControll(bool use_acclerometer) {
		Vector3 updated_axis = Vector3.zero;
		updated_axis.y = _left_slider_controll.getAxis.y;

		if(!use_acclerometer){
			updated_axis.x = _right_move_touchpad.getIsClicked - _left_move_touchpad.getIsClicked;
		}else{
			Vector3 accelerator = AccelerationHelper.Acceleration;
			Vector3 fixedAxes = FixAcceleration(accelerator);
			
			// The calibration rotates about y, so fixedAxes.y equals the raw y reading. Scaled by
			// -1.5, y = -0.4 steers 0.6, and any magnitude above about 0.67 clamps to full lock.
			updated_axis.x = -fixedAxes.y * 1.5f;
		}
			
		_user_inputs._steering_input = Mathf.Clamp(updated_axis.x, -1, 1);
		_user_inputs._acceleration_input = Mathf.Clamp(updated_axis.y, 0, 1);
		_user_inputs._reverse_input = -1 * Mathf.Clamp(updated_axis.y, -1, 0);
		_user_inputs._handbrake_input = Mathf.Clamp(_break_button.GetComponent<nguiJoystick>().getIsClicked, 0, 1);
		_user_inputs._left_blinker_input = _left_blinker_pad.getClick;
		_user_inputs._right_blinker_input = _right_blinker_pad.getClick;
		_user_inputs._open_doors = _open_door_touchpad.getClick;
		
		_user_inputs._acceleration_speed = Vector3.Dot(_car_controller.rigidbody.velocity, _car_controller.transform.forward);
		_user_inputs._sideways_speed = Vector3.Dot(_car_controller.rigidbody.velocity, _car_controller.transform.right);
		_user_inputs._rotation_speed = _car_controller.rigidbody.angularVelocity.magnitude;
		_user_inputs._abs_speed = _user_inputs._acceleration_speed * _user_inputs._acceleration_speed;
		_user_inputs._sideways_speed *= _user_inputs._sideways_speed;
		
		// We need these two variables to contain the processed acceleration and brakes values
		_user_inputs.motor_input = 0;
		_user_inputs.brake_input = 0;

		if(!_car_setting.externalInput)
			_brakes_release = sendInput(_car_controller, _reverse_requires_stop, _brakes_release, _user_inputs);	
	}

	/// <summary>
	/// MultiplyVector applies only the rotation part of the matrix and ignores translation,
	/// expressing the reading in the calibrated frame.
	/// </summary>
	private Vector3 FixAcceleration(Vector3 accelerator)
	{
		return calibrationMatrix.MultiplyVector(accelerator);
	}

	/// <summary>
	/// Full tilt scheme: side tilt steers and fore-aft tilt drives. Calibrated z times 2 is the
	/// pedal axis, so z = 0.3 gives throttle 0.6, and z = -0.6 gives -1.2, which clamps to reverse
	/// input 1.
	/// </summary>
	private void updateAccelerometer()
	{
		Vector3 accelerator = AccelerationHelper.Acceleration;
		Vector3 fixedAxes = FixAcceleration(accelerator);
		
		Vector3 updated_axis = Vector3.zero;
		// AXIS of inputs
		updated_axis.x = -fixedAxes.y * 1.5f;
		updated_axis.z = fixedAxes.z * 2.0f;
		
		// Fill the joystick inputs
		_user_inputs._steering_input = Mathf.Clamp(updated_axis.x, -1, 1);
		_user_inputs._acceleration_input = Mathf.Clamp(updated_axis.z, 0, 1);
		_user_inputs._reverse_input = -1 * Mathf.Clamp(updated_axis.z, -1, 0);
		_user_inputs._left_blinker_input = _left_blinker_pad.getClick;
		_user_inputs._right_blinker_input = _right_blinker_pad.getClick;
		_user_inputs._open_doors = _open_door_touchpad.getClick;
		
		_user_inputs._acceleration_speed = Vector3.Dot(_car_controller.rigidbody.velocity, _car_controller.transform.forward);
		_user_inputs._sideways_speed = Vector3.Dot(_car_controller.rigidbody.velocity, _car_controller.transform.right);
		_user_inputs._rotation_speed = _car_controller.rigidbody.angularVelocity.magnitude;
		_user_inputs._abs_speed = _user_inputs._acceleration_speed * _user_inputs._acceleration_speed;
		_user_inputs._sideways_speed *= _user_inputs._sideways_speed;
		
		// We need these two variables to contain the processed acceleration and brakes values
		_user_inputs.motor_input = 0;
		_user_inputs.brake_input = 0;
		
		if(!_car_setting.externalInput)
			_brakes_release = sendInput(_car_controller, _reverse_requires_stop, _brakes_release, _user_inputs);	
	}


	
	/// <summary>
	/// Updates the complete joystick, which uses two axis from the left joystick for acceleration, reverse and steering
	/// </summary>
	private void updateCompleteJoystick(bool inverted = false) {
		
		// One stick does everything: x steers, positive y is throttle and negative y is reverse
		// input. Blinkers and doors are not read in this scheme.
		Vector2 axis = _left_joystick_controll.getAxis;
		
		_user_inputs._steering_input = Mathf.Clamp(axis.x, -1, 1);
		_user_inputs._acceleration_input = Mathf.Clamp(axis.y, 0, 1);
		_user_inputs._reverse_input = -1 * Mathf.Clamp(axis.y, -1, 0);
		_user_inputs._handbrake_input = Mathf.Clamp(_break_button.GetComponent<nguiJoystick>().getIsClicked, 0, 1);
		
		_user_inputs._acceleration_speed = Vector3.Dot(_car_controller.rigidbody.velocity, _car_controller.transform.forward);
		_user_inputs._sideways_speed = Vector3.Dot(_car_controller.rigidbody.velocity, _car_controller.transform.right);
		_user_inputs._rotation_speed = _car_controller.rigidbody.angularVelocity.magnitude;
		_user_inputs._abs_speed = _user_inputs._acceleration_speed * _user_inputs._acceleration_speed;
		_user_inputs._sideways_speed *= _user_inputs._sideways_speed;
		
		_user_inputs.motor_input = 0;
		_user_inputs.brake_input = 0;
		
		
		if(!_car_setting.externalInput)
			_brakes_release = sendInput(_car_controller, _reverse_requires_stop, _brakes_release, _user_inputs);

	}
	
	/// <summary>
	/// Uses a (in this case left) joystick for controlling steering and accelerator / brakes
	/// </summary>
	private void hyrbridControll(bool left_joystick_steering = false) {
		// Same stick mapping as updateCompleteJoystick, plus the blinker pads and the door pad.
		Vector2 axis = _left_joystick_controll.getAxis;

		Vector3 accelerator = Vector3.zero;
		// Remap the axes to what the iOS is demanding.
		accelerator.x = -Input.acceleration.y;
		accelerator.z = Input.acceleration.x;
		
		_user_inputs._steering_input = Mathf.Clamp(axis.x, -1, 1);
		_user_inputs._acceleration_input = Mathf.Clamp(axis.y, 0, 1);
		_user_inputs._reverse_input = -1 * Mathf.Clamp(axis.y, -1, 0);
		_user_inputs._handbrake_input = Mathf.Clamp(_break_button.GetComponent<nguiJoystick>().getIsClicked, 0, 1);

		_user_inputs._left_blinker_input = _left_blinker_pad.getClick;
		_user_inputs._right_blinker_input = _right_blinker_pad.getClick;
		_user_inputs._open_doors = _open_door_touchpad.getClick;
		
		_user_inputs._acceleration_speed = Vector3.Dot(_car_controller.rigidbody.velocity, _car_controller.transform.forward);
		_user_inputs._sideways_speed = Vector3.Dot(_car_controller.rigidbody.velocity, _car_controller.transform.right);
		_user_inputs._rotation_speed = _car_controller.rigidbody.angularVelocity.magnitude;
		_user_inputs._abs_speed = _user_inputs._acceleration_speed * _user_inputs._acceleration_speed;
		_user_inputs._sideways_speed *= _user_inputs._sideways_speed;
		
		// We need these two variables to contain the processed acceleration and brakes values
		_user_inputs.motor_input = 0;
		_user_inputs.brake_input = 0;
		
		if(!_car_setting.externalInput)
			_brakes_release = sendInput(_car_controller, _reverse_requires_stop, _brakes_release, _user_inputs);
	} 
	
	/// <summary>
	/// Blinker toggle states for the keyboard scheme, kept between steps so that each key press
	/// flips them.
	/// </summary>
	private bool _left_blinked;
	private bool _right_blinked;
	
	/// <summary>
	/// Updates the keys.
	/// </summary>
	private void updateKeys() {
		
		// Reads the "Horizontal", "Vertical" and "Jump" input axes and the Return key. It then
		// applies the same light, fuel and tutorial rules as gtaStyleControl, and finally handles
		// the hotkeys.
		_user_inputs._steering_input = Mathf.Clamp(Input.GetAxis("Horizontal"), -1, 1);
		_user_inputs._acceleration_input = Mathf.Clamp(Input.GetAxis("Vertical"), 0, 1);
		_user_inputs._reverse_input = -1 * Mathf.Clamp(Input.GetAxis("Vertical"), -1, 0);
		_user_inputs._handbrake_input = Mathf.Clamp(Input.GetAxis("Jump"), 0, 1);
		_user_inputs._open_doors = Input.GetKey(KeyCode.Return)?1:0;

		float forward_speed;
		forward_speed= transform.InverseTransformDirection(rigidbody.velocity).z;
		// Only a fully held reverse axis, exactly 1, latches pressed_brakes.
		if(_user_inputs._reverse_input == 1){
			pressed_brakes = true;
		}

		// Here the tutorial steps advance before the masking below, so a panel shown now already
		// masks this step's inputs. The steer step only ends at full lock, exactly 1 or -1.
		if(forward_speed>5f && uif.gaspedal_tutorial.activeSelf){
			uif.gaspedal_tutorial.SetActive(false);
			uif.brakepedal_tutorial.SetActive(true);
		}
		if(forward_speed<-5f && uif.brakepedal_tutorial.activeSelf){
			uif.brakepedal_tutorial.SetActive(false);
			uif.steer_tutorial.SetActive(true);
		}

		if(_user_inputs._steering_input == 1 || _user_inputs._steering_input == -1){
			if(uif.steer_tutorial.activeSelf){
				uif.steer_tutorial.SetActive(false);
				uif.fuellow_tutorial.SetActive(true);
				uif.map_button.GetComponent<UIButton>().isEnabled = true;
			}
		}

		if(forward_speed>0.1f && _user_inputs._reverse_input > 0 ){
			_user_inputs._handbrake_input = 1.0f;
			GetComponent<CarVisuals>().doBrakeLights(true ,true);
		}
		if(forward_speed<=0.1f && _user_inputs._reverse_input > 0 ){
			GetComponent<CarVisuals>().doReverseLights(true ,true);
		}
		if(uif.plyr.Gas <= 0 ){
			_user_inputs._steering_input = 0f;
			_user_inputs._acceleration_input = 0f;
			_user_inputs._reverse_input = 0f;
			_user_inputs._handbrake_input = 0f;
		}
		if(uif.welcome_tutorial.activeSelf || uif.fuellow_tutorial.activeSelf){
			_user_inputs._steering_input = 0f;
			_user_inputs._acceleration_input = 0f;
			_user_inputs._reverse_input = 0f;
			_user_inputs._handbrake_input = 0f;
		}
		if(uif.gaspedal_tutorial.activeSelf){
			_user_inputs._steering_input = 0f;
			_user_inputs._reverse_input = 0f;
			_user_inputs._handbrake_input = 0f;
		}
		if(uif.brakepedal_tutorial.activeSelf){
			_user_inputs._steering_input = 0f;
			_user_inputs._acceleration_input = 0f;
		}
		if(uif.steer_tutorial.activeSelf){
			_user_inputs._acceleration_input = 0f;
			_user_inputs._reverse_input = 0f;
			_user_inputs._handbrake_input = 0f;
		}

		_user_inputs._acceleration_speed = Vector3.Dot(_car_controller.rigidbody.velocity, _car_controller.transform.forward);
		_user_inputs._sideways_speed = Vector3.Dot(_car_controller.rigidbody.velocity, _car_controller.transform.right);
		_user_inputs._rotation_speed = _car_controller.rigidbody.angularVelocity.magnitude;
		_user_inputs._abs_speed = _user_inputs._acceleration_speed * _user_inputs._acceleration_speed;
		_user_inputs._sideways_speed *= _user_inputs._sideways_speed;
		
		// We need these two variables to contain the processed acceleration and brakes values
		_user_inputs.motor_input = 0;
		_user_inputs.brake_input = 0;

		// Z and X each toggle one blinker and switch the other off, so at most one blinker input
		// is 1. The values are written into _user_inputs only on key down and otherwise persist
		// there between steps.
		if(Input.GetKeyDown(KeyCode.Z)) {
			_left_blinked = !_left_blinked;
			_user_inputs._left_blinker_input = (_left_blinked? 1: 0);
			_right_blinked = false;
			_user_inputs._right_blinker_input = 0;
		}
		if(Input.GetKeyDown(KeyCode.X)) {
			_right_blinked = !_right_blinked;
			_user_inputs._right_blinker_input =  (_right_blinked? 1: 0);
			_left_blinked = false;
			_user_inputs._left_blinker_input = 0;
		}

		if(!_car_setting.externalInput)
			_brakes_release = sendInput(_car_controller, _reverse_requires_stop, _brakes_release, _user_inputs);	
		
		// ALL COMMANDS
		if ( Input.GetKeyDown(KeyCode.R) ){
			// Reload level
			Application.LoadLevel(0);
		}
		if (Input.GetKeyUp(KeyCode.H)){
			// Help
			Debug.Log("SHOW HELP");
		}
		// Camera hotkeys work only when a CameraControl is assigned; F1 to F6 select indices 0 to
		// 5.
		if(_camera_controller){
			// Cameras
			if (Input.GetKeyDown(KeyCode.C) ) {
				_camera_controller.Next();
			}
			if (Input.GetKeyDown(KeyCode.F1) ){
				_camera_controller.SwitchTo(0);
			}
			if (Input.GetKeyDown(KeyCode.F2) ){
				_camera_controller.SwitchTo(1);
			}
			if (Input.GetKeyDown(KeyCode.F3) ){
				_camera_controller.SwitchTo(2);
			}
			if (Input.GetKeyDown(KeyCode.F4) ){
				_camera_controller.SwitchTo(3);
			}
			if (Input.GetKeyDown(KeyCode.F5) ){
				_camera_controller.SwitchTo(4);
			}
			if (Input.GetKeyDown(KeyCode.F6) ){
				_camera_controller.SwitchTo(5);
			}
			if (Input.GetKeyDown(KeyCode.M)){
				_camera_controller.ToggleMap();
			}
			if (Input.GetKeyDown(KeyCode.N)){
				_camera_controller.showMirrors = !_camera_controller.showMirrors;
			}
		}
		// V cycles the CarCameras component whether or not _camera_controller is set.
		if(Input.GetKeyDown(KeyCode.V))
		{
			_car_cameras.Next();
		}
		
	}
	/// <summary>
	/// Cursor into the enum values for nextControl; it holds the index to use next.
	/// </summary>
	private int _current_selected_controls;

	/// <summary>
	/// Edge flag for the door input. It is set on every step with the door input released and
	/// cleared only when boarding starts, so holding the door input does not restart boarding on
	/// each step.
	/// </summary>
	private bool _can_close;
	/// <summary>
	/// Sudden-brake meter, kept between 0 and 39 by sendInput.
	/// </summary>
	public float _brake_count = 0.0f;
	/// <summary>
	/// Drive direction kept between steps: 1 forward, -1 reverse, 0 neutral.
	/// </summary>
	private int _power_state;
	/// <summary>
	/// Handles the bus-stop door input, resolves the drive direction into power_state and maps
	/// throttle and reverse onto motor_input and brake_input. It then updates the sudden-brake
	/// meter and sends everything to the car. It writes the motor and brake values back into inputs
	/// and returns the new brakes_release flag for the caller to store.
	/// </summary>
	private bool sendInput(CarControl car, bool reverse_requires_stop, bool brakes_release, ControllInputs inputs)
	{

		// Applying power detection
		int power_state = _power_state;
		// Breaking open doors

		if(inputs._open_doors == 1){ // forcing open doors, not stopped fully (need calculus)
			// At a permitted stop, the door input only acts when the speed floors to 2 or less
			// (under 3 units per second) and a bus_stop_camera exists. With the camera already on,
			// it ends boarding and restarts the world; otherwise it zeroes velocity, pauses and
			// starts boarding. Away from a permitted stop, each step with the door input reports a
			// bad door.
			if(_traffic_rules.can_stop_at_bus_stop){
				// Can stop at bus stop
				float velocity = rigidbody.velocity.magnitude;
				
				if(Mathf.FloorToInt(velocity) <= 2 && _traffic_rules.bus_stop_camera){ // stopped
					if(_traffic_rules.bus_stop_camera.enabled && _can_close){
						// if camera is in boarding system, andyou ar moving, you are out
						_traffic_rules.bus_stop_camera.enabled = false;
						_traffic_rules.stopBoardingPassengers();
						_traffic_rules._world_setup.startWorld();

					}else if(_can_close){
						rigidbody.velocity = Vector3.zero;
						_traffic_rules.startBoardingPassengers();
						_traffic_rules._world_setup.pauseGame();
						_traffic_rules.bus_stop_camera.enabled = true;
						_can_close = false;
					} // if not, is in boarding system, and you stop
				}

			}else{ // opening wrong door, handle infraction
				_traffic_rules.openedBadDoor();
			}

		}else{ // close the doors whitout moving the motor
			_can_close = true;

		}

		// In this mode the direction is latched: power_state is kept between calls in _power_state,
		// and brakes_release is carried between calls through
		// the return value, is set only when the car is nearly stopped with both pedals up, and is
		// cleared by any brake input. Changing direction therefore needs a stop with the pedals
		// released first.
		if(reverse_requires_stop)
		{
			// Example: a stopped car with both pedals up sets brakes_release and neutral. Pressing
			// reverse then gives power_state -1, so reverse drives the motor and throttle becomes
			// the brake. Pressing throttle while reversing brakes and clears brakes_release,
			// keeping reverse until the next stop.
			if(inputs._abs_speed < 0.2f && inputs._acceleration_input == 0 && inputs._reverse_input == 0)
			{
				brakes_release = true;
				power_state = 0;
			}
			
			if(brakes_release){
				if(inputs._abs_speed < 0.2f)
				{
					if (inputs._reverse_input > 0) {
						power_state = -1;
					}
					if (inputs._acceleration_input > 0) {
						power_state = 1;
					}
				} else {
					// While the car is still moving, the direction may be taken from its own
					// motion only when sideways speed and spin are both small.
					if ((inputs._sideways_speed < 0.2f) && (inputs._rotation_speed < 0.2f)) {
						if (inputs._acceleration_speed > 0 && power_state <= 0) {
							if(inputs._acceleration_speed > 0 || inputs._reverse_input > 0){
								power_state = 1;
							}
						}
						
						if (inputs._acceleration_speed < 0 && power_state >= 0) {
							if(inputs._acceleration_input > 0 || inputs._reverse_input > 0){
								power_state = -1;
							}
						}
						
					}
				}
			}
			
			// Reverse direction swaps the pedals: reverse input drives and throttle brakes.
			if (power_state < 0) {
				// Reversing
				inputs.motor_input = inputs._reverse_input;
				inputs.brake_input = inputs._acceleration_input;
			}
			else {
				// Forward
				inputs.motor_input = inputs._acceleration_input;
				inputs.brake_input = inputs._reverse_input;
			}
			
			if(inputs.brake_input > 0)
				brakes_release = false;
		}
		else
		{
			// Without the latch, the first matching rule wins and brakes_release is always
			// cleared. Moving forward above 0.2 drives with throttle; otherwise reverse above 0.2
			// drives backwards, and throttle above 0.2 with no reverse drives forward. The
			// remaining rules only set power_state, leaving motor_input and brake_input at the 0
			// the caller set.
			if(inputs._acceleration_speed > 0.2f)
			{
				power_state = 1;
				inputs.motor_input = inputs._acceleration_input;
				inputs.brake_input = 0;
			}else if (inputs._acceleration_speed <= 0.2f && inputs._reverse_input > 0.2f)
			{
				power_state = -1;
				inputs.motor_input = inputs._reverse_input;
				inputs.brake_input = 0;
			} else if(inputs._acceleration_input > 0.2f && inputs._reverse_input <= 0)
			{
				power_state = 1;
				inputs.motor_input = inputs._acceleration_input;
				inputs.brake_input = 0;
			} else if(inputs._acceleration_input > 0.2f)
			{
				power_state = 1;
			} else if(inputs._reverse_input > 0.2f)
			{
				power_state = -1;
			} else
			{
				power_state = 0;
			}

			
			brakes_release = false;
		}


		// INFRACTION: Detecting sudden brake
		if(inputs.brake_input>0f){
			_brake_count = _brake_count + (2f);
			if(_brake_count>39f){
				_brake_count = 39f;
				_traffic_rules.onSuddenBrakes();
			}
		}else{
			if(power_state>=0){
				_brake_count = _brake_count - (1.1f);
				if(_brake_count < 0){
					_brake_count = 0f;
				}
			}
			
		}

		
		// Stored before sending so the next call starts from this direction.
		_power_state = power_state;
		car.setControlParams(inputs._steering_input, inputs.motor_input, inputs.brake_input, inputs._handbrake_input, power_state);

		return brakes_release;
	
	}

	public GameObject control_display;
	/// <summary>
	/// Root of the UI, found by name in OnEnable, Start and updateController.
	/// </summary>
	public GameObject ui;

}

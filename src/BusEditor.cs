/*
 * Shows a centred tuning window with four sliders for the bus's acceleration peak, brake force,
 * maximum steering angle and steering speed on the CarControl on the same object. The sliders
 * write into local fields during OnGUI, and Update copies those fields to CarControl every frame,
 * so an edit takes effect on the next frame. Reset sets both sides at once, and Done disables the
 * component, which stops both the window and the copying.
 */
using UnityEngine;

public class BusEditor : MonoBehaviour {

	private CarControl _car_control;
	private CarSettings _car_settings;
	public GUISkin _custom_skin;
	public Texture2D _skin_tex;

	/// <summary>
	/// Starting values; resetValues repeats the same numbers, so change both places together.
	/// </summary>
	private float _motorPerformancePeak = 2;
	private float _brakeForceFactor = 2;
	private float _steerMax = 20;
	private float _steerSpeed = 0.03f;

	/// <summary>
	/// Start replaces this rectangle; the offsets 335 and 213 are half of 670 and 427, so on a
	/// 1920x1080 screen the window's corner sits at (625, 327).
	/// </summary>
	public Rect _pos = new Rect(Screen.width/2, Screen.height/2, 670, 427);


	void Start(){
		_pos = new Rect (Screen.width / 2-335, Screen.height / 2-213, 670, 427);
		_car_control = GetComponent<CarControl> ();
		_car_settings = GetComponent<CarSettings>();
	}
	/// <summary>
	/// Pushes the slider values every frame, so while this component is enabled it overwrites any
	/// values set on CarControl elsewhere.
	/// </summary>
	void Update(){
		_car_control.motorPerformancePeak = _motorPerformancePeak;
		_car_control.brakeForceFactor = _brakeForceFactor;
		_car_control.steerMax = _steerMax;
		_car_control._steering_speed = _steerSpeed;
	}

	/// <summary>
	/// Chained assignment updates the local field and CarControl together, so the reset applies
	/// immediately instead of waiting for Update.
	/// </summary>
	void resetValues(){
		_car_control.motorPerformancePeak = _motorPerformancePeak = 2;
		_car_control.brakeForceFactor = _brakeForceFactor = 2;
		_car_control.steerMax = _steerMax = 20;
		_car_control._steering_speed = _steerSpeed = 0.03f;
	}
	
	/// <summary>
	/// Window body passed to GUILayout.Window; each row has a slider indented 210 pixels, its value
	/// label and a hint line, with fixed vertical gaps between rows.
	/// </summary>
	void DoMyWindow (int windowID) {
		GUILayout.BeginVertical ();

		GUILayout.Space (32);
		GUILayout.BeginHorizontal ();
		GUILayout.Space (210);
		_motorPerformancePeak = GUILayout.HorizontalSlider(_motorPerformancePeak, 2.0f, 10.0f,
			GUILayout.MinWidth (100), GUILayout.MaxWidth(100));
		GUILayout.Space (5);
		// "#.##" shows at most two decimals and drops trailing zeros, so 2 prints as "2" and 2.5
		// as "2.5".
		GUILayout.Label (_motorPerformancePeak.ToString ("#.##"), GUILayout.MinWidth (20), GUILayout.MaxWidth(50));
		GUILayout.Space (5);
		GUILayout.EndHorizontal ();
		GUILayout.Label("low value = low acceleration, greater value = higher accleration");

		GUILayout.Space (43);
		GUILayout.BeginHorizontal ();
		GUILayout.Space (210);
		// The slider allows values down to 1, below the reset value of 2.
		_brakeForceFactor = GUILayout.HorizontalSlider(_brakeForceFactor, 1.0f, 10.0f,
			GUILayout.MinWidth (100), GUILayout.MaxWidth(100));
		GUILayout.Space (5);
		GUILayout.Label (_brakeForceFactor.ToString ("#.##"), GUILayout.MinWidth (20), GUILayout.MaxWidth(50));
		GUILayout.Space (5);
		GUILayout.EndHorizontal ();
		GUILayout.Label("low value = bus will take more time to stop, greater value = bus will stop quicker");

		GUILayout.Space (32);
		GUILayout.BeginHorizontal ();
		GUILayout.Space (210);
		_steerMax = GUILayout.HorizontalSlider(_steerMax, 1.0f, 60.0f,
			GUILayout.MinWidth (100), GUILayout.MaxWidth(100));
		GUILayout.Space (5);
		GUILayout.Label (_steerMax.ToString ("#.##"), GUILayout.MinWidth (20), GUILayout.MaxWidth(50));
		GUILayout.Space (5);
		GUILayout.EndHorizontal ();
		GUILayout.Label("low value = bus will have a grater turning radius, greater value = bus will have a smaller turning radius");

		GUILayout.Space (28);
		GUILayout.BeginHorizontal ();
		GUILayout.Space (210);
		// A value below 1 prints with no leading zero under "#.##", so 0.03 shows as ".03".
		_steerSpeed = GUILayout.HorizontalSlider(_steerSpeed, 0.01f, 1.0f,
			GUILayout.MinWidth (100), GUILayout.MaxWidth(100));
		GUILayout.Space (5);
		GUILayout.Label (_steerSpeed.ToString ("#.##"), GUILayout.MinWidth (20), GUILayout.MaxWidth(50));
		GUILayout.Space (5);
		GUILayout.EndHorizontal ();
		GUILayout.Label("low value = bus will turn / handle slower, greater value = bus will turn / handle quicker");



		GUILayout.Space (22);
		GUILayout.BeginHorizontal ();
		if (GUILayout.Button ("Reset"))
			resetValues();
		// Disabling stops OnGUI and Update, so the window closes and CarControl keeps the last
		// values.
		if (GUILayout.Button ("Done"))
			enabled = false;
		GUILayout.EndHorizontal ();

		GUILayout.EndVertical ();
	
	}
	
	void OnGUI () {
		GUI.skin = _custom_skin;
		// The returned rectangle is discarded, so the window is always drawn at _pos.
		GUILayout.Window (0, _pos, DoMyWindow, _skin_tex);
	}


}

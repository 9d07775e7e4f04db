/*
 * Draws the in-game bus HUD and a settings window with immediate-mode GUI. Start loads the gauge
 * frames, takes the selected car's components from SetupWorld on "Main" and builds every rectangle
 * from fixed layout coordinates multiplied by MenuManager.x_ratio and y_ratio. Update turns the
 * car's current gear into a label. OnGUI draws the panels, the mirror chosen by the active
 * blinker, a speedometer needle rotated by the rigidbody speed, and the timer and passenger
 * labels, then restores the skin settings it changed. handleWindow switches between a main
 * settings page and a controller chooser.
 */
using UnityEngine;
using System.Linq;

public class Hud : BaseGui {
	
	public CarControl _current_car;
	
	public TrafficRules _traffic_rules;
	public PassengerHandler _passenger_handler;
	
	public ControllerSetup _car_controller;
	
	public Font _hud_font;
	public Font _warning_msg_font;
	
	public Rect _bus_stop_timer_text_rect;
	public Rect _odometer_rect;
	public Rect _passengers_in_text_rect;
	public Rect _passengers_out_text_rect;
	public Rect _passengers_sitting_text_rect;
	public Rect _passengers_standing_text_rect;
	public Rect _score_text_rect;
	public Rect _rect_warning_bar;
	public Rect _rect_score_status_bg;
	public Rect _rect_minimap;
	public Rect _rect_minimap_overlay;
	public Rect _rect_mirror;
	public Rect _rect_mirror_overlay;
	public Rect _rect_dashboard;
	public Rect _rect_speedometer;
	public Rect _rect_rpmmeter;
	public Rect _rect_brakemeter;
	public Rect _rect_gear;
	public Rect _rect_setting_btn;
	public Rect _rect_warning_msg;
	
	public Texture2D[] _tex_speedometer_list;
	public Texture2D[] _tex_rpmmeter_list;
	public Texture2D _tex_setting_btn;
	public Texture2D _tex_warning_bar;
	public Texture2D _tex_score_status_bg;
	public RenderTexture _tex_minimap;
	public Texture2D _tex_mini_map_overlay;
	public RenderTexture _tex_left_mirror;
	public RenderTexture _tex_right_mirror;
	public Texture2D _tex_mirror_overlay;
	public Texture2D _tex_dashboard;
	public Texture2D _tex_brakemeter;
	
	public string _text_gear;
	public string _text_warning_msg;
	
	Texture2D _tex_speedometer;
	Texture2D _tex_rpmmeter;
	RenderTexture _tex_current_mirror;
	
	GUISkin _gui_skin;
	
	/// <summary>
	/// _show_settings toggles the settings window, and _show_controlls picks which page that window
	/// shows.
	/// </summary>
	bool _show_settings;
	bool _show_controlls;
	
	/// <summary>
	/// The needle mapping: speed in mph divided by _topSpeed picks an angle between stopAngle and
	/// topSpeedAngle, and the needle is rotated about centre.
	/// </summary>
	public float _topSpeed;
	public float stopAngle;
	public float topSpeedAngle;
	public Vector2 centre;
	
	
	// Use this for initialization
	void Start () {
		
		// Needs an object named "GuiHolder" with a MenuManager; GameObject.Find returns null if
		// the object is missing, and the chained call then throws.
		_gui_skin = GameObject.Find ("GuiHolder").GetComponent<MenuManager>()._game_skin;
		
		
		
		// Index 0 of both arrays is read below, so the "speed_animation" resource folder must hold
		// at least one Texture2D, or Start throws.
		_tex_speedometer_list = Resources.LoadAll ("speed_animation", typeof(Texture2D)).Cast<Texture2D>().ToArray();
		_tex_rpmmeter_list = Resources.LoadAll ("speed_animation", typeof(Texture2D)).Cast<Texture2D>().ToArray();
	
		// This is only a starting value, because OnGUI reassigns the mirror every frame from the
		// blinker state.
		_tex_current_mirror = _tex_left_mirror;
	
		_tex_rpmmeter = _tex_rpmmeter_list[0];
		_tex_speedometer = _tex_speedometer_list[0];
	
		
		// All four references come from the car object returned by SetupWorld.getSelectedCar on
		// "Main", so a car must be selected before this Start runs.
		_traffic_rules = (GameObject.Find ("Main").GetComponent<SetupWorld>().getSelectedCar).GetComponent<TrafficRules>();
		
		_passenger_handler = (GameObject.Find ("Main").GetComponent<SetupWorld>().getSelectedCar).GetComponent<PassengerHandler>();
		
		_current_car = (GameObject.Find ("Main").GetComponent<SetupWorld>().getSelectedCar).GetComponent<CarControl>();
		
		_car_controller = GameObject.Find("Main").GetComponent<SetupWorld>().getSelectedCar;
		
		// Layout numbers are scaled per axis: with x_ratio 2, the timer label starts at x 286.12
		// and is 114 wide.
		_bus_stop_timer_text_rect = new Rect(143.06F * MenuManager.x_ratio, 130.9F * MenuManager.y_ratio, 57F * MenuManager.x_ratio, 24F * MenuManager.y_ratio);
		_odometer_rect = new Rect(71.5F * MenuManager.x_ratio, 162.1F * MenuManager.y_ratio, 122.3F * MenuManager.x_ratio, 24F * MenuManager.y_ratio);
		_passengers_in_text_rect = new Rect(841.2F * MenuManager.x_ratio, 20.5F * MenuManager.y_ratio, 34.8F * MenuManager.x_ratio, 24F * MenuManager.y_ratio);
		_passengers_out_text_rect = new Rect(841.2F * MenuManager.x_ratio, 59.7F * MenuManager.y_ratio, 34.8F * MenuManager.x_ratio, 24F * MenuManager.y_ratio);
		_passengers_sitting_text_rect = new Rect(970.2f * MenuManager.x_ratio, 20.5F * MenuManager.y_ratio, 34.8F * MenuManager.x_ratio, 24F * MenuManager.y_ratio);
		_passengers_standing_text_rect = new Rect( 970.2f * MenuManager.x_ratio, 59.7F * MenuManager.y_ratio, 34.8F * MenuManager.x_ratio, 24F * MenuManager.y_ratio);
		_score_text_rect = new Rect(912.9F * MenuManager.x_ratio, 109.9F * MenuManager.y_ratio, 100F * MenuManager.x_ratio, 24F * MenuManager.y_ratio);
		_rect_warning_bar = new Rect(212.04F * MenuManager.x_ratio, 0F * MenuManager.y_ratio, 603F * MenuManager.x_ratio, 38F * MenuManager.y_ratio); 
		_rect_score_status_bg = new Rect(814.9F * MenuManager.x_ratio, 0F * MenuManager.y_ratio, 201F * MenuManager.x_ratio, 150F * MenuManager.y_ratio); 
		_rect_minimap = new Rect(5.7F * MenuManager.x_ratio, 0F * MenuManager.y_ratio, 196.9F * MenuManager.x_ratio, 143.1F * MenuManager.y_ratio); 
		_rect_minimap_overlay = new Rect(0F * MenuManager.x_ratio, 0F * MenuManager.y_ratio, 210F * MenuManager.x_ratio, 198F * MenuManager.y_ratio); 
		_rect_mirror = new Rect(383F * MenuManager.x_ratio, 124.84F * MenuManager.y_ratio, 256F * MenuManager.x_ratio, 128F * MenuManager.y_ratio); 
		_rect_mirror_overlay = new Rect(358F * MenuManager.x_ratio, 124.84F * MenuManager.y_ratio, 308F * MenuManager.x_ratio, 128F * MenuManager.y_ratio); 
		_rect_dashboard = new Rect(260.5F * MenuManager.x_ratio, 639.12F * MenuManager.y_ratio, 503F * MenuManager.x_ratio, 129F * MenuManager.y_ratio); 
		_rect_speedometer = new Rect(330.1F * MenuManager.x_ratio, 676F * MenuManager.y_ratio, 160F * MenuManager.x_ratio, 90F * MenuManager.y_ratio); 
		_rect_rpmmeter = new Rect(544.5F * MenuManager.x_ratio, 676F * MenuManager.y_ratio, 160F * MenuManager.x_ratio, 90F * MenuManager.y_ratio); 
		_rect_brakemeter = new Rect(506.23F * MenuManager.x_ratio, 659.4F * MenuManager.y_ratio, 21F * MenuManager.x_ratio, 56F * MenuManager.y_ratio); 
		_rect_gear = new Rect(504.2F * MenuManager.x_ratio, 717.8F * MenuManager.y_ratio, 20F * MenuManager.x_ratio, 23F * MenuManager.y_ratio); 
		
		_rect_setting_btn = new Rect(910.9F * MenuManager.x_ratio, 151.7F * MenuManager.y_ratio, 87F * MenuManager.x_ratio, 86F * MenuManager.y_ratio);
		
		// The height is 39 - 6.74 = 32.26 layout units before scaling, so the text, offset 4 down,
		// ends at 36.26 and fits inside the 38-high warning bar.
		_rect_warning_msg = new Rect(219.14F * MenuManager.x_ratio, 4F * MenuManager.y_ratio, 586.7F * MenuManager.x_ratio, (39F- 6.74F) * MenuManager.y_ratio);
		
	}
	
	// Update is called once per frame
	void Update () {
	
		 // Needs a CarSound component on the car: a positive gear prints its number, a negative
		 // gear shows R and zero shows N.
		 int gearNumber = _current_car.gameObject.GetComponent<CarSound>().currentGear;
		
			string gearText;
			
			if(gearNumber > 0) {
				gearText = gearNumber.ToString();
			}else if(gearNumber < 0) {
				gearText = "R";
			}else {
				gearText = "N";
			}
		
		_text_gear = gearText;
	}
	
	void OnGUI() {
		
		string clock_time;
		
		// A negative time is shown with a leading minus sign: -75 seconds gives minutes floor(75 /
		// 60) = 1 and seconds 75 % 60 = 15, printed as "- 01:15".
		if(_traffic_rules.time_for_next_destination < 0) {
			clock_time = string.Format("- {0:00}:{1:00}",Mathf.FloorToInt(Mathf.Abs(_traffic_rules.time_for_next_destination)/60), Mathf.Abs(_traffic_rules.time_for_next_destination) % 60);
		}else {
			clock_time = string.Format("{0:00}:{1:00}",Mathf.FloorToInt(Mathf.Abs(_traffic_rules.time_for_next_destination)/60), Mathf.Abs(_traffic_rules.time_for_next_destination) % 60);
		}
		
		GUI.skin = _gui_skin;
		
		Font default_font = GUI.skin.label.font;
		
		// These changes are made on the shared skin object from MenuManager, so they also apply to
		// anything else drawn with that skin.
		GUI.skin.button.normal.background = null;
		GUI.skin.button.hover.background = null;
		GUI.skin.button.active.background = null;
	
		GUI.skin.label.alignment = TextAnchor.MiddleLeft;
		
		GUI.skin.label.font = _hud_font;
		
		// Rects below are relative to the group's origin, and drawing is clipped to
		// MenuManager.screen_size.
		GUI.BeginGroup(MenuManager.screen_size);
		
		// The "label" style draws the texture without a button frame, and each click flips the
		// settings window open or shut.
		if(GUI.Button(_rect_setting_btn, _tex_setting_btn, "label")) {
			
			_show_settings = !_show_settings;
			
		}
		
		GUI.DrawTexture(_rect_warning_bar, _tex_warning_bar);
		
		GUI.DrawTexture(_rect_score_status_bg, _tex_score_status_bg);
		
		GUI.DrawTexture(_rect_minimap, _tex_minimap);
		GUI.DrawTexture(_rect_minimap_overlay, _tex_mini_map_overlay);
		
		// The left blinker wins when both are on. With neither blinker on, the mirror becomes
		// null, and the check below skips both mirror textures.
		if(_current_car.isLeftBlinkerOn()) {
			_tex_current_mirror = _tex_left_mirror;
		}else if(_current_car.isRightBlinkerOn()) {
			_tex_current_mirror = _tex_right_mirror;
		}else {
			_tex_current_mirror = null;
		}
		
		
		if(_tex_current_mirror)
		{
			GUI.DrawTexture(_rect_mirror, _tex_current_mirror);
			GUI.DrawTexture(_rect_mirror_overlay, _tex_mirror_overlay);
		}
		
		GUI.DrawTexture(_rect_dashboard, _tex_dashboard);
		
		
		
		
		// RotateAroundPivot changes GUI.matrix, so the matrix is saved here and restored after the
		// needle, which keeps later drawing unrotated.
		Matrix4x4 matrixBackup = GUI.matrix;
								
			// The factor 2.237 converts metres per second to miles per hour: 10 m/s reads 22.37.
			float speedo_speed = _current_car.gameObject.rigidbody.velocity.magnitude * 2.237f;
		
											
			float speed_fraction = speedo_speed / _topSpeed;
	
			// Lerp clamps the fraction to the range 0 to 1, so any speed above _topSpeed pins the
			// needle at topSpeedAngle. For example, with _topSpeed 100 and a speed of 50, the
			// needle sits halfway between the two angles.
			float angle = Mathf.Lerp(stopAngle, topSpeedAngle, speed_fraction);
					
			
			// The needle texture's bottom-centre is placed on centre, so rotating about centre
			// swings it like a pointer; this replaces the speedometer rect built in Start.
			_rect_speedometer = new Rect(centre.x - _tex_speedometer.width / 2, centre.y - _tex_speedometer.height, 
									_tex_speedometer.width, _tex_speedometer.height);
			
			GUI.Box(new Rect(centre.x, centre.y, 10f, 10f), "center");
			
			GUIUtility.RotateAroundPivot(angle, centre);
			GUI.DrawTexture(_rect_speedometer, _tex_speedometer );			
								
		
		GUI.matrix = matrixBackup;
		
	
		GUI.DrawTexture(_rect_rpmmeter, _tex_rpmmeter);
		GUI.DrawTexture(_rect_brakemeter, _tex_brakemeter);
		
		// Alignment is saved and restored around the gear label, so the labels after it go back to
		// MiddleLeft.
		TextAnchor current_anchor = GUI.skin.label.alignment;
		
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.Label(_rect_gear,_text_gear); 
		GUI.skin.label.alignment = current_anchor;		
		
		GUI.Label(_bus_stop_timer_text_rect, clock_time); 	
		GUI.Label(_odometer_rect, Mathf.Round(_traffic_rules.distance_travelled).ToString()); 
		GUI.Label(_passengers_in_text_rect, _passenger_handler._total_passengers.ToString()); 
		GUI.Label(_passengers_out_text_rect, _passenger_handler.passengers_getting_down_on_next_stop.ToString()); 
		GUI.Label(_passengers_sitting_text_rect, _passenger_handler._passengers_sitting.ToString()); 
		GUI.Label(_passengers_standing_text_rect, _passenger_handler._passengers_standing.ToString()); 
		GUI.Label(_score_text_rect,  10000.ToString());
	
		// Warning text is drawn only when it is set, using its own font and white colour; both are
		// restored afterwards.
		if(!string.IsNullOrEmpty(_text_warning_msg)) {
		
			Font previous_font = GUI.skin.label.font;
			Color previous_color = GUI.skin.label.normal.textColor;
		
			GUI.skin.label.font = _warning_msg_font;
			
			GUI.skin.label.normal.textColor = Color.white;
			
			GUI.Label(_rect_warning_msg, _text_warning_msg);
			
			GUI.skin.label.font = previous_font;
			
			GUI.skin.label.normal.textColor = previous_color;
		
			}
		
		if(_show_settings) {
			// The window has a fixed size of 670 by 427 pixels, not scaled by the menu ratios. It
			// is drawn on every frame while _show_settings stays true.
			GUI.Window(1, new Rect(Screen.width/2 - 335, Screen.height/2 - 213, 670, 427), handleWindow, "Settings", "box");
		}
		
		GUI.EndGroup();	
		
		// Leaves the shared skin's label with the font read at entry and MiddleCenter alignment
		// for any GUI drawn after this.
		GUI.skin.label.font = default_font;
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
	
	}
	
	/// <summary>
	/// Flexible spaces on all four sides center the button column in the window. When
	/// _show_controlls is set, the controller page is drawn; each choice there writes
	/// ControllerSetup.current_controller and closes both pages.
	/// </summary>
	void handleWindow(int window_id) {
	
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginVertical();
		
		if(_show_controlls) {
			
			GUILayout.Space(15F);		
			
			if(GUILayout.Button("Keyboard")) {
			
				_car_controller.current_controller = ControllerOptions.KEYBOARD;
				
				_show_settings = false;
				_show_controlls = false;
				
			}
			
			GUILayout.Space(15F);		
			GUILayout.Space(15F);		
			if(GUILayout.Button("Slider Controller")) {
			
				_car_controller.current_controller = ControllerOptions.LEFT_SLIDER;
				
				_show_settings = false;
				_show_controlls = false;
			}
			
			GUILayout.Space(15F);		
			if(GUILayout.Button("Slider Controller with Accelerometer")) {
			
				_car_controller.current_controller = ControllerOptions.LEFT_SLIDER_ACCELEROMETER;
				
				_show_settings = false;
				_show_controlls = false;
			}			
			
			GUILayout.Space(15F);		
			if(GUILayout.Button("accelerometer with button")) {
			
				_car_controller.current_controller = ControllerOptions.RIGHT_BUTTONS_ACCELEROMETER;
				
				_show_settings = false;
				_show_controlls = false;
			}
			
			GUILayout.Space(15F);		
			if(GUILayout.Button("GTA STYLE")) {
			
				_car_controller.current_controller = ControllerOptions.GTA_STYLE_CONTOLLER;
				
				_show_settings = false;
				_show_controlls = false;
			}
			
			GUILayout.Space(15F);		
			if(GUILayout.Button("Steering Wheel")) {
				
				_car_controller.current_controller = ControllerOptions.STEERING_WHEEL;
				
				_show_settings = false;
				_show_controlls = false;
			}
		
		}else {
		
			
			if(GUILayout.Button("Tune Bus Handling")) {
			
				_show_settings = false;
				// Needs a BusEditor on the same object as ControllerSetup; the settings window
				// closes as the editor is enabled.
				_car_controller.GetComponent<BusEditor>().enabled = true;
				
			}
			
			GUILayout.Space(15F);		
			
			if(GUILayout.Button("Change Bus Controller")) {
			
				// Only switches to the controller page, and the window stays open.
				_show_controlls = true;
				
			}
			
			GUILayout.Space(15F);		
			
			if(GUILayout.Button("EXIT")) {
			
				// Puts MenuManager into the results state and disables this HUD, so its OnGUI
				// stops drawing.
				GameObject.Find ("GuiHolder").GetComponent<MenuManager>()._current_state = STATE.LEVEL_RESULT;

				enabled = false;
			}
			
			GUILayout.Space(15F);		
			
			if(GUILayout.Button("Increase Bias")) {
				// Every object tagged "mipmap" must carry a MipMapBiasUpdater. Each press changes
				// the bias by 0.1, with no limit in either direction.
				foreach(GameObject updater in GameObject.FindGameObjectsWithTag("mipmap")) {
					updater.GetComponent<MipMapBiasUpdater>()._bias += 0.1f;
				}
			}
			
			GUILayout.Space(15F);		
			
			if(GUILayout.Button("Decrease Bias")) {	
				foreach(GameObject updater in GameObject.FindGameObjectsWithTag("mipmap")) {
					updater.GetComponent<MipMapBiasUpdater>()._bias -= 0.1f;
				}
			}
			
			GUILayout.Space(15F);		
		}
		GUILayout.EndVertical();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		

	}
	
	
}

/*
 * Acts as a state machine that chooses which BaseGui screen on the same object is enabled. Awake
 * records the screen size and design ratios before any screen's Start reads them. Update compares
 * the current state with the last one handled and, on a change, disables the old screen and
 * enables the new one. Static helpers pick a hover texture and raycast from the main camera.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
	public GUISkin _game_skin;
	
	public STATE _current_state;
	private STATE _prev_state;

	private static BaseGui _current_component = null;
	public static BaseGui current_component { get { return _current_component; } }
	
	// screen size info
	static Rect _screen_size;
	static float _x_ratio;
	static float _y_ratio;
	static bool _allow_editing = false;
	
	/// <summary>
	/// Ratios apply only when editing is allowed, and this class never sets that flag, so layouts
	/// otherwise use raw design pixels.
	/// </summary>
	public static float x_ratio { get { return _allow_editing ? _x_ratio : 1.0f; } }
	public static float y_ratio { get { return _allow_editing ? _y_ratio : 1.0f ; } }
	public static Rect screen_size { get { return _screen_size; } }
	void Awake()
	{
		_screen_size = new Rect(0,0,Screen.width,Screen.height);
		// For example, a 2048x1536 screen gives ratios of 2.0 and 2.0.
		_x_ratio = Screen.width / 1024.0f;
		_y_ratio = Screen.height / 768.0f;
	}
	
	// Use this for initialization
	void Start ()
	{
		// DEFAULT differs from MAIN_MENU, which forces the first Update to run the switch and
		// enable the main menu.
		_prev_state = STATE.DEFAULT;
		_current_state = STATE.MAIN_MENU;
		ProfileManager.init();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(_current_state != _prev_state)
		{
			if(_current_component)
			{
				_current_component.enabled = false;
			}
			
			GetComponent<DebugHud>().enabled = true;
			
			switch(_current_state)
			{
			case STATE.MAIN_MENU:
				_current_component = gameObject.GetComponent<MainMenu>();
				break;
			case STATE.TIER_SELECTION:
				_current_component = gameObject.GetComponent<TierSelection>();
				break;
			case STATE.LOAD_LEVEL:
				_current_component = gameObject.GetComponent<LevelPreLoader>();
				break;
			case STATE.LEVEL_SPLASH_SCREEN:
				// No screen draws during the splash, so the previous screen stays disabled.
				_current_component = null;
				break;
			case STATE.LEVEL_PLAY:
				_current_component = gameObject.GetComponent<Hud>();
				break;
			case STATE.LEVEL_RESULT:
				_current_component = gameObject.GetComponent<LevelResult>();
				break;
			}
			
			if(_current_component)
			{
				_current_component.enabled = true;
			}
			
			_prev_state = _current_state;
		}
	}
	
	public static Texture2D mouseEventTexture(Texture2D mouse_out, Texture2D mouse_over, Rect btn_area,Vector2 mouse_position, bool is_selected=false)
	{
		Texture2D _display_texture = mouse_out;
		
		// is_selected forces the hover texture even when the pointer is outside the area.
		if(btn_area.Contains(mouse_position) || is_selected)
		{
			
			_display_texture = mouse_over;
		}
		
		return _display_texture;
	}
	
	public static GameObject PickObject(Vector2 screenPos)
	{
		Ray ray = Camera.mainCamera.ScreenPointToRay(screenPos);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit))
		{
			return hit.collider.gameObject;
		}
		return null;
	}
}

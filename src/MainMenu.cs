/*
 * Draws the main menu: a background slideshow under top and bottom bars, plus a row of image
 * buttons laid out on a 1024x768 design grid scaled by MenuManager's ratios. LateUpdate advances
 * the slide every few seconds and OnGUI draws the current one, so Start must fill the slide array
 * and rectangles first. Pressing the race button hands control back to MenuManager by setting its
 * state, and MenuManager then swaps the active screen.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MainMenu : BaseGui
{
	/// <summary>
	/// Seconds each slide is shown; the elapsed time must exceed this value, not merely reach it,
	/// before the slide changes.
	/// </summary>
	const int _interval = 3;
	public Texture2D[] _bg_slides;
	public Texture2D _top_bar;
	public Texture2D _bottom_bar;
	public Texture2D _info_btn;
	public Texture2D _games_btn;
	public Texture2D _achievement_btn;
	public Texture2D _badges_btn;
	public Texture2D _go_race_btn;
	public Texture2D _setting_btn;
	Texture2D _bg_slide;
	
	public float _time_elapsed;
	public int _slide_count;
	
	public Rect _top_bar_rect;
	public Rect _bottom_bar_rect;
	public Rect _info_btn_rect;
	public Rect _badges_btn_rect;
	public Rect _achievement_btn_rect ;
	public Rect _setting_btn_rect ;
	public Rect _games_btn_rect;
	public Rect _go_race_btn_rect;
	public Rect _bg_slide_rect;
	// Use this for initialization
	void Start ()
	{
		_slide_count = 0;
		_time_elapsed = 0;
		// Needs at least one slide assigned, since an empty array throws here.
		_bg_slide = _bg_slides[_slide_count];
		
		// Coordinates are in 1024x768 design pixels; while the ratios are 1, the bottom bar sits
		// at y 657 in screen pixels whatever the resolution.
		_top_bar_rect = new Rect(0 * MenuManager.x_ratio, 0 * MenuManager.y_ratio, 1024 * MenuManager.x_ratio, 147 * MenuManager.y_ratio);
		_bottom_bar_rect = new Rect(0 * MenuManager.x_ratio, 657 * MenuManager.y_ratio, 1024 * MenuManager.x_ratio, 111 * MenuManager.y_ratio);
		
		_info_btn_rect = new Rect(50.50f * MenuManager.x_ratio, 672.52f * MenuManager.y_ratio, 87 * MenuManager.x_ratio, 86 * MenuManager.y_ratio);
		_badges_btn_rect = new Rect(138.10f * MenuManager.x_ratio, 672.52f * MenuManager.y_ratio, 87 * MenuManager.x_ratio, 86 * MenuManager.y_ratio);
		_achievement_btn_rect = new Rect(224.80f * MenuManager.x_ratio, 672.52f * MenuManager.y_ratio, 87 * MenuManager.x_ratio, 86 * MenuManager.y_ratio);
		_setting_btn_rect = new Rect(310.50f * MenuManager.x_ratio, 672.52f * MenuManager.y_ratio, 87 * MenuManager.x_ratio, 86 * MenuManager.y_ratio);
		_games_btn_rect = new Rect(397.68f * MenuManager.x_ratio, 672.52f * MenuManager.y_ratio, 87 * MenuManager.x_ratio, 86 * MenuManager.y_ratio);
		
		_go_race_btn_rect = new Rect(892.87f * MenuManager.x_ratio, 672.52f * MenuManager.y_ratio, 87 * MenuManager.x_ratio, 86 * MenuManager.y_ratio);
		_bg_slide_rect = new Rect(0 * MenuManager.x_ratio, 57.33f * MenuManager.y_ratio, 1024 * MenuManager.x_ratio, 600 * MenuManager.y_ratio);
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		_time_elapsed += Time.deltaTime;	
		if(_time_elapsed > _interval)
		{
			// Wraps to the first slide after the last, so with three slides the count runs 0, 1,
			// 2, 0.
			_slide_count ++;
			if(_slide_count >= _bg_slides.Length)
			{
				_slide_count = 0;
			}
			
			_bg_slide = _bg_slides[_slide_count];
			_time_elapsed = 0;
		}
	}
	
	void OnGUI()
	{
		
		Vector2 _mouse_position = Input.mousePosition;
		// Input.mousePosition has its origin at the bottom left while GUI uses the top left, so y
		// is flipped before the hover tests.
		_mouse_position.y = (Screen.height - _mouse_position.y);
		
		// Hack.
		// No idea why the unity GUIStyle background is registering, so simply strip it away this way.
		GUI.skin.button.normal.background = null;
		GUI.skin.button.hover.background = null;
		GUI.skin.button.active.background = null;
		
		GUI.BeginGroup(MenuManager.screen_size);
		{
			GUI.DrawTexture(_bg_slide_rect,_bg_slide);
			GUI.DrawTexture(_top_bar_rect,	_top_bar);
			GUI.DrawTexture(_bottom_bar_rect,	_bottom_bar);
			
			if(GUI.Button(_info_btn_rect,	MenuManager.mouseEventTexture(_info_btn,	_info_btn,	_info_btn_rect,	_mouse_position,false)))
			{
			} 
			
			if(GUI.Button(_badges_btn_rect,	MenuManager.mouseEventTexture(_badges_btn,	_badges_btn,	_info_btn_rect,	_mouse_position,false)))
			{
				
			}
			if(GUI.Button(_achievement_btn_rect,	MenuManager.mouseEventTexture(_achievement_btn,	_achievement_btn,	_badges_btn_rect,	_mouse_position,false)))
			{
				
			}
			if(GUI.Button(_setting_btn_rect,	MenuManager.mouseEventTexture(_setting_btn,	_setting_btn,	_setting_btn_rect,	_mouse_position,false)))
			{
				
			}
			if(GUI.Button(_games_btn_rect,	MenuManager.mouseEventTexture(_games_btn,	_games_btn,	_games_btn_rect,	_mouse_position,false)))
			{
				
			}
			if(GUI.Button(_go_race_btn_rect,	MenuManager.mouseEventTexture(_go_race_btn,	_go_race_btn,	_go_race_btn_rect,	_mouse_position,false)))
			{
				// MenuManager sees the state change in its next Update and enables TierSelection
				// in place of this screen.
				GetComponent<MenuManager>()._current_state = STATE.TIER_SELECTION;
			}
		}
		GUI.EndGroup();
	}
}

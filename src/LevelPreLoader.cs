/*
 * Loads a level in two steps behind a splash screen. Start begins loading "TransitionScene", and
 * once that load is done, Update starts loading _level_to_load into the same loadOp. When a load
 * is done and "Main" exists, a mouse press sets MenuManager to play and starts the world. OnGUI
 * shows the load percentage until then, followed by a tap prompt.
 */
using UnityEngine;

public class LevelPreLoader : BaseGui {
	
	public Rect _splash_screen_rect;
	
	public Texture2D _splash_screen;
	
	float percentageLoaded;
	
	AsyncOperation loadOp;
	
	public string _level_to_load;
	
	public bool _is_in_transition_screen;
	public bool _started_loading_level;
	public bool _level_loaded;
	
	// Use this for initialization
	void Start () {
		
		_splash_screen_rect = MenuManager.screen_size;
		loadOp =  Application.LoadLevelAsync("TransitionScene");
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Reports the progress of whichever load loadOp currently holds, so the figure starts over
		// when the second load begins.
		percentageLoaded  = loadOp.progress * 100;
		
		if(_is_in_transition_screen && !_started_loading_level) {
		
			loadOp = Application.LoadLevelAsync(_level_to_load);
			
			_started_loading_level = true;
		}
		
		if(loadOp.isDone) {
			
			if(!_is_in_transition_screen) {
				_is_in_transition_screen = true;
			}
			
			if(_started_loading_level) {
				_level_loaded = true;
			}
				
			
			if(GameObject.Find ("Main") && Input.GetMouseButton(0)) {
			
				GetComponent<MenuManager>()._current_state = STATE.LEVEL_PLAY;
				GameObject.Find("Main").GetComponent<SetupWorld>().startWorld();
				
			}
		}
	
	}
	
	void OnGUI () {
	GUI.BeginGroup (MenuManager.screen_size);

		GUI.DrawTexture (_splash_screen_rect, _splash_screen);	
		
		if(_level_loaded) {
			
			if(GameObject.Find ("Main")) {
				GUI.Box(new Rect(Screen.width/2, Screen.height/2, 250, 23), "Tap to start Game");
			}
			
		}else {
		
			GUI.Box(new Rect(Screen.width/2, Screen.height/2, 250, 23), percentageLoaded.ToString());
		}
	
	GUI.EndGroup();	
	}
}

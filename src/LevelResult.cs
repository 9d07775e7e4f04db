/*
 * Shows a full-screen splash texture with a "Go to Main Menu" box, and on the first left mouse
 * release it disables the MainCamera, destroys its own object and loads the MainMenu scene.
 */
using UnityEngine;

public class LevelResult : BaseGui
{
	public Rect _splash_screen_rect;
	public Texture2D _splash_screen;
	// Use this for initialization
	void Start ()
	{
		_splash_screen_rect = MenuManager.screen_size;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonUp(0)) {
			GameObject.Find("MainCamera").GetComponent<Camera>().enabled = false; 
			Destroy(transform.gameObject);
			Application.LoadLevel("MainMenu");
		}
	}

	void OnGUI()
	{
		GUI.BeginGroup(MenuManager.screen_size);
		{
			GUI.DrawTexture(_splash_screen_rect,_splash_screen);

			// Buttons
			GUI.Box(new Rect(Screen.width/2,Screen.height/2, 250, 23), "Go to Main Menu");
		}
		GUI.EndGroup();
	}
}

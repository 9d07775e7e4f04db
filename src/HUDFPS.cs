using UnityEngine;
using System.Collections;

[AddComponentMenu("Utilities/HUDFPS")]
public class HUDFPS: MonoBehaviour 
{
	// It calculates frames/second over each updateInterval,
	// so the display does not keep changing wildly.
	//
	// It is also fairly accurate at very low FPS counts (<10).
	// We do this not by simply counting frames per interval, but
	// by accumulating FPS for each frame. This way we end up with
	// correct overall FPS even if the interval renders something like
	// 5.5 frames.


	public Rect startRect = new Rect(10, 10, 75, 50); // The rect the window is initially displayed at.
	public Rect EndRect = new Rect(10, 10, 75, 50);
	public bool updateColor = true; // Do you want the color to change if the FPS gets low
	public bool allowDrag = true; // Do you want to allow the dragging of the FPS window
	public float frequency = 0.5F; // The update frequency of the fps
	public int nbDecimal = 1; // How many decimal do you want to display
	
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private Color color = Color.white; // The color of the GUI, depending of the FPS ( R < 10, Y < 30, G >= 30 )
	private string sFPS = ""; // The fps formatted into a string.
	private GUIStyle style; // The style of the fps window

	void Start()
	{
		StartCoroutine(FPS());
	}
	
	void Update()
    {
		// A frame of a pause (timeScale 0 now, or no time passed) has no rate, so it is not counted.
		if (Time.timeScale == 0 || Time.deltaTime == 0) return;
		// timeScale / deltaTime undoes time scaling; e.g. timeScale 1 and deltaTime 0.02 add 50.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
    }
	
	// Coroutine to update the fps
	IEnumerator FPS()
	{
		for(;;){
			// Update the fps next frame
			float fps = accum/frames;
			// Decimal places are clamped to 0..10; e.g. nbDecimal 1 formats 59.84 as "59.8".
			sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));
			
			//Update the color
			color = (fps >= 30) ? Color.green : ((fps > 10) ? Color.yellow : Color.red);
			accum = 0.0F;
			frames = 0;
		
			yield return new WaitForSeconds(frequency);
		}
	}

	void OnGUI()
	{
		// Copy the default label skin, change the color and the alignement
		if(style == null)
		{
			style = new GUIStyle(GUI.skin.label);
			style.normal.textColor = Color.white;
			style.alignment = TextAnchor.MiddleCenter;
		}
		
		GUI.color = updateColor ? color : Color.white;
		// Stores the returned rect so the window stays where it was dragged.
		startRect = UMath.ClampToScreen(GUI.Window(0, startRect, DoMyWindow, ""));
	}

	void DoMyWindow(int windowID) 
	{
		GUI.Label(new Rect(0, 0, startRect.width, startRect.height), transform.position.ToString()+"\n Version 0.6.15", style);
		// The drag area covers the whole window.
		if(allowDrag)
			GUI.DragWindow(new Rect(0, 0, Screen.width, Screen.height));
	}
}

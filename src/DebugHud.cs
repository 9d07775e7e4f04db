using UnityEngine;

public class DebugHud : BaseGui {
 

	// These variables are for tweaking in the inspector..
	public float updateInterval = 0.5F;
 		
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	private string _fps_str;
 	
	
	
	public  Rect _rect_fps;
	public Rect _rect_sys_memory;
	public Rect _rect_gfx_memory;
	public Rect _rect_gc_mem;


  void Start ()
		{
				timeleft = updateInterval;
		}

  void Update ()
	{
		// A frame of a pause (timeScale 0 now, or no time passed) has no rate, so it is not counted.
		if (Time.timeScale == 0 || Time.deltaTime == 0) return;
		timeleft -= Time.deltaTime;

		// Adds this frame's rate scaled by timeScale; at deltaTime 0.02 and timeScale 1 that adds
		// 50.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
 			
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// Mean of per-frame rates, not frames over elapsed time; frames is at least 1 here
			// because it was incremented above.
			float fps = (accum/frames);

			_fps_str = string.Format("{0:F2} FPS",fps );
  

			// Overshoot past zero is dropped, so each interval restarts at the full length.
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;


		}
	}

	private void OnGUI()
	{
		GUILayout.BeginVertical();

		GUILayout.Label(_fps_str,"box");


		if (Camera.mainCamera)
		{
			// "00.00" pads to two integer digits, so 3.5 shows as "03.50".
			string content = "position : x:" + Camera.mainCamera.transform.position.x.ToString("00.00") +
			                              " /y:" + Camera.mainCamera.transform.position.y.ToString("00.00") +
			                              " /z:" + Camera.mainCamera.transform.position.z.ToString("00.00");
			GUILayout.Label(content,"box");
			
			
			content = "rotation : x:" + Camera.mainCamera.transform.eulerAngles.x.ToString("00.00") +
			                            " /y:" + Camera.mainCamera.transform.eulerAngles.y.ToString("00.00") +
			                            " /z:" + Camera.mainCamera.transform.eulerAngles.z.ToString("00.00");
			GUILayout.Label(content,"box");


			GUILayout.Label("scene : " + Application.loadedLevelName,"box");
		}

		
		GUILayout.EndVertical();
		
	}

}

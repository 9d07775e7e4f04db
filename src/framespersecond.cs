using UnityEngine;

public class framespersecond : MonoBehaviour {
	
	private float updateInterval = 0.5F;
	
	private float accum; // FPS accumulated over the interval
	
	private float frames; // Frames drawn over the interval
	
	private float timeleft; 
	
	// Use this for initialization
	void Start()
	
	{
		
		// Needs a GUIText on the same object; otherwise the component switches itself off.
		if( !guiText )
			
		{
			
			print ("FramesPerSecond needs a GUIText component!");
			
			enabled = false;
			
			return;
			
		}
		
		timeleft = updateInterval;  
		
	}
	
	// Update is called once per frame
	void Update()
	
	{
		
		// A frame of a pause (timeScale 0 now, or no time passed) has no rate, so it is not counted.
		if( Time.timeScale == 0 || Time.deltaTime == 0 ) return;
		
		timeleft -= Time.deltaTime;
		
		// Sums per-frame rates scaled by timeScale, so the readout is an average of those rates;
		// e.g. deltaTime 0.02 at timeScale 1 adds 50.
		accum += Time.timeScale/Time.deltaTime;
		
		++frames;
		
		
		
		// Interval ended - update GUI text and start new interval
		
		if( timeleft <= 0.0 )
			
		{
			
			// display two fractional digits (f2 format)
			
			guiText.text = "" + (accum/frames).ToString("f2");
			
			timeleft = updateInterval;
			
			accum = 0.0F;
			
			frames = 0;
			
		}
		
	}
}

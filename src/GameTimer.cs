using UnityEngine;

/// <summary>
/// Adds up game time between frames; every full second it pushes the stop countdown in TrafficRules
/// up by one.
/// </summary>
public class GameTimer : MonoBehaviour {

	private float _now;
	private float _before;
	public float _time_count;
	private float _time_elapsed;
	
	private int _seconds;
	private int _minutes;
	
	public TrafficRules _traffic_rules;
     
	void Start () 
	{
		//Store the current time when it starts
		_now = Time.time;
        _before = Time.time;
		_time_count = 0; 
		_time_elapsed = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Store the current time every frame
		_now = Time.time;
		//Store the diff from now to before
		float diff = _now - _before;
		//Add to the timer
		_time_count += diff;
		_time_elapsed += diff;
		
		_seconds = (int)_time_elapsed % 60;
		_minutes = Mathf.FloorToInt(_time_elapsed / 60); 
		 
		// Resetting to 0 throws away the part over one second, so a 1.03 s frame counts as one
		// tick and the 0.03 s is lost.
		if(_time_count >= 1.0f)
		{
			_traffic_rules.time_for_next_destination++;
			_time_count = 0;
		}
		
		//Store the current time before the next frame
		_before = _now;
	}
}

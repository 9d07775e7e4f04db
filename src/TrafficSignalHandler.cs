/*
 * Builds a TrafficSignal for each child named traffic_signal, unless _traffic_signals was already
 * set. Then, every ten seconds, it moves one signal through green, yellow and red while holding
 * all others on red. Start collects lamps and colliders by child name, init picks a random
 * starting signal and starts the interval coroutine, and changeSignals performs each step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TrafficSignalHandler : MonoBehaviour {
	
	delegate void methods();
	public TrafficSignal[] _traffic_signals;
	
	/// <summary>
	/// Set only when Start builds the list itself.
	/// </summary>
	private int _count;
	private int _currnet_signal_id;
	private int _prev_signal_id;
	
	public TrafficSignalHandler()
	{
		
	}
	
	void Start () {
		
	    if (_traffic_signals == null)
		{
			List<TrafficSignal> signals = new List<TrafficSignal>();
			
			_count = 0;
			
			foreach (Transform signal in transform)
			{
				if (signal.gameObject.name == "traffic_signal")
				{
					TrafficSignal this_signal = new TrafficSignal();
					this_signal._parent = signal.gameObject;
										
					foreach (Transform light in signal)
					{
						Array values = Enum.GetValues( typeof( TrafficSignalKeys ) );
						
						if (light.gameObject.name.ToLower() == "collider")
						{
							this_signal._collider = light.gameObject;
						}
						
						foreach( TrafficSignalKeys key in values ) 
						{
				    	    // The child's name is lowered and compared with the key name as
				    	    // declared, so a child named Red matches key red. A second child
				    	    // matching the same key makes Dictionary.Add throw.
				    	    if ( key.ToString() == light.gameObject.name.ToLower() )
							{
								this_signal._lights.Add(key, light.gameObject);
							}
						}
					}
					
					signals.Add(this_signal);
					_count++;
				}
			}
			_traffic_signals = signals.ToArray();
		}	
		init();
	}
	
	void init()
	{
		// The integer Random.Range excludes its maximum, so the result lies in 0.._count-1.
		_currnet_signal_id = UnityEngine.Random.Range(0, _count);
		
		turnAllSignalsOff();
		
		// With no signals there is nothing to cycle, so no interval starts.
		if (_traffic_signals.Length > 0)
		{
			StartCoroutine(setInterval(
					10f,
					new methods(changeSignals)
					));
		}
	}
	
	void turnAllSignalsOff()
	{
		foreach(TrafficSignal each in _traffic_signals)
		{
			if (each != null)
			{
				each.turnOffAll();
			}
		}
	}
	
	/// <summary>
	/// Calls the method at once, then every duration seconds, until the coroutine is stopped or the
	/// object is destroyed.
	/// </summary>
	IEnumerator setInterval(float duration, methods method) {
    	while(true)
		{
        	method();
        	yield return new WaitForSeconds(duration);
    	}
	}
	
	
	/// <summary>
	/// Trace with signals 0..2 starting at 1: the first tick turns 1 from off to green, the next
	/// turns it yellow, and the third turns it red and moves the id to 2. Every call sets all other
	/// signals to red.
	/// </summary>
	void changeSignals()
	{
		TrafficSignal current_signal = _traffic_signals[_currnet_signal_id];
		_prev_signal_id = _currnet_signal_id;
		
		if (current_signal.current_state == TrafficSignalState.off || current_signal.current_state == TrafficSignalState.r)
		{
			current_signal.setSignal(TrafficSignalState.g);
		}
		else if (current_signal.current_state == TrafficSignalState.g)
		{
			current_signal.setSignal(TrafficSignalState.y);
		}
		else if (current_signal.current_state == TrafficSignalState.y)
		{
			current_signal.setSignal(TrafficSignalState.r);
						
			// turn on next traffic signal
			
			_currnet_signal_id += 1;
			if (_currnet_signal_id > _count - 1)
			{
				_currnet_signal_id = 0;
			}
		}		
		
		// turn off others
		foreach(TrafficSignal each in _traffic_signals)
		{
			if (each != current_signal)
			{
				each.setSignal(TrafficSignalState.r);
			}
		}
		
		// After a signal turns red the id has moved, so the recursive call turns the next signal
		// green at once. That call leaves the id unchanged, which ends the recursion.
		if (_prev_signal_id != _currnet_signal_id)
		{
			changeSignals();
		}		
	}
	
	// Update is called once per frame
	void Update () {
		
    }  
}

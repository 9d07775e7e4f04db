/*
 * Moves passengers from a bus stop onto the bus one at a time while letting off those due to get
 * down. startBoardingPassengers opens the doors and starts a repeating getPassengers step. That
 * step ends itself once the stop is empty or the bus is full and nobody else must get down.
 * stopBoardingPassengers can end it early, close the doors, and set how many will get down at the
 * next stop.
 */
using UnityEngine;

public class PassengerHandler : MonoBehaviour {

	public Animation _door_1;
	public Animation _door_2;
	
	public int _total_passengers;
	public int _passengers_standing;
	public int _passengers_sitting;
	
	public int _total_bus_capacity;
	public int _standing_capacity;
	public int _sitting_capacity;
	
	private bool _is_boarding_passengers;
	
	//Reference to the BusStop
	//Used to fetch the number of passengers waiting for the bus at the stop
	private BusStopData _current_bus_stop;
	
	private int _passengers_getting_down_on_next_stop;
	
	public int passengers_getting_down_on_next_stop
	{
		get {
			return _passengers_getting_down_on_next_stop;
		}
	}
	
	public bool is_boarding_passengers
	{
		get {
			return _is_boarding_passengers;
		}
	}
	
	void Start () 
	{
		_total_passengers = 0;
		_passengers_standing = 0;
		_passengers_sitting = 0;
		
		_total_bus_capacity = 20;
		_standing_capacity = 10; //First 10 passengers will be sitting
		_sitting_capacity = 10;
	}

	// Update is called once per frame
	void Update () 
	{
	}
	
	public void stopBoardingPassengers()
	{ 
		if(IsInvoking("getPassengers"))
			CancelInvoke("getPassengers");
		doneBoarding();
		
        // A value of -1 from the stop means everyone aboard will get down next, e.g. 12 aboard
        // gives 12; those still waiting at the stop did not board.
        _passengers_getting_down_on_next_stop = _current_bus_stop._passengers_to_get_down_on_next_bustop != -1 ?
                    _current_bus_stop._passengers_to_get_down_on_next_bustop : 
                    _total_passengers; 
		
		 
		// Sampling each door clip at time 0 puts the doors back in the pose of the clip's first
		// frame.
		_door_1.gameObject.SampleAnimation(_door_1.clip, 0f);
        _door_2.gameObject.SampleAnimation(_door_2.clip, 0f);
		
		_current_bus_stop.disable();
	}
	
	public void startBoardingPassengers(BusStopData current_bus_stop)
	{
		_current_bus_stop = current_bus_stop;
		_is_boarding_passengers = true;
		
		_door_1.Play();
		_door_2.Play();
		
		// The first step runs after 0.2 s and then every 0.5 s, so six waiting passengers take
		// about 0.2 + 5 × 0.5 = 2.7 s to board.
		InvokeRepeating("getPassengers", .2f, .5f);
	}
			
	
	private void getPassengers()
	{
		if(_current_bus_stop){
			if(_current_bus_stop._passengers_waiting > 0)
	       	{
	       		_current_bus_stop._passengers_waiting--;
	       		_total_passengers++;
	       	
	       		//Disable the mesh 
	       		GameObject passenger = _current_bus_stop._passengers[_current_bus_stop._passengers_waiting];
				passenger.active = false;
               passenger.SetActiveRecursively(false);
	       		
	       		// With a sitting capacity of 10, the first 10 passengers take seats and the 11th
	       		// onward count as standing.
	       		if(_total_passengers > _sitting_capacity)
	       			_passengers_standing++;
	       		else
	       			_passengers_sitting++;
	       	} 
	       	
	       	// Passengers board and get down in the same step, so a stop can exchange passengers
	       	// while the total stays steady.
	       	if(_passengers_getting_down_on_next_stop > 0 && _total_passengers > 0)
	       	{
	       		_passengers_getting_down_on_next_stop--;
	       		_total_passengers--;
	       		
	       		// Standing passengers get down first, so the seats stay filled.
	       		if(_passengers_standing > 0)
	       			_passengers_standing--;
	       		else
	       			_passengers_sitting--;
	       	}
	       	
	       	if(_current_bus_stop._passengers_waiting == 0 || _total_passengers == _total_bus_capacity)
	       	{
	       		// Boarding does not end while passengers are still due to get down, even when the
	       		// stop is empty or the bus is full.
	       		if(_passengers_getting_down_on_next_stop == 0)  
	       		{
	       			CancelInvoke("getPassengers");
					doneBoarding();
	       		}
	       	}
		}
	} 
	
	private void doneBoarding() { 
		_is_boarding_passengers = false;
	}
}

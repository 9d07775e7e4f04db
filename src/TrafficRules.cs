/*
 * Watches the bus's driving and sends warnings to the HUD message handler. Trigger zones, named by
 * physics material, detect lane changes, wrong-way driving, broken signals and the level's end.
 * Collisions with sidewalks or other cars count as crashes. Every break except wrong way and a bad
 * door resets the distance mark, so a perfect message needs 220 of _distance_t_m with no such
 * break. Update tracks when the bus is near the next stop. The boarding methods then hand that
 * stop to PassengerHandler and take the following stop from BusStopManager.
 */
using UnityEngine;

public class TrafficRules : MonoBehaviour {

    private const int BUS_STOP_MIN_DISTANCE = 10;

	private bool _can_stop_at_bus_stop;
	
	public bool _is_passenger_boarding = false;
	
	private Camera _bus_stop_camera;
	
	private string _previous_lane;
	private string _current_lane;
	
	/// <summary>
	/// GameTimer adds one to this each second, so a negative value counts up toward zero as the
	/// time left to reach the next stop.
	/// </summary>
	private int _time_for_next_destination = -10;
	public int time_for_next_destination
	{
		get{ return _time_for_next_destination; }
		set{ _time_for_next_destination = value; }
	}
	
	private float _distance_travelled;
	public float distance_travelled
	{
		get {
			return _distance_travelled;
		}
	}
	
	public bool can_stop_at_bus_stop
	{
		get {
			return _can_stop_at_bus_stop;
		}
	}
	
	public Camera bus_stop_camera
	{
		get {
			return _bus_stop_camera;
		}
	}
	
	public bool is_boarding_passengers
	{
		// Reads the flag from the PassengerHandler on this same object, so that component must be
		// present.
		get {
			return GetComponent<PassengerHandler>().is_boarding_passengers;
		}
	}
	
	public SetupWorld _world_setup;
	
	public MessageHandler _gui_handler;
	
	public BusStopData _current_bus_stop;
	
	public CarVisuals _car_visuals;
	
	private BusStopData _prev_bus_stop;
	
	private float _last_mile;
	
	public BusStopData _next_bus_stop;
	
	private LaneData _lane_data;
	
	
	void Start () 
	{
		_gui_handler = GetComponent<MessageHandler>();
		_car_visuals = GetComponent<CarVisuals>();
		
		_last_mile = _car_visuals._distance_t_m;
		
		_next_bus_stop = _world_setup.gameObject.GetComponent<BusStopManager>().next_bus_stop;
	}
 
	
	void Update () 
	{
        _distance_travelled = _car_visuals._distance_t_m;

		// For example, with a mark at 100 and a distance of 330, the gap of 230 is at least 220,
		// so a perfect message is sent and the mark moves to 330.
		if(_car_visuals._distance_t_m - _last_mile >= 220)
		{
			onPerfectMile(); 
			
			_last_mile = _car_visuals._distance_t_m;
		}
		
		
		if(_next_bus_stop) //If there still are some bus stops left
		{ 
			float max_distance = BUS_STOP_MIN_DISTANCE;
			 
			float distance = Vector3.Distance(_next_bus_stop.target_pos, transform.position);
			 
			if(distance < max_distance) //Current game logic is that the Bus must be within 10mts of bus stop
			{
				_current_bus_stop = _next_bus_stop;
			    _can_stop_at_bus_stop = true;
				
				// The null camera acts as a once-only flag: the indicator is shown and the camera
				// taken only on the first frame in range. Leaving range or finishing boarding
				// clears the flag.
				if(_bus_stop_camera == null)
				{
					_current_bus_stop.showIndicator();
					
					_bus_stop_camera = _current_bus_stop.bus_stop_camera;
				}
				
			}else{
				// Leaving range hides the indicator only once, but _current_bus_stop keeps
				// pointing at that stop until boarding finishes.
				if(_can_stop_at_bus_stop)
				{
					_current_bus_stop.dontShowIndicator();
					
					_can_stop_at_bus_stop = false;
					_bus_stop_camera = null;
				}
			} 
		}
	}
	
	void OnDrawGizmos()
	{
		if(_next_bus_stop)
		{
			Vector3 pos_1 = transform.position;
			Vector3 pos_2 = _next_bus_stop.target_pos;
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(pos_1, pos_2);
		}
	}
	
	void OnCollisionEnter(Collision collision) 
	{ 
		if(collision.collider.sharedMaterial)
		{
			string physics_material_name = collision.collider.sharedMaterial.name;
			
			switch(physics_material_name)
			{
				case "side_walk":
					onCollision();
					break;
					
				case "ai_car":
					onCollision();
					break;
			}
		}  
	}
	
	void OnGUI()
	{
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// Lane triggers fall through to handleLaneChange. Any other trigger, such as end_game,
		// leaves _lane_data null once the switch ends.
		if(collider.sharedMaterial) //Need these checks for null objects, made it for a minor optimization
		{
			string physics_material_name = collider.sharedMaterial.name;
			
			LaneData lane_data = null;
			
			switch(physics_material_name)
			{
				case "end_game":
					onLevelOver(); 
					break;
				
				case "traffic_signal":
					onSignalBroken();
					break;
					
				case "lane_1":
					lane_data = collider.gameObject.GetComponent<LaneData>();
					handleLaneChange(physics_material_name, lane_data);
					break;
					
				case "lane_2": 
					lane_data = collider.gameObject.GetComponent<LaneData>();
					handleLaneChange(physics_material_name, lane_data);
					break;
					
				case "lane_3":
					lane_data = collider.gameObject.GetComponent<LaneData>();
					handleLaneChange(physics_material_name, lane_data);
					break;
					
				case "lane_4":
					lane_data = collider.gameObject.GetComponent<LaneData>();
					handleLaneChange(physics_material_name, lane_data);
					break;
					
				case "lane_5":
					lane_data = collider.gameObject.GetComponent<LaneData>();
					handleLaneChange(physics_material_name, lane_data);
					break;
					
				case "lane_6":
					lane_data = collider.gameObject.GetComponent<LaneData>();
					handleLaneChange(physics_material_name, lane_data);
					break;
					
				case "lane_7":
					lane_data = collider.gameObject.GetComponent<LaneData>();
					handleLaneChange(physics_material_name, lane_data);
					break;
					
				case "lane_8":
					lane_data = collider.gameObject.GetComponent<LaneData>();
					handleLaneChange(physics_material_name, lane_data);
					break;
			} 
			
			_lane_data = lane_data;
		}  
	}
	
	private void onLevelOver()
	{ 
		_world_setup.stopWorld();
		
		Application.LoadLevel(0);
	}
	
	private void handleLaneChange(string physics_material_name, LaneData lane_data)
	{ 	
		float dir = 0;
		// An angle above 135 sets dir to 1 and one below 45 sets it to -1. Anything from 45 to 135
		// leaves dir at 0, so that angle range never gives a wrong-way warning.
		float angle = Vector3.Angle(lane_data.direction_vector, transform.forward);
			
		if(angle > 135) //not sure why but 180 never returns 
		{
			dir = 1f;
		}else if(angle < 45){
			dir = -1f;
		} 
		
		Debug.Log("dir:" + dir + "::angle:" + angle );
		
		if(dir == -1f)
			onWrongWayDetected();
		
		// The first lane entered only records itself, and re-entering the same lane is not a
		// change.
		if(!string.IsNullOrEmpty(_previous_lane) && _previous_lane != physics_material_name)
		{
			 _current_lane = physics_material_name;
			 
			 // The single character after the underscore is the lane number, so "lane_3" gives 3.
			 // Lane names therefore need a one-digit number.
			 int c_lane = System.Int32.Parse(_current_lane.Substring(_current_lane.IndexOf("_") + 1, 1));
			 int p_lane = System.Int32.Parse(_previous_lane.Substring(_previous_lane.IndexOf("_") + 1, 1));
			 
			 // For example, moving from lane_5 to lane_3 needs the right blinker, and moving to a
			 // higher number needs the left one; otherwise a lane-change warning is sent.
			 if(c_lane < p_lane)
			 {
			 	if(!_world_setup.getSelectedCar.GetComponent<CarControl>().isRightBlinkerOn())
				 	onLaneChanged();
			 }else{
			 	if(!_world_setup.getSelectedCar.GetComponent<CarControl>().isLeftBlinkerOn())
				 	onLaneChanged();
			 }
		} 
		
		_previous_lane = physics_material_name; 
	}
	
	
	public void onWrongWayDetected()
	{
		_gui_handler.QueueHudMessage(WARNING.WRONG_WAY, string.Empty);
	}
	
	public void onSuddenBrakes()
	{
		_gui_handler.QueueHudMessage(WARNING.SUDDEN_BRAKES, string.Empty);
		
		// Like the other breaks, a sudden brake restarts the 220-distance count for the perfect
		// message.
		_last_mile = _car_visuals._distance_t_m;
	}
	
	public void openedBadDoor()
	{
		_gui_handler.QueueHudMessage(WARNING.BAD_DOOR_OPEN, string.Empty);
	}
	
	private void onLaneChanged()
	{
		_gui_handler.QueueHudMessage(WARNING.LANE_CHANGE, string.Empty);
		 
		_last_mile = _car_visuals._distance_t_m;
	}
	
	private void onSignalBroken()
	{
		_gui_handler.QueueHudMessage(WARNING.SIGNAL_BROKEN, string.Empty);
		
		_last_mile = _car_visuals._distance_t_m;
	}
	
	private void onCollision()
	{
		_gui_handler.QueueHudMessage(WARNING.COLLISION, string.Empty);
		 
		_last_mile = _car_visuals._distance_t_m;
	}
	
	private void onPerfectMile()
	{ 
		_gui_handler.QueueHudMessage(WARNING.PERFECT, string.Empty);
	}
	
	private bool canStopAtBusStop()
	{
		return true;
	}
	
	public void stopBoardingPassengers()
	{
		GetComponent<PassengerHandler>().stopBoardingPassengers();
		
		// Finishing boarding again at the stop served last leaves the countdown running instead of
		// restarting it.
		if(_current_bus_stop != _prev_bus_stop)
		{
			// A stop with _time_to_next_bustop of 30 sets the countdown to -30, which GameTimer
			// brings to 0 after 30 seconds.
			_time_for_next_destination = _current_bus_stop._time_to_next_bustop * -1;
		}
		
		_prev_bus_stop = _current_bus_stop;
		
		_current_bus_stop = null;
		_can_stop_at_bus_stop = false;
		_bus_stop_camera = null;
		
		// next_bus_stop is read only after the manager has advanced, and a null result stops the
		// range checks in Update.
		_world_setup.gameObject.GetComponent<BusStopManager>().updateNextBusStop();
		
		_next_bus_stop = _world_setup.gameObject.GetComponent<BusStopManager>().next_bus_stop;
		
		_is_passenger_boarding = false;
	}
	
	public void startBoardingPassengers()
	{
		// At the last stop no boarding starts. Instead the world stops and the menu switches to
		// the level result state.
		if(!_current_bus_stop._last_bus_stop)
		{
			GetComponent<PassengerHandler>().startBoardingPassengers(_current_bus_stop);
			 _is_passenger_boarding = true;
		}else{
			
			_world_setup.stopWorld();
             
			GameObject.Find("GuiHolder").GetComponent<MenuManager>()._current_state = STATE.LEVEL_RESULT;
		}
	}
}

/*
 * Driving is the class for the car control
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// Loads route 0 from the level's route resource, drives toward each waypoint in turn and destroys
/// itself at the route's end, after a player collision or after standing still too long.
/// </summary>
public class Driving : MonoBehaviour 
{
	/// <summary>
	/// Optional. delCar calls its removeMe before destroying this car and skips the call when it is
	/// unset.
	/// </summary>
	public AiManager 		_ai_manager; 
	/// <summary>
	/// Start replaces any inspector value with ten null slots. Update writes a hit's material name
	/// at the index given by how many earlier rays that frame hit anything, and never clears old
	/// entries.
	/// </summary>
	public string[] 		_collision_list;

	public WheelCollider 	_front_left_wheel;
	public WheelCollider 	_front_right_wheel;

	/// <summary>
	/// Ray origin. Update aims it at the current waypoint and linecasts from its position to each
	/// child, so the placement of the children sets the rays' length and spread.
	/// </summary>
	public Transform 		_ray_target_container;
	public WayPointsCache 	_cache;

	public 								enum STREET_ID {R1, R2, L1, L2};
	private const float 				_interval = 0.5f;
	/// <summary>
	/// Seconds spent below 1 mph before the car removes itself; see the truncation in Update.
	/// </summary>
	private const float 				_destroy_interval = 60.0f;

	/// <summary>
	/// Route markers, one for each entry of _waypoints at the same index. The list stays empty
	/// unless _render_route is set.
	/// </summary>
	private List<GameObject> 			_heading_list;
										
	/// <summary>
	/// Subtracted from the target's world X in NavigateTowardsWaypoint, which shifts where the car
	/// aims without moving the stored waypoints.
	/// </summary>
	public float 						_x_offset;
										
	// engine configuration				
	// ---------------------------------------------------
	public float[] 						_gear_ratio;
	/// <summary>
	/// Index into _gear_ratio. ShiftGears moves it, and the value must stay inside that array.
	/// </summary>
	public int 							_current_gear;
	/// <summary>
	/// Derived each frame from the front wheels, not from torque: the mean of both wheel rpm values
	/// times the current ratio.
	/// </summary>
	private float 						_current_engine_rpm;
	/// <summary>
	/// Start overwrites this with a random value between 190 and 200, so cars differ slightly in
	/// pull.
	/// </summary>
	public float 						_max_engine_torque 	= 200.0f;
	/// <summary>
	/// ShiftGears shifts up when engine rpm reaches this value and shifts down at or below
	/// _min_engine_rpm.
	/// </summary>
	public float 						_max_engine_rpm 	= 3000.0f;
	public float 						_min_engine_rpm 	= 1000.0f;
	// ---------------------------------------------------

	public List<Vector3> _waypoints;
	/// <summary>
	/// Index of the waypoint being driven to. Start also reads the entry after it, so both entries
	/// must exist.
	/// </summary>
	public int _current_waypoint;
										
	/// <summary>
	/// Update toggles these blinkers. OnCollisionEnter switches all four off before hazard blinking
	/// starts.
	/// </summary>
	public Transform _left_blinker;
	public Transform _right_blinker;
	public Transform _front_left_blinker;
	public Transform _front_right_blinker;
										
	/// <summary>
	/// Number of rays in the last driving frame that hit a car or signal material.
	/// </summary>
	public int 	_points_of_authority;
										
	private float 	_input_steer;
	/// <summary>
	/// Throttle share set by NavigateTowardsWaypoint. Motor torque is _max_engine_torque divided by
	/// the gear ratio, times this value.
	/// </summary>
	public float 	_input_torque;
	private Vector3 	_target_point;
	public bool 		_signal_ahead;
	/// <summary>
	/// Wheel brake torque: zero on open road, and speed times 20 when braking.
	/// </summary>
	public float 	_brake_input;
	public bool 		_car_ahead;
	public int 		_total_rays;
	public STREET_ID 	_street_id;

	/// <summary>
	/// Once true, Update skips its driving block. A player collision or the standstill timer sets
	/// it.
	/// </summary>
	public Boolean 		_stop_car;
	/// <summary>
	/// Blink flags. When both are set, Update runs them as hazard lights.
	/// </summary>
	private Boolean 	_taking_right;
	private Boolean 	_taking_left;
	private Boolean 	_off_blinkers;
	private Boolean 	_harazd_lights;
	/// <summary>
	/// Seconds spent below 1 mph. It resets to zero as soon as the car moves faster.
	/// </summary>
	private float 		_destroy_counter;

	private float 	_timecount;	

	/// <summary>
	/// Route data parsed by Start in the same way ReadRoute.Read fills its lists, except that
	/// groups and segment types are not read.
	/// </summary>
	private XmlDocument _route_data_doc;
	private List<SegmentData> _segments;
	private List<Roads> _roads;
	private List<RouteData> _routes;

	public GameObject _heading_prefab;
	public bool _render_route;

	/// <summary>
	/// Parses the route file, flattens route 0 into _waypoints, sets physics and engine values, and
	/// places the car on its current waypoint facing the next one. Update relies on every list
	/// built here.
	/// </summary>
	void Start()
	{
		_route_data_doc = new XmlDocument();
		_segments = new List<SegmentData>();
		_roads = new List<Roads>();
		_routes = new List<RouteData>();
		
		// Resource load and LoadXml throw if the level's route file ("waypoints" for level 1,
		// "waypoints2" otherwise, as ReadRoute reads) is missing or malformed; nothing here catches them.
		TextAsset waypoints_text = (TextAsset)Resources.Load(PlayerPrefs.GetInt("level") == 1 ? "waypoints" : "waypoints2", typeof(TextAsset));
		
		_route_data_doc.LoadXml(waypoints_text.text);
		
		XmlNodeList segment_node = _route_data_doc.SelectNodes("routes/segment");
		
		//reading segments
		foreach(XmlElement segment in segment_node)
		{
			// Segment indices follow document order, and the name attributes of road and route
			// entries refer to that order.
			_segments.Add(new SegmentData());
			XmlNodeList waypoints = segment.SelectNodes("heading");
			
			float distance = 0.0f; 
			bool first = true;
			Vector3 prev = new Vector3();
			
			foreach(XmlElement waypoint in waypoints)
			{
				Vector3 point = new Vector3();
				// InvariantCulture reads a dot as the decimal point whatever the device locale is.
				point.x = float.Parse(waypoint.GetAttribute("x"), CultureInfo.InvariantCulture);
				point.y = float.Parse(waypoint.GetAttribute("y"), CultureInfo.InvariantCulture);
				point.z = float.Parse(waypoint.GetAttribute("z"), CultureInfo.InvariantCulture);
				
				_segments[_segments.Count - 1].AddWaypoint(point);
				
				if (first)
				{
					prev = point;
					first = false;
				}
				else
				{
					distance += Vector3.Distance(prev, point);
					prev = point;
				}
			}
		}
		
		
		
		XmlNodeList roads_node = _route_data_doc.SelectNodes("routes/road");
		//reading roads
		foreach(XmlElement road in roads_node)
		{
			_roads.Add(new Roads());
			XmlNodeList segnums = road.SelectNodes("segment");
			
			foreach(XmlElement segnum in segnums)
			{
				// Each name is a segment index. Roads are numbered in document order, and routes
				// refer to that numbering.
				_roads[_roads.Count - 1].AddSegment(int.Parse(segnum.GetAttribute("name")));
			}
		}
		
		
		XmlNodeList routes_node = _route_data_doc.SelectNodes("routes/route");
		//reading routes
		foreach(XmlElement route in routes_node)
		{
			_routes.Add(new RouteData());
			
			XmlNodeList roadsegs = route.SelectNodes("segment_or_road");
			foreach(XmlElement roadseg in roadsegs)
			{
				// A segment entry is wrapped in a one-segment road. Any other type is read as an
				// index into _roads and throws when it is out of range.
				if (roadseg.GetAttribute("type") == "segment")
				{
					Roads newroad = new Roads();
					newroad.AddSegment(int.Parse(roadseg.GetAttribute("name")));
					_routes[_routes.Count - 1].AddRoad(newroad);
				}
				else
				{
					_routes[_routes.Count - 1].AddRoad(_roads[int.Parse(roadseg.GetAttribute("name"))]);
				}
			}
		}
			
		_waypoints = new List<Vector3>();
		_heading_list = new List<GameObject>();
				
		// Only route 0 is driven. Of each road, only its first segment contributes waypoints,
		// taken in road order.
		for (int i = 0; i < _routes[0].Roads.Count; ++i)
		{
			for (int j = 0; j < _segments[_routes[0].Roads[i].Segments[0]].Waypoints.Count; ++j)
			{
				_waypoints.Add(_segments[_routes[0].Roads[i].Segments[0]].Waypoints[j]);
			}
		}

		// One marker per waypoint, as PathFollowing places its markers, when markers are asked for.
		if (_render_route)
		{
			foreach (Vector3 point in _waypoints)
			{
				_heading_list.Add((GameObject)Instantiate(_heading_prefab, point, Quaternion.Euler(0, 0, 0)));
			}
		}

		_stop_car = false;

		_collision_list = new string[10];
				
		_max_engine_torque = UnityEngine.Random.Range(190f, 200f);
		
		// Lowers the centre of mass to local y = -3, below the body, which makes the car harder to
		// tip. OnDrawGizmos draws this point as a red sphere.
		Vector3 center_of_mass =  this.rigidbody.centerOfMass;
		center_of_mass.y = -3.0f;
		this.rigidbody.centerOfMass = center_of_mass;
		
		_total_rays = 4;
		
		if(!_stop_car)
		{
			var starting_point = _waypoints[_current_waypoint];
			var target_point = _waypoints[_current_waypoint + 1];
								
			// The car is placed at height -7.2 whatever the waypoint's y is, then aimed at the
			// next waypoint.
			transform.position = new Vector3(starting_point.x, -7.2f, starting_point.z);
								
			transform.rotation = Quaternion.LookRotation(target_point - transform.position, Vector3.up);
		}
	}

	/// <summary>
	/// Editor drawing of the ray lines in blue, from the container to each child.
	/// _ray_target_container must be assigned even outside play mode.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		
		Vector3 start_pos = _ray_target_container.position;
		
		foreach(Transform ray_target in _ray_target_container)
		{
			if (ray_target == _ray_target_container) { continue; }
			Vector3 end_pos = ray_target.position;
			Gizmos.DrawLine(start_pos, end_pos);
		}
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.TransformPoint(this.rigidbody.centerOfMass), 0.5f);
	}
	
	/// <summary>
	/// Only a collider whose shared material is named player_car counts. It stops driving, sets
	/// both blink flags for hazards, and schedules delCar for seven seconds later.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		if (collision.collider.sharedMaterial && collision.collider.sharedMaterial.name == "player_car")
		{
			_stop_car = true;
			_left_blinker.gameObject.SetActiveRecursively(false);
			_right_blinker.gameObject.SetActiveRecursively(false);
			_front_left_blinker.gameObject.SetActiveRecursively(false);
			_front_right_blinker.gameObject.SetActiveRecursively(false);
			_taking_left = true;
			_taking_right = true;
			Invoke("delCar",7f); 
		}
	}
	
	void Update()
	{
		// Blinking runs every frame, even after _stop_car is set, so the hazards keep flashing
		// until delCar runs.
		if(_taking_left)
		{
			// Both blink branches share _timecount; with hazards on it advances and resets once, in
			// the right branch, so all four lights toggle on the same frame.
			_timecount += Time.deltaTime;
			if(_timecount > _interval)
			{
				_left_blinker.gameObject.SetActiveRecursively(!_left_blinker.gameObject.active);
				_front_left_blinker.gameObject.SetActiveRecursively(!_front_left_blinker.gameObject.active);
				if(!_taking_right) _timecount = 0.0f;
			}
		}
		
		if(_taking_right)
		{
			if(!_taking_left) _timecount += Time.deltaTime;
			if(_timecount > _interval)
			{
				_right_blinker.gameObject.SetActiveRecursively(!_right_blinker.gameObject.active);
				_front_right_blinker.gameObject.SetActiveRecursively(!_front_right_blinker.gameObject.active);
				_timecount = 0.0f;
			}
		}	
		
		// Speed in m/s times 2.237 gives miles per hour, so this tests for under 1 mph.
		if(rigidbody.velocity.magnitude*2.237f < 1f)
		{
			_destroy_counter += Time.deltaTime;
			// The cast truncates, so removal takes 61 s: at 60.9 s the cast gives 60, which is not
			// above 60.
			if((int)_destroy_counter > _destroy_interval)
			{
				_stop_car=true;
				delCar();
			}
		}
		else
		{
			_destroy_counter = 0.0f;
		}
		
		if (!_stop_car)
		{
			Vector3 start_pos = _ray_target_container.position;
			int obstacle_ahead_point = 0;

			Vector3 target_pos = _waypoints[_current_waypoint];
			// Factor in theta calculation, we only care about delta Z, X
			target_pos.y = _ray_target_container.position.y;
			// Turning the container swings its child ray endpoints toward the flattened target, so
			// the rays look along the path rather than along the car's heading.
			_ray_target_container.LookAt(target_pos);
			int count = 0;

			foreach(Transform ray_target in _ray_target_container)
			{
				if (ray_target == _ray_target_container) { continue; }
				Vector3 end_pos = ray_target.position;

				RaycastHit hitInfo = new RaycastHit();

				if (Physics.Linecast(start_pos, end_pos, out hitInfo)) {
					//record the source of collision
					if (hitInfo.collider && hitInfo.collider.sharedMaterial)
					{
						string source = hitInfo.collider.sharedMaterial.name;

						if (source.Equals("ai_car") || source.Equals("player_car"))
						{
							_collision_list[count] = source;
							_car_ahead = true;
							obstacle_ahead_point++;
						}

						if (source.Equals("traffic_signal"))
						{
							_signal_ahead = true;
							_collision_list[count] = source;
							obstacle_ahead_point++;
						}
					}
					// Counts every hit, not only cars and signals. This count is the slot index
					// used for _collision_list.
					++count;
				}
			}

			_points_of_authority = obstacle_ahead_point;

			// This is the only place the car and signal flags are cleared, and it happens only
			// when no ray found either.
			if (obstacle_ahead_point == 0)
			{
				_car_ahead = false;
				_signal_ahead = false;
				_brake_input = 0.0f;
			}

			// Apply Drag, based on Velocity.
			this.rigidbody.drag = this.rigidbody.velocity.magnitude / 100.0f;
			
			// Sets steer, torque and brake from the current waypoint, and may advance the target
			// or delete the car. The wheel values below use these results in the same frame. Drag
			// above grows with speed, for example 0.2 at 20 m/s.
			NavigateTowardsWaypoint();
			
			// Example: wheels at 500 and 700 rpm with ratio 4 give 600 × 4 = 2400 engine rpm.
			_current_engine_rpm = ((_front_left_wheel.rpm + _front_right_wheel.rpm) / 2.0f) * _gear_ratio[_current_gear];
			
			ShiftGears();
			
			// engine sound pitch
			this.audio.pitch = Mathf.Abs(_current_engine_rpm / _max_engine_rpm) + 1;
			// Pitch is 1 plus the rpm fraction of the maximum, capped at 1.5. For example, 900 of
			// 3000 rpm gives 1.3, and anything from 1500 rpm up gives 1.5.
			if (this.audio.pitch > 1.5)
			{
				this.audio.pitch = 1.5f;
			}
			// Torque is divided by the ratio. With max 195, ratio 2 and input 0.5, each front
			// wheel gets 48.75. Only the front wheels drive, brake and steer.
			_front_left_wheel.motorTorque = ((_max_engine_torque / _gear_ratio[_current_gear]) * _input_torque);
			_front_right_wheel.motorTorque = ((_max_engine_torque / _gear_ratio[_current_gear]) * _input_torque);
			_front_left_wheel.brakeTorque = _brake_input;
			_front_right_wheel.brakeTorque = _brake_input;
							
			// A steer input in -1..1 becomes at most 20 degrees either way.
			_front_left_wheel.steerAngle = 20.0f * _input_steer;
			_front_right_wheel.steerAngle = 20.0f * _input_steer;
			
			// Marks the current target point when markers were placed.
			if (_heading_list.Count > 0)
			{
				// Turns the current target's marker red. Markers already passed keep their colour.
				_heading_list[_current_waypoint].renderer.material.SetColor("_Color", Color.red);
			}
		}
		Debug.Log(this.rigidbody.velocity.magnitude);
	}
	
	/// <summary>
	/// Picks a gear by searching _gear_ratio, which can jump several gears at once, and reads only
	/// the left wheel's rpm. If no ratio qualifies, the gear is kept.
	/// </summary>
	void ShiftGears()
	{	
		if (_current_engine_rpm >= _max_engine_rpm)
		{
			int goto_gear = _current_gear;
			
			// Takes the lowest index whose ratio keeps rpm under the maximum. With ratios {4,3,2},
			// max 3000 and a wheel at 900 rpm, 3600 fails and 2700 passes, so gear 1.
			for (int i = 0; i < _gear_ratio.Length; i++)
			{
				if (_front_left_wheel.rpm * _gear_ratio[i] < _max_engine_rpm)
				{
					goto_gear = i;
					break;	
				}	
			}	
			_current_gear = goto_gear;		
		}	
		
		//normal gear drop
		if (_current_engine_rpm <= _min_engine_rpm)
		{
			int goto_gear = _current_gear;
			// Takes the highest index whose ratio lifts rpm above the minimum. With ratios
			// {4,3,2}, min 1000 and a wheel at 300 rpm, 600 and 900 fail and 1200 passes, so gear
			// 0.
			for (int i = _gear_ratio.Length - 1; i >= 0; --i)
			{
				if (_front_left_wheel.rpm * _gear_ratio[i] > _min_engine_rpm)
				{
					goto_gear = i;
					break;
				}
			}
			_current_gear = goto_gear;			
		}		
	}

	void NavigateTowardsWaypoint()
	{
		Vector3 relative_vector;
		// The target is flattened to the car's own height before it is moved into local space, so
		// only sideways and forward offsets remain.
		relative_vector = transform.InverseTransformPoint(new Vector3(_waypoints[_current_waypoint].x -_x_offset,transform.position.y,_waypoints[_current_waypoint].z));
		// Steer is the sideways share of the direction to the target, in -1..1 (none when the car
		// stands on it); Update scales it to at most 20 degrees.
		_input_steer = relative_vector.normalized.x; 
		
		// For sharp turns (|steer| >= 0.5), and while a car or signal is ahead, torque is cut and
		// braking grows with speed.
		if (Mathf.Abs(_input_steer) < 0.5f && !_car_ahead && !_signal_ahead)
		{
			// A target dead ahead gives 1 - 0 = 1. Steer 0.3 with a forward share of about 0.95
			// gives about 0.65. A target behind gives a negative value.
			_input_torque = relative_vector.normalized.z - Mathf.Abs(_input_steer);
		
			_brake_input = 0.0f;
		}
		else
		{
			_input_torque = 0.0f;
			// Braking scales with speed: 10 m/s gives 200.
			_brake_input = this.rigidbody.velocity.magnitude * 20;
		}

		// Within 15 units, the next waypoint becomes the target. delCar runs as soon as the new
		// index is the last one.
		if (relative_vector.magnitude < 15.0f)
		{		
			_current_waypoint++;
					
			Vector3 target_point = _waypoints[_current_waypoint];

			if (_current_waypoint >= _waypoints.Count - 1)
			{
				delCar();
			}
		}
	}
	/// <summary>
	/// Calls the manager when one is set, then destroys this car's GameObject. The collision
	/// Invoke, the standstill timer and the route end all call it.
	/// </summary>
	void delCar(){
		if (_ai_manager) _ai_manager.removeMe();
		Destroy(gameObject);
	}
}

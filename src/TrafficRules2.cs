/*
 * Checks a player car against loaded route data and the scene's junctions each frame. It turns
 * detected rule breaks into cash penalties and on-screen notices. Update drives everything: every
 * frame it burns fuel and aims the destination arrow. About every 0.025 s it re-picks the nearest
 * junction, route group and segment, then checks red-light crossings, low fuel and wrong-way
 * driving, and sets pending flags; collisions set more flags. displayBrokenRules runs at the start
 * of each Update and turns pending flags into penalties one at a time, gated by a shared 5-second
 * rules_timer. OnEnable must fill Junctions and Start must read the route before Update indexes
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficRules2 : MonoBehaviour
{
	/// <summary>
	/// Start point of the travel vector in WrongWay. OnEnable and Start set it, and WrongWay moves
	/// it only when the car is 5 or more units from the current segment's waypoints.
	/// </summary>
	Vector3 _prev_posn = Vector3.zero;
	ReadRoute _route_data;	
	/// <summary>
	/// Indices into _route_data: group, then road, then a segment slot whose value is an index into
	/// _route_data.Segments, then a waypoint within that segment.
	/// </summary>
	int _road_index;
	int _segment_index;
	int _waypoint_index;
	int _group_index;
	/// <summary>
	/// Starts at 500 so the first findJunction call sees a different index, counts the junction as
	/// new and fills Signals.
	/// </summary>
	int _junction_index = 500;
	/// <summary>
	/// Index into Signals of the signal crossedRed watches. It keeps its value between calls while
	/// a crossing is being tracked.
	/// </summary>
	int _signal_index = 0;
	bool _off_course;
	List<GameObject> _heading_list;
	public GameObject _heading_prefab;
	float _get_segment_timer;
	float _brake_timer;
	/// <summary>
	/// X cosine of the car's recent travel, written by WrongWay and read by nearSignal.
	/// </summary>
	float _car_direction;
	int _prev_lane;
	int _prev_road;
	bool _on_road;
	public SetupWorld _world_setup;
	public ControllerSetup _controller_keys;
	bool _brake_pressed;
	float _start_velocity;
	public int _route;
	List<GameObject> Junctions;
	List<GameObject> Signals;
	public GameObject _direction_arrow;
	public GameObject _map_camera;
	
	public GameObject destination_position;
	
	public bool passenger;
	
	public  GameObject changed_lanes;
	public  GameObject wrong_way;
	public  GameObject crossed_red;
	public  GameObject hit_car;
	public  GameObject hit_lamppost;
	
	private bool changed_lanes_on = false;
	private bool wrong_way_on = false;
	private bool crossed_red_on = false;
	private bool hit_car_on = false;
	private bool hit_lamppost_on = false;
	
	private bool fuel_low_on = false;
	
	/// <summary>
	/// Seconds the current notice stays up. While it is above zero, pending rule flags wait instead
	/// of firing.
	/// </summary>
	private float rules_timer = 0;
	public float gas = 1;
	public nguiJoystick left_blinker;
	public nguiJoystick right_blinker;
	
	public int score=0;
	
	public float camdist;
	public float camheight;
	
	public float cash;
	
	public GameObject load ;
	
	public  int distance_travelled=9;
	
	public float tank = 5;
	 public float mileage = 1;
	
	/// <summary>
	/// Car positions where red-light crossing tracking began and where it ended, more than 50 units
	/// past the signal.
	/// </summary>
	private Vector3 crossing_start;
	private Vector3 crossing_end;
	private Vector3 point3;
	
	/// <summary>
	/// Crossing state: tracking_crossing is set within 20 units of a signal collider, and
	/// left_crossing is set once the car gets more than 50 units from it. crossedRed clears both in
	/// the same call that resolves the crossing.
	/// </summary>
	private bool tracking_crossing =false;
	private bool left_crossing =false;
	private bool state3 =false;
	
	public UIFlow ui;
	
	public GameObject startingpoint1;
	public GameObject startingpoint2;
	
	public bool passenger_selected=false;
	
	public bool passenger_inside=false;
	
	public float disre=0;
	
	bool reverse=false;
	
	private float reverse_distance=0;
	
	public float rules_broken_total=0;
	private GameObject gps;
	
	public float speed;
	public bool brokearule;
	public bool goingwrongway;
	public bool crashed;
	/// <summary>
	/// Signal collider position, flattened to the car's height, and the junction index, both saved
	/// when tracking starts. Distances are measured against the junction the crossing began at.
	/// </summary>
	private Vector3 crossing_signal_pos;
	private int crossing_junction_index;
	
	void OnEnable()
	{
		cash=PlayerPrefs.GetInt("cash");
		ui=GameObject.Find("UI Root").GetComponent<UIFlow>();
		ui.plyr.tank=tank;
		load = GameObject.Find ("loading");
		
		_junction_index = 500;
		Signals = new List<GameObject>();
		Junctions = new List<GameObject>();
		foreach(GameObject j in GameObject.FindGameObjectsWithTag("Junction"))
		{
			Junctions.Add(j);
		}

		// findJunction reads Junctions[0] before its loop, so at least one object tagged
		// "Junction" must exist.
		findJunction();
		tracking_crossing =false;
		left_crossing =false;
		state3 =false;
		gps=GameObject.Find("Main");
		if(gps.GetComponent<gpsdata>().destination!=null)
		{
			destination_position=gps.GetComponent<gpsdata>().destination;
		}
		else
		{
			// With no destination set, the car's own object becomes the target, so
			// destination_position is never null when Update reads it.
			destination_position=gameObject;
		}

		passenger_selected=gps.GetComponent<gpsdata>().passenger_selected;
		
		_prev_posn = transform.position;
	}
	
	
	
	/// <summary>
	/// Repeats the OnEnable lookups, then loads the route data and picks the starting group.
	/// </summary>
	void Start()
	{
		cash=PlayerPrefs.GetInt("cash");
		ui=GameObject.Find("UI Root").GetComponent<UIFlow>();
		ui.plyr.tank=tank;
		load = GameObject.Find ("loading");
		gps=GameObject.Find("Main");
		if(gps.GetComponent<gpsdata>().destination!=null)
		{
			destination_position=gps.GetComponent<gpsdata>().destination;
		}
		else
		{
			destination_position=gameObject;
		}
		
		_road_index = 0;
		_controller_keys = GetComponent<ControllerSetup>();
		_prev_posn = transform.position;
		
		
		_heading_list = new List<GameObject>();
		_route_data = new ReadRoute();
		// Read must run before the first Update, which indexes Groups and Segments right away.
		_route_data.Read();	
		_route = 0;
		
		// Level 1 starts in group 1 and every other level in group 22. AdjacentGroup moves on from
		// there.
		if(PlayerPrefs.GetInt("level")==1)
		{
			_group_index = 1;
		}
		else
		{
			_group_index = 22;
		}
	}
	
	void Update()
	{		
		// Runs first, so flags raised in this frame's checks are shown from the next frame on.
		displayBrokenRules();
		_get_segment_timer += Time.deltaTime;
		// Fuel burns by the distance driven, in km, over the car's mileage.
		ui.plyr.increasegas(-rigidbody.velocity.magnitude * Time.deltaTime / 1000 / mileage);
		Vector3 pos = _map_camera.transform.position;
		pos.y=destination_position.transform.position.y;
		// The arrow shows only while it is more than 50 units from the destination. Closer than
		// that, it is hidden.
		if (Vector3.Distance(_direction_arrow.transform.position, destination_position.transform.position) > 50)
		{	
			Place3dArrow();
		}
		else
		{
			if(_direction_arrow.activeSelf)
			_direction_arrow.SetActive(false);
		}
		
		// Route checks run at most once per 0.025 s. When a frame takes longer than that, they run
		// on every frame.
		if (_get_segment_timer > 0.025f)
		{
			// Called again on every check while Cash stays at 5 or less.
			if(ui.plyr.Cash<=5)
			{
				ui.outofcoins();
			}
			_get_segment_timer = 0;
			findJunction();
			
			// AdjacentGroup reads only position and the current indices, so the second call
			// returns the same group. A new group makes GetSegment re-pick the road and segment
			// inside it.
			if(_group_index!=AdjacentGroup())
			{
				_group_index=AdjacentGroup();
				GetSegment(_group_index);
			}
		
			// Roads with more than one segment count as on-road, and the current road and segment
			// slot are recorded.
			if (_route_data.Groups[_group_index].Roads[_road_index].Segments.Count > 1)
			{
				_on_road = true;
					
				_prev_lane = _segment_index;
				_prev_road = _road_index;
			}
			else
			{
				_on_road = false;
			}				
			// Re-picks the nearest waypoint in the group once the car is 3 or more units from
			// every waypoint of its current segment.
			if (!OnSegment(_route_data.Groups[_group_index].Roads[_road_index].Segments[_segment_index]))
			{
				GetSegment(_group_index);
			}
			// crossedRed runs on every check because it also advances the crossing state. The
			// objective count and the flag change only when it returns true and the notice is
			// hidden.
			if(crossedRed() && !crossed_red.activeSelf)
				{
				string objective_key="obj"+objno(9).ToString();
				PlayerPrefs.SetFloat(objective_key,PlayerPrefs.GetFloat(objective_key)+1);
					GameObject.Find("UI Root").GetComponent<UIFlow>().achievementpop(objno(9));					
					crossed_red_on = true;
				}
			
			
			// Fires once on entering the range 0 to 2.5 (both ends excluded). Setting ui.low_gas
			// keeps it from repeating while that stays true.
			if(ui.plyr.Gas < 2.5f && ui.plyr.Gas >0  && !ui.low_gas  && !ui.lowfuelmessage.activeSelf)
			{
				
				GameObject.Find("MainCamera").GetComponent<soundswitching>().lowfuel.Play();
				ui.low_gas = true;
				ui.lowfuellight.SetActive(true);
				fuel_low_on = true;
				
			}
			
			if (WrongWay())
			{
				// Only set true here. WrongWay clears it when the car faces more than 135 degrees
				// from the segment's backward step.
				goingwrongway=true;
				
				if(!wrong_way.activeSelf)
				{
					wrong_way_on = true;
				}
			}
		}
		
		// Each 0-to-1 brake transition records the speed and restarts the brake timer.
		if(_controller_keys.control_brake == 1 && ! _brake_pressed)
		{
			_start_velocity = rigidbody.velocity.magnitude;
			
			_brake_timer = 0;
			_brake_pressed = true;
		}
		
		
		if(_controller_keys.control_brake == 0 && _brake_pressed)
		{
			_brake_pressed = false;
		}
		
		if(_brake_pressed)
		{
			_brake_timer += Time.deltaTime;
			// After 1 s of braking that started above 15, the press is dropped. If the brake is
			// still held, the next frame re-arms with the current speed. Example: held from 20, it
			// re-arms after about 1 s at the lower speed.
			if(_brake_timer > 1f && _start_velocity > 15f)
			{
				_brake_pressed = false;
			}
		}
	}
	
	/// <summary>
	/// Nearest waypoint over every road of the group sets the road, segment and waypoint indices.
	/// More than 10 units away marks the car off course. A group with no waypoints keeps the old
	/// indices.
	/// </summary>
	void GetSegment(int group)
	{
		// 10000 acts as the starting best. If no waypoint is closer, the indices keep their
		// previous values.
		float distance = 10000;
		for (int i = 0; i < _route_data.Groups[group].Roads.Count; i++)
		{
			for (int j = 0; j < _route_data.Groups[group].Roads[i].Segments.Count; j++)
			{
				// Roads[i].Segments[j] is an index into _route_data.Segments, not a segment
				// itself.
				for (int k = 0; k < _route_data.Segments[_route_data.Groups[group].Roads[i].Segments[j]].Waypoints.Count; k++)
				{						
					if (Vector3.Distance(_route_data.Segments[_route_data.Groups[group].Roads[i].Segments[j]].Waypoints[k], transform.position) < distance)
					{
						distance = Vector3.Distance(_route_data.Segments[_route_data.Groups[group].Roads[i].Segments[j]].Waypoints[k], transform.position);
						_road_index = i;
						_segment_index = j;	
						_waypoint_index = k;
					}
				}
			}
		}
		if (distance > 10)
		{
			_off_course = true;
		}
		else
		{
			_off_course = false;
		}
	}
	
	/// <summary>
	/// True when any waypoint of segment s lies within 3 units of the car. Example: nearest at 2.9
	/// gives true, 3.0 gives false. A segment with no waypoints leaves 10000 and gives false.
	/// </summary>
	bool OnSegment(int s)
	{
		float distance = 10000;
		for (int j = 0; j < _route_data.Segments[s].Waypoints.Count; j++)
		{
			if (Vector3.Distance(_route_data.Segments[s].Waypoints[j], transform.position) < distance)
			{
				distance = Vector3.Distance(_route_data.Segments[s].Waypoints[j], transform.position);
			}
		}
		if (distance < 3)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Returns true when the car faces against waypoint order on a "road" segment and moves forward
	/// faster than 1. For other segment types, distance stays 10000, so it resets _prev_posn and
	/// returns false.
	/// </summary>
	bool WrongWay()
	{

		int waypoint_index = 0;
		int curr_Segment = 0;

		float distance = 10000;

		float dot = 0;

		float dot2 = 0;

		curr_Segment = _route_data.Groups[_group_index].Roads[_road_index].Segments[_segment_index];

		if (_route_data.Segments[curr_Segment].Type == "road")
		{
			for (int i = 0; i < _route_data.Segments[curr_Segment].Waypoints.Count; i++)
			{
				if (Vector3.Distance(_route_data.Segments[curr_Segment].Waypoints[i], 
				                     transform.position) < distance)
				{
					distance = Vector3.Distance(_route_data.Segments[curr_Segment].Waypoints[i], 
					                            transform.position);
					                            waypoint_index = i;
				}
			}
		}

		// Points from the current position back to _prev_posn. Since _prev_posn stays put while
		// the car is near the road, this spans all travel since the car was last 5 or more units
		// away.
		Vector3 travel = _prev_posn - transform.position;

		dot2 = travel.x / travel.magnitude;

		// Below 0.09 units of travel the value is fixed at 0.9, which also replaces the NaN that a
		// zero-length vector gives.
		if(travel.magnitude < 0.09f)
		{
			dot2 = 0.9f;
		}

		_car_direction = dot2;

		if(distance < 5)
		{				
			// Averages the x cosines of the next two waypoint steps. Example: steps along x and
			// along z give (1 + 0) / 2 = 0.5. The last two waypoints use the previous step
			// instead, and a segment of two waypoints its only step.
			if(waypoint_index < _route_data.Segments[curr_Segment].Waypoints.Count - 2)
			{
				Vector3 vect1 = _route_data.Segments[curr_Segment].
					Waypoints[waypoint_index] - 
						_route_data.Segments[curr_Segment].
						Waypoints[waypoint_index + 1];

				Vector3 vect2 = _route_data.Segments[curr_Segment].
					Waypoints[waypoint_index + 1] - 
						_route_data.Segments[curr_Segment].
						Waypoints[waypoint_index + 2];

				float temp_dot1 = vect1.x / vect1.magnitude;

				float temp_dot2 = vect2.x / vect2.magnitude;

				dot = (temp_dot1 + temp_dot2) / 2;

			}
			else
			{
				Vector3 vect3 = _route_data.Segments[curr_Segment].
					Waypoints[System.Math.Max(waypoint_index, 1) - 1] - 
						_route_data.Segments[curr_Segment].
						Waypoints[System.Math.Max(waypoint_index, 1)];



				dot = vect3.x / vect3.magnitude;
				
			}

			// Absolute gap between road and travel x cosines. It is only stored in disre and does
			// not affect the result.
			float direction_diff = dot - dot2;

			if(direction_diff < 0)
			{
				direction_diff = direction_diff * -1;
			}

			disre=direction_diff;

			if(transform.InverseTransformDirection(rigidbody.velocity).z < 0)
			{
				reverse = true;
			}
			else
			{
				reverse = false;
			}

			bool road_is_correct = false;
						
			// Needs at least one waypoint on each side. The nearest index must be 1 to Count minus
			// 3, or the result is false.
			if(waypoint_index < _route_data.Segments[curr_Segment].Waypoints.Count - 2 && waypoint_index > 0)
			{
				
					Vector3 wrong_vect1 = _route_data.Segments[curr_Segment].
						Waypoints[waypoint_index] - 
							_route_data.Segments[curr_Segment].
							Waypoints[waypoint_index + 1];

					// wrong_vect1 points from the next waypoint back to the current one, against
					// waypoint order. Example: car heading exactly that way gives 0 degrees, so
					// the road counts as wrong. Facing with the order gives about 180 degrees.
					float angle_diff = Vector3.Angle(wrong_vect1, transform.forward);

					if(angle_diff < 5)
					{
						road_is_correct = false;
					}
					else
					{
						road_is_correct = true;
					}

					if(angle_diff > 135)
					{
						goingwrongway = false;
					}
				
			}
			else
			{
				return false;
			}

			if(!road_is_correct)
			{
				// Local z velocity over 1 means forward motion. Reversing, or nearly stopped,
				// while facing the wrong way is not flagged.
				if(transform.InverseTransformDirection(rigidbody.velocity).z > 1)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}				
		else
		{

			_prev_posn = transform.position;
			return false;
				
		}
	}
	
	/// <summary>
	/// Hitting a car tagged "ai_car" sets its flag and stops scanning contacts. Contacts named
	/// "LAMP" set the lamppost flag. Neither flag is set while its notice is showing.
	/// </summary>
	void OnCollisionEnter(Collision collision) 
	{
		
		foreach (ContactPoint contact in collision.contacts) 
		
		{
			if(contact.otherCollider.tag=="ai_car")
				{
				if(PlayerPrefs.GetInt("minimap_tutorial")==4)
				{
					ui.showHittingVehiclesRule();
					
				}
				if (!hit_car.activeSelf)
				{
					hit_car_on = true;
				}
					
					break;
				}
			
			else if (contact.otherCollider.transform.name == "LAMP")
			{
				if (!hit_lamppost.activeSelf)
				{
					
					hit_lamppost_on = true;
				
					
				}
			}
		}
	}
	
	/// <summary>
	/// Index of the group whose _position is nearest the car, logging that distance. Returns 0 when
	/// there are no groups.
	/// </summary>
	private int ClosestGroup()
	{
		float d = 10000;
		int k = 0;
		for (int i = 0; i < _route_data.Groups.Count; i++)
		{
			if (Vector3.Distance(transform.position, 
			                     _route_data.Groups[i]._position) < d)
			{
				d = Vector3.Distance(transform.position, 
				                     _route_data.Groups[i]._position);
				k = i;
			}
		}
		UnityEngine.Debug.Log(d);
		return k;
	}

	/// <summary>
	/// Moves to a group closer than the current one only if one of its roads starts with the same
	/// segment index as the car's current road. Each accepted group lowers d, so later ones must be
	/// closer still. Example: current at 30, group A at 20 sharing the road is taken, group B at 10
	/// not sharing it is skipped. Segments[0] is read, so every road needs a segment.
	/// </summary>
	private int AdjacentGroup()
	{
		List<int> road_list;
		float d;
		int k = _group_index;
		int duplicated_roads=0;
		bool correct_road=false;
		d = Vector3.Distance(transform.position,_route_data.Groups[_group_index]._position);
		for (int i = 0; i < _route_data.Groups.Count; i++)
		{
			
			if (Vector3.Distance(transform.position, 
			                     _route_data.Groups[i]._position) <d)
			{
				
				road_list=new List<int>();
				duplicated_roads = 0;
				for(int j = 0; j < _route_data.Groups[i].Roads.Count; j++)
				{
					for(int k1 = 0; k1 < _route_data.Groups[_group_index].Roads.Count; k1++)
					{
						
						if(_route_data.Groups[i].Roads[j].Segments[0]==_route_data.Groups[_group_index].Roads[k1].Segments[0])
						{
							duplicated_roads++;
						}
						
						// Adds j once per road of the current group, so road_list holds every road
						// index of group i, repeated.
						road_list.Add(j);
					}
				}
				
				if(duplicated_roads>0)
				{
					correct_road=false;
					for(int k1 = 0; k1 < road_list.Count; k1++)
					{
						
						if(_route_data.Groups[i].Roads[road_list[k1]].Segments[0]==_route_data.Groups[_group_index].Roads[_road_index].Segments[0])
						{
							correct_road=true;
						}
					}
					
					if(correct_road)
					{
						
						d = Vector3.Distance(transform.position,
				                     _route_data.Groups[i]._position) ;
						k = i;
					}
				}
			}
			
		}
		return k;
	}
	/// <summary>
	/// Sets _junction_index to the nearest junction. When that changes, it rebuilds Signals from
	/// the new junction's direct children and drops any crossing being tracked.
	/// </summary>
	void findJunction()
	{
		
		float dis=10000;
		int ji=0;
		
		float dot1=0,dot2;
		
		// Reads Junctions[0], so an empty junction list throws here.
		Vector3 vect1 = transform.position-Junctions[0].transform.position;
		dot1 = vect1.x / vect1.magnitude;
		
		for(int n=0;n<Junctions.Count;n++)
		{
			
			if(Vector3.Distance(transform.position,Junctions[n].transform.position)<dis)
				{
					Vector3 vect2 = transform.position-Junctions[n].transform.position;
					dot2 = vect2.x / vect2.magnitude;
					
					dis=Vector3.Distance(transform.position,Junctions[n].transform.position);
					ji=n;
					dot1=dot2;
				}
			
		}
		if(ji!=_junction_index)
		{
			
			Signals= new List<GameObject>();	
			foreach(Transform k in Junctions[ji].transform)
			{
				
				Signals.Add(k.gameObject);
			}
			// A crossing still tracked belongs to the junction the car has left.
			tracking_crossing=false;
			left_crossing=false;
		}
			
		
		_junction_index=ji;
		

	}
	
	/// <summary>
	/// The nearest "Collider" child is searched only while no crossing is being tracked, so the
	/// tracked signal stays fixed until left_crossing resolves. Otherwise dis stays 10000 and the
	/// range checks below are skipped.
	/// </summary>
	bool crossedRed()
	{
		float dis=10000;
		int ji=0;
		
		if(!tracking_crossing&&!left_crossing)
		for(int n=0;n<Signals.Count;n++)
		{
			
			foreach(Transform k in Signals[n].transform)
			{
				if(k.gameObject.name=="Collider")
				{
				if(Vector3.Distance(transform.position,k.gameObject.transform.position)<dis)
				{
					
					dis=Vector3.Distance(transform.position,k.gameObject.transform.position);
					ji=n;
					_signal_index=ji;
					
				}
				}
			}
		}
		// Red counts as on when the watched signal has a child named "red" with its renderer
		// enabled.
		bool red_on =false;
				
				foreach(Transform k in Signals[_signal_index].transform)
			{
				if(k.gameObject.name=="red")
				{
					if(k.gameObject.renderer.enabled)
					{
						red_on=true;
					}
				}
			}
		
		// Between 40 and 60 units from a red signal, with no crossing tracked: if the junction's
		// timer is between 3 and 4, that signal turns green and the timer resets. Otherwise
		// active_signal becomes the previous index, wrapping from 0 to noofsignals minus 1.
		// Example: 4 signals, watched index 0, gives 3.
		if(dis<60&&dis>40&&red_on)
		{
			if(Junctions[_junction_index].GetComponent<Signals>().timer<4&&
			Junctions[_junction_index].GetComponent<Signals>().timer>3)
				{
					Junctions[_junction_index].GetComponent<Signals>().active_signal=_signal_index;
					Junctions[_junction_index].GetComponent<Signals>().timer=0;
					Junctions[_junction_index].GetComponent<Signals>().greenOn=true;
					Junctions[_junction_index].GetComponent<Signals>().setGreen(_signal_index);
				}
			
			else
			{
			if(_signal_index>0)
			Junctions[_junction_index].GetComponent<Signals>().active_signal=_signal_index-1;
			else
			Junctions[_junction_index].GetComponent<Signals>().active_signal=Junctions[_junction_index].GetComponent<Signals>().noofsignals-1;
			}
		}
		// Between 100 and 110 units from a signal that is not red, the junction timer is reset.
		// This also needs no tracked crossing, since dis stays 10000 otherwise.
		if(dis>100&&dis<110&&!red_on)
		{
			Junctions[_junction_index].GetComponent<Signals>().timer=0;
		}

		Vector3 collider_pos=new Vector3();
		// Both branches share one crossing state. Within 20 units of the collider (height ignored)
		// tracking starts, beyond 50 units the exit is recorded, and then the car counts as having
		// crossed if it ended nearer the junction than it started. red_on is read at exit time, so
		// a crossing begun on green and finished on red returns true.
		foreach(Transform k in Signals[_signal_index].transform)
			{
				if(k.gameObject.name=="Collider")
				{
					if(red_on)
					{
						collider_pos=k.gameObject.transform.position;
						collider_pos.y=transform.position.y;
					if(Vector3.Distance(transform.position,collider_pos)<20&&!tracking_crossing)
					{
						tracking_crossing=true;
						crossing_start=transform.position;
						crossing_signal_pos=k.gameObject.transform.position;
						crossing_signal_pos.y=transform.position.y;
						crossing_junction_index=_junction_index;
					}
					if(Vector3.Distance(transform.position,crossing_signal_pos)>50&&tracking_crossing&&!left_crossing)
					{
						left_crossing=true;
						crossing_end=transform.position;	
					}
					
					
				if(left_crossing)
				{
						
					tracking_crossing=false;
					left_crossing=false;
					
					float d1=Vector3.Distance(crossing_start,Junctions[crossing_junction_index].transform.position);
					float d2=Vector3.Distance(crossing_end,Junctions[crossing_junction_index].transform.position);
					if(d2<d1)
					{
						return true;
					}
				}
			}
				else
				{
					// Same tracking when the light is not red, but a completed crossing adds to
					// objective objno(15) instead of returning true.
					collider_pos=k.gameObject.transform.position;
					collider_pos.y=transform.position.y;
					if(Vector3.Distance(transform.position,collider_pos)<20&&!tracking_crossing)
					{
						tracking_crossing=true;
						crossing_start=transform.position;
						crossing_signal_pos=k.gameObject.transform.position;
						crossing_signal_pos.y=transform.position.y;
						crossing_junction_index=_junction_index;
					}
					if(Vector3.Distance(transform.position,crossing_signal_pos)>50&&tracking_crossing&&!left_crossing)
					{
						left_crossing=true;
						crossing_end=transform.position;
					}
					
					
				if(left_crossing)
				{
						
					tracking_crossing=false;
					left_crossing=false;
					
					float d1=Vector3.Distance(crossing_start,Junctions[crossing_junction_index].transform.position);
					float d2=Vector3.Distance(crossing_end,Junctions[crossing_junction_index].transform.position);
					if(d2<d1)
					{
						string objective_key="obj"+objno(15).ToString();
						PlayerPrefs.SetFloat(objective_key,PlayerPrefs.GetFloat(objective_key)+1);
						GameObject.Find("UI Root").GetComponent<UIFlow>().achievementpop(objno(15));
					}
				}
				}
				}
			}
		
		return false;
	}
	/// <summary>
	/// Returns slot j*17+objn for the first j in the level's range (0 and 1 on level 1, otherwise 2
	/// and 3) whose "objdone" key is 0. If both are done, the last j's slot is returned anyway.
	/// Example: level 1, objn 9, objdone9 set gives 26.
	/// </summary>
	private int objno(int objn)
	{
		int slot=0;
		int fr;
		int to;
		if(PlayerPrefs.GetInt("level")==1)
		{
			fr=0;
			to=2;
		}
		else
		{
			fr=2;
			to=4;
		}
		for(int j=fr;j<to;j++)
		{
			slot=j*17+objn;
			string done_key="objdone"+slot.ToString();
			if(PlayerPrefs.GetInt(done_key)==0)
			{
				break;
			}
		}
		
		return slot;
		
	}
	/// <summary>
	/// True when the watched signal's collider is within 100 units of the last waypoint of the
	/// current road's first segment, and that road has more than one segment. The road direction
	/// minus _car_direction must also be under 0.2, and forward speed over 2. The difference is
	/// signed, so any negative value passes.
	/// </summary>
	bool nearSignal()
	{	
		Vector3 collider_pos = new Vector3();
		foreach(Transform k in Signals[_signal_index].transform)
		{
			if(k.gameObject.name=="Collider")
			{
				// Stays at the origin if the signal has no "Collider" child.
				collider_pos=k.gameObject.transform.position;
			}
			
		}
		
		if(Vector3.Distance(collider_pos,_route_data.Segments[_route_data.Groups[_group_index].
	                                           Roads[_road_index].Segments[0]].Waypoints[_route_data.
			                                                                                 Segments[_route_data.
			      	                                                            Groups[_group_index].
				                                                            Roads[_road_index].
				                                                            Segments[0]].Waypoints.Count - 1])<100
				                                                            &&
				                                                            _route_data.Groups[_group_index].
				                                                            Roads[_road_index].Segments.Count>1)
		{



			Vector3 vect1 = _route_data.Segments[_route_data.Groups[_group_index].
			                                     Roads[_road_index].Segments[0]].
				Waypoints[_route_data.
                          Segments[_route_data.
                                                            Groups[_group_index].
                                                            Roads[_road_index].
                                                            Segments[0]].Waypoints.Count - 2] - 
						_route_data.Segments[_route_data.
			                                                            Groups[_group_index].
				                                                            Roads[_road_index].
				                                                            Segments[0]].
						Waypoints[_route_data.
			                                                                                 Segments[_route_data.
			      	                                                            Groups[_group_index].
				                                                            Roads[_road_index].
				                                                            Segments[0]].Waypoints.Count - 1];




			// X cosine of the segment's last step taken backward, matching the backward travel
			// vector WrongWay uses for _car_direction.
			float road_direction = vect1.x / vect1.magnitude;

			float forward_speed=transform.InverseTransformDirection(rigidbody.velocity).z;
			
			if(road_direction-_car_direction<0.2f&&forward_speed>2)
			{
				return true;
			}
		}
		
		
		return false;
	}
	/// <summary>
	/// Steps from map_posn toward dest_posn by one unit of full 3D distance until the point leaves
	/// the map camera's 10%-90% viewport, or after 1000 steps. The arrow goes there at the
	/// destination's height.
	/// </summary>
	void PlaceArrow(Vector3 map_posn, Vector3 dest_posn)
	{
		float x_diff = map_posn.x - dest_posn.x;
		float z_diff = map_posn.z - dest_posn.z;
		float dist = Vector3.Distance(map_posn, dest_posn);
		float x = x_diff / dist;
		float z = z_diff / dist;
		Vector3 new_posn = new Vector3();
		Vector3 unit_vect = new Vector3();
		unit_vect.y = 0;
		unit_vect.x = x;
		unit_vect.z = z;
		new_posn = map_posn;
		int k = 0;
		while (true)
		{
			new_posn -= unit_vect;
			k++;
			Vector3 viewport_pos = _map_camera.camera.WorldToViewportPoint(new_posn);
			
			if (viewport_pos.x < 0.1 || viewport_pos.x > 0.9  || viewport_pos.y < 0.1 || viewport_pos.y > 0.9 || k > 1000)
			{
				break;
			}
		}
		
		new_posn.y = dest_posn.y;
		_direction_arrow.transform.position = new_posn;
		
		Vector3 heading = dest_posn - map_posn;
		heading.y=0;
		
		Quaternion rotation=Quaternion.FromToRotation(map_posn,heading);
				_direction_arrow.transform.rotation=Quaternion.Euler(0,rotation.eulerAngles.y-90,0);
	}
	
	/// <summary>
	/// Turns the arrow to face the destination, then zeroes its roll so it stays level.
	/// </summary>
	void Place3dArrow()
	{
		if(!_direction_arrow.activeSelf)
		_direction_arrow.SetActive(true);
		
		Vector3 angles=new Vector3();
		
		
		_direction_arrow.transform.LookAt(destination_position.transform);
		angles=_direction_arrow.transform.localEulerAngles;
		angles.z=0;
		_direction_arrow.transform.localEulerAngles=angles;
	}
	
	
	
	/// <summary>
	/// Re-picks the nearest waypoint in the current group, then lifts the car 2 units above it and
	/// turns it along waypoint order. The last waypoint of a segment uses the step from the
	/// waypoint before it.
	/// </summary>
	public void respawncar()
	{
		GetSegment(_group_index);
		Vector3 waypoint;
		Vector3 next_waypoint;
		if(_waypoint_index<
		_route_data.Segments[_route_data.Groups[_group_index].
		                                           Roads[_road_index].Segments[_segment_index]].Waypoints.Count-1)
		{
			waypoint=_route_data.Segments[_route_data.Groups[_group_index].
		                                           Roads[_road_index].Segments[_segment_index]].Waypoints[_waypoint_index];
			
			next_waypoint=_route_data.Segments[_route_data.Groups[_group_index].
		                                           Roads[_road_index].Segments[_segment_index]].Waypoints[_waypoint_index+1];
		
		}
		else
		{
			waypoint=_route_data.Segments[_route_data.Groups[_group_index].
		                                           Roads[_road_index].Segments[_segment_index]].Waypoints[_waypoint_index-1];
			
			next_waypoint=_route_data.Segments[_route_data.Groups[_group_index].
		                                           Roads[_road_index].Segments[_segment_index]].Waypoints[_waypoint_index];
			
			
		}
			
		Vector3 v1=waypoint-next_waypoint;	
		Vector3 v2= transform.forward;
		
		
		
		float a1 = Vector3.Angle(v1,v2);
		// 180 minus the angle to waypoint-next_waypoint equals the angle to the road direction
		// next_waypoint-waypoint.
		a1=180-a1;
		
		waypoint.y=waypoint.y+2;
		transform.position=waypoint;
		float a2=transform.eulerAngles.y;
		
		// Maps the yaw into -180 to 180; the road's side of the heading picks the turn side.
		if(a2>180)
		a2=a2-360;
		
		// Example: car facing exactly against the road gives an angle of 0, so a1 is 180 and the
		// car turns around.
		if(Vector3.Cross(v1,v2).y>0)
		a2=a2+a1;
		else
		a2=a2-a1;
		transform.eulerAngles=new Vector3(0,a2,0);
		
	}
	
	private void OnGUI()
	{
	}
		
	
	void displayBrokenRules()
	
	{
		bool show_notices= true;
		// When the UI clears display_rules, every notice is hidden and the flag is set back;
		// show_notices is always true.
		if(!ui.display_rules || !show_notices)
		{
			ui.display_rules = true;
			changed_lanes.SetActive(false);
			wrong_way.SetActive(false);
			crossed_red.SetActive(false);
			hit_car.SetActive(false);
			hit_lamppost.SetActive(false);
			ui.lowfuelmessage.SetActive(false);
		}
		
		// Checked in order: fuel, lane, wrong way, red light, car hit, lamppost. Each one that
		// fires sets rules_timer to 5, so at most one fires per call and the rest wait.
		if(fuel_low_on && rules_timer <= 0 && show_notices)
		{
			rules_timer = 5;
			ui.lowfuelmessage.SetActive(true);
			fuel_low_on=false;
		}
		
		if(changed_lanes_on && rules_timer < 0 && show_notices)
		{
			cash=cash-0.02f;
			rules_timer = 5;
			
			changed_lanes.SetActive(true);
			changed_lanes_on=false;
		}
		
		
		if(wrong_way_on && rules_timer <= 0 && show_notices)
		{
			// Random.Range with int bounds returns 0 or 1, so each of the two rule sounds plays
			// half the time on average.
			if(Random.Range(0,2)==1)
			{
				GameObject.Find("MainCamera").GetComponent<soundswitching>().rule1.Play();
			}
			else
			{
				GameObject.Find("MainCamera").GetComponent<soundswitching>().rule2.Play();
			}
			
			// Penalties are 10 for wrong way, 15 for a red light and 5 for either collision. With
			// a passenger selected, the same amount also goes into rules_broken_total.
			ui.plyr.increasecash(-10);
			if(passenger_selected)
			{
				rules_broken_total=rules_broken_total+10;
			}
			rules_timer = 5;
			wrong_way.SetActive(true);
			wrong_way_on=false;
			brokearule=true;
		}
		
		
		
		if(crossed_red_on && rules_timer <= 0 && show_notices)
		{
			if(Random.Range(0,2)==1)
			{
				GameObject.Find("MainCamera").GetComponent<soundswitching>().rule1.Play();
			}
			else
			{
				GameObject.Find("MainCamera").GetComponent<soundswitching>().rule2.Play();
			}
			
			ui.plyr.increasecash(-15);
			
			if(passenger_selected)
			{
				rules_broken_total=rules_broken_total+15;
			}
			rules_timer = 5;
			crossed_red.SetActive(true);
			crossed_red_on=false;
			brokearule=true;
		}
		
		
		
		if(hit_car_on && rules_timer <= 0 && show_notices)
		{
			if(Random.Range(0,2)==1)
			{
				GameObject.Find("MainCamera").GetComponent<soundswitching>().rule1.Play();
			}
			else
			{
				GameObject.Find("MainCamera").GetComponent<soundswitching>().rule2.Play();
			}
			
			ui.plyr.increasecash(-5);
			if(passenger_selected)
			{
				rules_broken_total=rules_broken_total+5;
			}
			
			rules_timer = 5;
			hit_car.SetActive(true);
			hit_car_on=false;
			brokearule=true;
		}
		
		
		
		if(hit_lamppost_on && rules_timer <= 0 && show_notices)
		{
			if(Random.Range(0,2)==1)
			{
				GameObject.Find("MainCamera").GetComponent<soundswitching>().rule1.Play();
			}
			else
			{
				GameObject.Find("MainCamera").GetComponent<soundswitching>().rule2.Play();
			}
			
			ui.plyr.increasecash(-5);
			if(passenger_selected)
			{
				rules_broken_total=rules_broken_total+5;
			}
			
			rules_timer = 5;
			hit_lamppost.SetActive(true);
			hit_lamppost_on=false;
			brokearule=true;
			crashed=true;
		}
		
		
		// Counts the notice down. When it reaches zero, objective objno(11) goes up by one and
		// every notice is hidden, including the low-fuel message.
		if(rules_timer > 0)
		{
			rules_timer -= Time.deltaTime;
			if(rules_timer <= 0)
			{
				string objective_key="obj"+objno(11).ToString();
			PlayerPrefs.SetFloat(objective_key,PlayerPrefs.GetFloat(objective_key)+1);
					GameObject.Find("UI Root").GetComponent<UIFlow>().achievementpop(objno(11));	
				
				if(changed_lanes.activeSelf)
				{
					changed_lanes.SetActive(false);
				}
				if(wrong_way.activeSelf)
				{
					wrong_way.SetActive(false);
				}
				if(crossed_red.activeSelf)
				{
					crossed_red.SetActive(false);
				}
				if(hit_car.activeSelf)
				{
					hit_car.SetActive(false);
				}
				if(hit_lamppost.activeSelf)
				{
					hit_lamppost.SetActive(false);
				}
				if(ui.lowfuelmessage.activeSelf)
				{
					ui.lowfuelmessage.SetActive(false);
				}
			}
		}
	}
}

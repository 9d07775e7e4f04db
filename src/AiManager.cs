/*
 * Spawns AI cars from a prefab list at random intervals while fewer than MAX_AI exist. Update sums
 * frame time and, once its whole seconds exceed the drawn interval, calls generateAi and draws a
 * new interval; removeMe lowers the count that generateAi checks.
 */
using UnityEngine;

public class AiManager : MonoBehaviour {
	public const int MAX_AI = 15;
	public GUIText _show_ai;
	public int _min_interval = 10;
	public int _max_interval = 20;
	float _time;
	int _interval;
	public string[] _waypoint_ids;
	public GameObject[] _ai_cars; 
	public WayPointsCache _cache;
	int current_number_of_ai ;
	// Use this for initialization
	void Start () {
		_waypoint_ids = new string[]{"R1","R2","L1","L2"};
		_interval = Random.Range(_min_interval , _max_interval);
	}
	
	// Update is called once per frame
	void Update () {
		_time += Time.deltaTime;
		// With _interval at 10, the spawn happens once _time reaches 11, because the float is
		// truncated before the strict comparison.
		if((int)_time > _interval){
		  int direction_index = Random.Range(0,1);
			generateAi(direction_index);
		   _interval = Random.Range(_min_interval,_max_interval);
		   _time = 0;
		}
	}
	
	public void removeMe(){
		current_number_of_ai--;
	}
	
	void generateAi(int direction){
		if(current_number_of_ai < MAX_AI){
		   int waypoint_id  = Random.Range(0,_waypoint_ids.Length);
		   // Each id must match a STREET_ID member name, or Enum.Parse throws.
		   AiSetup.STREET_ID street_id = (AiSetup.STREET_ID)System.Enum.Parse( typeof( AiSetup.STREET_ID ),_waypoint_ids[waypoint_id]);
		   int car_id = Random.Range(0,_ai_cars.Length);
		   GameObject car_prefab = _ai_cars[car_id];
		   AiSetup script = car_prefab.GetComponent<AiSetup>();
		   script._street_id = street_id;
		   script._cache = _cache;
		   script._ai_manager = this;
		   Instantiate(car_prefab);
		   current_number_of_ai ++;
		}
	}
}

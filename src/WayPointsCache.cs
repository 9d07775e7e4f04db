/*
 * Collects waypoint containers, each paired with a reverse flag, into one of four fixed-size
 * arrays chosen by current_stat. A single shared cursor, count, decides the slot written in
 * whichever array is active, and resetQueue rewinds that cursor so later calls overwrite from
 * index 0.
 */
using UnityEngine;

[System.Serializable]
public class WaypointM{
	public Transform _wp_container;
	public bool _reverse;
}
public class WayPointsCache : MonoBehaviour {
	public Transform[] waypoints_r;
	public Transform[] waypoint_r2;
	public Transform[] waypoints_l;
	public Transform[] waypoints_l2;

	public WaypointM[] _total_cache_r1 = new WaypointM[15];
	public WaypointM[] _total_cache_r2 = new WaypointM[15];
	public WaypointM[] _total_cache_l1 = new WaypointM[15];
	public WaypointM[] _total_cache_l2 = new WaypointM[15];
	
	private int count = 0;

	public wpar current_stat = wpar.L1;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Writes to the array picked by current_stat at index count. Once count reaches that array's
	/// length (15 by default), the entry is dropped. Because count is shared, switching
	/// current_stat without resetQueue continues at the old index in the new array; e.g. after 3 L1
	/// entries, the first R1 entry lands in slot 3.
	/// </summary>
	public void queueToWaypointCache(Transform container, bool reverse){
		switch(current_stat){
			
		case wpar.L1:
			if(count<_total_cache_l1.Length){
				WaypointM newWP = new WaypointM();
				
				newWP._reverse = reverse;
				newWP._wp_container = container;
				_total_cache_l1[count] = newWP;
				count++;
			}
			break;
		case wpar.L2:
			if(count<_total_cache_l2.Length){
				WaypointM newWP = new WaypointM();
				
				newWP._reverse = reverse;
				newWP._wp_container = container;
				_total_cache_l2[count] = newWP;
				count++;
			}
			break;
		case wpar.R1:
			if(count<_total_cache_r1.Length){
				WaypointM newWP = new WaypointM();
				
				newWP._reverse = reverse;
				newWP._wp_container = container;
				_total_cache_r1[count] = newWP;
				count++;
			}
			break;
		case wpar.R2:
			if(count<_total_cache_r2.Length){
				WaypointM newWP = new WaypointM();
				
				newWP._reverse = reverse;
				newWP._wp_container = container;
				_total_cache_r2[count] = newWP;
				count++;
			}
			break;
		}
	}

	/// <summary>
	/// Only rewinds the cursor; existing entries stay in the arrays until they are overwritten.
	/// </summary>
	public void resetQueue(){
		count = 0;
	}
}

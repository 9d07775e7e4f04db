/*
 * Finds the children named start and end under the assigned sector transform and exposes end minus
 * start as the lane direction. Without a sector, the direction stays zero.
 */
using UnityEngine;

public class LaneData : MonoBehaviour 
{
	public Transform _sector;
	private Transform _start, _end;
	private Vector3 _direction_vector;
	
	public Vector3 direction_vector{
		get{return _direction_vector;}
	}
	
	void Start () 
	{
		if(_sector)
		{
			foreach(Transform lane_sector in _sector)
			{
				if(lane_sector.name=="start")
				{
					_start = lane_sector;
				}
				
				if(lane_sector.name=="end")
				{
					_end = lane_sector;
				}
			}
						
			
			_direction_vector = _end.position - _start.position;
		}
	}
	
	
	void Update () 
	{
		
	}
}

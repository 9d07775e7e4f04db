/*
 * Holds an ordered list of Roads objects that together form one route.
 */
using System.Collections.Generic;


public class RouteData
{
	private List<Roads> _roads; 
	public RouteData()
	{
		_roads = new List<Roads>();
	}
	
	public void AddRoad(Roads road){	_roads.Add (road);	}
	
	public List<Roads> Roads
	{	get {	return _roads;}	}
}

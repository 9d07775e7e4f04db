/*
 * Parses the level's route XML into lists: segments of waypoints, roads made of segment indices,
 * and routes and groups made of roads. Read must run after construction before the Segments,
 * Routes and Groups properties hold anything, and each call appends to the same lists. Roads,
 * routes and groups refer to earlier entries by their index in document order, so segments are
 * parsed before roads, and roads before routes and groups.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

//read predefined route data 
public class ReadRoute{
	private XmlDocument _route_data_doc;
	private List<SegmentData> _segments;

	//public access data for segments
	public List<SegmentData> Segments{
		get{return _segments;}
	}
	
	/// <summary>
	/// Roads have no public property. They are reached only through the routes and groups that name
	/// them.
	/// </summary>
	private List<Roads> _roads;
	//public access data for routes
	public List<RouteData> Routes{
		get{return _routes;}
	}
	
	private List<RouteData> _routes;
	//public access data for groups
	public List<GroupData> Groups{
		get{return _groups;}
	}
	
	private List<GroupData> _groups;
	
	public ReadRoute()
	{
		_route_data_doc = new XmlDocument();
		_segments = new List<SegmentData>();
		_roads = new List<Roads>();
		_routes = new List<RouteData>();
		_groups = new List<GroupData>();
	}
	
	/// <summary>
	/// Level 1 reads the "waypoints" resource and any other level reads "waypoints2". If the
	/// resource is missing, waypoints_text is null and the .text access throws.
	/// </summary>
	public void Read(){
		TextAsset waypoints_text;
		if(PlayerPrefs.GetInt("level") == 1 )
			waypoints_text = (TextAsset)Resources.Load("waypoints", typeof(TextAsset));
		else
			waypoints_text = (TextAsset)Resources.Load("waypoints2", typeof(TextAsset));
		
		_route_data_doc.LoadXml(waypoints_text.text);
		
		XmlNodeList segment_node = _route_data_doc.SelectNodes("routes/segment");
		
		//reading segments
		foreach(XmlElement segment in segment_node)
		{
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
				
				// Each heading is appended to the segment created last, keeping file order.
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
				_roads[_roads.Count - 1].AddSegment(int.Parse(segnum.GetAttribute("name")));
				// Every segment that some road names gets Type "road". Segments used only directly
				// keep whatever Type SegmentData starts with.
				_segments[int.Parse(segnum.GetAttribute("name"))].Type = "road";	// change to road type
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
				// A segment entry is wrapped in a new one-segment road. Any other type is an index
				// into _roads and throws when it is out of range.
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
		
		XmlNodeList group_node = _route_data_doc.SelectNodes("routes/group");
		//reading groups
		foreach(XmlElement group in group_node)
		{
			GroupData groupdata = new GroupData();
			// The group's own position comes from its x, y and z attributes, read with the same
			// culture rule as waypoints.
			groupdata._position.x = float.Parse(group.GetAttribute("x"), CultureInfo.InvariantCulture);
			groupdata._position.y = float.Parse(group.GetAttribute("y"), CultureInfo.InvariantCulture);
			groupdata._position.z = float.Parse(group.GetAttribute("z"), CultureInfo.InvariantCulture);
			_groups.Add(groupdata);
			
			// Group children use the element name segment_or_road_group, but follow the same type
			// rule as routes.
			XmlNodeList roadsegs = group.SelectNodes("segment_or_road_group");
			foreach(XmlElement roadseg in roadsegs)
			{
				if (roadseg.GetAttribute("type") == "segment")
				{
					Roads newroad = new Roads();
					newroad.AddSegment(int.Parse(roadseg.GetAttribute("name")));
					_groups[_groups.Count - 1].AddRoad(newroad);
				}
				else
				{
					_groups[_groups.Count - 1].AddRoad(_roads[int.Parse(roadseg.GetAttribute("name"))]);
				}
			}
		}	
	}
	
}

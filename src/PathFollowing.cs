using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;


public class PathFollowing : MonoBehaviour {
	
	private XmlDocument _route_data_doc;
	private List<SegmentData> _segments;
	private List<Roads> _roads;
	private List<RouteData> _routes;
	public GameObject _heading_prefab;
	public bool _render_route;
	// Use this for initialization
	void Start () {
		_route_data_doc=new XmlDocument();
		// No resolver, so external references in the XML are not fetched.
		_route_data_doc.XmlResolver=null;
		_segments=new List<SegmentData>();
		_roads=new List<Roads>();
		_routes=new List<RouteData>();
		
		TextAsset waypoints_text = (TextAsset)Resources.Load(PlayerPrefs.GetInt("level") == 1 ? "waypoints" : "waypoints2", typeof(TextAsset));
		// The level's file (waypoints for level 1, else waypoints2) must be a Resources asset, or
		// the load returns null and Start fails.
		_route_data_doc.LoadXml(waypoints_text.text);
		
		//Parse all the 'segment' nodes and add them to the segment list.
		XmlNodeList segment_list = _route_data_doc.SelectNodes("routes/segment");
		foreach (XmlElement node in segment_list)
		{
			_segments.Add(new SegmentData());
			
			XmlNodeList segment_child_list = node.SelectNodes("heading");
			// The path length is summed over the waypoints but is never stored.
			float length = 0;
			bool first = true;
			Vector3 last_pos = new Vector3();
			foreach (XmlElement segment_node in segment_child_list)
			{
				Vector3 pos = new Vector3();
				// The file is written with '.' decimals, whatever the device's locale.
				pos.x = float.Parse(segment_node.GetAttribute("x"), CultureInfo.InvariantCulture);
				pos.y = float.Parse(segment_node.GetAttribute("y"), CultureInfo.InvariantCulture);
				pos.z = float.Parse(segment_node.GetAttribute("z"), CultureInfo.InvariantCulture);
				_segments[_segments.Count-1].AddWaypoint(pos);
				if(first)
				{
					last_pos = pos;
					first = false;
				}
				else
				{
					length += Vector3.Distance(last_pos, pos);
					last_pos = pos;
				}
			}
		}
		
		//loop through all the roads
		XmlNodeList road_list = _route_data_doc.SelectNodes("routes/road");
		foreach (XmlElement node in road_list)
		{
			_roads.Add(new Roads());
			
			XmlNodeList segment_child_list = node.SelectNodes("segment");
			foreach (XmlElement segment_node in segment_child_list)
			{
				//add the road segments
				_roads[_roads.Count-1].AddSegment(int.Parse(segment_node.GetAttribute("name")));
			}
		}
		
		//Loop through all the routes
		XmlNodeList route_list = _route_data_doc.SelectNodes("routes/route");
		foreach (XmlElement node in route_list)
		{
			_routes.Add(new RouteData());
			
			XmlNodeList route_road_or_segment_list = node.SelectNodes("segment_or_road");
			
			foreach (XmlElement segment_node in route_road_or_segment_list)
			{
				// A single segment is wrapped in a new road so every route entry is a road.
				if(segment_node.GetAttribute("type") == "segment")
				{
					//add the road segments
					Roads road = new Roads();
					road.AddSegment(int.Parse(segment_node.GetAttribute("name")));
					_routes[_routes.Count-1].AddRoad(road);
				}
				else
				{
					// Here the name is an index into the road list, so roads must be listed before
					// routes refer to them.
					_routes[_routes.Count-1].AddRoad(_roads[int.Parse(segment_node.GetAttribute("name"))]);
				}
				
			}
		}
		_render_route = true;


	}
	void FixedUpdate () {
		rigidbody.AddForce(new Vector3(0,0,10));
	}
	// Update is called once per frame
	void Update () {
		//temp code that renders markers
		if (_render_route)
		{
			// Draws only route index 1 and only the first segment of each road; it needs at least
			// two routes.
			for (int route = 1, road = 0; road < _routes[route].Roads.Count; road++)
			{	
				//render all the segments
				for (int p = 0; p < _segments[_routes[route].Roads[road].Segments[0]].Waypoints.Count; p++)
				{
					Instantiate (_heading_prefab, _segments[_routes[route].Roads[road].Segments[0]].Waypoints[p], Quaternion.Euler(0, 0, 0));
				}
			}
			// Cleared so the markers are made only once.
			_render_route = false;
		}
	}

}

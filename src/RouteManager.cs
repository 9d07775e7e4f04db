/*
 * Runs an in-game editor for segments of start, waypoint and end markers and for roads, routes and
 * groups built from them. OnGUI buttons and the window drawn by RenderScrollView add or delete
 * markers, change the working height and combine selected segments or roads. Update drags a picked
 * waypoint and, when a flag asks, lays the current segment's heading markers along a MyBezier
 * curve. Segments sit in the parallel lists routes and route_object, and everything else refers to
 * them by list index, so removals renumber those references. save writes it all to XML, and load,
 * called from Start, replays it through the add methods.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Collections.Generic;

public class RouteManager : MonoBehaviour {

	/// <summary>
	/// Position and rotation of the last placed marker, written by each add method before it
	/// instantiates prefabs.
	/// </summary>
	private Vector3 p_pos;
	private Vector3 p_rot;
	private RaycastHit hitinfo;
	
	/// <summary>
	/// True while the left button holds a picked waypoint; Update moves that object to the mouse
	/// each frame until the button is released.
	/// </summary>
	private bool clicked;
	
	public GameObject start_prefab;
	public GameObject end_prefab;
	public GameObject group_prefab;
	public GameObject waypoint_prefab;
	public GameObject heading_prefab;
	public GameObject route_prefab;

	/// <summary>
	/// One entry per segment. Its index is also the name of the segment's container and the number
	/// that roads, routes and groups store.
	/// </summary>
	public List<WayPointData> routes;
	/// <summary>
	/// Current segment that Waypoint, End, Delete, Focus and Make Group act on. It is -1 before any
	/// segment exists and after load, so Update can count it up through the loaded segments.
	/// </summary>
	public int route_index;
	
	/// <summary>
	/// Current segment's waypoints with the first and last repeated twice each, rebuilt for every
	/// heading layout.
	/// </summary>
	private GameObject[] waypoints_array;
	
	/// <summary>
	/// Parallel to routes: the parent object of each segment's markers, named by its index so a
	/// raycast hit on a child can find its segment.
	/// </summary>
	private List<GameObject> route_object;
	
	/// <summary>
	/// Set by the add methods and by Delete to ask Update for another heading layout of the current
	/// segment.
	/// </summary>
	private bool waypoint_added;
	private bool endpoint_added;
	private bool waypoint_deleted;
	
	private bool refresh;
	/// <summary>
	/// Waypoint index within its segment, read from the picked object's name; 0 means the start
	/// point.
	/// </summary>
	private int selected_waypoint;
	private GameObject selected_gameobject;
	
	/// <summary>
	/// True only during startup, while Update steps route_index through each loaded segment, one
	/// per frame. The add methods skip their 3-unit offset while it holds.
	/// </summary>
	private bool displayRoutes;

	//the heigth of the ground
	private float height_offset;
	
	private Vector2 scroll_pos;

	/// <summary>
	/// Each route is a list of indices; the matching row in segment_or_road says whether each index
	/// points into routes (true) or into roads (false).
	/// </summary>
	List <List<int>>paths;
	/// <summary>
	/// Each road is a list of segment indices only.
	/// </summary>
	List <List<int>>roads;
	/// <summary>
	/// Groups are stored like routes, with group_position holding one position per group at the
	/// same index.
	/// </summary>
	List <List<int>>group;
	List<Vector3>group_position;
	
	List <List<bool>> segment_or_road;
	List <List<bool>> segment_or_road_group;
	/// <summary>
	/// Selection flags parallel to paths, roads and group. Path and group flags only expand their
	/// rows in the window; road flags feed Make Route, Make Group and Add.
	/// </summary>
	List <bool>path_selected;
	List <bool>road_selected;
	List <bool>group_selected;

	/// <summary>
	/// While true, the add methods keep the y read from file instead of replacing it with
	/// height_offset.
	/// </summary>
	private bool _loading;
	
	/// <summary>
	/// Sets up empty lists, then calls load last, so the replayed adds find the lists ready and
	/// displayRoutes already true.
	/// </summary>
	void Start () {
		clicked = false;
		routes = new List<WayPointData>();
		route_object = new List<GameObject>();
		
		paths = new List<List<int>>();
		roads = new List<List<int>>();
		group = new List<List<int>>();
		
		group_position = new List<Vector3>();
		
		segment_or_road = new List<List<bool>>();
		segment_or_road_group = new List<List<bool>>();
		path_selected = new List<bool>();
		road_selected = new List<bool>();
		group_selected = new List<bool>();

		route_index = -1;
		
		waypoint_added = false;
		endpoint_added = false;
		// Nothing is picked yet, so Delete stays inert until the first pick.
		waypoint_deleted = true;
		
		refresh = false;
		// Placeholder that gives the drag code a transform to read before the first real pick.
		selected_gameobject = new GameObject();
		
		displayRoutes = true;
		
		// New markers get this y, and picking aims one unit above it.
		height_offset = -9.0f;
		
		scroll_pos = Vector2.zero;
		
		load();

	}
	

	/// <summary>
	/// Each frame it advances the startup walk, moves a dragged waypoint, starts a drag on a press
	/// over an enabled segment's waypoint, then lays out the headings again when a drag or flag
	/// asks for it.
	/// </summary>
	void Update () {
		
		// After load route_index is -1, so with three loaded segments this raises it to 0, 1 and 2
		// on three frames, each with refresh set, and the fourth frame turns displayRoutes off.
		if (displayRoutes && route_index < (routes.Count-1)){
			route_index = route_index + 1;
			refresh = true;
		}
		else {
			displayRoutes = false;
		}
		
		
		Vector3 p;
		p.x = Input.mousePosition.x;
		p.y = Input.mousePosition.y;
		// The z of a screen point is its distance from the camera: the camera's y minus one more
		// than height_offset, truncated. With the camera at y 50 and offset -9 this is (int)(50 +
		// 8) = 58.
		p.z = (int)(Camera.main.transform.position.y - (height_offset+1));
		
		if (clicked){
			Vector3 mousePosition = Camera.main.ScreenToWorldPoint(p);
			// Only x and z follow the mouse; the object keeps its own height.
			mousePosition.y = selected_gameobject.transform.position.y;
			selected_gameobject.transform.position = mousePosition;
		}
		
		if (Input.GetMouseButtonUp(0)){
			clicked = false;
		}
		
		// The pick ray goes straight down from the mouse's world point, so it hits the first
		// collider below it.
		if (Physics.Raycast(Camera.main.ScreenToWorldPoint(p),-Vector3.up, out hitinfo)){
			if (Input.GetMouseButton(0)){
				if (!clicked){
					if(hitinfo.collider.tag == "waypoint") {
						// The hit's parent is a segment container and the hit itself a waypoint,
						// both named by index. Only segments with Active on can be picked.
						if (routes[int.Parse(hitinfo.collider.transform.parent.transform.gameObject.name)].Active){
							selected_gameobject = hitinfo.collider.transform.gameObject;
							selected_waypoint = int.Parse(hitinfo.collider.transform.gameObject.name);
							route_index = int.Parse(hitinfo.collider.transform.parent.transform.gameObject.name);
							clicked = true;
						}
					}
				}
			}
		}
		
		// Layout runs while a waypoint of a segment with at least two waypoints is dragged, or
		// when any flag is set. waypoint_deleted is cleared only during a drag, so after Start, a
		// Delete or a new start point it triggers a layout every frame until the next pick.
		if ((clicked && routes.Count > 0 && routes[route_index].GetWaypoints.Count > 1) || waypoint_added || endpoint_added || waypoint_deleted || refresh){
				if (routes.Count > 0){
						waypoint_added = false;
						endpoint_added = false;
						if (clicked)
							waypoint_deleted = false;
						refresh = false;
						int wp_length = routes[route_index].GetWaypoints.Count;
						// Four extra slots hold the repeated ends. With 3 waypoints A, B, C the
						// array is A, A, A, B, C, C, C.
						waypoints_array = new GameObject[wp_length+4];
						
						waypoints_array[0] = routes[route_index].GetWaypoints[0];
						waypoints_array[1] = routes[route_index].GetWaypoints[0];
						waypoints_array[wp_length+2] = routes[route_index].GetWaypoints[wp_length-1];
						waypoints_array[wp_length+3] = routes[route_index].GetWaypoints[wp_length-1];
						
						for (int i=2; i<(wp_length+2); i++){
							waypoints_array[i] = routes[route_index].GetWaypoints[i-2];
							// Renaming each waypoint to its index keeps picked names matching list
							// positions after a delete has shifted the list.
							routes[route_index].GetWaypoints[i-2].gameObject.name = (i-2).ToString();
						}
							MyBezier bezier = new MyBezier(waypoints_array);
							// The sampled range runs from 1/N to 1 - 4/N of the curve, where N is
							// the array length, split into Headings.Count-1 equal steps. With a
							// start and an end (N = 6) and 10 headings: start 0.1667, end 0.3333,
							// step 0.0185.
							float end = (float) (1.0 - (1.0/waypoints_array.Length)*(4));
							float start_point = (float) (1.0/waypoints_array.Length);
							float h = (end - start_point)/(routes[route_index].Headings.Count-1);
							
							int j=0;
							// The bound end+h lets t reach end despite float rounding; the j check
							// stops the loop once every heading is placed.
							for (float t=start_point; t<(end+h); t=t+h){
								if (j > (routes[route_index].Headings.Count-1)){
									break;
								}
								// Null heading entries are stepped over, so each curve sample
								// lands on an existing heading.
								while (routes[route_index].Headings[j] == null){
									j++;
								}
              					routes[route_index].SetHeadingPosition(j, bezier.GetPointAtTime(t));
								j++;
							}
              	}//if count > 0
		}
	}//update
	

	/// <summary>
	/// Draws the fixed button column and the segment window on each GUI event. Buttons other than
	/// Start, Close and Save index routes[route_index], so they need a current segment.
	/// </summary>
	void OnGUI(){
		if(GUI.Button(new Rect(10,10,80,30), "Start")){
			// The new start point goes under the camera, at height_offset.
			addStartPoint(Camera.main.transform.position);
		}
		
		if(GUI.Button(new Rect(10,60,80,30), "Waypoint")){
            // On an ended segment the new waypoint is placed from the waypoint before the end
            // point, since addWaypoint then parents the entry at Count-2. Otherwise it is placed
            // from the last waypoint.
            if (routes[route_index].ended){
                addWaypoint(routes[route_index].GetWaypoints[routes[route_index].GetWaypoints.Count-2].transform.position);
            }
            else {
                addWaypoint(routes[route_index].GetWaypoints[routes[route_index].GetWaypoints.Count-1].transform.position);
            }
		}

		if(GUI.Button(new Rect(10,110,80,30), "End")){
			// The end point is placed from the last waypoint; addEndpoint ignores the press if the
			// segment is already ended.
			addEndpoint(routes[route_index].GetWaypoints[routes[route_index].GetWaypoints.Count-1].transform.position);
		}
		
		if (GUI.Button(new Rect(10,160,80,30), "Delete")){
			// Delete acts once per pick: it sets waypoint_deleted, and only a later drag clears
			// it.
			if (!waypoint_deleted){
					// Index 0 is the start point, and selecting it removes the whole segment.
					// RemoveSegment then drops that index from roads, routes and groups and shifts
					// higher indices down by one.
					if (selected_waypoint == 0){
						Destroy(route_object[route_index]);
						routes.RemoveAt(route_index);
						route_object.RemoveAt(route_index);
						
						RemoveSegment(route_index);
						
						//refresh the remaining gameobject names
						for (int i=0; i < routes.Count; i++){
							route_object[i].gameObject.name = i.ToString();
						}
						// route_index falls back to the first segment, because the deleted index
						// may now be past the end.
						route_index = 0;
					}
					else {//delete the waypoint by index
						Destroy(routes[route_index].GetWaypoints[selected_waypoint].gameObject);
						routes[route_index].GetWaypoints.RemoveAt(selected_waypoint);
						// Each waypoint or end point added ten headings, so ten are removed from
						// the front of the list; Update then lays out the rest along the shortened
						// curve.
						for (int j=0; j<10; j++){
							Destroy(routes[route_index].Headings[0].gameObject);
							routes[route_index].Headings.RemoveAt(0);
						}
                        // After the removal, Count equals the deleted index only when the last
                        // point was removed. On an ended segment that is the end point, so the
                        // segment can take an end again.
                        if(selected_waypoint == routes[route_index].GetWaypoints.Count){
                            routes[route_index].ended = false;
                        }
					}//else
				waypoint_deleted = true;
			}//if !waypoint_delete
		}//if pressed delete
		
		if (GUI.Button(new Rect(10,210,80,30), "Make Route")){
		
			// A new route lists the selected segments first, then the selected roads, each in
			// index order, and clears every selection flag it reads.
			paths.Add(new List<int>());
			segment_or_road.Add(new List<bool>());
			path_selected.Add(false);

			for (int i=0; i<routes.Count; i++){
				if (routes[i].Selected){
					paths[paths.Count-1].Add(i);
					segment_or_road[segment_or_road.Count-1].Add(true);
				}
				routes[i].Selected = false;
			}
			for (int i=0; i<roads.Count; i++){
				if (road_selected[i]){
					paths[paths.Count-1].Add(i);
					segment_or_road[segment_or_road.Count-1].Add(false);
				}
				road_selected[i] = false;
			}
			
		}
		
		if (GUI.Button (new Rect(10, 260, 80, 30), "Make Road")){
			// Roads hold only segments, so selected roads are ignored here and keep their flags.
			roads.Add(new List<int>());
			road_selected.Add(false);
			
			for (int i=0; i<routes.Count; i++){
				if (routes[i].Selected){
					roads[roads.Count-1].Add(i);
				}
				routes[i].Selected = false;
			}
		}
		
		
		if (GUI.Button(new Rect(10,310,80,30), "Make Group")){

			group.Add(new List<int>());
			segment_or_road_group.Add(new List<bool>());
			group_selected.Add(false);


			for (int i=0; i<routes.Count; i++){
				if (routes[i].Selected){
					group[group.Count-1].Add(i);
					segment_or_road_group[segment_or_road_group.Count-1].Add(true);
				}
				routes[i].Selected = false;
			}
			for (int i=0; i<roads.Count; i++){
				if (road_selected[i]){
					group[group.Count-1].Add(i);
					segment_or_road_group[segment_or_road_group.Count-1].Add(false);
				}
				road_selected[i] = false;
			}
			// The group is placed at the current segment's start point.
			group_position.Add(routes[route_index].GetWaypoints[0].transform.position);
		}
		
		if (GUI.Button(new Rect(100,160,80,30), "Up")){
			// Up and Down move the height used for new markers and for the pick depth; the Down
			// label shows the current value.
			height_offset = height_offset + 1;
		}
		
		if (GUI.Button(new Rect(100,210,80,30), "Down " + height_offset)){
			height_offset = height_offset - 1;
		}
		
		
		if (GUI.Button(new Rect(100,10,80,30), "Close")){
			Application.Quit();
		}
		
		// Moves the camera over the current segment's last waypoint, keeping the camera's height.
		if (GUI.Button(new Rect(100,60,80,30), "Focus")){
			Vector3 p = Camera.main.transform.position;
            p.x = routes[route_index].GetWaypoints[routes[route_index].GetWaypoints.Count-1].transform.position.x;
            p.z = routes[route_index].GetWaypoints[routes[route_index].GetWaypoints.Count-1].transform.position.z;
			Camera.main.transform.position = p;
		}
		
		if (GUI.Button(new Rect(100,110,80,30), "Save")){
			save();
		}
		
		// A button used only as a label for route_index.
		GUI.Button(new Rect(100,260,80,30), route_index.ToString());
		
		
		// GUILayout.Window grows the small rect to fit the scroll view, which anchors the window
		// 290 pixels in from the right edge.
		GUILayout.Window(0, new Rect(Screen.width-290, 20, 20, 20), RenderScrollView,
		"routes");
	}//onGui
	
	
	/// <summary>
	/// Lists segments, roads, routes and groups with their toggles. The toggles write straight back
	/// into routes and the selection lists.
	/// </summary>
	void RenderScrollView(int id){
		scroll_pos = GUILayout.BeginScrollView(scroll_pos,GUILayout.Width(250),GUILayout.Height(300));
		GUILayout.Label("Segments");
		for (int i=0; i<routes.Count; i++){
			GUILayout.BeginHorizontal();
			// ">>" marks the current segment.
			if (route_index == i){
				GUILayout.Label(">>");
			}
			else{
				GUILayout.Label("..");
			}
			GUILayout.Label(route_object[i].gameObject.name);
			
			routes[i].Red = GUILayout.Toggle(routes[i].Red, string.Empty);
			routes[i].Green = GUILayout.Toggle(routes[i].Green, string.Empty);
			routes[i].Blue = GUILayout.Toggle(routes[i].Blue, string.Empty);
			
			// Active gates picking in Update; Selected is read and cleared by the Make buttons and
			// by Add.
			routes[i].Active = GUILayout.Toggle(routes[i].Active, " Enabled");
			routes[i].Selected = GUILayout.Toggle(routes[i].Selected, " Selected");
			
			GUILayout.EndHorizontal();
		}//for
		
		
		GUILayout.Label("Roads");
		for (int i=0; i<roads.Count; i++){
			GUILayout.BeginHorizontal();
			GUILayout.Label(i.ToString()+ " =>");
			for (int j=0; j<roads[i].Count; j++){
				GUILayout.Label(roads[i][j].ToString());
			}
			road_selected[i] = GUILayout.Toggle(road_selected[i], string.Empty);
			if (GUILayout.Button("Delete")){
				// Removing from the list that the loop is iterating skips the row that moves into
				// slot i during this frame. RemoveRoad shifts the road references in routes, then in
				// groups.
				roads.RemoveAt(i);
				road_selected.RemoveAt(i);
				RemoveRoad(i, paths, segment_or_road);
				RemoveRoad(i, group, segment_or_road_group);
			}
			GUILayout.EndHorizontal();
		}
		
		
		GUILayout.Label("Routes");
		for(int i=0; i<paths.Count; i++){
			GUILayout.BeginHorizontal();
			GUILayout.Label(i.ToString() + " =>");
			if (GUILayout.Button ("Add")){
				// This extends the route of the row whose button was pressed.
				AddToRoute(i);
			}
			
			bool selected;
			selected = GUILayout.Toggle(path_selected[i], string.Empty);
			path_selected[i] = selected;
			
			// An expanded route shows segment entries as their index, and road entries as that
			// road's segment indices in brackets.
			if (selected) {
				for (int j =0; j<paths[i].Count; j++){
					if (segment_or_road[i][j]){
						GUILayout.Label(paths[i][j].ToString());
					}
					else{
						GUILayout.Label("[");
						for (int k=0; k<roads[paths[i][j]].Count; k++){
							GUILayout.Label(roads[paths[i][j]][k].ToString());
						}
						GUILayout.Label("]");
					}
				}
			}
			// Nothing refers to routes by index, so deleting one needs no renumbering.
			if (GUILayout.Button("Delete")){
				paths.RemoveAt(i);
				path_selected.RemoveAt(i);
				segment_or_road.RemoveAt(i);
			}
			GUILayout.EndHorizontal();
		}
		
		GUILayout.Label("Groups");
		for(int i=0; i<group.Count; i++){
			GUILayout.BeginHorizontal();
			GUILayout.Label(i.ToString() + " =>");
			bool selected;
			selected = GUILayout.Toggle(group_selected[i], string.Empty);
			group_selected[i] = selected;
			if (selected) {
				for (int j =0; j<group[i].Count; j++){
					if (segment_or_road_group[i][j]){
						GUILayout.Label(group[i][j].ToString());
					}
					else {
						GUILayout.Label("[");
						for (int k=0; k<roads[group[i][j]].Count; k++){
							GUILayout.Label(roads[group[i][j]][k].ToString());
						}
						GUILayout.Label("]");
					}
				}
			}
			// group_position is removed at the same index to stay parallel with group.
			if (GUILayout.Button("Delete")){
				group.RemoveAt(i);
				group_selected.RemoveAt(i);
				segment_or_road_group.RemoveAt(i);
				group_position.RemoveAt(i);
			}
			GUILayout.EndHorizontal();
		}
		
		GUILayout.EndScrollView();
	}
	
	
	/// <summary>
	/// Writes segments, roads, routes and groups in that order under one routes root and saves them
	/// to a fixed file path. All cross references are list indices, so the file matches the lists
	/// as they stand at saving.
	/// </summary>
	public void save(){
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.LoadXml("<routes></routes>");
        XmlNode rootXmlNode = xmldoc.DocumentElement;


        for (int i = 0; i < routes.Count; i++)
        {
            XmlElement segmentXmlElement = xmldoc.CreateElement("segment");
            // The container name equals the segment's index, the number that roads, routes and
            // groups store.
            segmentXmlElement.SetAttribute("name", route_object[i].gameObject.name);

            for (int j = 0; j < routes[i].GetWaypoints.Count; j++)
            {
                XmlElement waypointXmlElement = xmldoc.CreateElement("waypoint");
                // Floats are written with '.' decimals, as load and the levels read them, whatever
                // the locale.
                waypointXmlElement.SetAttribute("x", routes[i].GetWaypoints[j].transform.position.x.ToString(CultureInfo.InvariantCulture));
                waypointXmlElement.SetAttribute("y", routes[i].GetWaypoints[j].transform.position.y.ToString(CultureInfo.InvariantCulture));
                waypointXmlElement.SetAttribute("z", routes[i].GetWaypoints[j].transform.position.z.ToString(CultureInfo.InvariantCulture));
                // The location attribute is what load uses to pick start, waypoint or end; the last
                // point is the end only once the segment was ended.
                if (j == 0)
                {
                    waypointXmlElement.SetAttribute("location", "start");
                }
                else if (j == routes[i].GetWaypoints.Count - 1 && routes[i].ended)
                {
                    waypointXmlElement.SetAttribute("location", "end");
                }
                else
                {
                    waypointXmlElement.SetAttribute("location", "waypoint");
                }
                segmentXmlElement.AppendChild(waypointXmlElement);
            }

            // Headings are written, but load does not read them; it recreates them through the add
            // methods.
            for (int j = 0; j < routes[i].Headings.Count; j++)
            {
                XmlElement headingXmlElement = xmldoc.CreateElement("heading");
                headingXmlElement.SetAttribute("x", routes[i].Headings[j].transform.position.x.ToString(CultureInfo.InvariantCulture));
                headingXmlElement.SetAttribute("y", routes[i].Headings[j].transform.position.y.ToString(CultureInfo.InvariantCulture));
                headingXmlElement.SetAttribute("z", routes[i].Headings[j].transform.position.z.ToString(CultureInfo.InvariantCulture));
                segmentXmlElement.AppendChild(headingXmlElement);
            }
            rootXmlNode.AppendChild(segmentXmlElement);
        }

        for (int i = 0; i < roads.Count; i++)
        {
            XmlElement roadXmlElement = xmldoc.CreateElement("road");
            // Roads, routes and groups are named by position, and load restores them in document
            // order.
            roadXmlElement.SetAttribute("name", i.ToString());
            for (int j = 0; j < roads[i].Count; j++)
            {
                XmlElement segmentXmlElement = xmldoc.CreateElement("segment");
                segmentXmlElement.SetAttribute("name", roads[i][j].ToString());

                roadXmlElement.AppendChild(segmentXmlElement);
            }
            rootXmlNode.AppendChild(roadXmlElement);
        }

        for (int i = 0; i < paths.Count; i++)
        {
            XmlElement routeXmlElement = xmldoc.CreateElement("route");
            routeXmlElement.SetAttribute("name", i.ToString());
            for (int j = 0; j < paths[i].Count; j++)
            {
                XmlElement segmentXmlElement = xmldoc.CreateElement("segment_or_road");
                // The flag picks between segment and road; load maps any type other than segment
                // back to road.
                if (segment_or_road[i][j])
                {
                    segmentXmlElement.SetAttribute("type", "segment");
                }
                else
                {
                    segmentXmlElement.SetAttribute("type", "road");
                }
                segmentXmlElement.SetAttribute("name", paths[i][j].ToString());

                routeXmlElement.AppendChild(segmentXmlElement);
            }
            rootXmlNode.AppendChild(routeXmlElement);
        }

        for (int i = 0; i < group.Count; i++)
        {
            XmlElement groupXmlElement = xmldoc.CreateElement("group");
            groupXmlElement.SetAttribute("name", i.ToString());
            // The group's position is written with the same invariant-culture floats as the
            // waypoints.
            groupXmlElement.SetAttribute("x", group_position[i].x.ToString(CultureInfo.InvariantCulture));
            groupXmlElement.SetAttribute("y", group_position[i].y.ToString(CultureInfo.InvariantCulture));
            groupXmlElement.SetAttribute("z", group_position[i].z.ToString(CultureInfo.InvariantCulture));

            for (int j = 0; j < group[i].Count; j++)
            {
                XmlElement segmentXmlElement = xmldoc.CreateElement("segment_or_road_group");
                if (segment_or_road_group[i][j])
                {
                    segmentXmlElement.SetAttribute("type", "segment");
                }
                else
                {
                    segmentXmlElement.SetAttribute("type", "road");
                }
                segmentXmlElement.SetAttribute("name", group[i][j].ToString());

                groupXmlElement.AppendChild(segmentXmlElement);
            }
            rootXmlNode.AppendChild(groupXmlElement);
        }



        xmldoc.Save("d:\\waypoints.xml");
    }


    /// <summary>
    /// Rebuilds the editor from the saved XML by replaying each waypoint through addStartPoint,
    /// addWaypoint or addEndpoint, then reading roads, routes and groups as index lists. It appends
    /// to the current lists, so it relies on them being empty, as Start leaves them.
    /// </summary>
    public void load()
    {
        // On a first start there is no file yet, and the editor starts empty.
        if (!File.Exists("d:\\waypoints.xml")) return;
        // _loading keeps the file's y values in the add methods; displayRoutes is still true here,
        // so the 3-unit offset is skipped too.
        _loading = true;
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.XmlResolver = null;
        xmldoc.Load("d:\\waypoints.xml");
        // load routes
        XmlNodeList node_route = xmldoc.SelectNodes("routes/segment");
        foreach (XmlElement segment_element in node_route)
        {
            // load route
            XmlNodeList node_wp = segment_element.SelectNodes("waypoint");
            foreach (XmlElement waypoint_element in node_wp){
                // load waypoint
                Vector3 pos;
                pos.x = float.Parse(waypoint_element.GetAttribute("x"), CultureInfo.InvariantCulture);
                pos.y = float.Parse(waypoint_element.GetAttribute("y"), CultureInfo.InvariantCulture);
                pos.z = float.Parse(waypoint_element.GetAttribute("z"), CultureInfo.InvariantCulture);
                // add waypoint
                if (waypoint_element.GetAttribute("location") == "start")
                {
                    addStartPoint(pos);
                }
                else if (waypoint_element.GetAttribute("location") == "end")
                {
                    addEndpoint(pos);
                }
                else
                {
                    addWaypoint(pos);
                }
            }
        }

        // load roads
        XmlNodeList node_road = xmldoc.SelectNodes("routes/road");
        // The selection list is rebuilt to stay parallel with roads.
        road_selected = new List<bool>();
        foreach (XmlElement road_element in node_road)
        {
            // load road
            roads.Add(new List<int>());
            road_selected.Add(false);

            XmlNodeList node_segment = road_element.SelectNodes("segment");
            foreach (XmlElement segment_element in node_segment)
            {
                // add segment to road
                roads[roads.Count - 1].Add(int.Parse(segment_element.GetAttribute("name")));
            }
        }



        // load routes

        XmlNodeList node_path = xmldoc.SelectNodes("routes/route");
        path_selected = new List<bool>();
        foreach (XmlElement route_element in node_path)
        {
            // load route 
            paths.Add(new List<int>());
            segment_or_road.Add(new List<bool>());
            path_selected.Add(false);

            XmlNodeList node_segment = route_element.SelectNodes("segment_or_road");
            foreach (XmlElement entry_element in node_segment)
            {
                // add segment or road to route
                if (entry_element.GetAttribute("type") == "segment")
                {
                    segment_or_road[segment_or_road.Count - 1].Add(true);
                    paths[paths.Count - 1].Add(int.Parse(entry_element.GetAttribute("name")));
                }
                else
                {
                    segment_or_road[segment_or_road.Count - 1].Add(false);
                    paths[paths.Count - 1].Add(int.Parse(entry_element.GetAttribute("name")));
                }
            }
        }
        // load groups
        XmlNodeList node_group = xmldoc.SelectNodes("routes/group");
        foreach (XmlElement group_element in node_group)
        {
            // load group
            Vector3 pos;
            pos.x = float.Parse(group_element.GetAttribute("x"), CultureInfo.InvariantCulture);
            pos.y = float.Parse(group_element.GetAttribute("y"), CultureInfo.InvariantCulture);
            pos.z = float.Parse(group_element.GetAttribute("z"), CultureInfo.InvariantCulture);
            group_position.Add(pos);

            group.Add(new List<int>());
            segment_or_road_group.Add(new List<bool>());
            // group_selected is appended to as Start left it, which keeps it parallel with group.
            group_selected.Add(false);

            XmlNodeList node_segment_or_road_group = group_element.SelectNodes("segment_or_road_group");
            foreach (XmlElement entry_element in node_segment_or_road_group)
            {
                // add segment or road to group
                if (entry_element.GetAttribute("type") == "segment")
                {
                    segment_or_road_group[segment_or_road_group.Count - 1].Add(true);
                    group[group.Count - 1].Add(int.Parse(entry_element.GetAttribute("name")));
                }
                else
                {
                    segment_or_road_group[segment_or_road_group.Count - 1].Add(false);
                    group[group.Count - 1].Add(int.Parse(entry_element.GetAttribute("name")));
                }
            }
        }
        Debug.Log(group.Count);
        // Reset to -1 so Update walks every loaded segment once and lays out its headings.
        route_index = -1;

        _loading = false;
    }
	
	
	/// <summary>
	/// Opens a new segment: adds its data and a container under this manager, then a start marker
	/// as the container's first child, each named by index.
	/// </summary>
	public void addStartPoint(Vector3 pos){
		routes.Add(new WayPointData());
		// The container is instantiated with p_pos and p_rot as they stood before this call.
		route_object.Add((GameObject)Instantiate(route_prefab, p_pos, Quaternion.Euler(p_rot)));
		
		p_pos = pos;
		if (!_loading){
			p_pos.y = height_offset;
		}
		p_rot = new Vector3(0,0,0);
		
		// The new segment becomes current, so following Waypoint and End presses extend it, and a
		// pick in another segment no longer holds for Delete.
		route_index = routes.Count-1;
		waypoint_deleted = true;
		
		routes[route_index].AddStartWaypoint((GameObject)Instantiate(start_prefab, p_pos, Quaternion.Euler(p_rot)));
		route_object[route_object.Count-1].transform.parent = transform;
		route_object[route_object.Count-1].gameObject.name = route_index.ToString();
		routes[route_index].GetWaypoints[routes[route_index].GetWaypoints.Count-1].transform.parent = route_object[route_index].transform;
		// The start point is named 0, its waypoint index.
		routes[route_index].GetWaypoints[routes[route_index].GetWaypoints.Count-1].gameObject.name = (routes[route_index].GetWaypoints.Count-1).ToString();
	}
	
	
	/// <summary>
	/// Adds a waypoint and ten headings to the current segment only if that segment was started;
	/// waypoint_added is set either way, so Update lays out the headings again.
	/// </summary>
	public void addWaypoint(Vector3 pos){
		p_pos = pos;
		if (!displayRoutes){
			// Outside startup the point lands 3 units off in x and z from the given position.
			p_pos.x = p_pos.x - 3;
			p_pos.z = p_pos.z - 3;
		}
		if (!_loading){
			p_pos.y = height_offset;
		}
		p_rot = new Vector3(0f,180f,0f);
		
		if (routes[route_index].started){
			routes[route_index].AddWaypoint((GameObject)Instantiate(waypoint_prefab, p_pos, Quaternion.Euler(p_rot)));
			// On an ended segment the new waypoint sits at Count-2, before the end point;
			// otherwise it is the last entry.
			if (routes[route_index].ended){
				routes[route_index].GetWaypoints[routes[route_index].GetWaypoints.Count-2].transform.parent = route_object[route_index].transform;
			}
			else {
				routes[route_index].GetWaypoints[routes[route_index].GetWaypoints.Count-1].transform.parent = route_object[route_index].transform;
			}
			// Ten headings are added per point, at the point's position, and Delete removes the
			// same ten.
			for (int i=0; i<10; i++){
				routes[route_index].AddHeading((GameObject)Instantiate(heading_prefab, p_pos, Quaternion.Euler(p_rot)));
				routes[route_index].Headings[routes[route_index].Headings.Count-1].transform.parent = route_object[route_index].transform;
			}
		}
		waypoint_added = true;
	}
	
	/// <summary>
	/// Adds the end marker and ten headings only to a segment that is started and not yet ended;
	/// endpoint_added is set either way.
	/// </summary>
	public void addEndpoint(Vector3 pos){
		p_pos = pos;
		if (!displayRoutes){
			p_pos.x = p_pos.x - 3;
			p_pos.z = p_pos.z - 3;
		}
		if (!_loading){
			p_pos.y = height_offset;
		}
		p_rot = new Vector3(0f,180f,0f);
		if (routes[route_index].started && !routes[route_index].ended){
			routes[route_index].AddEndWaypoint((GameObject)Instantiate(end_prefab, p_pos, Quaternion.Euler(p_rot)));
			routes[route_index].GetWaypoints[routes[route_index].GetWaypoints.Count-1].transform.parent = route_object[route_index].transform;
			for (int i=0; i<10; i++){
				routes[route_index].AddHeading((GameObject)Instantiate(heading_prefab, p_pos, Quaternion.Euler(p_rot)));
				routes[route_index].Headings[routes[route_index].Headings.Count-1].transform.parent = route_object[route_index].transform;
			}
		}
		endpoint_added = true;
	}

	/// <summary>
	/// Appends the selected segments, then the selected roads, to route path_index, clearing every
	/// selection flag.
	/// </summary>
	public void AddToRoute(int path_index){
		//add to a route
		
		for (int i=0; i<routes.Count; i++){
			if (routes[i].Selected){
				// An entry is skipped only when it repeats the route's last entry with the same
				// index and kind. This avoids back-to-back duplicates.
				if (paths[path_index].Count == 0 || paths[path_index][paths[path_index].Count-1] !=  i || !segment_or_road[path_index][segment_or_road[path_index].Count-1]){
					paths[path_index].Add(i);
					segment_or_road[path_index].Add(true);
				}
			}
			routes[i].Selected = false;
		}
		for (int i=0; i<roads.Count; i++){
			if (road_selected[i]){
				// The same back-to-back check for roads: a road is skipped only when the route's
				// last entry is that same road.
				if (paths[path_index].Count == 0 || paths[path_index][paths[path_index].Count-1] != i || segment_or_road[path_index][segment_or_road[path_index].Count-1]){
					paths[path_index].Add(i);
					segment_or_road[path_index].Add(false);
				}
			}
			road_selected[i] = false;
		}
	}
	
	/// <summary>
	/// Removes every reference to the road from the routes (or groups) given and decrements higher
	/// road indices, so references keep matching list positions after roads.RemoveAt.
	/// </summary>
	public void RemoveRoad(int road_index, List<List<int>> paths, List<List<bool>> segment_or_road){
		// The parameters hide the fields of the same names, so a call with the group lists edits
		// groups.
		for (int path_index=0; path_index<paths.Count;  path_index++){
			for (int path_segment_road_index=0; path_segment_road_index < paths[path_index].Count; path_segment_road_index++){
				// Example, removing road 2 from [road 2, road 2, segment 5, road 3]: the first
				// removal leaves a road 2 in the same slot, which the decrement below makes the
				// loop revisit. After the second removal the list is [segment 5, road 3], and road
				// 3 becomes road 2.
				if (!segment_or_road[path_index][path_segment_road_index] && paths[path_index][path_segment_road_index] == road_index){
					paths[path_index].RemoveAt(path_segment_road_index);
					segment_or_road[path_index].RemoveAt(path_segment_road_index);
					// If the removed entry was the last, the index now equals Count and the checks
					// below would read past the end.
					if (path_segment_road_index == paths[path_index].Count)
						break;
				}
				if (!segment_or_road[path_index][path_segment_road_index] && paths[path_index][path_segment_road_index] > road_index){
					paths[path_index][path_segment_road_index]--;
				}
				else if (!segment_or_road[path_index][path_segment_road_index] && paths[path_index][path_segment_road_index] == road_index){
					path_segment_road_index--;
				}
			}//for(path_segment_road)
		}//for(path)
	}
	
	/// <summary>
	/// Same as RemoveRoad, but for segment entries in routes and groups, and then for the segment
	/// lists inside roads.
	/// </summary>
	public void RemoveSegment(int segment_index){
		// Renumbers segment entries in routes, by the same steps as RemoveRoad.
		for (int path_index=0; path_index<paths.Count;  path_index++){
			for (int path_segment_road_index=0; path_segment_road_index < paths[path_index].Count; path_segment_road_index++){
				if (segment_or_road[path_index][path_segment_road_index] && paths[path_index][path_segment_road_index] == segment_index){
					paths[path_index].RemoveAt(path_segment_road_index);
					segment_or_road[path_index].RemoveAt(path_segment_road_index);
					if (path_segment_road_index == paths[path_index].Count)
						break;
				}
				if (segment_or_road[path_index][path_segment_road_index] && paths[path_index][path_segment_road_index] > segment_index){
					paths[path_index][path_segment_road_index]--;
				}
				else if (segment_or_road[path_index][path_segment_road_index] && paths[path_index][path_segment_road_index] == segment_index){
					path_segment_road_index--;
				}
			}//for(path_segment_road)
		}//for(path)
		
		// Groups get the same pass over their own lists.
		for (int group_index=0; group_index<group.Count;  group_index++){
			for (int group_segment_road_index=0; group_segment_road_index < group[group_index].Count; group_segment_road_index++){
				if (segment_or_road_group[group_index][group_segment_road_index] && group[group_index][group_segment_road_index] == segment_index){
					group[group_index].RemoveAt(group_segment_road_index);
					segment_or_road_group[group_index].RemoveAt(group_segment_road_index);
					if (group_segment_road_index == group[group_index].Count)
						break;
				}
				if (segment_or_road_group[group_index][group_segment_road_index] && group[group_index][group_segment_road_index] > segment_index){
					group[group_index][group_segment_road_index]--;
				}
				else if (segment_or_road_group[group_index][group_segment_road_index] && group[group_index][group_segment_road_index] == segment_index){
					group_segment_road_index--;
				}
			}//for(group_segment_road)
		}//for(group)
		
		// Roads store only segment indices, so no kind check is needed here.
		for (int road_index=0; road_index < roads.Count; road_index++){
			for (int road_segment_index=0; road_segment_index<roads[road_index].Count; road_segment_index++){
				if (roads[road_index][road_segment_index] == segment_index){
					roads[road_index].RemoveAt(road_segment_index);
					if (road_segment_index == roads[road_index].Count)
						break;
				}
				if (roads[road_index][road_segment_index] > segment_index){
					roads[road_index][road_segment_index]--;
				}
				else if (roads[road_index][road_segment_index] == segment_index){
					road_segment_index--;
				}
			}//for (road_segment)
		}//for (road) 
	}

	/// <summary>
	/// Logs each route entry with its kind flag, and for road entries the road's segment indices
	/// next to that road's selection flag.
	/// </summary>
	public void Values(){
		for (int path_index = 0; path_index < paths.Count; path_index++){
			for (int path_segment_road_index=0; path_segment_road_index<paths[path_index].Count; path_segment_road_index++){
				Debug.Log("Path Element " +paths[path_index][path_segment_road_index] + " " + segment_or_road[path_index][path_segment_road_index]);
				if (!segment_or_road[path_index][path_segment_road_index]){
					Debug.Log("Road Start");
					for (int road_index=0; road_index<roads[paths[path_index][path_segment_road_index]].Count; road_index++){
						Debug.Log(roads[paths[path_index][path_segment_road_index]][road_index] + " " +road_selected[paths[path_index][path_segment_road_index]]);
					}
					Debug.Log("Road End");
				}
			}
		}
	}
	
}

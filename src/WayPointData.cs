/*
 * Holds one route being built: an ordered list of waypoint objects, a list of heading markers, and
 * a list of integer child ids. AddStartWaypoint, AddWaypoint and AddEndWaypoint set the started,
 * ended and added_waypoint flags. Once an end exists, new waypoints go in just before it so the
 * end stays last. The Red, Green and Blue flags build a colour that setColor paints onto every
 * heading marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class WayPointData : MonoBehaviour {

	List<GameObject> waypoints;
	List<GameObject> headings;
	List<int> children;
	bool red;
	bool green;
	bool blue;
	bool active;
	bool selected;
	public GameObject route_prefab;
	public bool started;
	public bool ended;
	public bool added_waypoint;


	Color col;

	public WayPointData(){
		waypoints = new List<GameObject>();
		headings = new List<GameObject>();
		children = new List<int>();
		
		started = false;
		ended = false;
		added_waypoint = false;
		
		red = false;
		green = false;
		blue = false;
		active = true;
		selected = false;
		
		// headings is still empty here, so this only sets col.
		setColor();
	}

	public void AddStartWaypoint(GameObject waypoint)
    {
        waypoints.Add(waypoint);
        started = true;
        added_waypoint = false;
    }

	public void AddWaypoint(GameObject waypoint)
    {
        if(ended){
            // For example, [start, a, end] plus b gives [start, a, b, end].
            waypoints.Insert(waypoints.Count - 1, waypoint);
        }else{
            waypoints.Add(waypoint);
        }
        added_waypoint = true;
    }

	public void AddEndWaypoint(GameObject waypoint)
	{
		waypoints.Add(waypoint);
		ended = true;
		added_waypoint = false;
	}

	public void AddHeading(GameObject heading)
	{
		// A heading added here keeps its current colour until the next setColor call or the next
		// change to Red, Green or Blue.
		headings.Add(heading);
	}

	public List<GameObject> GetWaypoints
	{
		get { return waypoints; }
	}

	public List<GameObject> Headings
	{
		get { return headings; }
	}

	public void SetHeadingPosition(int index, Vector3 pos)
	{
		// index must be within headings.
		headings[index].transform.position = pos;
	}

	public bool Red
	{
		get { return red; }
		set
		{
			red = value;
			setColor();
		}
	}

	public bool Green
	{
		get { return green; }
		set 
		{ 
			green = value;
			setColor();
		}
	}

	public bool Blue
	{
		get { return blue; }
		set
		{
			blue = value;
			setColor();
		}
	}
	
	/// <summary>
	/// Unlike Red, Green and Blue, Active and Selected do not repaint the headings.
	/// </summary>
	public bool Active
	{
		get { return active; }
		set
		{
			active = value;
		}
	}
	
	public bool Selected
	{
		get { return selected; }
		set
		{
			selected = value;
		}
	}
	
	public void setColor(){
		if(red){
			col.r = 1;
		}else{
			col.r = 0;
		}
		if(green){
			col.g = 1;
		}else{
			col.g = 0;
		}
		if(blue){
			col.b = 1;
		}else{
			col.b = 0;
		}
		
		col.a = 1;
		
		for(int i = 0; i < headings.Count; i++){
			// Each channel is 0 or 1 and alpha is always 1, so Red and Blue on gives magenta
			// (1,0,1,1).
			headings[i].transform.renderer.material.SetColor("_Color",col);
		}

	}

	public void AddChild(int child){
		children.Add(child);
	}

	public void RemoveChild(int child){
		// Remove drops only the first matching id, so a duplicate added twice by AddChild leaves
		// one copy.
		children.Remove(child);
		children.TrimExcess();
	}

	public List<int> Children
	{
		get { return children; }
	}


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

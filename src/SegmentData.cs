/*
 * Data holder for a segment: an ordered list of waypoint positions filled by AddWaypoint, and a
 * type string that defaults to "segment".
 */
using System.Collections.Generic;
using UnityEngine;

public class SegmentData {
    private List<Vector3> _waypoints;
    private string _type;

    public SegmentData()
    {
        _waypoints = new List<Vector3>();
        _type = "segment";// Determines what kind of segment
    }

    public void AddWaypoint(Vector3 waypoint)
    {
        _waypoints.Add(waypoint);
    }

    public List<Vector3> Waypoints 
    {
        // Returns the internal list itself, so changes made by callers alter this segment.
        get { return _waypoints; }
    }

    public string Type
    {
        get { return _type; }
        set { _type = value; }
    }
}

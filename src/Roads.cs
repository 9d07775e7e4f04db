/*
 * Holds an ordered list of segment indices that make up one road.
 */
using System.Collections.Generic;

public class Roads
{
	private List<int> _segments; 
	
	public Roads()
	{
		_segments = new List<int>();
	}

	public void AddSegment(int segment){_segments.Add (segment);}
	
	public List<int> Segments	{		get{return _segments;}	}
}

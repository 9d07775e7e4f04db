using UnityEngine;

/// <summary>
/// A smooth curve through the positions of the points (Catmull-Rom). t from 0 to 1 is spread
/// evenly over the N points: for t in i/N..(i+1)/N the curve runs from point i+1 to point i+2.
/// RouteManager puts each end point three times, so sampling t from 1/N to 1-4/N goes from the
/// first point to the last.
/// </summary>
public class MyBezier {

	private Vector3[] _points;

	public MyBezier(GameObject[] points){
		_points = new Vector3[points.Length];
		for(int i = 0; i < points.Length; i++){
			_points[i] = points[i].transform.position;
		}
	}

	public Vector3 GetPointAtTime(float t){
		float position = t * _points.Length;
		// The last span that has four points is N-4.
		int i = Mathf.Clamp(Mathf.FloorToInt(position), 0, _points.Length - 4);
		float u = position - i;

		Vector3 p0 = _points[i];
		Vector3 p1 = _points[i + 1];
		Vector3 p2 = _points[i + 2];
		Vector3 p3 = _points[i + 3];

		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
	}
}

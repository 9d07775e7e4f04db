using UnityEngine;

public class directionFinder : MonoBehaviour {

	public LaneData _lane_data;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Unsigned angle in degrees, 0 to 180, logged every frame.
		float ang =  Vector3.Angle(_lane_data.direction_vector, transform.forward);
		Debug.Log("angle:"+ ang);
	}
}

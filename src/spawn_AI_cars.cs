using UnityEngine;

public class spawn_AI_cars : MonoBehaviour {

	public GameObject car1;
	public GameObject car2;
	GameObject dummy;
	public bool spawn;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// A one-shot flag: each time it is set, one copy of each car is spawned under this object.
		if(spawn){
			spawn = false;
			dummy = Instantiate(car1) as GameObject;
			dummy.transform.parent = transform;
			dummy = Instantiate(car2) as GameObject;
			dummy.transform.parent = transform;
		}
	}
}

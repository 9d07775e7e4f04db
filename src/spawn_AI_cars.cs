using UnityEngine;

public class spawn_AI_cars : MonoBehaviour {

	public GameObject car1;
	public GameObject car2;
	GameObject spawned_car;
	public bool spawn;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// A one-shot flag: each time it is set, one copy of each car is spawned under this object.
		if(spawn){
			spawn = false;
			spawned_car = Instantiate(car1) as GameObject;
			spawned_car.transform.parent = transform;
			spawned_car = Instantiate(car2) as GameObject;
			spawned_car.transform.parent = transform;
		}
	}
}

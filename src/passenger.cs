/*
 * Runs one taxi fare. It places a pickup marker and a drop marker on two of the points under
 * point_list and prices the trip by the straight-line distance between them. When the pickup
 * marker reports a pickup, it fills and opens the offer screen, and after accept it counts down
 * the tip timer. The public methods share start_index, end_index and pas_ind: showPassenger must
 * run before the hide and show helpers that read the first two, and generate must run before
 * reject, which reads pas_ind. The car's TrafficRules2 destination is switched between the pickup
 * marker, the drop marker and the car itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class passenger : MonoBehaviour {
	public GameObject point_list;
	List<GameObject> points;
	public GameObject destination, pickuppoint;
	public GameObject passenger_screen;
	public GameObject distance_label;
	public GameObject fare_label;
	public GameObject tip_label;
	public GameObject name;
	public GameObject passenger_image;
	public GameObject destination_label;
	public int count;
	public bool start = true;
	public int start_index, end_index;
	public bool selected;
	public float distance;
	public int fare;
	public int tip;
	public Texture2D normal;
	public Texture2D highlighted;
	public string passenger_name;
	public string destination_name;
	generatePassengers gen;
	int pas_ind;

	public int maximumtime;
	public int elapsedtime;
	public GameObject tiptimer;
	UISlider progress;
	public UILabel digital_timer;
	float timer;
	UIFlow ui;
	bool timerhidden;

	void Start () {
	
		ui = GameObject.Find ("UI Root").GetComponent<UIFlow> ();
		points = new List<GameObject> ();
		foreach (Transform child in point_list.transform) {
			points.Add(child.gameObject);
		}
		// Any child not named droppoint becomes the pickup point, so with several such children
		// the last one wins.
		foreach (Transform child in transform) {
			if(child.name == "droppoint"){
				destination = child.gameObject;
			}
			else{
				pickuppoint = child.gameObject;
			}
		}

	}

	/// <summary>
	/// Unity runs OnEnable before Start, so the UIFlow and generatePassengers references are ready
	/// before the first Update.
	/// </summary>
	void OnEnable(){
		ui = GameObject.Find ("UI Root").GetComponent<UIFlow> ();
		gen = GameObject.Find("passengers").GetComponent<generatePassengers>();
	}

	void Update () {

		// While a fare is selected, pausing hides the tip timer and remembers that it did so. On
		// resume the timer comes back only if the car still carries a passenger, and the flag is
		// cleared either way.
		if (selected) {
				if (tiptimer.activeSelf && ui.paused) {
						tiptimer.SetActive (false);
					timerhidden = true;
				} else if (timerhidden && !ui.paused) {
					if(GameObject.Find("Car").GetComponent<TrafficRules2>().passenger_inside){
						tiptimer.SetActive (true);
						timerhidden = false;
					}
					else{
						timerhidden = false;
					}
				}
		}

		// Ticks once per second of game time until elapsedtime passes maximumtime. accept seeds
		// timer with 1.1, so the first tick is immediate: with maximumtime 61 the label starts at
		// 60 seconds, shown as 1:00, and the slider at 60/61.
		if (tiptimer.activeSelf && selected && elapsedtime <= maximumtime) {

			if (timer > 1f) {
				
				timer = 0f;
				elapsedtime++;
				
				float time = maximumtime - elapsedtime;
				progress.value = time/maximumtime;
				
				int minutes = (int)(time/60);
				int seconds = (int)time%60;
				
				// On the last tick elapsedtime is maximumtime + 1, so time is -1 and the remainder
				// is -1; the clamp turns the label into 0:00.
				if(seconds < 0){
					seconds = 0;
				}
				
				// Pads single-digit seconds, so 65 seconds reads 1:05 rather than 1:5.
				if(seconds > 9){
					digital_timer.text = minutes + ":" + seconds;	
				}
				else{
					digital_timer.text = minutes + ":0" + seconds;	
				}
			}

			timer+=Time.deltaTime;
		}

		// The flag on the pickup marker is cleared at once, so the screen is filled and the car
		// frozen only on the frame the pickup is reported.
		if (pickuppoint.GetComponent<pickupanddrop> ().pickedup) {

			pickuppoint.GetComponent<pickupanddrop> ().pickedup = false;
		
			distance_label.GetComponent<UILabel> ().text = distance.ToString("F2") + " Km";
			fare_label.GetComponent<UILabel> ().text = fare.ToString ();
			tip_label.GetComponent<UILabel> ().text = tip.ToString ();
		
			name.GetComponent<UILabel> ().text = passenger_name;
			destination_label.GetComponent<UILabel> ().text = destination_name;
		
			passenger_image.GetComponent<UISprite> ().spriteName = passenger_name;
		
			// Freezing all position and rotation holds the car still while the offer screen is
			// open; accept and reject release it.
			GameObject.Find ("Car").rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
			
			passenger_screen.SetActive (true);
		}

		// Runs on the first Update only, steering the car's TrafficRules2 toward the pickup
		// marker.
		if (start) {
			start = false;
			GameObject.Find ("Car").GetComponent<TrafficRules2> ().destination_position = pickuppoint;
		}
	}
	
	public void hideMinimapIcons(){
		
		foreach (Transform child in destination.transform) {
			child.gameObject.SetActive (false);
		}
		
		foreach (Transform child in pickuppoint.transform) {
			child.gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Keeps passenger_index for reject and flags the drop marker as a drop and the pickup marker
	/// as a pickup. Across all points, only the passenger model at passenger_index stays active,
	/// and it is handed to the pickup marker; every other child of every point is deactivated,
	/// including the chosen point's other children.
	/// </summary>
	public void generate(int passenger_index){

		pas_ind = passenger_index;

		selected = true;
		
		foreach (Transform child in pickuppoint.transform) {
			child.gameObject.SetActive (true);
		}
		
		destination.GetComponent<pickupanddrop> ().pickupordrop = false;
		destination.GetComponent<pickupanddrop> ().initialized = true;
		
		pickuppoint.GetComponent<pickupanddrop> ().pickupordrop = true;
		pickuppoint.GetComponent<pickupanddrop> ().initialized = true;
	
		for (int i=0; i<points.Count; i++) {
			foreach(Transform child in points[i].transform){
				if(i == passenger_index & child.gameObject.name == "passenger"){
					child.gameObject.SetActive(true);
					pickuppoint.GetComponent<pickupanddrop> ().pass = child.gameObject;
				}
				else{
					child.gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void showPassenger(int passenger_index){
		
		start_index = passenger_index;
		
		end_index = gen.getDestination ();

		destination.transform.position = points [end_index].transform.position;
		destination.transform.eulerAngles = points [end_index].transform.eulerAngles;
		
		pickuppoint.transform.position = points [start_index].transform.position;
		pickuppoint.transform.eulerAngles = points [start_index].transform.eulerAngles;

		// The straight-line distance is divided by 1000 and shown as Km. Anything over 0.5 gets
		// 0.2 added before pricing, so a raw 0.8 becomes 1.0 and falls in the 121-second, fare 60,
		// tip 30 tier. Exactly 0.5 is not raised and lands in the under-1.0 tier.
		distance = Vector3.Distance (pickuppoint.transform.position, destination.transform.position)/1000;

		if (distance > 0.5f) {
			distance+=0.2f;
		}

		// Fare and tip are written both to the drop marker's pickupanddrop and to the local fields
		// shown on the offer screen, so each tier must set both pairs.
		if (distance < 0.5f) {
			maximumtime = 61;
			destination.GetComponent<pickupanddrop> ().fare = 30;
			destination.GetComponent<pickupanddrop> ().tip = 10;
			fare=30;
			tip=10;
		}
		else if(distance < 1.0f){
			maximumtime = 91;
			destination.GetComponent<pickupanddrop> ().fare = 40;
			destination.GetComponent<pickupanddrop> ().tip = 20;
			fare=40;
			tip=20;
		}
		else if(distance < 1.5f){
			maximumtime = 121;
			destination.GetComponent<pickupanddrop> ().fare = 60;
			destination.GetComponent<pickupanddrop> ().tip = 30;
			fare=60;
			tip=30;
		}
		else if(distance < 2.0f){
			maximumtime = 151;
			destination.GetComponent<pickupanddrop> ().fare = 80;
			destination.GetComponent<pickupanddrop> ().tip = 40;
			fare=80;
			tip=40;
		}
		else{
			maximumtime = 181;
			destination.GetComponent<pickupanddrop> ().fare = 100;
			destination.GetComponent<pickupanddrop> ().tip = 50;
			fare=100;
			tip=50;
		}

		// Shows every child of the pickup point except its drop marker, and that includes the
		// passenger model.
		foreach (Transform child in points[passenger_index].transform) {
			if(child.gameObject.name != "drop"){
				child.gameObject.SetActive(true);
			}
		}
	}
	
	public void hideDestination(){
		for (int i=0; i<points.Count; i++) {
			foreach(Transform child in points[i].transform){
				if(child.gameObject.name == "drop" & i == end_index){
					child.gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void hidePassenger(){
		for (int i=0; i<points.Count; i++) {
			foreach(Transform child in points[i].transform){
				if(child.gameObject.name == "passenger" & i == start_index){
					child.gameObject.SetActive(false);
				}
			}
		}
	}
	
	public void hidePickuppoint(){
		for (int i=0; i<points.Count; i++) {
			foreach(Transform child in points[i].transform){
				if(child.gameObject.name != "drop" & i == start_index){
					child.gameObject.SetActive(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Activates only the drop marker at end_index. Other children that are not the passenger model
	/// get the highlighted texture at start_index and the normal texture elsewhere, so each of them
	/// needs a renderer.
	/// </summary>
	public void showDestination(){
		for (int i=0; i<points.Count; i++) {
			foreach(Transform child in points[i].transform){
				if(child.gameObject.name == "drop" ){
					if(i == end_index){
						child.gameObject.SetActive(true);
					}
					else{
						child.gameObject.SetActive(false);
					}
				}
				else if(child.gameObject.name != "passenger"){
					if(i != start_index){
						child.gameObject.renderer.material.mainTexture = normal;
					}
					else{
						child.gameObject.renderer.material.mainTexture = highlighted;
					}
				}
			}
		}
	}
	
	public void showPickuppoint(){
		for (int i=0; i<points.Count; i++) {
			foreach (Transform child in points[i].transform) {
				if (child.gameObject.name != "drop") {
					if (i == start_index) {
						child.gameObject.SetActive (true);
					}
					else{
						child.gameObject.SetActive(false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Ignored unless a fare is selected. progress is fetched here because Update's countdown reads
	/// it only while tiptimer is active, and timer is set to 1.1 so the first tick comes on the
	/// next frame.
	/// </summary>
	public void accept(){

		if (selected) {
			hidePassenger();

			GameObject.Find ("Car").rigidbody.constraints = RigidbodyConstraints.None;
			passenger_screen.SetActive (false);
			destination.GetComponent<BoxCollider> ().enabled = true;
			GameObject.Find ("Car").GetComponent<TrafficRules2> ().destination_position = destination;
			GameObject.Find ("Car").GetComponent<TrafficRules2> ().passenger_inside = true;

			tiptimer.SetActive (true);
			progress = tiptimer.GetComponent<UISlider>();
			elapsedtime = 0;
			timer = 1.1f;
		}

	}
	
	/// <summary>
	/// Undoes generate. It hides the drop marker child named 0, every pickup marker child and the
	/// passenger model at pas_ind, then frees the car, points its TrafficRules2 destination at the
	/// car itself, and clears both selection flags.
	/// </summary>
	public void reject(){

		if (selected) {

			foreach (Transform child in destination.transform) {
					if (child.gameObject.name == "0") {
							child.gameObject.SetActive (false);
					}
			}
			foreach (Transform child in pickuppoint.transform) {
					child.gameObject.SetActive (false);
			}
			
			for (int i=0; i<points.Count; i++) {
					foreach(Transform child in points[i].transform){
							if(i == pas_ind & child.gameObject.name == "passenger"){
									child.gameObject.SetActive(false);
							}
					}
			}

			GameObject.Find ("Car").rigidbody.constraints = RigidbodyConstraints.None;
			passenger_screen.SetActive (false);
			GameObject.Find ("Car").GetComponent<TrafficRules2> ().destination_position = GameObject.Find ("Car");
			GameObject.Find ("Car").GetComponent<TrafficRules2> ().passenger_selected = false;
			selected = false;
		}
	}
}

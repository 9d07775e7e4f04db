/*
 * Handles clicks on the minimap and turns them into taxi destinations. Each left click casts a ray
 * from this object's camera and reads the hit object's name as an integer: 0–12 opens passenger
 * details, 20–29 opens a gas station and 30–39 opens the garage. The detail methods fill labels,
 * open a popup and record the choice in selected_passenger, selectedGasStation or selectedGarage.
 * acceptPassenger, activateGasStation and activateGarage then read that choice and set the
 * destination on the Car's TrafficRules2. OnEnable also rescales the camera and advances the
 * tutorial steps held in PlayerPrefs and UIFlow.
 */
using UnityEngine;

public class selectPassenger : MonoBehaviour {

	/// <summary>
	/// Last raycast hit from Update. The three detail methods read its collider, so they always act
	/// on the most recent click.
	/// </summary>
	public RaycastHit hit;
	public generatePassengers passengers;
	public GameObject passenger_screen;
	public GameObject gas_screen;
	public GameObject garage_screen;
	public GameObject fare;
	public GameObject distance;
	public GameObject name;
	public GameObject tip;
	public GameObject gasDistance;
	public GameObject garageDistance;

	public GameObject passenger_image;
	public GameObject destination_label;
	public GameObject gas_name;
	public GameObject gas_loc;
	/// <summary>
	/// Index into passengers.passengers, not a start_index. It stays 0 until showPassengerDetails
	/// finds a match, and the hide, show and accept methods all index with it.
	/// </summary>
	int selected_passenger;
	/// <summary>
	/// Integer parsed from the clicked object's name. showGasStationDetails also uses it to pick
	/// the station's label text.
	/// </summary>
	int passenger_index;
	public GameObject gas1;
	public GameObject gas2;
	public GameObject gas3;
	public GameObject garage;

	private GameObject selectedGasStation;
	private GameObject selectedGarage;
	/// <summary>
	/// A base_size of zero means the base values have not been captured yet.
	/// </summary>
	private float base_width;
	private float base_size;

	public UIButton passenger_button;
	public UIButton gas_button;
	public UIButton garage_button;
	public UIButton back_button;
	public UIButton gasclose_button;
	public UIButton passengerclose_button;

	public UIFlow ui;
	public generatePassengers genpas;

	public Texture2D gashighlight;
	public Texture2D gasnormal;
	/// <summary>
	/// Set when a passenger is clicked during the passenger-select tutorial. The next OnEnable
	/// clears it and re-enables the buttons if no passenger was accepted; otherwise it keeps the
	/// three map buttons off.
	/// </summary>
	private bool pickuptutorial;

	// Use this for initialization
	void Start () {
		back_button = GameObject.Find ("back_map").GetComponent <UIButton>();
		ui = GameObject.Find ("UI Root").GetComponent <UIFlow>();
	}
	
	void OnEnable () {

		// Shrinks the camera by how far the screen is from 16:9 so the minimap fits. On a 4:3
		// screen scaleDiff is about 0.444, so the width loses 0.1 px and the orthographic size
		// grows by about 815. Both start from the camera's first width and size, so opening the
		// map again does not shrink and zoom out once more.
		if (base_size == 0)
		{
			base_width = camera.pixelRect.width;
			base_size = camera.orthographicSize;
		}
		Rect r = camera.pixelRect;
		float targetAspect = 16.0f / 9.0f;
		float currentAspect = (float)Screen.width / Screen.height;
		float scaleDiff = targetAspect - currentAspect;
		r.width = base_width - scaleDiff * 0.225f;
		camera.pixelRect = r;

		camera.orthographicSize = base_size + 1833.75f * scaleDiff;

		// OnEnable runs before Start the first time the object is active, so the lookups are
		// repeated here; ui must be set before the tutorial checks below read it.
		back_button = GameObject.Find ("back_map").GetComponent <UIButton>();
		ui = GameObject.Find ("UI Root").GetComponent <UIFlow>();
		// A minimap_tutorial value of 0 means the map tutorial is not finished: customers are
		// hidden, only the gas icons show and the buttons are locked. Any other value shows the
		// passenger or route icons and hides gas and garage.
		if (PlayerPrefs.GetInt("minimap_tutorial") == 0)
		{
			genpas.hideCustomers();
			showGas();
			disableButtons ();
		}
		else
		{  
			showPassengerIcons();
			hide ();
		}
		// The low-fuel tutorial step hands over to the gas-station step. The first station gets
		// the highlight texture, which activateGasStation later swaps back to gasnormal.
		if( ui.fuellow_tutorial.activeSelf)
		{
			gas1.renderer.material.mainTexture = gashighlight;
			
			ui.fuellow_tutorial.SetActive(false);
			ui.gasstation_tutorial.SetActive(true);
			disableButtons ();
			genpas.hideCustomers();
			showGas();
		}
		// The passengers tutorial moves on to its select step; Update closes that step when a
		// passenger icon is clicked.
		if (ui.passengers_tutorial.activeSelf)
		{
			ui.passengers_tutorial.SetActive (false);
			ui.passengerselect_tutorial.SetActive (true);
			disableButtons();
		}
		if (pickuptutorial)
		{
			if (!GameObject.Find ("Car").GetComponent <TrafficRules2>().passenger_selected)
			{
				pickuptutorial = false;
				enableButtons ();
			}
			else
			{
				passenger_button.isEnabled = false;
				gas_button.isEnabled = false;
				garage_button.isEnabled = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			Ray ray = transform.camera.ScreenPointToRay(Input.mousePosition);
			
			if(Physics.Raycast(ray, out hit))
			{
				passenger_index = -1;
				// Clickable icons carry their id as their object name. For example, an icon named
				// "21" falls in the 20–29 band and opens the gas popup. Names that are not
				// integers are ignored.
				if(int.TryParse(hit.transform.name.ToString(), out passenger_index))
				{
					if (passenger_index>=0 && passenger_index<13)
					{
						// Details open only while no passenger is accepted, but the tutorial step
						// below closes either way.
						if (!(GameObject.Find ("Car").GetComponent <TrafficRules2>().passenger_selected))
						{
							showPassengerDetails(passenger_index);
						}
						if (ui.passengerselect_tutorial.activeSelf)
						{
							ui.tutson = false;
							ui.passengerselect_tutorial.SetActive(false);
							// acceptPassenger sees this button disabled and re-enables it together
							// with the HUD buttons.
							passengerclose_button.isEnabled  = false;
							pickuptutorial = true;
						}
					}
					if (passenger_index>=20 && passenger_index<30)
					{
						// Outside the gas tutorial, any station opens. While the tutorial is shown
						// or gasclose_button is off, only station 20 responds. That click closes
						// the tutorial and leaves gasclose_button disabled, which
						// activateGasStation checks to finish the tutorial chain.
						if (!ui.gasstation_tutorial.activeSelf && gasclose_button.isEnabled   )
						{

							showGasStationDetails();

						}
						else if (passenger_index == 20)
						{
							showGasStationDetails();
							
							ui.gasstation_tutorial.SetActive(false);
							
							gasclose_button.isEnabled  = false;
						}
					}
					if (passenger_index>=30 && passenger_index<40)
					{
						showGarageDetails();
					}
				}
			}
		}
		
	}
	public void hidePassengerIcons(){
		passengers.passengers[selected_passenger].GetComponent <passenger>().hideMinimapIcons();
	}
	
	/// <summary>
	/// The Car's state selects the view. With a passenger accepted but not yet picked up, the
	/// pickup point is shown; with one on board, the destination; with none accepted, all
	/// customers. While a passenger is on board the buttons are locked, but back is enabled again
	/// afterwards.
	/// </summary>
	public void showPassengerIcons(){
		if(GameObject.Find ("Car").GetComponent <TrafficRules2>().passenger_selected)
		{
			if (!GameObject.Find ("Car").GetComponent <TrafficRules2>().passenger_inside)
			{
				passengers.passengers[selected_passenger].GetComponent <passenger>().showPickuppoint();
			}
			else
			{
				//If player is inside car
				passengers.passengers[selected_passenger].GetComponent <passenger>().showDestination ();
			}
		}
		else
		{
			genpas.showCustomers();
		}
		if(GameObject.Find ("Car").GetComponent <TrafficRules2>().passenger_inside)
		{
			disableButtons ();
		}
		back_button.isEnabled = true;
		// Only an exact value of 1 closes the gas tutorial; the detail methods repeat the same
		// check.
		if (PlayerPrefs.GetInt("minimap_tutorial") == 1)
		{
			ui.closeGasTutorial();
		}
	}
	
	public void showPassengerDetails(int index){
		string pname = string.Empty;
		string dname = string.Empty;
		// The clicked icon's children carry text in their names. The child tagged passenger_name
		// gives the passenger, and any other child gives the destination; if there are several
		// untagged children, the last one wins.
		foreach (Transform child in hit.collider.gameObject.transform){
			if(child.gameObject.tag == "passenger_name"){
				pname = child.gameObject.name;
			}
			else{
				dname = child.gameObject.name;
			}
		}
		// The clicked index is matched against each passenger's start_index, not its list
		// position. If nothing matches, the labels and selected_passenger keep their old values,
		// but the buttons are still disabled below.
		for(int i = 0; i < passengers.passengers.Count; i++){
			if(index == passengers.passengers[i].GetComponent <passenger>().start_index){
				selected_passenger = i;
				// F2 rounds to two decimals, so a distance of 3.456 shows as "3.46 Km".
				distance.GetComponent<UILabel> ().text = (passengers.passengers[i].GetComponent <passenger>().distance.ToString("F2"))+" Km";
				fare.GetComponent<UILabel> ().text = passengers.passengers[i].GetComponent <passenger>().fare.ToString();
				tip.GetComponent<UILabel> ().text = passengers.passengers[i].GetComponent <passenger>().tip.ToString();
				passengers.passengers[i].GetComponent <passenger>().passenger_name = pname;
				passengers.passengers[i].GetComponent <passenger>().destination_name = dname;
				name.GetComponent<UILabel> ().text = pname;
				destination_label.GetComponent<UILabel> ().text = dname;
				// The portrait sprite must be named exactly like the passenger child object.
				passenger_image.GetComponent<UISprite> ().spriteName = pname;
				passengers.passengers[i].GetComponent <passenger>().showDestination();
				if(!passenger_screen.activeSelf){
					passenger_screen.SetActive(true);
				}
			}
		}
		disableButtons ();
		if (PlayerPrefs.GetInt("minimap_tutorial") == 1)
		{
			ui.closeGasTutorial();
		}
	}

	public void showGasStationDetails(){
		GameObject player = GameObject.Find ("Car");
		Vector3 GasPosition = hit.collider.transform.position;
		// Straight-line distance from the Car divided by 1000; a station 2500 units away shows
		// "2.50 Km".
		float distance = Vector3.Distance(player.transform.position,GasPosition)/1000.0f;
		gasDistance.GetComponent<UILabel> ().text = (distance.ToString("F2"))+" Km";
		if(!gas_screen.activeSelf){
			gas_screen.SetActive(true);
		}

		// The collider sits on a child of the station, so the parent is stored as the target that
		// activateGasStation later uses.
		selectedGasStation = hit.collider.gameObject.transform.parent.gameObject;
		disableButtons ();
		// Only ids 20–24 set the name and location. Ids 25–29 open the popup with the previous
		// text.
		if (passenger_index == 20)
		{
			gas_loc.GetComponent <UILabel> ().text = "Airport";
			gas_name.GetComponent <UILabel> ().text = "           RP Gas";
		}
		else if (passenger_index == 21)
		{
			gas_loc.GetComponent <UILabel> ().text = "Dental Clinic";
			gas_name.GetComponent <UILabel> ().text = "    Fuel UP Gas";
		}
		else if (passenger_index == 22)
		{
			gas_loc.GetComponent <UILabel> ().text = "Dental Clinic";
			gas_name.GetComponent <UILabel> ().text = "    Fuel UP Gas";
		}
		else if (passenger_index == 23)
		{
			gas_loc.GetComponent <UILabel> ().text = "Iron Works";
			gas_name.GetComponent <UILabel> ().text = "    Fuel UP Gas";
		}
		else if (passenger_index == 24)
		{
			gas_loc.GetComponent <UILabel> ().text = "Hotel";
			gas_name.GetComponent <UILabel> ().text = "First Stop Gas";
		}
		if (PlayerPrefs.GetInt("minimap_tutorial") == 1)
		{
			ui.closeGasTutorial();
		}
		// At 1 or above, the first two station icons stop blinking.
		if (PlayerPrefs.GetInt("minimap_tutorial") >=1)
		{
			gas1.GetComponent<blinking_icon>().enabled = false;
			gas2.GetComponent<blinking_icon>().enabled = false;
		}
	}
	
	public void showGarageDetails(){
		GameObject player = GameObject.Find ("Car");
		Vector3 garagePosition = hit.collider.transform.position;
		float distance = Vector3.Distance(player.transform.position,garagePosition)/1000.0f;
		garageDistance.GetComponent<UILabel> ().text = (distance.ToString("F2"))+" Km";
		if(!garage_screen.activeSelf){
			garage_screen.SetActive(true);
		}
		
		selectedGarage = hit.collider.gameObject.transform.parent.gameObject;
		disableButtons ();
		if (PlayerPrefs.GetInt("minimap_tutorial") == 1)
		{
			ui.closeGasTutorial();
		}
	}
	
	public void acceptPassenger(){
		disablePopups ();
		TrafficRules2 script = GameObject.Find("Car").GetComponent<TrafficRules2>();
		for (int i = 0; i < passengers.passengers.Count; i++)
		{
			passengers.passengers[i].GetComponent <passenger>().selected = false;
		}
		if (passengerclose_button.isEnabled  == false)
		{
			passengerclose_button.isEnabled = true;
			ui.enablehudbuttons();
		}
		// generate is called with the passenger's own start_index before pickuppoint is read, so
		// the destination below uses the point that generate produced.
		passengers.passengers[selected_passenger].GetComponent <passenger>().generate(passengers.passengers[selected_passenger].GetComponent <passenger>().start_index);
		script.destination_position = passengers.passengers[selected_passenger].GetComponent <passenger>().pickuppoint;
		// Unlike activateGasStation, this stores the new pickup point as previous_destination, not
		// the destination it replaces.
		ui.previous_destination = script.destination_position;
		// With passenger_selected set, Update skips showPassengerDetails and showPassengerIcons
		// shows only this passenger.
		script.passenger_selected = true;
		enableButtons ();
		ui.paused = false;
	}

	public void activateGasStation(){
		disablePopups ();
		hide ();
		TrafficRules2 script = GameObject.Find("Car").GetComponent<TrafficRules2>();
		// The current destination is saved before the Car is pointed at the stored station.
		ui.previous_destination = script.destination_position;
		script.destination_position = selectedGasStation;
		// A disabled close button marks the tutorial step set in Update. Finishing it re-enables
		// the button, starts the GPS tutorial, removes the highlight and locks the map button.
		if (gasclose_button.isEnabled == false)
		{
			gasclose_button.isEnabled = true;
			ui.gps_tutorial.SetActive(true);
			gas1.renderer.material.mainTexture = gasnormal;
			ui.map_button.GetComponent<UIButton>().isEnabled = false;
		}
		enableButtons ();
		ui.paused = false;
	}
	
	public void activateGarage(){
		disablePopups ();
		hide ();
		TrafficRules2 script = GameObject.Find("Car").GetComponent<TrafficRules2>();
		// Unlike activateGasStation, this leaves ui.previous_destination unchanged.
		script.destination_position = selectedGarage;
		enableButtons ();
		ui.paused = false;
	}
	
	public void hideDestination(){
		passengers.passengers[selected_passenger].GetComponent <passenger>().hideDestination();
	}
	
	public void hidePassenger(){
		passengers.passengers[selected_passenger].GetComponent <passenger>().hidePassenger();
	}

	public void showGas()
	{
		gas1.SetActive (true);
		gas2.SetActive (true);
		// gas3 is optional, and every icon toggle skips it when it is unassigned.
		if (gas3 != null)
		{
			gas3.SetActive (true);
		}
		garage.SetActive (false);
	}
	 
	public void showGarage()
	{
		gas1.SetActive (false);
		gas2.SetActive (false);
		if (gas3 != null)
		{
			gas3.SetActive (false);
		}
		garage.SetActive (true);
	}

	public void hide()
	{
		gas1.SetActive (false);
		gas2.SetActive (false);
		if (gas3 != null)
		{
			gas3.SetActive (false);
		}
		garage.SetActive (false);
	}

	//Disables all pick up point buttons, except the proper map thing...
	public void disableButtons()
	{
		passenger_button.isEnabled = false;
		gas_button.isEnabled = false;
		garage_button.isEnabled = false;
		// back_button is locked too; enableButtons and showPassengerIcons turn it back on.
		back_button.isEnabled = false;
	}

	//Enables all pick up point buttons, except the proper map thing...
	public void enableButtons()
	{
		passenger_button.isEnabled = true;
		gas_button.isEnabled = true;
		garage_button.isEnabled = true;
		back_button.isEnabled = true;
	}

	/// <summary>
	/// Closes all three popups so that only one choice stays open at a time.
	/// </summary>
	public void disablePopups()
	{
		if(passenger_screen.activeSelf){
			passenger_screen.SetActive(false);
		}
		if(gas_screen.activeSelf){
			gas_screen.SetActive(false);
		}
		if(garage_screen.activeSelf){
			garage_screen.SetActive(false);
		}
	}
}

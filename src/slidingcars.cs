/*
 * Runs the garage car picker. The cars row sits at local x = −4000 × car index; dragging slides
 * it, and releasing snaps it to the nearest multiple of 4000 and saves that index as selectedcar.
 * OnEnable seeds PlayerPrefs on first run, loads ownership, stats and prices, and places the row
 * on the saved car. While the row eases into place, Update keeps the tabs, stat bars, lock icon,
 * price and name in step with car. buyCar opens a buy or can't-buy popup and raises the row to y
 * 1000; buy deducts the cash and records the car as owned.
 */
using UnityEngine;
using System.Collections.Generic;

public class slidingcars : MonoBehaviour {

	/// <summary>
	/// True from a press on a carselect collider until any release. While it is true, the row
	/// follows the pointer and snapping is paused.
	/// </summary>
	public bool clicked;
	public GameObject cars;
	private Vector3 mousepos;
	private Vector3 newmousepos;
	private Vector3 carspos;
	private Vector3 newcarspos;
	private Ray ray;
	private RaycastHit hit;
	public float depthscaling =10;
	public float heightscaling =100;
	private float xshift;
	private float selectedcarpos;
	/// <summary>
	/// Index 0–5 of the car shown; it indexes car_names, carcost, carsbought, cardetails and
	/// tabsarray alike.
	/// </summary>
	private int car;
	public GameObject tabs;
	public GameObject lockicon;
	public GameObject cost;
	public GameObject topspeed;
	public GameObject acceleration;
	public GameObject handling;
	public GameObject tankcapacity;
	GameObject[] tabsarray;
	int[] carcost;
	int[,] cardetails;
	public List<GameObject> carmodels;
	/// <summary>
	/// 1 means owned and 0 means locked, mirrored from the one-based PlayerPrefs keys car1–car6.
	/// </summary>
	private int[] carsbought;
	private int nearestcar;
	private int currentcar;
	GameObject[] actualcars;
	public GameObject buy_screen;
	public GameObject cantbuy_screen;
	public UIButton back_button;
	public UIButton next_button;
	public UIButton lock_button;
	
	private UILabel name_label;
	List<string> car_names;
	private UIFlow ui;
	private citcplayer plyr;
	public GameObject finger;
	public GameObject arrow;
	/// <summary>
	/// Snap target set on release; Update eases the row toward it.
	/// </summary>
	private Vector3 postomoveto = Vector3.zero;
	// Use this for initialization
	void Start () {
		ui = GameObject.Find ("UI Root").GetComponent <UIFlow>();
	}
	
	void OnEnable () {
		if (GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("Garage Screen");
		}

		float targetAspect = 16.0f / 9.0f;
		float currentAspect = (float)Screen.width / (float)Screen.height;
		float scaleDiff = targetAspect - currentAspect;
		// On a 16:9 screen scaleDiff is 0 and the field of view is 35; on 4:3 it is about 0.444,
		// giving about 45.
		camera.fieldOfView = (scaleDiff * 22.5f) + 35;

		float POPUP_X = GameObject.Find ("popup bg").GetComponent <UISprite>().rightAnchor.absolute;
		// The viewport starts at the popup background's right anchor, scaled from a 900-pixel
		// layout height. An anchor of 300 on an 1800-pixel screen starts the view at x 600.
		float screenScaled = (Screen.height/900f);
		
		POPUP_X *= screenScaled;
		camera.pixelRect = new Rect(POPUP_X, 0, Screen.width-POPUP_X, Screen.height);
		
		
		plyr = new citcplayer();
		ui = GameObject.Find ("UI Root").GetComponent <UIFlow>();
		car_names = new List<string>();
		car_names.Add ("Omni Bolt");
        car_names.Add ("Warden");
        car_names.Add ("Vixen");
		car_names.Add ("Ciera");
        car_names.Add ("Jalopy");
		car_names.Add ("Turbo");
		name_label = GameObject.Find ("car name label").GetComponent<UILabel>();
		// A missing car1 key means first launch: only the first car is owned, and both current and
		// selected car start at 0.
		if (!PlayerPrefs.HasKey("car1"))
		{
			PlayerPrefs.SetInt("currentcar",0);
			PlayerPrefs.SetInt("selectedcar",0);
			PlayerPrefs.SetInt("car1",1);
			PlayerPrefs.SetInt("car2",0);
			PlayerPrefs.SetInt("car3",0);
			PlayerPrefs.SetInt("car4",0);
			PlayerPrefs.SetInt("car5",0);
			PlayerPrefs.SetInt("car6",0);
			PlayerPrefs.Save();
		}
		//Which cars are bought yet
		carsbought = new int[6];
		carsbought[0] = PlayerPrefs.GetInt("car1");
		carsbought[1] = PlayerPrefs.GetInt("car2");
		carsbought[2] = PlayerPrefs.GetInt("car3");
		carsbought[3] = PlayerPrefs.GetInt("car4");
		carsbought[4] = PlayerPrefs.GetInt("car5");
		carsbought[5] = PlayerPrefs.GetInt("car6");
		
		// With selectedcar 2 the row is placed at x −8000, the same spot that snapping yields for
		// car 2.
		float xpos = ((float)PlayerPrefs.GetInt("selectedcar"))*4000;
		Vector3 rowpos = cars.transform.localPosition;
		rowpos.x = xpos*(-1);
		cars.transform.localPosition = rowpos;
		car = PlayerPrefs.GetInt("selectedcar");
		
		//Car Description Details.
		//Speed, Accel, Handling, Petrol - Totals 12,20
		int counter = 0;
		actualcars = new GameObject[6];
		// cars may have at most six children, or the array index overflows, and their order must
		// match the car indexes.
		foreach (Transform child in cars.transform)
		{
			actualcars[counter] = child.gameObject;
			counter++;
		}
		cardetails = new int [6,4];
		cardetails[0,0] = 2;
		cardetails[0,1] = 2;
		cardetails[0,2] = 4;
		cardetails[0,3] = 12;
		
		cardetails[1,0] = 4;
		cardetails[1,1] = 4;
		cardetails[1,2] = 2;
		cardetails[1,3] = 12;
		
		cardetails[2,0] = 4;
		cardetails[2,1] = 6;
		cardetails[2,2] = 6;
		cardetails[2,3] = 16;

		cardetails[3,0] = 6;
		cardetails[3,1] = 10;
		cardetails[3,2] = 8;
		cardetails[3,3] = 16;
		
		cardetails[4,0] = 8;
		cardetails[4,1] = 8;
		cardetails[4,2] = 10;
		cardetails[4,3] = 20;

		cardetails[5,0] = 12;
		cardetails[5,1] = 10;
		cardetails[5,2] = 12;
		cardetails[5,3] = 20;
		//Costs for unlocking
		carcost = new int [6];
		carcost[0] = 0;
		carcost[1] = 2100;
		carcost[2] = 3100;
		carcost[3] = 4800;
		carcost[4] = 5000;
		carcost[5] = 6800;
		float ypos;
		
		ypos = topspeed.transform.localPosition.y;
		// Each bar moves 17.75 to the left for every point below the maximum. A top speed of 4 of
		// 12 gives x = 92 − 8 × 17.75 = −50, and a stat at the maximum sits at 92.
		topspeed.transform.localPosition = new Vector3(92 - (12-cardetails[car,0])*17.75f,ypos,0);
		acceleration.transform.localPosition = new Vector3(92 - (12-cardetails[car,1])*17.75f,ypos,0);
		handling.transform.localPosition = new Vector3(92 - (12-cardetails[car,2])*17.75f,ypos,0);
		tankcapacity.transform.localPosition = new Vector3(92 - (20-cardetails[car,3])*17.75f,ypos,0);
		
		//First activate the current car
		tabsarray = new GameObject[6];
		counter = 0;
		// Each tab child contributes its last grandchild, and counter advances once per child, so
		// tabs needs six children that each have at least one.
		foreach(Transform child in tabs.transform){
			foreach(Transform child2 in child){
				tabsarray[counter] = child2.gameObject;
			}
			counter++;
		}
		counter = 0;
		for(int i =0; i<tabsarray.Length;i++){
			if(i == car){
				tabsarray[i].SetActive(true);
			}
			else{
				tabsarray[i].SetActive(false);
			}
		}
		name_label.text = car_names[car];
		if(carsbought[car] == 0)
		{
			lockicon.SetActive(true);
			cost.GetComponent <UILabel> ().text = carcost[car].ToString();
		}
		else{
			lockicon.SetActive(false);
		}
		// The swipe hint stays until the swipe flag is saved; Update sets it once the picker
		// reaches any car after the first.
		if (PlayerPrefs.GetInt ("swipe") == 0)
		{
			finger.SetActive (true);
			arrow.SetActive(true);
		}
	}
	
	void FixedUpdate () {
	}
	
	// Update is called once per frame
	void Update () {
		// Fires once the picker has landed on a car other than the first, so the hint is not shown
		// again.
		if (finger.activeSelf && car > 0)
		{
			finger.SetActive (false);
			arrow.SetActive (false);
			PlayerPrefs.SetInt("swipe", 1);
		}
		// A press starts a drag only if a ray within 4259 units hits a carselect collider. The
		// press point is taken in world space at that same depth, together with the row's starting
		// position.
		if (Input.GetMouseButtonDown(0)&&clicked==false){
			ray = camera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit,4259))
			{

				if (hit.collider.tag=="carselect"){
					clicked = true;
					mousepos = camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,4259));
					carspos = cars.transform.localPosition;
					newcarspos = cars.transform.localPosition;
				}
					
			}
		}
		if (clicked){
			newmousepos = camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,4259));
			
			// The row follows the pointer at four times its travel: dragging 100 world units to
			// the left lowers newcarspos.x by 400.
			xshift = (mousepos.x-newmousepos.x);
			xshift *= 4.0f;
			newcarspos.x = carspos.x - xshift;
			// The row moves only while x stays strictly between 0 and −20000 and y is below 1000,
			// so it stays within the six car slots and stays still while raised for a popup.
			if (newcarspos.x < 0 && newcarspos.x > (-20000) && newcarspos.y < 1000){
				
				cars.transform.localPosition = newcarspos;
			}
			
		}
		if (Input.GetMouseButtonUp(0)){
			clicked = false;
			// C# % keeps the sign of x, so the remainder lies in (−4000, 0]. Pushing remainders
			// below −2000 up by 4000 makes the subtraction round to the nearest slot. For x −9500
			// the remainder is −1500, the target is −8000 and the car is 2; for x −10500 it
			// becomes 1500, the target is −12000 and the car is 3.
			selectedcarpos = cars.transform.localPosition.x % 4000;
			if (selectedcarpos < -2000){
				selectedcarpos += 4000;
			}
			selectedcarpos = cars.transform.localPosition.x - selectedcarpos;
			postomoveto = cars.transform.localPosition;
			postomoveto.x = selectedcarpos;
			nearestcar = (int)(postomoveto.x/-4000.0);

			// Runs on every release, even one that did not start a drag.
			PlayerPrefs.SetInt("selectedcar",nearestcar);
			PlayerPrefs.Save();
		}
		// Easing runs only while x is more than 1 unit from a multiple of 4000. Each frame covers
		// 10% of the remaining gap, and once the row is within 1 unit everything below stops
		// updating.
		if (Mathf.Abs(cars.transform.localPosition.x % 4000)>1){	
			if (Mathf.Abs(cars.transform.localPosition.x % 4000)<3999 && clicked == false)
			{
				// y is restored after the lerp because the popup code, not the snap target,
				// controls height.
				float ypos = cars.transform.localPosition.y;
				cars.transform.localPosition = Vector3.Lerp (cars.transform.localPosition, postomoveto, 0.1f);
				Vector3 temppos = cars.transform.localPosition;
				temppos.y = ypos;
				cars.transform.localPosition = temppos;
				car = (int)(postomoveto.x/-4000.0);
				if (buy_screen.activeSelf == false || cantbuy_screen.activeSelf == false)
				{
					// y is dropped back to 0 only while back_button is enabled, and disablebuttons
					// turns it off whenever a popup opens.
					if (cars.transform.position.y > 0 && back_button.isEnabled ==true)
					{ 
						Vector3 temppos2 = cars.transform.position;
						temppos2.y = 0;
						cars.transform.position = temppos2;
						postomoveto.y = 0;
					}
				}
				// While either popup is open, the row is held at y 1000 and the target y matches
				// it, so the lerp does not pull it down.
				if (buy_screen.activeSelf == true || cantbuy_screen.activeSelf == true)
				{
					if (cars.transform.position.y < 1000)
					{ 
						Vector3 temppos2 = cars.transform.position;
						temppos2.y = 1000;
						cars.transform.position = temppos2;
						postomoveto.y = 1000;
					}
				}
				//Description Stuffs.
				for(int i =0; i<tabsarray.Length;i++){
					if(i == car){
						tabsarray[i].SetActive(true);
					}
					else{
						tabsarray[i].SetActive(false);
					}
				}
				// A locked car shows its unlock price; an owned car hides the lock and leaves the
				// price label untouched.
				if(carsbought[car] == 0)
				{
					lockicon.SetActive(true);
					cost.GetComponent <UILabel> ().text = carcost[car].ToString();
				}
				else{
					lockicon.SetActive(false);
				}
				ypos = topspeed.transform.localPosition.y;
				topspeed.transform.localPosition = new Vector3(92 - (12-cardetails[car,0])*17.75f,ypos,0);
				acceleration.transform.localPosition = new Vector3(92 - (12-cardetails[car,1])*17.75f,ypos,0);
				handling.transform.localPosition = new Vector3(92 - (12-cardetails[car,2])*17.75f,ypos,0);
				tankcapacity.transform.localPosition = new Vector3(92 - (20-cardetails[car,3])*17.75f,ypos,0);
				name_label.text = car_names[car];
			}
		}
		
	}
	
	/// <summary>
	/// Both branches lift the row and lock the buttons; only the popup differs, chosen by whether
	/// plyr.Cash covers the price. The purchase itself happens in buy.
	/// </summary>
	public void buyCar() {
		if(plyr.Cash >= carcost[car])
		{
			Vector3 temppos2 = cars.transform.position;
			temppos2.y = 1000;
			cars.transform.position = temppos2;

			disablebuttons();
			buy_screen.SetActive(true);
		}
		else
		{
			Vector3 temppos2 = cars.transform.position;
			temppos2.y = 1000;
			cars.transform.position = temppos2;
			
			disablebuttons();
			//Cant Buy popup
			cantbuy_screen.SetActive(true);
		}
	}
	
	public void buy() {
		closebuyscreen();
		lockicon.SetActive(false);
		// The price is deducted by passing its negative to increasecash.
		plyr.increasecash(-carcost[car]);
		carsbought[car] = 1;
		// The keys are one-based, so car 2 is stored under car3; the purchased car also becomes
		// the selected car.
		PlayerPrefs.SetInt("car" + (car+1).ToString(),1);
		PlayerPrefs.SetInt("selectedcar",car);
		PlayerPrefs.Save();
		if (GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen(car_names[car]+" Unlocked");
			Debug.Log (car_names[car]+" Unlocked");
		}
	}
	
	public void closebuyscreen() {
		Vector3 temppos2 = cars.transform.localPosition;
		temppos2.y = 0;
		cars.transform.localPosition = temppos2;
		enablebuttons ();
		buy_screen.SetActive(false);
	}
	
	public void closecantbuyscreen() {
		Vector3 temppos2 = cars.transform.position;
		temppos2.y = 0;
		cars.transform.position = temppos2;
		enablebuttons ();
		cantbuy_screen.SetActive(false);
	}
	
	/// <summary>
	/// next_button is optional, and both button methods skip it when it is unassigned.
	/// </summary>
	public void disablebuttons() {
		back_button.isEnabled = false;
		if (next_button != null)
		{next_button.isEnabled = false;}
		lock_button.isEnabled = false;
	}
	
	public void enablebuttons() {
		back_button.isEnabled = true;
		if (next_button != null)
		{next_button.isEnabled = true;}
		lock_button.isEnabled = true;
	}
	
	public void OpenFB()
	{
		// Login is requested only when fbinit is 1; any other value does nothing.
		if (PlayerPrefs.GetInt ("fbinit") == 1)
		{
			FB.Login("public_profile,email,user_friends,publish_actions",LoginCallback);
		}
		else
		{
		}
	}

	void LoginCallback(FBResult result)
	{
		string lastResponse;

		if (result.Error != null)
		{
			lastResponse = "Error Response:\n" + result.Error;
		}
		else if (!FB.IsLoggedIn)
		{
			lastResponse = "Login cancelled by Player";
		}
		else
		{
			lastResponse = "Login was successful!";
			// On a successful login the feed post is sent, and any exception it throws is caught
			// and dropped.
			try {
				CallFBFeedCar();
			} catch(System.Exception){}
		}
	}
	
	private void CallFBFeedCar() {
		Dictionary<string, string[]> feedProperties = null;
		// The picture name ends in car_ followed by the selectedcar index, so car 3 uses
		// car_3.png.
		int selected_car = PlayerPrefs.GetInt("selectedcar");
		string link_to_picture = "http://assets.example/dev/CITC/FB-assets/car_"+selected_car.ToString ()+".png";
		FB.Feed(toId: System.String.Empty,link: "https://play.google.com/store/apps/details?id=com.cyvalio.citc_premium",linkName: "Cab in the city",linkCaption: "Bought a new taxi - Cab in the City",linkDescription: "Yeah! Bought a new taxi.",picture: link_to_picture,mediaSource: System.String.Empty,actionName: System.String.Empty, actionLink: System.String.Empty, reference: System.String.Empty, properties: feedProperties, callback: Callback);
	}
	
	protected void Callback(FBResult result) 
	{
		string lastResponse;
		// Checked in order: error, text, texture, then empty; an error wins even when text is also
		// present.
		if (!System.String.IsNullOrEmpty(result.Error))
			lastResponse = "Error Response:\n" + result.Error;
		else if (!System.String.IsNullOrEmpty(result.Text))
			lastResponse = "Success Response:\n" + result.Text;
		else if (result.Texture != null)
			lastResponse = "Success Response: texture\n";
		else
			lastResponse = "Empty Response\n";
	}
	
}

/*
 * Drives the game's menus and driving HUD from button callbacks and per-frame checks. It opens and
 * closes screens, freezes and releases the car's rigidbody, and shows or hides the driving
 * controls. It also handles buying fuel, running out of fuel or coins, and achievement popups.
 * Start builds the achievement lists and rows and applies saved sound settings, while OnEnable
 * runs the first-run tutorial and may start the game. Most handlers share three fields: paused,
 * the stored velocity vel and tutorial_countdown. Pausing stores the velocity and freezes the car,
 * and the tap-to-continue check in Update restores both.
 */
using UnityEngine;
using System.Collections.Generic;
/*
 * Handle all UI button clicks
 */
public class UIFlow : MonoBehaviour {

	/// <summary>
	/// Of these click sources, Update reads only customer_back and customer_selected, through their
	/// _full_click flags, and clears each flag after acting on it.
	/// </summary>
	public nguiJoystick customer_back;
	public nguiJoystick customer_selected;
	public nguiJoystick score;
	public nguiJoystick buy_gas_half;
	public nguiJoystick buy_gas_full;
	public nguiJoystick buy_gas_close;
	public nguiJoystick yes;
	public nguiJoystick no;
	public nguiJoystick pause;
	public nguiJoystick goto_map;

	public bool started = false;
	public ControllerOptions controls = ControllerOptions.GTA_STYLE_CONTOLLER;
	public TrafficRules2 car;

	public GameObject taxi1_pos;
	public GameObject taxi2_pos;
	public GameObject taxi3_pos;
	public GameObject gas1_pos;
	public GameObject gas2_pos;

	public GameObject map_screen;

	public customerGUI destinations;
	/// <summary>
	/// Index into car_orientation, 0 to 2, of the last stand reported as selected. It keeps its
	/// previous value if no stand reports selected when a customer is chosen.
	/// </summary>
	private int taxi_stand_no;
	/// <summary>
	/// Stand transforms in index order, so index 0 is taxi1_pos, 1 is taxi2_pos and 2 is taxi3_pos.
	/// Update uses them to place the car.
	/// </summary>
	private List<GameObject> car_orientation;

	public SetupWorld setup_world;
	public GameObject tiptimer;
	public GameObject meters;
	public GameObject distance;
	public GameObject garagecash;

	public GameObject accelerate;
	public GameObject brake;
	public GameObject left;
	public GameObject right;

	public GameObject left_blinker;
	public GameObject right_blinker;

	public GameObject pause_button;
	public GameObject respawn;
	public GameObject map_button;
	public GameObject minimap;
	public GameObject map;
	public GameObject passengers;
	public GameObject minimap_frame;
	public bool display_rules = true;
	public GameObject steering_wheel;
	public GameObject home_button;
	public GameObject taptocontinue;
	public GameObject disp;

	private ControllerSetup controller;
	public GameObject control1;
	public GameObject control2;
	public GameObject load;
	/// <summary>
	/// When true, Update sets up map_button's TweenColor to ping-pong between white and grey every
	/// 0.5 seconds, then clears the flag so the setup runs only once.
	/// </summary>
	private bool blink = false;
	/// <summary>
	/// Set by the pause, map, quit and no-fuel paths. The Escape handling in Update chooses between
	/// opening the quit prompt and closing overlays by testing this flag.
	/// </summary>
	public bool paused = false;
	public int level = 1;

	public GameObject levelselection_screen;
	public GameObject settings_screen;
	public GameObject credits_screen;
	public GameObject awards_screen;
	public GameObject pause_screen;
	public GameObject objectives_screen;
	public GameObject quit_screen;
	public GameObject map_screen2;
	public GameObject garage_screen;
	public GameObject passenger_screen;
	public GameObject gas_screen;
	public GameObject garage_popup;

	public GameObject minimap_tutorial;
	public GameObject gas_tutorial;
	public GameObject traffic_rules_tutorial;
	public GameObject red_light_tutorial;
	public GameObject hitting_vehicles_tutorial;
	public GameObject park_tutorial;
	public GameObject buy_gas_tutorial;
	public GameObject pick_passenger_tutorial;

	public GameObject score_screen;
	public GameObject gas_stn_screen;

	public GameObject no_gas_popup;
	public GameObject no_gas_passenger;

	public GameObject garage_spawn;
	public GameObject getcash_screen;
	public GameObject quittomainmenu;
	public GameObject Countdown;

	public UIButton credits_button;
	public UIButton getcash_button;
	public UIButton awards_button;
	public UIButton play_button;
	public UIButton settings_button;
	public UIButton quit_button;

	private float tutorial_timer;
	/// <summary>
	/// Set to 3 by some tutorial close handlers and reset to 0 by displayMeters(false). While it is
	/// nonzero, pauseGame, quitMenu, openquittomainmenu and the gas purchase keep the velocity
	/// already in vel instead of overwriting it.
	/// </summary>
	private int tutorial_countdown;
	public GameObject dis;
	public GameObject gas1orientation;
	public GameObject gas2orientation;
	/// <summary>
	/// Velocity captured when the car is frozen. The tap branch in Update writes it back to the
	/// rigidbody when play resumes.
	/// </summary>
	public Vector3 vel = Vector3.zero;
	public bool low_gas;
	/// <summary>
	/// Latches the out-of-fuel popup so it opens only once. The gas purchase methods clear it.
	/// </summary>
	public bool no_gas;
	private bool loadlevel;

	public List<GameObject> carmodels;
	public bool screen_active;

	public GameObject lowfuellight;
	public GameObject lowfuelmessage;
	private float low_fuel_timer;

	public GameObject welcome_tutorial;
	public GameObject gaspedal_tutorial;
	public GameObject brakepedal_tutorial;
	public GameObject steer_tutorial;
	public GameObject fuellow_tutorial;
	public GameObject gasstation_tutorial;
	public GameObject gps_tutorial;
	public GameObject followrules_tutorial;
	public GameObject Avoidhitting_tutorial;
	public GameObject purchasegas_tutorial;
	public GameObject passengers_tutorial;
	public GameObject passengerselect_tutorial;
	public GameObject cash_over;

	private bool achievementdisplay;
	/// <summary>
	/// Seconds left before the shown achievement popup is tweened back out. achievementhide sets it
	/// to 1.
	/// </summary>
	private float achievementtimer;
	public List<string> achievementtext;
	public List<string> achievementname;
	public List<string> achievementIDs;
	public GameObject achtab;
	public GameObject achievementlist;

	/// <summary>
	/// True from the moment a popup starts sliding in until achievementhide sees it fully
	/// retracted. While it is true, achievementpop queues new achievements instead of showing them.
	/// </summary>
	private bool achpopon;

	/// <summary>
	/// Achievements waiting to be shown. Update takes entries from the end, so the newest queued
	/// achievement is shown first.
	/// </summary>
	private List<int> achpopqueue;

	public GameObject previous_destination;

	public citcplayer plyr;
	/// <summary>
	/// True while the first-run tutorial chain is running. It blocks Escape handling, the automatic
	/// pause on app suspend, and the tap-to-continue prompt.
	/// </summary>
	public bool tutson;

	public GameObject cars;
	public UIButton back_button;
	public UIButton lock_button;

	void Start()
	{
		//initialise popqueue
		achpopqueue=new List<int>();
		// List order sets the stand numbering that Update uses when it writes taxi_stand_no.
		car_orientation=new List<GameObject>{taxi1_pos,taxi2_pos,taxi3_pos};

		achievementtext=new List<string>();
		achievementname=new List<string>();
		achievementIDs=new List<string>();
		// Sixty-eight platform achievement IDs, covering all four tiers. UnlockAchievement indexes
		// this list with the achievement number minus one.
		achievementIDs.Add("ACHIEVEMENT_ID_01");
		achievementIDs.Add("ACHIEVEMENT_ID_02");
		achievementIDs.Add("ACHIEVEMENT_ID_03");
		achievementIDs.Add("ACHIEVEMENT_ID_04");
		achievementIDs.Add("ACHIEVEMENT_ID_05");
		achievementIDs.Add("ACHIEVEMENT_ID_06");
		achievementIDs.Add("ACHIEVEMENT_ID_07");
		achievementIDs.Add("ACHIEVEMENT_ID_08");
		achievementIDs.Add("ACHIEVEMENT_ID_09");
		achievementIDs.Add("ACHIEVEMENT_ID_10");
		achievementIDs.Add("ACHIEVEMENT_ID_11");
		achievementIDs.Add("ACHIEVEMENT_ID_12");
		achievementIDs.Add("ACHIEVEMENT_ID_13");
		achievementIDs.Add("ACHIEVEMENT_ID_14");
		achievementIDs.Add("ACHIEVEMENT_ID_15");
		achievementIDs.Add("ACHIEVEMENT_ID_16");
		achievementIDs.Add("ACHIEVEMENT_ID_17");
		achievementIDs.Add("ACHIEVEMENT_ID_18");
		achievementIDs.Add("ACHIEVEMENT_ID_19");
		achievementIDs.Add("ACHIEVEMENT_ID_20");
		achievementIDs.Add("ACHIEVEMENT_ID_21");
		achievementIDs.Add("ACHIEVEMENT_ID_22");
		achievementIDs.Add("ACHIEVEMENT_ID_23");
		achievementIDs.Add("ACHIEVEMENT_ID_24");
		achievementIDs.Add("ACHIEVEMENT_ID_25");
		achievementIDs.Add("ACHIEVEMENT_ID_26");
		achievementIDs.Add("ACHIEVEMENT_ID_27");
		achievementIDs.Add("ACHIEVEMENT_ID_28");
		achievementIDs.Add("ACHIEVEMENT_ID_29");
		achievementIDs.Add("ACHIEVEMENT_ID_30");
		achievementIDs.Add("ACHIEVEMENT_ID_31");
		achievementIDs.Add("ACHIEVEMENT_ID_32");
		achievementIDs.Add("ACHIEVEMENT_ID_33");
		achievementIDs.Add("ACHIEVEMENT_ID_34");
		achievementIDs.Add("ACHIEVEMENT_ID_35");
		achievementIDs.Add("ACHIEVEMENT_ID_36");
		achievementIDs.Add("ACHIEVEMENT_ID_37");
		achievementIDs.Add("ACHIEVEMENT_ID_38");
		achievementIDs.Add("ACHIEVEMENT_ID_39");
		achievementIDs.Add("ACHIEVEMENT_ID_40");
		achievementIDs.Add("ACHIEVEMENT_ID_41");
		achievementIDs.Add("ACHIEVEMENT_ID_42");
		achievementIDs.Add("ACHIEVEMENT_ID_43");
		achievementIDs.Add("ACHIEVEMENT_ID_44");
		achievementIDs.Add("ACHIEVEMENT_ID_45");
		achievementIDs.Add("ACHIEVEMENT_ID_46");
		achievementIDs.Add("ACHIEVEMENT_ID_47");
		achievementIDs.Add("ACHIEVEMENT_ID_48");
		achievementIDs.Add("ACHIEVEMENT_ID_49");
		achievementIDs.Add("ACHIEVEMENT_ID_50");
		achievementIDs.Add("ACHIEVEMENT_ID_51");
		achievementIDs.Add("ACHIEVEMENT_ID_52");
		achievementIDs.Add("ACHIEVEMENT_ID_53");
		achievementIDs.Add("ACHIEVEMENT_ID_54");
		achievementIDs.Add("ACHIEVEMENT_ID_55");
		achievementIDs.Add("ACHIEVEMENT_ID_56");
		achievementIDs.Add("ACHIEVEMENT_ID_57");
		achievementIDs.Add("ACHIEVEMENT_ID_58");
		achievementIDs.Add("ACHIEVEMENT_ID_59");
		achievementIDs.Add("ACHIEVEMENT_ID_60");
		achievementIDs.Add("ACHIEVEMENT_ID_61");
		achievementIDs.Add("ACHIEVEMENT_ID_62");
		achievementIDs.Add("ACHIEVEMENT_ID_63");
		achievementIDs.Add("ACHIEVEMENT_ID_64");
		achievementIDs.Add("ACHIEVEMENT_ID_65");
		achievementIDs.Add("ACHIEVEMENT_ID_66");
		achievementIDs.Add("ACHIEVEMENT_ID_67");
		achievementIDs.Add("ACHIEVEMENT_ID_68");

		if(PlayerPrefs.GetInt("level")==1)
		{
			achievementtext.Add("Drop 5 passenger without breaking any traffic rules");
			achievementtext.Add("Drive 20Km");
			achievementtext.Add("Drive at 60Km/hr for 15 seconds");
			achievementtext.Add("Earn 1000 coins");
			achievementtext.Add("Drop 10 passengers");
			achievementtext.Add("Drive 10 Km without breaking any rules");
			achievementtext.Add("Drop 10 passengers at a distance greater than 2Km");
			achievementtext.Add("Drop 3 different passengers");
			achievementtext.Add("Break 10 signals");
			achievementtext.Add("Travel in the wrong direction for 2Km");
			achievementtext.Add("Break 5 traffic rules");
			achievementtext.Add("Failed to drop 10 passengers in time");
			achievementtext.Add("Drop 5 passengers in the allotted time");
			achievementtext.Add("Follow traffic rules with a passenger inside for 2 Km");
			achievementtext.Add("Follow traffic signals 50 times");
			achievementtext.Add("Drive without crashing for 10 Km");
			achievementtext.Add("Drive 500m without pressing the brakes");
			
			achievementtext.Add("Drop 10 passenger without breaking any traffic rules");
			achievementtext.Add("Drive 40Km");
			achievementtext.Add("Drive at 60Km/hr for 30 seconds");
			achievementtext.Add("Earn 3500 coins");
			achievementtext.Add("Drop 25 passengers");
			achievementtext.Add("Drive 25 Km without breaking any rules");
			achievementtext.Add("Drop 20 passengers at a distance greater than 2Km");
			achievementtext.Add("Drop 6 different passengers");
			achievementtext.Add("Break 20 signals");
			achievementtext.Add("Travel in the wrong direction for 3Km");
			achievementtext.Add("Break 15 traffic rules");
			achievementtext.Add("Failed to drop 20 passengers in time");
			achievementtext.Add("Drop 10 passengers in the allotted time");
			achievementtext.Add("Follow traffic rules with a passenger inside for 4 Km");
			achievementtext.Add("Follow traffic signals 100 times");
			achievementtext.Add("Drive without crashing for 20 Km");
			achievementtext.Add("Drive 1000m without pressing the brakes");
			
			achievementname.Add("For the Passengers");
			achievementname.Add("Traveller");
			achievementname.Add("Speedster");
			achievementname.Add("Rich");
			achievementname.Add("Loyal");
			achievementname.Add("The Pro");
			achievementname.Add("Like my driving?");
			achievementname.Add("Welcome!");
			achievementname.Add("Signal Breaker");
			achievementname.Add("Bring it On!");
			achievementname.Add("Rule Breaker");
			achievementname.Add("Bad Driver");
			achievementname.Add("Time Management");
			achievementname.Add("Law Abiding Citizen");
			achievementname.Add("Red Light");
			achievementname.Add("Invincible");
			achievementname.Add("Dare Devil");
			achievementname.Add("For the Passengers II");
			achievementname.Add("Traveller II");
			achievementname.Add("Speedster II");
			achievementname.Add("Rich II");
			achievementname.Add("Loyal II");
			achievementname.Add("The Pro II");
			achievementname.Add("Like my driving? II");
			achievementname.Add("Welcome! II");
			achievementname.Add("Signal Breaker II");
			achievementname.Add("Bring it On! II");
			achievementname.Add("Rule Breaker II");
			achievementname.Add("Bad Driver II");
			achievementname.Add("Time Management II");
			achievementname.Add("Law Abiding Citizen II");
			achievementname.Add("Red Light II");
			achievementname.Add("Invincible II");
			achievementname.Add("Dare Devil II");
		}
		else
		{
			achievementtext.Add("Drop 25 passenger without breaking any traffic rules");
			achievementtext.Add("Drive 80Km");
			achievementtext.Add("Drive at 60Km/hr for 45 seconds");
			achievementtext.Add("Earn 6500 coins");
			achievementtext.Add("Drop 50 passengers");
			achievementtext.Add("Drive 50 Km without breaking any rules");
			achievementtext.Add("Drop 30 passengers at a distance greater than 2Km");
			achievementtext.Add("Drop 9 different passengers");
			achievementtext.Add("Break 30 signals");
			achievementtext.Add("Travel in the wrong direction for 4Km");
			achievementtext.Add("Break 30 traffic rules");
			achievementtext.Add("Failed to drop 30 passengers in time");
			achievementtext.Add("Drop 15 passengers in the allotted time");
			achievementtext.Add("Follow traffic rules with a passenger inside for 6 Km");
			achievementtext.Add("Follow traffic signals 150 times");
			achievementtext.Add("Drive without crashing for 30 Km");
			achievementtext.Add("Drive 1500m without pressing the brakes");
			
			achievementtext.Add("Drop 50 passenger without breaking any traffic rules");
			achievementtext.Add("Drive 120Km");
			achievementtext.Add("Drive at 60Km/hr for 60 seconds");
			achievementtext.Add("Earn 9500 coins");
			achievementtext.Add("Drop 75 passengers");
			achievementtext.Add("Drive 75 Km without breaking any rules");
			achievementtext.Add("Drop 40 passengers at a distance greater than 2Km");
			achievementtext.Add("Drop 12 different passengers");
			achievementtext.Add("Break 40 signals");
			achievementtext.Add("Travel in the wrong direction for 5Km");
			achievementtext.Add("Break 35 traffic rules");
			achievementtext.Add("Failed to drop 40 passengers in time");
			achievementtext.Add("Drop 20 passengers in the allotted time");
			achievementtext.Add("Follow traffic rules with a passenger inside for 8 Km");
			achievementtext.Add("Follow traffic signals 200 times");
			achievementtext.Add("Drive without crashing for 40 Km");
			achievementtext.Add("Drive 2000m without pressing the brakes");
			
			achievementname.Add("For the Passengers III");
			achievementname.Add("Traveller III");
			achievementname.Add("Speedster III");
			achievementname.Add("Rich III");
			achievementname.Add("Loyal III");
			achievementname.Add("The Pro III");
			achievementname.Add("Like my driving? III");
			achievementname.Add("Welcome! III");
			achievementname.Add("Signal Breaker III");
			achievementname.Add("Bring it On! III");
			achievementname.Add("Rule Breaker III");
			achievementname.Add("Bad Driver III");
			achievementname.Add("Time Management III");
			achievementname.Add("Law Abiding Citizen III");
			achievementname.Add("Red Light III");
			achievementname.Add("Invincible III");
			achievementname.Add("Dare Devil III");
			achievementname.Add("For the Passengers IV");
			achievementname.Add("Traveller IV");
			achievementname.Add("Speedster IV");
			achievementname.Add("Rich IV");
			achievementname.Add("Loyal IV");
			achievementname.Add("The Pro IV");
			achievementname.Add("Like my driving? IV");
			achievementname.Add("Welcome! IV");
			achievementname.Add("Signal Breaker IV");
			achievementname.Add("Bring it On! IV");
			achievementname.Add("Rule Breaker IV");
			achievementname.Add("Bad Driver IV");
			achievementname.Add("Time Management IV");
			achievementname.Add("Law Abiding Citizen IV");
			achievementname.Add("Red Light IV");
			achievementname.Add("Invincible IV");
			achievementname.Add("Dare Devil IV");
			
		}
		//generate the object list
		for(int i=0;i<34;i++)
		{
			// Creates one row per achievement, 175 units apart. Row 0 sits at y 175, row 1 at 0
			// and row 33 at 175 - 33*175 = -5600.
			GameObject go=(GameObject)Instantiate(achtab,new Vector3(0,175-(i*175),0),Quaternion.identity);
			// Reparenting keeps the world scale and position, so the local scale and position are
			// set afterwards to place each row inside the list.
			go.transform.parent=achievementlist.transform;
			go.transform.localScale=new Vector3(1,1,1);
			go.transform.localPosition=new Vector3(-16.11f,(175-(i*175)),0);
		}





		// OnEnable resolves these same objects. Start runs after OnEnable and looks them up again.
		passengers=GameObject.Find("passengers");


		garage_spawn=GameObject.Find("garage_spawn");
		setup_world=GameObject.Find("Main").GetComponent<SetupWorld>();
		// A stored value of 1 means on. Any other value, including a missing key, turns the
		// channel off.
		if(PlayerPrefs.GetInt("music")==1)
		{
			GameObject.Find("MainCamera").GetComponent<soundswitching>().turnmusicon(true);
		}
		else
		{
			GameObject.Find("MainCamera").GetComponent<soundswitching>().turnmusicon(false);
		}

		if(PlayerPrefs.GetInt("sfx")==1)
		{
			GameObject.Find("MainCamera").GetComponent<soundswitching>().turnsfxon(true);
		}
		else
		{
			GameObject.Find("MainCamera").GetComponent<soundswitching>().turnsfxon(false);
		}
	}
	
	/// <summary>
	/// Pauses automatically when the app is suspended, unless the game is already paused, a
	/// tutorial is showing or the garage is open.
	/// </summary>
	void OnApplicationPause(bool isPaused)
	{
		if(isPaused && !paused && !tutson && !garage_screen.activeSelf)
		{
			this.pauseGame();
		}
	 
	}
	
	void OnEnable()
	{


		// First run is detected when the "welcome" key is missing or 0. It shows the welcome panel
		// and resets the "purchasegas" tutorial flag.
		if(!PlayerPrefs.HasKey("welcome")||PlayerPrefs.GetInt("welcome")==0)
		{
			PlayerPrefs.SetInt("welcome",0);
			PlayerPrefs.SetInt("purchasegas",0);




			welcome_tutorial.SetActive(true);
			disablehudbuttons();
			// disablehudbuttons sets paused, so it is cleared again here and the tutorial does not
			// count as a pause.
			paused=false;
			tutson=true;
		}

		// A new player record is created each time the component is enabled. Update and the fuel
		// and cash handlers read its Gas and Cash.
		plyr=new citcplayer();


		passengers=GameObject.Find("passengers");


		garage_spawn=GameObject.Find("garage_spawn");
		setup_world=GameObject.Find("Main").GetComponent<SetupWorld>();

		int selectedcar=PlayerPrefs.GetInt("selectedcar");
		// The ownership check here always reads key "car1". startGame then checks key "car" +
		// (selectedcar+1) itself, and both must be 1 for the game to start.
		selectedcar=1;
		int purchased=PlayerPrefs.GetInt("car"+selectedcar.ToString());
		if(purchased==1)
		{
			startGame();

		}



		screen_active=false;


	
	}
	
	
	void Update()
	{

		// Shows at most one queued achievement per frame, and only while no popup is on screen.
		// achievementpop re-checks the goal before showing it.
		if(!achpopon && achpopqueue.Count>0)
		{
			this.achievementpop(achpopqueue[achpopqueue.Count-1]);
			achpopqueue.RemoveAt(achpopqueue.Count-1);
		}


		if(achievementdisplay)
		{
			// The hold counts down after achievementhide starts it. When it reaches zero, the
			// popup's position tween plays in reverse to slide it out.
			if(achievementtimer>0)
			{
				achievementtimer-=Time.deltaTime;
			}
			else
			{
				achievementtimer=0;
				achievementdisplay=false;
				GameObject go=GameObject.Find("achievement pop up");
				go.GetComponent<TweenPosition>().PlayReverse();
			}
		}

		// Escape is ignored during the tutorial and while the mouse button is held. Outside a
		// pause it opens the quit prompt, except in the garage showroom, where it first closes an
		// open buy or can't-buy dialog.
		if(Input.GetKeyDown(KeyCode.Escape)  && !tutson && !Input.GetMouseButton(0))
		{
			if(!paused)
			{
				if(!back_button.isEnabled && garage_screen.activeSelf)
				{
					if(GameObject.Find("car selection camera").GetComponent<slidingcars>().buy_screen.activeSelf)
					{
						GameObject.Find("car selection camera").GetComponent<slidingcars>().closebuyscreen();
					}
					else if(GameObject.Find("car selection camera").GetComponent<slidingcars>().cantbuy_screen.activeSelf)
					{
						GameObject.Find("car selection camera").GetComponent<slidingcars>().closecantbuyscreen();
					}
				}
				else
				{
					this.quitMenu();
				}
			}
			else
			{
				// These checks run one after another. A close handler that hides another screen,
				// such as continu hiding the pause screen, stops that screen's own branch from
				// firing on the same press.
				if(settings_screen.activeSelf)
				{
					this.closeSettings();

				}
				if(objectives_screen.activeSelf)
				{
					this.closeobjectives();
				}
				if(quittomainmenu.activeSelf)
				{
					this.closequittomainmenu();
				}
				if(pause_screen.activeSelf)
				{
					this.continu();
				}
				if(score_screen.activeSelf)
				{
					this.closeScore();
				}
				// On the map, Escape closes the topmost popup first and re-enables the map
				// buttons. It opens the quit prompt only when no popup is showing.
				if(map_screen2.activeSelf)
				{
					if(passenger_screen.activeSelf)
					{
						hidePassenger();
						map.GetComponent<selectPassenger>().enableButtons();
						map.GetComponent<selectPassenger>().showPassengerIcons();

					}
					else if(gas_screen.activeSelf)
					{
						this.hideGasStation();
						map.GetComponent<selectPassenger>().enableButtons();
					}
					else if(garage_popup.activeSelf)
					{
						this.hideGarage();
						map.GetComponent<selectPassenger>().enableButtons();
					}
					else
					{
						this.quitMenu();
					}
				}
				
			}
		}
	
		// Reacts the first frame either the car's or the player's gas reaches 0. It refills the
		// car's gas to 10, stops the low-fuel sound, freezes the car, hides the HUD and shows the
		// no-gas popup.
		if(car.gas==0 || plyr.Gas==0)
		{
			if(!no_gas)
			{
				car.gas=10;
				GameObject.Find("MainCamera").GetComponent<soundswitching>().lowfuel.Stop();
				no_gas=true;
				no_gas_popup.SetActive(true);
				
				this.car=GameObject.Find("Car").GetComponent<TrafficRules2>();
				this.car.destination_position=GameObject.Find("Car");
				this.car.rigidbody.constraints=RigidbodyConstraints.FreezeAll;
				this.displayMeters(false);
				this.paused=true;
			}
		}


		// Tap-to-continue resumes on its own when the stored velocity is below 0.1, meaning the
		// car was stopped. The last three tutorial panels must all be hidden.
		if(taptocontinue.activeSelf && !this.gps_tutorial.activeSelf && !this.followrules_tutorial.activeSelf && !this.Avoidhitting_tutorial.activeSelf && vel.magnitude<0.1f)
		{
			taptocontinue.SetActive(false);
			this.continu2();
			this.car=GameObject.Find("Car").GetComponent<TrafficRules2>();
			this.car.rigidbody.constraints=RigidbodyConstraints.None;
			
		}
		// Otherwise play resumes on a click. The stored velocity is restored along with free
		// movement, so the car carries on at its paused speed.
		if(taptocontinue.activeSelf && !this.gps_tutorial.activeSelf && !this.followrules_tutorial.activeSelf && !this.Avoidhitting_tutorial.activeSelf && Input.GetMouseButtonDown(0))
		{
			taptocontinue.SetActive(false);
			this.continu2();
			GameObject.Find("Car").rigidbody.velocity=vel;
			GameObject.Find("Car").rigidbody.constraints=RigidbodyConstraints.None;
			
		}

		if(blink)
		{
			map_button.GetComponent<TweenColor>().from=new Color(1.0f,1.0f,1.0f);
			map_button.GetComponent<TweenColor>().to=new Color(0.5f,0.5f,0.5f);
			map_button.GetComponent<TweenColor>().style=UITweener.Style.PingPong;
			map_button.GetComponent<TweenColor>().duration=0.5f;
			map_button.GetComponent<TweenColor>().enabled=true;
			blink=false;
		}

		if (customer_back._full_click) 
		{			
			customer_back.transform.gameObject.transform.parent.gameObject.SetActive(false);
			customer_back._full_click=false;
		}
			
		// Each stand's selected flag is cleared, and its index is recorded. If several stands
		// report selected, the last one checked, stand 3, wins.
		if (customer_selected._full_click) 
		{
			if(taxi1_pos.GetComponent<TaxiStand>().taxi_stand_selected)
			{
				taxi1_pos.GetComponent<TaxiStand>().taxi_stand_selected=false;
				taxi_stand_no=0;
			}
			
			if(taxi2_pos.GetComponent<TaxiStand>().taxi_stand_selected)
			{
				taxi2_pos.GetComponent<TaxiStand>().taxi_stand_selected=false;
				taxi_stand_no=1;
			}
			
			if(taxi3_pos.GetComponent<TaxiStand>().taxi_stand_selected)
			{
				taxi3_pos.GetComponent<TaxiStand>().taxi_stand_selected=false;
				taxi_stand_no=2;
			}

			car=GameObject.Find("Car").GetComponent<TrafficRules2>();
			// The car is moved to the chosen stand and released. It is marked as carrying a
			// passenger, and its score is reset to 400.
			car.transform.position=car_orientation[taxi_stand_no].transform.position;
			car.transform.rotation=car_orientation[taxi_stand_no].transform.rotation;
			car.rigidbody.constraints=RigidbodyConstraints.None;
			car.passenger=true;

			map_screen.SetActive(true);
			displayMeters(true);
			car.destination_position.GetComponent<BoxCollider>().enabled=true;
			car.score=400;


            // Hides the three stand entries under the customer panel, then the panel itself.
            foreach(Transform child in customer_selected.transform.gameObject.transform.parent.transform)
			{
				if(child.gameObject.name == "taxi stand 1" || child.gameObject.name == "taxi stand 2" || child.gameObject.name == "taxi stand 3")
				{
					child.gameObject.SetActive(false);
				}
			}
            customer_selected.transform.gameObject.transform.parent.gameObject.SetActive(false);
			customer_selected._full_click=false;
		}
			
		
	}
	

	/// <summary>
	/// Flips the stored music flag and applies it. Because a missing key reads as 0, the first call
	/// turns music on.
	/// </summary>
	public void music()
	{
		if(PlayerPrefs.GetInt("music")==1)
		{
			PlayerPrefs.SetInt("music",0);
			GameObject.Find("MainCamera").GetComponent<soundswitching>().turnmusicon(false);
		}
		else
		{
			PlayerPrefs.SetInt("music",1);
			GameObject.Find("MainCamera").GetComponent<soundswitching>().turnmusicon(true);
		}
	}

	public void sfx()
	{
		if(PlayerPrefs.GetInt("sfx")==1)
		{
			PlayerPrefs.SetInt("sfx",0);
			GameObject.Find("MainCamera").GetComponent<soundswitching>().turnsfxon(false);
		}
		else
		{
			PlayerPrefs.SetInt("sfx",1);
			GameObject.Find("MainCamera").GetComponent<soundswitching>().turnsfxon(true);
		}
	}
	
	/// <summary>
	/// Stores 0 under "control". startGame maps 0 to this scheme and any other value to the
	/// accelerometer scheme.
	/// </summary>
	public void gtaControl()
	{		
		this.controls = ControllerOptions.GTA_STYLE_CONTOLLER;
		GameObject.Find("Car").GetComponent<ControllerSetup>()._current_controller = ControllerOptions.GTA_STYLE_CONTOLLER;
		PlayerPrefs.SetInt("control",0);
	}
	
	public void accelerometerControl()
	{		
		this.controls = ControllerOptions.RIGHT_BUTTONS_ACCELEROMETER;
		GameObject.Find("Car").GetComponent<ControllerSetup>()._current_controller = ControllerOptions.RIGHT_BUTTONS_ACCELEROMETER;
		PlayerPrefs.SetInt("control",1);
	}
	
	/// <summary>
	/// This scheme is not written to "control", so startGame restores one of the other two schemes.
	/// </summary>
	public void steeringControl()
	{		
		this.controls = ControllerOptions.STEERING_WHEEL;
		GameObject.Find("Car").GetComponent<ControllerSetup>()._current_controller = ControllerOptions.STEERING_WHEEL;
	}
	
	/// <summary>
	/// From the main menu this re-enables the menu buttons. From a pause it goes through continu,
	/// which hides the pause screen and may show the tap prompt.
	/// </summary>
	public void closeSettings()
	{
		if(!paused)
		{
			enableMainMenuButtons();

		}
		if(paused)
		{
			this.continu();
		}
		this.settings_screen.SetActive(false);
	}
	
	public void openSettings()
	{		
		// The pause screen is hidden just before the second check, so the main menu buttons are
		// always disabled here, leaving only the settings button enabled.
		if(pause_screen.activeSelf)
		{
			pause_screen.SetActive(false);
		}
		if(!pause_screen.activeSelf)
		{
			disableMainMenuButtons();
			settings_button.isEnabled=true;
		}
		this.settings_screen.SetActive(true);
	}
	
	public void closeGetcash()
	{
		enableMainMenuButtons();
		this.getcash_screen.SetActive(false);		
	}
	
	/// <summary>
	/// Each open/close pair below disables every main menu button except the one that opened the
	/// screen, and re-enables all of them on close.
	/// </summary>
	public void openGetcash()
	{
		disableMainMenuButtons();
		getcash_button.isEnabled=true;
		this.getcash_screen.SetActive(true);		
	}

	public void closeCredits()
	{
		enableMainMenuButtons();
		this.credits_screen.SetActive(false);		
	}
	
	public void openCredits()
	{
		disableMainMenuButtons();
		credits_button.isEnabled=true;
		this.credits_screen.SetActive(true);		
	}
	
	public void closeAwards()
	{
		this.awards_screen.SetActive(false);
		enableMainMenuButtons();
	}
	
	public void openAwards()
	{		
		this.awards_screen.SetActive(true);
		disableMainMenuButtons();
		awards_button.isEnabled=true;
	}
	
	
	/// <summary>
	/// A selected passenger is abandoned and the customers destroyed before the HUD, pause screen
	/// and garage are hidden.
	/// </summary>
	public void mainMenu()
	{
		if(car.passenger_selected)
		{
			car.passenger_selected=false;
			car.passenger_inside=false;
			passengers.GetComponent<generatePassengers>().abandonCustomer();
			passengers.GetComponent<generatePassengers>().destroyCustomers();
		}
		this.displayMeters(false);
		this.pause_screen.SetActive(false);
		this.garage_screen.SetActive(false);
		this.paused=false;
	}

	public void openobjectives()
	{
		this.pause_screen.SetActive(false);
		this.objectives_screen.SetActive(true);
	}

	public void closeobjectives()
	{
		if(paused)
		{
			continu ();
		}
		this.objectives_screen.SetActive(false);
	}
	
	/// <summary>
	/// Completes a resume that continu only prepares. It clears paused and restores the HUD unless
	/// the map overlay is open.
	/// </summary>
	public void continu2()
	{
		this.paused=false;
		if(!map_screen2.activeSelf)
			this.displayMeters(true);		
	}
	
	/// <summary>
	/// Only shows the tap prompt and hides the pause screen. Update's tap check then calls continu2
	/// and unfreezes the car. No prompt appears during the tutorial or on the map.
	/// </summary>
	public void continu()
	{
		if(!tutson && !map_screen2.activeSelf)
		{
			taptocontinue.SetActive(true);
		}
		this.pause_screen.SetActive(false);	
	}
	
	public void pauseGame()
	{
		if(taptocontinue.activeSelf)
		{
			taptocontinue.SetActive(false);
		}
		car=GameObject.Find("Car").GetComponent<TrafficRules2>();
		// Skipped while a tutorial countdown is running, so a velocity captured by a tutorial
		// popup is not replaced by a frozen car's zero velocity.
		if(tutorial_countdown==0)
			this.vel=car.rigidbody.velocity;
		this.car.rigidbody.constraints=RigidbodyConstraints.FreezeAll;
		this.displayMeters(false);
		this.paused=true;
		this.pause_screen.SetActive(true);
	}
	
	public void quitMenu()
	{
		// In the garage showroom the car display is lifted to y 1000, and its back and lock
		// buttons are disabled. noQuit moves it back to y 0.
		if(this.cars.activeSelf && this.garage_screen.activeSelf)
		{
			Vector3 temp=cars.transform.position;
			temp.y=1000;
			cars.transform.position=temp;
			back_button.isEnabled=false;
			lock_button.isEnabled=false;
				
			}
		else
		{
				// Elsewhere it freezes the car like pauseGame and hides the map, disabling its
				// buttons so they ignore input behind the prompt.
				if(map_screen2.activeSelf)
				{
					map.GetComponent<selectPassenger>().disableButtons();
					map.SetActive(false);				
				}			
			this.car=GameObject.Find("Car").GetComponent<TrafficRules2>();
			if(tutorial_countdown==0)
				this.vel=car.rigidbody.velocity;
			this.car.rigidbody.constraints=RigidbodyConstraints.FreezeAll;
			this.displayMeters(false);
			this.paused=true;
			quit_button.isEnabled=true;
		}
		this.quit_screen.SetActive(true);
	}
	
	public void openGarage()
	{
		map_screen2.SetActive(false);
		garage_screen.SetActive(true);
	}
	
	public void backtoGarage()
	{
		this.levelselection_screen.SetActive(false);
		this.garage_screen.SetActive(true);		
	}
	
	public void openLevelSelection()
	{
		garage_screen.SetActive(false);
		this.levelselection_screen.SetActive(true);
	}
	
	public void selectcar()
	{
		// "selectedcar" is zero-based and ownership keys are one-based: selected car 0 is checked
		// under "car1". changeCar takes the zero-based value.
		int selectedcar=PlayerPrefs.GetInt("selectedcar");
		selectedcar++;
		int purchased=PlayerPrefs.GetInt("car"+selectedcar.ToString());
		if(purchased==1)
		{
			garage_screen.SetActive(false);
			this.changeCar(PlayerPrefs.GetInt("selectedcar"));
			car=GameObject.Find("Car").GetComponent<TrafficRules2>();
			car.transform.position=garage_spawn.transform.position;
			car.transform.rotation=garage_spawn.transform.rotation;
			car.rigidbody.constraints=RigidbodyConstraints.None;
			GameObject.Find("MainCamera").GetComponent<soundswitching>().playbg();
			GameObject.Find("MainCamera").GetComponent<soundswitching>().menu.Stop();
			this.displayMeters(true);
			
		}
	}

	/// <summary>
	/// Starts driving only if the selected car is owned. It swaps in the car model, applies the
	/// saved control scheme and records it as "currentcar". It then resets the car's destination,
	/// places it at the garage spawn and shows the loading object.
	/// </summary>
	public void startGame()
	{
		
		int selectedcar=PlayerPrefs.GetInt("selectedcar");
		selectedcar++;
		int purchased=PlayerPrefs.GetInt("car"+selectedcar.ToString());
		if(purchased==1)
		{
			GameObject.Find("MainCamera").GetComponent<soundswitching>().playbg();
			garage_screen.SetActive(false);
			this.changeCar(PlayerPrefs.GetInt("selectedcar"));
			
			if(PlayerPrefs.GetInt("control")==0)
			{
				this.gtaControl();
			}
			else
			{
				this.accelerometerControl();
			}
			PlayerPrefs.SetInt("currentcar",PlayerPrefs.GetInt("selectedcar"));
			levelselection_screen.SetActive(false);
			
			this.car=GameObject.Find("Car").GetComponent<TrafficRules2>();
			this.car.destination_position=GameObject.Find("Car");
			this.previous_destination=GameObject.Find("Car");
			car.transform.position=garage_spawn.transform.position;
			car.transform.rotation=garage_spawn.transform.rotation;
			car.rigidbody.constraints=RigidbodyConstraints.None;
			
			this.load.SetActive(true);	
			if(!this.setup_world.started)
			{
				this.started=true;		
			}	
		}		
	}
	
	public void respawnCar()
	{
		GameObject.Find("Car").GetComponent<TrafficRules2>().respawncar();	
	}
	
	public void showPassenger()
	{
		passenger_screen.SetActive(true);
	}
	
	public void hidePassenger()
	{
		passenger_screen.SetActive(false);
	}
	
	public void hideGasStation()
	{
		gas_screen.SetActive(false);
	}
	
	public void hideGarage()
	{
		garage_popup.SetActive(false);
	}
	
	/// <summary>
	/// Pauses and opens the map. Passengers are generated only if none are active, and the velocity
	/// is captured every time, whatever tutorial_countdown holds.
	/// </summary>
	public void openMap()
	{
		if(GoogleAnalytics.instance)GoogleAnalytics.instance.LogScreen("Map Screen");//GA

		this.paused=true;
		if(!this.passengers.GetComponent<generatePassengers>().active)
		{
			this.passengers.GetComponent<generatePassengers>().generateCustomers();
		}
			car=GameObject.Find("Car").GetComponent<TrafficRules2>();
			this.vel=car.rigidbody.velocity;
			this.car.rigidbody.constraints=RigidbodyConstraints.FreezeAll;
			this.displayMeters(false);
			this.map_screen2.SetActive(true);
			this.map.SetActive(true);
		
	}
	
	public void closeMap()
	{
		// Without a selected passenger the customers are destroyed. With one, they are only
		// hidden, so the selection survives.
		if(!car.passenger_selected)
		{
			this.passengers.GetComponent<generatePassengers>().destroyCustomers();
		}
		else
		{
			this.passengers.GetComponent<generatePassengers>().hideCustomers();
		}
		// The map overlay is deactivated before continu, so its check lets the tap prompt appear.
		this.map_screen2.SetActive(false);
		this.map.SetActive(false);
		continu();
	}
	
	public void startGPS()
	{
		this.map.SetActive(false);
		this.map_screen2.SetActive(false);
		// At stage 2 of "minimap_tutorial", starting GPS freezes the car, stores its velocity and
		// advances the stage to 3.
		if(PlayerPrefs.GetInt("minimap_tutorial")==2)
		{
			this.vel=GameObject.Find("Car").rigidbody.velocity;
			GameObject.Find("Car").rigidbody.constraints=RigidbodyConstraints.FreezeAll;
			PlayerPrefs.SetInt("minimap_tutorial",3);
			this.display_rules=false;
		}
		this.continu();
	}
	
	/// <summary>
	/// Undoes quitMenu: it lowers the showroom back to y 0, or restores the map and resumes through
	/// continu.
	/// </summary>
	public void noQuit()
	{
			if(this.cars.activeSelf && this.garage_screen.activeSelf)
			{
				Vector3 temp=cars.transform.position;
				temp.y=0;
				cars.transform.position=temp;
				back_button.isEnabled=true;
				lock_button.isEnabled=true;
				
			}
		else
		{			if(map_screen2.activeSelf)
			{
				map.SetActive(true);
				map.GetComponent<selectPassenger>().enableButtons();
			}
			this.continu();
		}
		this.quit_screen.SetActive(false);
	}
	
	public void yesQuit()
	{
		Application.Quit();
	}
	
	public void disableMainMenuButtons()
	{
		this.credits_button.isEnabled=false;
		this.getcash_button.isEnabled=false;
		this.awards_button.isEnabled=false;
		this.play_button.isEnabled=false;
		this.settings_button.isEnabled=false;
		this.quit_button.isEnabled=false;
	}
	
	public void enableMainMenuButtons()
	{
		this.credits_button.isEnabled=true;
		this.getcash_button.isEnabled=true;
		this.awards_button.isEnabled=true;
		this.play_button.isEnabled=true;
		this.settings_button.isEnabled=true;
		this.quit_button.isEnabled=true;
	}
	
	public void closeScore()
	{
		score_screen.SetActive(false);
		this.displayMeters(true);
		this.car=GameObject.Find("Car").GetComponent<TrafficRules2>();
		this.car.rigidbody.constraints=RigidbodyConstraints.None;
	}
	
	public void closeGas()
	{
		this.displayMeters(true);
		this.gas_stn_screen.SetActive(false);
		this.car=GameObject.Find("Car").GetComponent<TrafficRules2>();
	}

	public void buyHalfTank()
	{

		car=GameObject.Find("Car").GetComponent<TrafficRules2>();
		// A purchase needs more than 0 cash. The 30-coin charge applies only above 30 cash, so
		// with 25 cash the half tank is added for free.
		if(plyr.Cash>0)
		{
			// On the first purchase during the gas tutorial, it records "purchasegas" and moves on
			// to the passengers tutorial. It freezes the car and leaves only the map button
			// enabled.
			if(this.purchasegas_tutorial.activeSelf)
			{
				PlayerPrefs.SetInt("purchasegas",1);
				this.purchasegas_tutorial.SetActive(false);
				this.passengers_tutorial.SetActive(true);
				if(tutorial_countdown==0)
					vel=car.rigidbody.velocity;
				car.rigidbody.constraints=RigidbodyConstraints.FreezeAll;
				paused=true;
				this.disablehudbuttons();
				this.map_button.GetComponent<UIButton>().isEnabled=true;

			}
			plyr.increasegas(plyr.tank/2);
			if(plyr.Cash>30)
			{
				plyr.increasecash(-30);
			}
			// Records the gas tutorial as done, which closeHittingVehiclesRule checks. It clears
			// both fuel flags and the low-fuel warning, and deselects every gas station.
			PlayerPrefs.SetInt("gas_tutorial",1);
			this.closeGas();
			this.no_gas=false;
			this.low_gas=false;
			this.lowfuellight.SetActive(false);
			GameObject.Find("MainCamera").GetComponent<soundswitching>().lowfuel.Stop();
			
			this.car=GameObject.Find("Car").GetComponent<TrafficRules2>();
			foreach(GameObject gas_station in GameObject.FindGameObjectsWithTag("gas_station"))
			{
				gas_station.GetComponent<gasStation>().gas_station_selected=false;	
			}
		}
	}
	
	public void buyFullTank()
	{
		
		car=GameObject.Find("Car").GetComponent<TrafficRules2>();
		if(plyr.Cash>0)
		{
			if(this.purchasegas_tutorial.activeSelf)
			{
				PlayerPrefs.SetInt("purchasegas",1);
				this.purchasegas_tutorial.SetActive(false);
				this.passengers_tutorial.SetActive(true);
				if(tutorial_countdown==0)
					vel=car.rigidbody.velocity;
				car.rigidbody.constraints=RigidbodyConstraints.FreezeAll;
				paused=true;
				this.disablehudbuttons();
				this.map_button.GetComponent<UIButton>().isEnabled=true;

			}
			// Fills by the whole tank size. The charge is 60, taken only when cash is above 60.
			plyr.increasegas(plyr.tank);
			
			if(plyr.Cash>60)
			{
				plyr.increasecash(-60);
			}
			PlayerPrefs.SetInt("gas_tutorial",1);
			this.closeGas();
			this.no_gas=false;
			this.low_gas=false;
			this.lowfuellight.SetActive(false);
			GameObject.Find("MainCamera").GetComponent<soundswitching>().lowfuel.Stop();
			
			this.car=GameObject.Find("Car").GetComponent<TrafficRules2>();
			foreach(GameObject gas_station in GameObject.FindGameObjectsWithTag("gas_station"))
			{
				gas_station.GetComponent<gasStation>().gas_station_selected=false;	
			}
		}
	}
	
	public void closeMinimapTutorial()
	{
	}
	
	public void closeGasTutorial()
	{
	}
	
	public void closeTrafficRulesTutorial()
	{
	}
	
	/// <summary>
	/// Stores the velocity and freezes the car while the rule is shown.
	/// </summary>
	public void showRedLightRule()
	{
		this.vel=GameObject.Find("Car").rigidbody.velocity;
		GameObject.Find("Car").rigidbody.constraints=RigidbodyConstraints.FreezeAll;
	}
	
	/// <summary>
	/// Starting the countdown keeps later pause paths from overwriting the stored velocity until
	/// displayMeters(false) resets it to 0.
	/// </summary>
	public void closeRedLightRule()
	{
		this.tutorial_countdown=3;
	}
	
	public void showHittingVehiclesRule()
	{
		this.vel=GameObject.Find("Car").rigidbody.velocity;
		GameObject.Find("Car").rigidbody.constraints=RigidbodyConstraints.FreezeAll;
	}
	
	public void closeHittingVehiclesRule()
	{
		// "minimap_tutorial" moves to stage 6 and the countdown starts only if the gas tutorial
		// has already been completed.
		if(PlayerPrefs.GetInt("gas_tutorial")==1)
		{
			PlayerPrefs.SetInt("minimap_tutorial",6);
			this.tutorial_countdown=3;
		}
		
	}
	
	public void closeParkRule()
	{
		this.tutorial_countdown=3;
	}
	
	public void closeBuyGas()
	{
	}
	
	public void closePickPassenger()
	{
		car=GameObject.Find("Car").GetComponent<TrafficRules2>();
		car.rigidbody.constraints=RigidbodyConstraints.None;
	}

	/// <summary>
	/// Freezes the car and hides the HUD the same way pauseGame does, but shows the
	/// quit-to-main-menu prompt instead of the pause screen.
	/// </summary>
	public void openquittomainmenu()
	{
		car=GameObject.Find("Car").GetComponent<TrafficRules2>();
		if(tutorial_countdown==0)
			this.vel=car.rigidbody.velocity;
		this.car.rigidbody.constraints=RigidbodyConstraints.FreezeAll;
		this.displayMeters(false);
		this.paused=true;
		this.quittomainmenu.SetActive(true);
	}

	public void closequittomainmenu()
	{
		continu();
		quittomainmenu.SetActive(false);
	}

	public void gotomainmenu()
	{
		Application.LoadLevel("mainmenu");
	}
	
	public void closeTutorialPopUps()
	{
	}
	
	public void outoffuel()
	{
		// A 20-coin fee is charged only when cash is above 20.
		if(plyr.Cash>20)
		{
			plyr.increasecash(-20);
		}

		// With a passenger on board, the passenger is abandoned and a second popup replaces the
		// first. Otherwise the car is moved to a station straight away.
		if(car.passenger_inside)
		{
			car.passenger_selected=false;
			car.passenger_inside=false;
			passengers.GetComponent<generatePassengers>().abandonCustomer();
			passengers.GetComponent<generatePassengers>().destroyCustomers();

			no_gas_popup.SetActive(false);
			no_gas_passenger.SetActive(true);
		}
		else
		{
			this.outoffueladjustments();
		}
	}

	public void outoffueladjustments()
	{
		if(no_gas_popup.activeSelf)
		{
			no_gas_popup.SetActive(false);
		}
		if(no_gas_passenger.activeSelf)
		{
			no_gas_passenger.SetActive(false);
		}
		// Resets the previous destination to the car itself and releases the car.
		this.car=GameObject.Find("Car").GetComponent<TrafficRules2>();
		this.previous_destination=GameObject.Find("Car");
		this.car.rigidbody.constraints=RigidbodyConstraints.None;		
		GameObject car_object=GameObject.Find("Car");
		// Moves the car to the first object tagged gas_station, keeping its height and turning it
		// to yaw 200. The loop exits after one station.
		foreach(GameObject gas_station in GameObject.FindGameObjectsWithTag("gas_station"))
		{
			Vector3 station_position=gas_station.transform.position;
			car_object.transform.position=new Vector3(station_position.x,car_object.transform.position.y,station_position.z);
			car_object.transform.eulerAngles=new Vector3(0, 200, 0);
			break;
		}
		
		this.displayMeters(true);
	}
	
	public void LoadLevel2()
	{
		// Start reads "level" to choose which achievement tiers to load.
		PlayerPrefs.SetInt("level",2);
		PlayerPrefs.Save();
	}
	
	private void changeCar(int car_index)
	{

		// Deactivates every other model, activates the chosen one and registers its
		// ControllerSetup as SetupWorld's vehicle 0. car_index must be below carmodels.Count.
		for(int counter=0;counter<carmodels.Count;counter++)
		{
			if(counter!=car_index)
			{
				carmodels[counter].SetActive(false);
			}
		}
		if(!carmodels[car_index].activeSelf)
		{
			carmodels[car_index].SetActive(true);
		}
		// SetupWorld.started is cleared, and the car's cash is reloaded from the saved "cash"
		// value.
		GameObject.Find("Main").GetComponent<SetupWorld>()._all_vehicles[0]=carmodels[car_index].GetComponent<ControllerSetup>();
		this.started=true;
		GameObject.Find("Main").GetComponent<SetupWorld>().started=false;
		GameObject.Find("Car").GetComponent<TrafficRules2>().cash=PlayerPrefs.GetInt("cash");
		GameObject.Find("Car").GetComponent<TrafficRules2>().destination_position=GameObject.Find("Car");
	}

	/// <summary>
	/// Toggles whether these HUD objects exist on screen. disablehudbuttons and enablehudbuttons
	/// toggle only whether they accept input, and also set paused.
	/// </summary>
	public void displayhudbuttons(bool show)
	{
		this.pause_button.SetActive(show);
		this.respawn.SetActive(show);
		this.home_button.SetActive(show);
		this.minimap.SetActive(show);
		this.map_button.SetActive(show);
	}

	public void disablehudbuttons()
	{
		this.pause_button.GetComponent<UIButton>().isEnabled=false;
		this.respawn.GetComponent<UIButton>().isEnabled=false;
		this.home_button.GetComponent<UIButton>().isEnabled=false;
		this.map_button.GetComponent<UIButton>().isEnabled=false;
		this.paused=true;
	}

	public void enablehudbuttons()
	{
		this.pause_button.GetComponent<UIButton>().isEnabled=true;
		this.respawn.GetComponent<UIButton>().isEnabled=true;
		this.home_button.GetComponent<UIButton>().isEnabled=true;
		this.map_button.GetComponent<UIButton>().isEnabled=true;
		this.paused=false;
	}
	//achievements timers and hides etc
	public void achievementhide()
	{
		// Reads the popup's local y. Below 390 it starts a one-second hold, after which Update
		// tweens the popup out. Above 510 it clears achpopon so the next popup can show. Between
		// the two values nothing changes.
		if(GameObject.Find("achievement pop up").transform.localPosition.y<(390.0f))
		{
			this.achievementtimer=1;
			this.achievementdisplay=true;
		}
		if(GameObject.Find("achievement pop up").transform.localPosition.y>(390.0f+120.0f))
		{
			this.achpopon=false;
		}
		
	}
	
	/// <summary>
	/// numb is one-based. Progress is read from "obj"+numb, the target from "goal"+numb and the
	/// shown flag from "objdone"+numb, and the platform report uses index numb-1.
	/// </summary>
	public void achievementpop(int numb)
	{
		//if we hit an achievement the right amount then we unlock and display this acheivement
		
		string obj="obj"+numb.ToString();
		string objdone="objdone"+numb.ToString();
		string goal="goal"+numb.ToString();
		if(!achpopon && achievementtext.Count>0 && achievementname.Count>0)
		{
			if(PlayerPrefs.GetFloat(obj)>=PlayerPrefs.GetFloat(goal) && PlayerPrefs.GetInt(objdone)==0)
			{
				// Marked done before anything else, so later calls for the same achievement
				// neither show nor queue it again.
				PlayerPrefs.SetInt(objdone,1);
				
				UnlockAchievement(numb-1);
				// The popup slides in; its tween calls achievementhide, and Update slides it out.
				achpopon=true;
				GameObject.Find("achievement pop up").GetComponent<TweenPosition>().PlayForward();
			}
		}
		else if(PlayerPrefs.GetFloat(obj)>=PlayerPrefs.GetFloat(goal) && PlayerPrefs.GetInt(objdone)==0)
		{
			// Only a repeat of the last entry is skipped. Starting from [3], pop(3) leaves [3],
			// pop(5) gives [3,5], and a further pop(3) gives [3,5,3].
			if(achpopqueue.Count==0)
			{
				achpopqueue.Add(numb);
			}
			else if(achpopqueue[achpopqueue.Count-1]!=numb)
			{
				achpopqueue.Add(numb);
			}
		}
	}

	/// <summary>
	/// Tutorial panels advance in a chain: welcome leads to the gas pedal panel, GPS to
	/// follow-rules, and follow-rules to avoid-hitting, which is the last.
	/// </summary>
	public void closewelcome()
	{
		welcome_tutorial.SetActive(false);
		gaspedal_tutorial.SetActive(true);
	}

	public void closegpstutorial()
	{
		gps_tutorial.SetActive(false);
		followrules_tutorial.SetActive(true);
	}

	public void closefollowrules()
	{
		followrules_tutorial.SetActive(false);
		Avoidhitting_tutorial.SetActive(true);
	}

	/// <summary>
	/// Ends the tutorial and saves "welcome" as 1, so OnEnable skips the welcome panel from then
	/// on.
	/// </summary>
	public void closeavoidhitting()
	{
		Avoidhitting_tutorial.SetActive(false);
		tutson=false;
		PlayerPrefs.SetInt("welcome",1);
		continu();
	}

	/// <summary>
	/// Uses the car reference already stored in car, freezing it and hiding the HUD behind the
	/// out-of-coins panel.
	/// </summary>
	public void outofcoins()
	{
		cash_over.SetActive(true);
		car.rigidbody.constraints=RigidbodyConstraints.FreezeAll;
		this.displayMeters(false);
		this.paused=true;
	}

	/// <summary>
	/// Sets cash to 100 and returns the car to the garage spawn with no destination.
	/// </summary>
	public void sendhimback()
	{
		cash_over.SetActive(false);
		continu();
		plyr.setcash(100);
		car.destination_position=GameObject.Find("Car");
		this.previous_destination=GameObject.Find("Car");
		car.transform.position=garage_spawn.transform.position;
		car.transform.rotation=garage_spawn.transform.rotation;
		car.rigidbody.constraints=RigidbodyConstraints.None;	

	}
	
	public void UnlockAchievement(int achievementToUnlock)
	{
		// Signs in first if needed and reports the achievement only when sign-in succeeds. The
		// report sets 100 percent progress, and its result is ignored.
		if(!Social.localUser.authenticated)
		{
			Social.localUser.Authenticate((bool success) => {			
				if(success)
				{	
					Social.ReportProgress(achievementIDs[achievementToUnlock], 100.0f, (bool innersuccess) =>
					                      {
					});
				}
			});
		}
		else
		{
			Social.ReportProgress(achievementIDs[achievementToUnlock], 100.0f, (bool innersuccess) =>
			                      {
			});
		}
	}

	public void displayMeters(bool show)
	{
		// Looks up the car's controller every time, because the active car model can change
		// between calls.
		controller=GameObject.Find("Car").GetComponent<ControllerSetup>();
		if(show==false)
		{
			// Hiding the HUD also cancels any tutorial countdown and hides its display.
			// display_rules is cleared for both show and hide.
			tutorial_countdown=0;
			Countdown.SetActive(false);
		}
		display_rules=false;
		if(show==true)
		{
			if(!meters.activeSelf)
				meters.SetActive(true);
			if(!distance.activeSelf)
				distance.SetActive(true);
			if(!pause_button.activeSelf)
				pause_button.SetActive(true);
			if(!respawn.activeSelf)
				respawn.SetActive(true);
			if(!map_button.activeSelf)
				map_button.SetActive(true);
			if(!minimap.activeSelf)
				minimap.SetActive(true);
			if(!home_button.activeSelf)
				home_button.SetActive(true);
			controller=GameObject.Find("Car").GetComponent<ControllerSetup>();
			// The GTA scheme uses on-screen left and right buttons and the steering scheme a
			// wheel. The accelerometer scheme uses neither, only the pedals.
			if(controller._current_controller==ControllerOptions.GTA_STYLE_CONTOLLER)
			{
				if(!left.activeSelf)
					left.SetActive(true);
				if(!right.activeSelf)
					right.SetActive(true);

			}
			if(controller._current_controller==ControllerOptions.STEERING_WHEEL)
			{
				if(!steering_wheel.activeSelf)
					steering_wheel.SetActive(true);
			}
			if(!accelerate.activeSelf)
				accelerate.SetActive(true);
			if(!brake.activeSelf)
				brake.SetActive(true);
		}
		else
		{
			// Each object is changed only when its state differs from the target. The
			// controller-specific controls are hidden for the car's current scheme only.
			if(meters.activeSelf)
				meters.SetActive(false);
			if(distance.activeSelf)
				distance.SetActive(false);
			if(pause_button.activeSelf)
				pause_button.SetActive(false);
			if(respawn.activeSelf)
				respawn.SetActive(false);
			if(map_button.activeSelf)
				map_button.SetActive(false);
			if(minimap.activeSelf)
				minimap.SetActive(false);
			if(home_button.activeSelf)
				home_button.SetActive(false);
			if(controller._current_controller==ControllerOptions.GTA_STYLE_CONTOLLER)
			{
				if(left.activeSelf)
					left.SetActive(false);
				if(right.activeSelf)
					right.SetActive(false);
			}
			if(controller._current_controller==ControllerOptions.STEERING_WHEEL)
			{
				if(steering_wheel.activeSelf)
					steering_wheel.SetActive(false);
			}
			if(accelerate.activeSelf)
				accelerate.SetActive(false);
			if(brake.activeSelf)
				brake.SetActive(false);
		}
	}
}

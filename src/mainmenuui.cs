/*
 * Drives the game's main menu: each time the object is enabled it rebuilds the achievement ID
 * list, activates Google Play Games and starts sign-in, logs the screen to Google Analytics,
 * starts the Facebook SDK and writes default PlayerPrefs on first run. The public open and close
 * methods show and hide panels, and the overlay ones keep screen_active and the enabled state of
 * the menu buttons in step. Update maps the Escape key onto those methods and, once a levelN
 * method has started an async scene load, turns its progress into a percentage label. A successful
 * Facebook login posts a feed story that depends on which panel is visible.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;

public class mainmenuui : MonoBehaviour
{

	public GameObject credits;

	public GameObject getcash;

	public GameObject settings;

	public GameObject awards;

	public GameObject quit;

	public GameObject garage;

	public GameObject levelselection;

	public GameObject mainmenu;

	/// <summary>
	/// Loading panels, one per level; each levelN method activates its own before starting the
	/// load.
	/// </summary>
	public GameObject level1load;

	public GameObject level2load;

	public GameObject level3load;

	public UIButton credits_button;

	public UIButton facebook_button;

	public UIButton settings_button;

	public UIButton awards_button;

	public UIButton play_button;

	public UIButton back_button;

	public UIButton next_button;

	public UIButton level_back_button;

	public UIButton play1_button;

	public UIButton play2_button;

	public UIButton play3_button;

	public UIButton lock_button;

	public UIButton car_lock_button;

	/// <summary>
	/// Null until level1, level2 or level3 starts a scene load; Update only tracks progress once it
	/// is set.
	/// </summary>
	private AsyncOperation	loading;

	private int				level;

	public GameObject[] 	percentage;

	/// <summary>
	/// Displayed load percentage, clamped to at most 100 in Update.
	/// </summary>
	public float			per;

	/// <summary>
	/// Garage car display; openquit lifts it to a height of 1000 and closequit sets its height back
	/// to 0.
	/// </summary>
	public GameObject		cars;

	/// <summary>
	/// True while an overlay panel or a level load is up; Update uses it to decide whether Escape
	/// closes overlays or opens the quit dialog.
	/// </summary>
	public bool				screen_active;

	public citcplayer		plyr;

	/// <summary>
	/// Set only by oncomplete, so OpenFB does nothing until Facebook initialisation has finished.
	/// </summary>
	private bool			fbinit;

	private bool			googleplay_loggedin = false;

	/// <summary>
	/// Rebuilt with 68 entries on every OnEnable, the same count as the obj, goal and objdone keys
	/// seeded below.
	/// </summary>
	public List<string> 	achievementIDs ;
	// Use this for initialization
	void Start ()
	{
		
	}

	/// <summary>
	/// Unity calls this each time the object becomes enabled, not just once, so everything here
	/// reruns; the list is replaced rather than appended to, so re-enabling never duplicates IDs.
	/// </summary>
	void OnEnable()
	{
		achievementIDs = new List<string>();
		achievementIDs.Add ("ACHIEVEMENT_ID_1");
		achievementIDs.Add ("ACHIEVEMENT_ID_2");
		achievementIDs.Add ("ACHIEVEMENT_ID_3");
		achievementIDs.Add ("ACHIEVEMENT_ID_4");
		achievementIDs.Add ("ACHIEVEMENT_ID_5");
		achievementIDs.Add ("ACHIEVEMENT_ID_6");
		achievementIDs.Add ("ACHIEVEMENT_ID_7");
		achievementIDs.Add ("ACHIEVEMENT_ID_8");
		achievementIDs.Add ("ACHIEVEMENT_ID_9");
		achievementIDs.Add ("ACHIEVEMENT_ID_10");
		achievementIDs.Add ("ACHIEVEMENT_ID_11");
		achievementIDs.Add ("ACHIEVEMENT_ID_12");
		achievementIDs.Add ("ACHIEVEMENT_ID_13");
		achievementIDs.Add ("ACHIEVEMENT_ID_14");
		achievementIDs.Add ("ACHIEVEMENT_ID_15");
		achievementIDs.Add ("ACHIEVEMENT_ID_16");
		achievementIDs.Add ("ACHIEVEMENT_ID_17");
		achievementIDs.Add ("ACHIEVEMENT_ID_18");
		achievementIDs.Add ("ACHIEVEMENT_ID_19");
		achievementIDs.Add ("ACHIEVEMENT_ID_20");
		achievementIDs.Add ("ACHIEVEMENT_ID_21");
		achievementIDs.Add ("ACHIEVEMENT_ID_22");
		achievementIDs.Add ("ACHIEVEMENT_ID_23");
		achievementIDs.Add ("ACHIEVEMENT_ID_24");
		achievementIDs.Add ("ACHIEVEMENT_ID_25");
		achievementIDs.Add ("ACHIEVEMENT_ID_26");
		achievementIDs.Add ("ACHIEVEMENT_ID_27");
		achievementIDs.Add ("ACHIEVEMENT_ID_28");
		achievementIDs.Add ("ACHIEVEMENT_ID_29");
		achievementIDs.Add ("ACHIEVEMENT_ID_30");
		achievementIDs.Add ("ACHIEVEMENT_ID_31");
		achievementIDs.Add ("ACHIEVEMENT_ID_32");
		achievementIDs.Add ("ACHIEVEMENT_ID_33");
		achievementIDs.Add ("ACHIEVEMENT_ID_34");
		achievementIDs.Add ("ACHIEVEMENT_ID_35");
		achievementIDs.Add ("ACHIEVEMENT_ID_36");
		achievementIDs.Add ("ACHIEVEMENT_ID_37");
		achievementIDs.Add ("ACHIEVEMENT_ID_38");
		achievementIDs.Add ("ACHIEVEMENT_ID_39");
		achievementIDs.Add ("ACHIEVEMENT_ID_40");
		achievementIDs.Add ("ACHIEVEMENT_ID_41");
		achievementIDs.Add ("ACHIEVEMENT_ID_42");
		achievementIDs.Add ("ACHIEVEMENT_ID_43");
		achievementIDs.Add ("ACHIEVEMENT_ID_44");
		achievementIDs.Add ("ACHIEVEMENT_ID_45");
		achievementIDs.Add ("ACHIEVEMENT_ID_46");
		achievementIDs.Add ("ACHIEVEMENT_ID_47");
		achievementIDs.Add ("ACHIEVEMENT_ID_48");
		achievementIDs.Add ("ACHIEVEMENT_ID_49");
		achievementIDs.Add ("ACHIEVEMENT_ID_50");
		achievementIDs.Add ("ACHIEVEMENT_ID_51");
		achievementIDs.Add ("ACHIEVEMENT_ID_52");
		achievementIDs.Add ("ACHIEVEMENT_ID_53");
		achievementIDs.Add ("ACHIEVEMENT_ID_54");
		achievementIDs.Add ("ACHIEVEMENT_ID_55");
		achievementIDs.Add ("ACHIEVEMENT_ID_56");
		achievementIDs.Add ("ACHIEVEMENT_ID_57");
		achievementIDs.Add ("ACHIEVEMENT_ID_58");
		achievementIDs.Add ("ACHIEVEMENT_ID_59");
		achievementIDs.Add ("ACHIEVEMENT_ID_60");
		achievementIDs.Add ("ACHIEVEMENT_ID_61");
		achievementIDs.Add ("ACHIEVEMENT_ID_62");
		achievementIDs.Add ("ACHIEVEMENT_ID_63");
		achievementIDs.Add ("ACHIEVEMENT_ID_64");
		achievementIDs.Add ("ACHIEVEMENT_ID_65");
		achievementIDs.Add ("ACHIEVEMENT_ID_66");
		achievementIDs.Add ("ACHIEVEMENT_ID_67");
		achievementIDs.Add ("ACHIEVEMENT_ID_68");

		// Activate makes Play Games the backing platform for Social, so it must run before
		// Social.localUser is used; the sign-in result is ignored here, and openawards checks
		// authentication again itself.
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate((bool success) => {
		});


		// The analytics instance may be missing, in which case the screen log is skipped.
		if(GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen ("Main Menu Screen");
		}

		// Reset each enable so anything reading this key sees 0 until oncomplete writes 1 for this
		// session.
		PlayerPrefs.SetInt ("fbinit", 0);

		SetInit ();

		// The presence of "control" marks a save as already seeded; accelerometer and arrows also
		// write it, so once any value exists the defaults below are never written again. A new
		// save starts with 500 cash and 3.0 gas.
		if(PlayerPrefs.HasKey("control") == false)
		{
			 PlayerPrefs.SetInt ("swipe", 0);
			 PlayerPrefs.SetInt ("cash", 500);	
			 PlayerPrefs.SetFloat ("gas", 3.0f);
			 PlayerPrefs.SetInt ("control", 0);
			 PlayerPrefs.SetInt ("sfx", 1);
			 PlayerPrefs.SetInt ("music", 1);
			
			 // Per-objective progress counters, numbered 1 to 68, all starting at 0.
			 PlayerPrefs.SetFloat("obj1", 0);
			 PlayerPrefs.SetFloat("obj2", 0);
			 PlayerPrefs.SetFloat("obj3", 0);
			 PlayerPrefs.SetFloat("obj4", 0);
			 PlayerPrefs.SetFloat("obj5", 0);
			 PlayerPrefs.SetFloat("obj6", 0);
			 PlayerPrefs.SetFloat("obj7", 0);
			 PlayerPrefs.SetFloat("obj8", 0);
			 PlayerPrefs.SetFloat("obj9", 0);
			 PlayerPrefs.SetFloat("obj10", 0);
			 PlayerPrefs.SetFloat("obj11", 0);
			 PlayerPrefs.SetFloat("obj12", 0);
			 PlayerPrefs.SetFloat("obj13", 0);
			 PlayerPrefs.SetFloat("obj14", 0);
			 PlayerPrefs.SetFloat("obj15", 0);
			 PlayerPrefs.SetFloat("obj16", 0);
			 PlayerPrefs.SetFloat("obj17", 0);
			 PlayerPrefs.SetFloat("obj18", 0);
			 PlayerPrefs.SetFloat("obj19", 0);
			 PlayerPrefs.SetFloat("obj20", 0);
			 PlayerPrefs.SetFloat("obj21", 0);
			 PlayerPrefs.SetFloat("obj22", 0);
			 PlayerPrefs.SetFloat("obj23", 0);
			 PlayerPrefs.SetFloat("obj24", 0);
			 PlayerPrefs.SetFloat("obj25", 0);
			 PlayerPrefs.SetFloat("obj26", 0);
			 PlayerPrefs.SetFloat("obj27", 0);
			 PlayerPrefs.SetFloat("obj28", 0);
			 PlayerPrefs.SetFloat("obj29", 0);
			 PlayerPrefs.SetFloat("obj30", 0);
			 PlayerPrefs.SetFloat("obj31", 0);
			 PlayerPrefs.SetFloat("obj32", 0);
			 PlayerPrefs.SetFloat("obj33", 0);
			 PlayerPrefs.SetFloat("obj34", 0);
			 PlayerPrefs.SetFloat("obj35", 0);
			 PlayerPrefs.SetFloat("obj36", 0);
			 PlayerPrefs.SetFloat("obj37", 0);
			 PlayerPrefs.SetFloat("obj38", 0);
			 PlayerPrefs.SetFloat("obj39", 0);
			 PlayerPrefs.SetFloat("obj40", 0);
			 PlayerPrefs.SetFloat("obj41", 0);
			 PlayerPrefs.SetFloat("obj42", 0);
			 PlayerPrefs.SetFloat("obj43", 0);
			 PlayerPrefs.SetFloat("obj44", 0);
			 PlayerPrefs.SetFloat("obj45", 0);
			 PlayerPrefs.SetFloat("obj46", 0);
			 PlayerPrefs.SetFloat("obj47", 0);
			 PlayerPrefs.SetFloat("obj48", 0);
			 PlayerPrefs.SetFloat("obj49", 0);
			 PlayerPrefs.SetFloat("obj50", 0);
			 PlayerPrefs.SetFloat("obj51", 0);
			 PlayerPrefs.SetFloat("obj52", 0);
			 PlayerPrefs.SetFloat("obj53", 0);
			 PlayerPrefs.SetFloat("obj54", 0);
			 PlayerPrefs.SetFloat("obj55", 0);
			 PlayerPrefs.SetFloat("obj56", 0);
			 PlayerPrefs.SetFloat("obj57", 0);
			 PlayerPrefs.SetFloat("obj58", 0);
			 PlayerPrefs.SetFloat("obj59", 0);
			 PlayerPrefs.SetFloat("obj60", 0);
			 PlayerPrefs.SetFloat("obj61", 0);
			 PlayerPrefs.SetFloat("obj62", 0);
			 PlayerPrefs.SetFloat("obj63", 0);
			 PlayerPrefs.SetFloat("obj64", 0);
			 PlayerPrefs.SetFloat("obj65", 0);
			 PlayerPrefs.SetFloat("obj66", 0);
			 PlayerPrefs.SetFloat("obj67", 0);
			 PlayerPrefs.SetFloat("obj68", 0);
			
			
			 // Per-objective target values for the same 68 numbers.
			 PlayerPrefs.SetFloat("goal1", 5.0f);
			 PlayerPrefs.SetFloat("goal2", 20.0f);
			 PlayerPrefs.SetFloat("goal3", 15);
			 PlayerPrefs.SetFloat("goal4", 1000);
			 PlayerPrefs.SetFloat("goal5", 10);
			 PlayerPrefs.SetFloat("goal6", 10);
			 PlayerPrefs.SetFloat("goal7", 10);
			 PlayerPrefs.SetFloat("goal8", 3);
			 PlayerPrefs.SetFloat("goal9", 10);
			 PlayerPrefs.SetFloat("goal10", 2);
			 PlayerPrefs.SetFloat("goal11", 5);
			 PlayerPrefs.SetFloat("goal12", 10);
			 PlayerPrefs.SetFloat("goal13", 5);
			 PlayerPrefs.SetFloat("goal14", 2);
			 PlayerPrefs.SetFloat("goal15", 50);
			 PlayerPrefs.SetFloat("goal16", 10);
			 PlayerPrefs.SetFloat("goal17", 500);
			 PlayerPrefs.SetFloat("goal18", 10);
			 PlayerPrefs.SetFloat("goal19", 40);
			 PlayerPrefs.SetFloat("goal20", 30);
			 PlayerPrefs.SetFloat("goal21", 3500);
			 PlayerPrefs.SetFloat("goal22", 25);
			 PlayerPrefs.SetFloat("goal23", 25);
			 PlayerPrefs.SetFloat("goal24", 20);
			 PlayerPrefs.SetFloat("goal25", 6);
			 PlayerPrefs.SetFloat("goal26", 20);
			 PlayerPrefs.SetFloat("goal27", 3);
			 PlayerPrefs.SetFloat("goal28", 15);
			 PlayerPrefs.SetFloat("goal29", 20);
			 PlayerPrefs.SetFloat("goal30", 10);
			 PlayerPrefs.SetFloat("goal31", 4);
			 PlayerPrefs.SetFloat("goal32", 100);
			 PlayerPrefs.SetFloat("goal33", 20);
			 PlayerPrefs.SetFloat("goal34", 1000);
			 PlayerPrefs.SetFloat("goal35", 25);
			 PlayerPrefs.SetFloat("goal36", 80);
			 PlayerPrefs.SetFloat("goal37", 45);
			 PlayerPrefs.SetFloat("goal38", 6500);
			 PlayerPrefs.SetFloat("goal39", 50);
			 PlayerPrefs.SetFloat("goal40", 50);
			 PlayerPrefs.SetFloat("goal41", 30);
			 PlayerPrefs.SetFloat("goal42", 9);
			 PlayerPrefs.SetFloat("goal43", 30);
			 PlayerPrefs.SetFloat("goal44", 4);
			 PlayerPrefs.SetFloat("goal45", 30);
			 PlayerPrefs.SetFloat("goal46", 30);
			 PlayerPrefs.SetFloat("goal47", 15);
			 PlayerPrefs.SetFloat("goal48", 6);
			 PlayerPrefs.SetFloat("goal49", 150);
			 PlayerPrefs.SetFloat("goal50", 30);
			 PlayerPrefs.SetFloat("goal51", 1500);
			 PlayerPrefs.SetFloat("goal52", 50);
			 PlayerPrefs.SetFloat("goal53", 120);
			 PlayerPrefs.SetFloat("goal54", 60);
			 PlayerPrefs.SetFloat("goal55", 9500);
			 PlayerPrefs.SetFloat("goal56", 75);
			 PlayerPrefs.SetFloat("goal57", 75);
			 PlayerPrefs.SetFloat("goal58", 40);
			 PlayerPrefs.SetFloat("goal59", 12);
			 PlayerPrefs.SetFloat("goal60", 40);
			 PlayerPrefs.SetFloat("goal61", 5);
			 PlayerPrefs.SetFloat("goal62", 35);
			 PlayerPrefs.SetFloat("goal63", 40);
			 PlayerPrefs.SetFloat("goal64", 20);
			 PlayerPrefs.SetFloat("goal65", 8);
			 PlayerPrefs.SetFloat("goal66", 200);
			 PlayerPrefs.SetFloat("goal67", 40);
			 PlayerPrefs.SetFloat("goal68", 2000);
			
			
			 // Per-objective completion flags, all starting at 0.
			 PlayerPrefs.SetInt("objdone1", 0);
			 PlayerPrefs.SetInt("objdone2", 0);
			 PlayerPrefs.SetInt("objdone3", 0);
			 PlayerPrefs.SetInt("objdone4", 0);
			 PlayerPrefs.SetInt("objdone5", 0);
			 PlayerPrefs.SetInt("objdone6", 0);
			 PlayerPrefs.SetInt("objdone7", 0);
			 PlayerPrefs.SetInt("objdone8", 0);
			 PlayerPrefs.SetInt("objdone9", 0);
			 PlayerPrefs.SetInt("objdone10", 0);
			 PlayerPrefs.SetInt("objdone11", 0);
			 PlayerPrefs.SetInt("objdone12", 0);
			 PlayerPrefs.SetInt("objdone13", 0);
			 PlayerPrefs.SetInt("objdone14", 0);
			 PlayerPrefs.SetInt("objdone15", 0);
			 PlayerPrefs.SetInt("objdone16", 0);
			 PlayerPrefs.SetInt("objdone17", 0);
			 PlayerPrefs.SetInt("objdone18", 0);
			 PlayerPrefs.SetInt("objdone19", 0);
			 PlayerPrefs.SetInt("objdone20", 0);
			 PlayerPrefs.SetInt("objdone21", 0);
			 PlayerPrefs.SetInt("objdone22", 0);
			 PlayerPrefs.SetInt("objdone23", 0);
			 PlayerPrefs.SetInt("objdone24", 0);
			 PlayerPrefs.SetInt("objdone25", 0);
			 PlayerPrefs.SetInt("objdone26", 0);
			 PlayerPrefs.SetInt("objdone27", 0);
			 PlayerPrefs.SetInt("objdone28", 0);
			 PlayerPrefs.SetInt("objdone29", 0);
			 PlayerPrefs.SetInt("objdone30", 0);
			 PlayerPrefs.SetInt("objdone31", 0);
			 PlayerPrefs.SetInt("objdone32", 0);
			 PlayerPrefs.SetInt("objdone33", 0);
			 PlayerPrefs.SetInt("objdone34", 0);
			 PlayerPrefs.SetInt("objdone35", 0);
			 PlayerPrefs.SetInt("objdone36", 0);
			 PlayerPrefs.SetInt("objdone37", 0);
			 PlayerPrefs.SetInt("objdone38", 0);
			 PlayerPrefs.SetInt("objdone39", 0);
			 PlayerPrefs.SetInt("objdone40", 0);
			 PlayerPrefs.SetInt("objdone41", 0);
			 PlayerPrefs.SetInt("objdone42", 0);
			 PlayerPrefs.SetInt("objdone43", 0);
			 PlayerPrefs.SetInt("objdone44", 0);
			 PlayerPrefs.SetInt("objdone45", 0);
			 PlayerPrefs.SetInt("objdone46", 0);
			 PlayerPrefs.SetInt("objdone47", 0);
			 PlayerPrefs.SetInt("objdone48", 0);
			 PlayerPrefs.SetInt("objdone49", 0);
			 PlayerPrefs.SetInt("objdone50", 0);
			 PlayerPrefs.SetInt("objdone51", 0);
			 PlayerPrefs.SetInt("objdone52", 0);
			 PlayerPrefs.SetInt("objdone53", 0);
			 PlayerPrefs.SetInt("objdone54", 0);
			 PlayerPrefs.SetInt("objdone55", 0);
			 PlayerPrefs.SetInt("objdone56", 0);
			 PlayerPrefs.SetInt("objdone57", 0);
			 PlayerPrefs.SetInt("objdone58", 0);
			 PlayerPrefs.SetInt("objdone59", 0);
			 PlayerPrefs.SetInt("objdone60", 0);
			 PlayerPrefs.SetInt("objdone61", 0);
			 PlayerPrefs.SetInt("objdone62", 0);
			 PlayerPrefs.SetInt("objdone63", 0);
			 PlayerPrefs.SetInt("objdone64", 0);
			 PlayerPrefs.SetInt("objdone65", 0);
			 PlayerPrefs.SetInt("objdone66", 0);
			 PlayerPrefs.SetInt("objdone67", 0);
			 PlayerPrefs.SetInt("objdone68", 0);
			
			
			 // One integer key per named character, all starting at 0.
			 PlayerPrefs.SetInt("College Boy", 0);
			 PlayerPrefs.SetInt("College Girl", 0);
			 PlayerPrefs.SetInt("Construction Worker", 0);
			 PlayerPrefs.SetInt("Female Shopper", 0);
			 PlayerPrefs.SetInt("Male Lawyer", 0);
			 PlayerPrefs.SetInt("Male Shopper", 0);
			 PlayerPrefs.SetInt("Mr Smith", 0);
			 PlayerPrefs.SetInt("Mrs Smith", 0);
			 PlayerPrefs.SetInt("Nun", 0);
			 PlayerPrefs.SetInt("Sports Woman", 0);
			
			 // Writes the seeded values to disk at once instead of waiting for the application to
			 // quit.
			 PlayerPrefs.Save ();
		}
		plyr = new citcplayer ();

		// Requires an object named "Sound" carrying mainmenusound; menu music is started here on
		// every enable.
		GameObject.Find ("Sound").GetComponent<mainmenusound> ().playmenu ();



	}
	
	// Update is called once per frame
	void Update ()
	{

		// Escape is ignored while the primary mouse button is held down.
		if(Input.GetKeyDown(KeyCode.Escape) && !Input.GetMouseButton(0))
		{
			if(screen_active == false)
			{
				// A disabled back button with the garage showing means a slidingcars dialog is in
				// front of it; the buy screen is closed first, and if neither dialog is open the
				// press does nothing.
				if(back_button.isEnabled == false && this.garage.activeSelf)
				{

					if(GameObject.Find("car selection camera").GetComponent<slidingcars>().buy_screen.activeSelf == true)
					{
						GameObject.Find("car selection camera").GetComponent<slidingcars>().closebuyscreen();
					}
					else if(GameObject.Find("car selection camera").GetComponent<slidingcars>().cantbuy_screen.activeSelf == true)
					{
						GameObject.Find("car selection camera").GetComponent<slidingcars>().closecantbuyscreen();
					}
				}
				else
				{
					openquit();
				}
			}
			else
			{
				// These checks are independent, so one press closes every listed overlay that is
				// open. During a level load screen_active is true but none of these panels is
				// active, so Escape has no effect then.
				if(credits.activeSelf)
				{
					closecredits();
				}
				if(awards.activeSelf)
				{
					closeawards();
				}
				if(settings.activeSelf)
				{
					closesettings();
				}
				if(getcash.activeSelf)
				{
					closegetcash();
				}
				//Close the screens if any screen is active.
			}
		}

		if(loading != null)
		{
			// Progress is scaled by 112.6 so that from about 0.888 upward the label reads 100; for
			// example 0.9 gives 101.34, which the clamp below cuts to 100.
			per = (loading.progress * 112.6f);
			
			if(per > 100.0f)
			{
				per = 100.0f;
			}
			
			// level is set to 1, 2 or 3 in the same call that assigns loading, so it indexes
			// percentage at 0 to 2. percentage must hold at least three labels in level order, and
			// the (int) cast truncates 56.3 to 56.
			percentage[level-1].GetComponent<UILabel>().text = ((int)per).ToString () + "%";

		}

		if(loading != null)
		{
			// Clears the flag once the load completes, so Escape goes back to opening the quit
			// dialog.
			if(loading.isDone == true)
			{
				screen_active = false;
			}
		}
	}

	private void SetInit()
	{
		// oncomplete runs when the Facebook SDK is ready; onhideunity is passed as the SDK's
		// hide-game callback.
		FB.Init(oncomplete , onhideunity );
	}

	private void oncomplete()
	{
		fbinit = true;
		PlayerPrefs.SetInt ("fbinit", 1);
	}

	private void onhideunity(bool isgameshown)
	{
	}

	/// <summary>
	/// Silently does nothing before initialisation finishes. Asks for profile, email, friends and
	/// publish permissions, and LoginCallback handles the result.
	/// </summary>
	public void OpenFB()
	{
		if(fbinit)
		{
			FB.Login( "public_profile,email,user_friends,publish_actions" , LoginCallback);
		}
	}

	/// <summary>
	/// Posts the general game story; the empty strings and null action map fill parameters that
	/// carry no content, and Callback receives the result.
	/// </summary>
	void CallFBFeed()
	{
		Dictionary<string, string[]> feedAction = null;

		FB.Feed (string.Empty, 
		         "https://play.google.com/store/apps/details?id=com.example.cabcity",
		         "Cab in the city", 
		         "Playing the Game - Cab in the city",
		         "Play Cab in the City where you play the role of a taxi driver picking and dropping passengers. Earn profit and buy a wide range of taxis and unlock new maps. Get the game on Play Store.",
		         "http://assets.example/dev/CITC/FB-assets/car.png",
		         string.Empty,
		         string.Empty, 
		         string.Empty ,
		         string.Empty ,
		         feedAction, 
		         Callback );
	}

	/// <summary>
	/// Feed story used when login completes while level selection is showing.
	/// </summary>
	void CallFBFeedLevel()
	{
		Dictionary<string, string[]> feedAction = null;
		
		FB.Feed (string.Empty, 
		         "https://play.google.com/store/apps/details?id=com.example.cabcity",
		         "Cab in the city", 
		         "New level - Cab in the City",
		         "Expanded my taxi service to a new area.",
		         "http://assets.example/dev/CITC/FB-assets/map-icon.png",
		         string.Empty,
		         string.Empty, 
		         string.Empty ,
		         string.Empty ,
		         feedAction, 
		         Callback );
	}
	
	/// <summary>
	/// The picture is chosen from the selected car index; for example selectedcar 2 gives an image
	/// name ending in car_2.png.
	/// </summary>
	void CallFBFeedCar()
	{
		Dictionary<string, string[]> feedAction = null;
		int currentcar = PlayerPrefs.GetInt ("selectedcar");
		string assetstring = "http://assets.example/dev/CITC/FB-assets/car_" + currentcar.ToString () + ".png";
		FB.Feed (string.Empty, 
		         "https://play.google.com/store/apps/details?id=com.example.cabcity",
		         "Cab in the city", 
		         "Bought a new taxi - Cab in the City",
		         "Yeah! Bought a new taxi.",
		         assetstring,
		         string.Empty,
		         string.Empty, 
		         string.Empty ,
		         string.Empty ,
		         feedAction, 
		         Callback );
	}

	/// <summary>
	/// Classifies a feed result in priority order: an error wins over text, text over a texture,
	/// and with none of these it is an empty response.
	/// </summary>
	protected void Callback(FBResult result)
	{
		string lastResponse = string.Empty;
		
		if (!string.IsNullOrEmpty(result.Error))
		{
			lastResponse = "Error Response:\n" + result.Error;
		}
		else if (!string.IsNullOrEmpty(result.Text))
		{
			lastResponse = "Success Response:\n" + result.Text;
		}
		else if (result.Texture != null)
		{
			lastResponse = "Success Response: texture\n";
		}
		else
		{
			lastResponse = "Empty Response\n";
		}
	}

	/// <summary>
	/// An error is detected by a non-null Error, then a cancelled login by FB.IsLoggedIn being
	/// false.
	/// </summary>
	private void LoginCallback(FBResult result)
	{
		
		string lastResponse = string.Empty;
		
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

			// The story depends on the visible panel: level selection is checked before the
			// garage, and anything else gets the general story. Any exception raised while posting
			// is caught, so none reaches the SDK callback.
			try
			{
				if(levelselection.activeSelf)
				{
					CallFBFeedLevel();
				}
				else if(this.garage.activeSelf)
				{
					CallFBFeedCar();
				}
				else
				{
					CallFBFeed();
				}
				
			}
			catch(System.Exception)
			{
			}
		}
	}
	/// <summary>
	/// Overlay pattern shared with settings and getcash: set screen_active, lock the main menu
	/// buttons, show the panel; the close methods undo all three.
	/// </summary>
	public void opencredits()
	{
		screen_active = true;
		disablebuttons();
		credits.SetActive(true);
	}

	public void closecredits()
	{
		screen_active = false;
		enablebuttons();
		credits.SetActive(false);
	}
	
	public void opengetcash()
	{
		screen_active = true;
		disablebuttons();
		getcash.SetActive(true);
	}
	
	public void closegetcash()
	{
		screen_active = false;
		enablebuttons();
		getcash.SetActive(false);
	}
	
	/// <summary>
	/// Shows the Play Games achievements UI, signing in first if needed; if that sign-in fails
	/// nothing is shown. Unlike the other open methods it does not set screen_active or activate
	/// the awards panel.
	/// </summary>
	public void openawards()
	{
		if(!Social.localUser.authenticated)
		{
			if(!Social.localUser.authenticated)
			{
				Social.localUser.Authenticate ((bool success) => {
					if(success) {
						Social.ShowAchievementsUI();
						
					}
				});
			}
			else
			{
				Social.ShowAchievementsUI();
			}
		}
		else
		{
			Social.ShowAchievementsUI();
		}
	}


	public void LockAchievement(int achievementToUnlock)
	{

	}

	/// <summary>
	/// Called from the Escape handler whenever the awards panel is active.
	/// </summary>
	public void closeawards()
	{
		screen_active = false;
		enablebuttons();
		awards.SetActive(false);
	}
	
	public void opensettings()
	{
		screen_active = true;
		disablebuttons();
		settings.SetActive(true);
	}
	
	public void closesettings()
	{
		screen_active = false;
		enablebuttons();
		settings.SetActive(false);
	}
	
	/// <summary>
	/// Only the garage or level-selection buttons that are visible get locked, along with the main
	/// menu buttons; screen_active is left unchanged.
	/// </summary>
	public void openquit()
	{
		if(cars.activeSelf)
		{
			Vector3 vec;
			vec = cars.transform.position;
			vec.y = 1000.0f;
			cars.transform.position = vec;
			disablegaragebuttons();
		}

		if(levelselection.activeSelf)
		{
			disablelevelbuttons();
		}

		disablebuttons();
		quit.SetActive(true);
	}
	
	/// <summary>
	/// Reverses openquit for whichever panels are visible; the car height is set to 0 whatever it
	/// was before openquit ran.
	/// </summary>
	public void closequit()
	{
		if(cars.activeSelf)
		{
			Vector3 vec;
			vec = cars.transform.position;
			vec.y = 0.0f;
			cars.transform.position = vec;
			enablegaragebuttons();
		}
		if(levelselection.activeSelf)
		{
			enablelevelbuttons();
		}
		enablebuttons();
		quit.SetActive(false);
	}
	
	public void quitgame()
	{
		Application.Quit();
	}

	/// <summary>
	/// Hides both the main menu and level selection so only the garage is visible.
	/// </summary>
	public void opengarage()
	{
		levelselection.SetActive(false);
		mainmenu.SetActive(false);
		this.garage.SetActive(true);
	}

	/// <summary>
	/// Hides only the garage; level selection keeps whatever state it had.
	/// </summary>
	public void openmainmenu()
	{
		this.garage.SetActive(false);
		mainmenu.SetActive(true);
	}

	/// <summary>
	/// Reads the unlock flag of the selected car and opens level selection only when it equals 1;
	/// otherwise no panel changes.
	/// </summary>
	public void openlevelselection()
	{
		int currentcar;
		int objcar;
		string objstr;

		currentcar = PlayerPrefs.GetInt("selectedcar");

		// selectedcar is zero-based and the car keys are one-based: selectedcar 0 reads "car1",
		// and on success currentcar 0 is stored.
		currentcar++;	//Because of indexing;
		objstr = "car" + currentcar.ToString();

		objcar = PlayerPrefs.GetInt(objstr);

		if(objcar == 1)
		{
			PlayerPrefs.SetInt("currentcar", currentcar - 1);
			this.garage.SetActive(false);
			levelselection.SetActive(true);
		}
	}

	/// <summary>
	/// Setting screen_active stops Escape from opening the quit dialog during the load. The level
	/// number is written to PlayerPrefs and kept in level, which Update uses to pick the percentage
	/// label.
	/// </summary>
	public void level1()
	{
		screen_active = true;
		level1load.SetActive(true);
		loading = Application.LoadLevelAsync("level1");
		PlayerPrefs.SetInt ("level", 1);
		level = 1;
	}
	
	public void level2()
	{
		screen_active = true;
		level2load.SetActive(true);
		loading = Application.LoadLevelAsync("level2");
		PlayerPrefs.SetInt ("level", 2);
		level = 2;
	}
	
	public void level3()
	{
		screen_active = true;
		level3load.SetActive(true);
		// Loads by build index 3, not by scene name like level1 and level2.
		loading = Application.LoadLevelAsync(3);
		PlayerPrefs.SetInt ("level", 3);
		level = 3;
	}

	/// <summary>
	/// Stores control mode 1; arrows stores 0, and the same key is the first-run marker checked in
	/// OnEnable.
	/// </summary>
	public void accelerometer()
	{
		PlayerPrefs.SetInt ("control", 1);
	}

	public void arrows()
	{
		PlayerPrefs.SetInt ("control", 0);
	}

	/// <summary>
	/// Any stored value other than 1 counts as off, so a call switches music on and starts it; only
	/// a stored 1 switches it off and stops playback.
	/// </summary>
	public void music()
	{
		if(PlayerPrefs.GetInt ("music") == 1)
		{
			PlayerPrefs.SetInt ("music", 0);
			GameObject.Find ("Sound").GetComponent<mainmenusound> ().stopmenu ();
		}
		else
		{
			PlayerPrefs.SetInt ("music", 1);
			GameObject.Find ("Sound").GetComponent<mainmenusound> ().playmenu ();
		}
	}
	
	/// <summary>
	/// Toggles the flag only; no sound is started or stopped here.
	/// </summary>
	public void sfx()
	{
		if(PlayerPrefs.GetInt ("sfx") == 1)
		{
			PlayerPrefs.SetInt ("sfx", 0);
		}
		else
		{
			PlayerPrefs.SetInt ("sfx", 1);
		}
	}

	/// <summary>
	/// The five main menu buttons that every overlay locks while it is open.
	/// </summary>
	public void disablebuttons()
	{
		credits_button.isEnabled = false;
		settings_button.isEnabled = false;
		facebook_button.isEnabled = false;
		awards_button.isEnabled = false;
		play_button.isEnabled = false;
	}
	
	public void enablebuttons()
	{
		credits_button.isEnabled = true;
		settings_button.isEnabled = true;
		facebook_button.isEnabled = true;
		awards_button.isEnabled = true;
		play_button.isEnabled = true;
	}
	
	public void disablegaragebuttons()
	{
		back_button.isEnabled = false;
		next_button.isEnabled = false;
		car_lock_button.isEnabled = false;
	}
	
	public void enablegaragebuttons()
	{
		back_button.isEnabled = true;
		next_button.isEnabled = true;
		car_lock_button.isEnabled = true;
	}

	public void disablelevelbuttons()
	{
		level_back_button.isEnabled = false;
		play1_button.isEnabled = false;
		play2_button.isEnabled = false;
		play3_button.isEnabled = false;
		lock_button.isEnabled = false;
	}
	
	/// <summary>
	/// Play 2 and play 3 are re-enabled only when their unlock flags are 1; otherwise they stay
	/// disabled after closequit.
	/// </summary>
	public void enablelevelbuttons()
	{
		level_back_button.isEnabled = true;
		play1_button.isEnabled = true;

		if(PlayerPrefs.GetInt("level2") == 1)
		{
			play2_button.isEnabled = true;
		}
		if(PlayerPrefs.GetInt("level3") == 1)
		{
			play3_button.isEnabled = true;
		}
		lock_button.isEnabled = true;
	}
}

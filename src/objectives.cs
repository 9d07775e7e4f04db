using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fills each objective row under this object with its sprite, name, description and progress text
/// from saved prefs.
/// </summary>
public class objectives : MonoBehaviour {
	List<GameObject> objective; //List of objectives
	List<float> goal; //List of critical goals
	public GameObject achtab; //Gets whole achievement tab obj reference
	UIFlow ui; //UIFlow script reference
	
	void Start () {
		ui = GameObject.Find ("UI Root").GetComponent<UIFlow> (); //GET ref to UIflow
	}
	
	/// <summary>
	/// Runs every time the tab is shown, so saved progress is reread instead of cached from Start.
	/// </summary>
	void OnEnable () { //Whenever tab is clicked
		
		ui = GameObject.Find ("UI Root").GetComponent<UIFlow> (); 

		int count = 0; //Counts active objectives
		int lvl = 0;
		int icon = 0; //just for calculations

		foreach (Transform child in transform) {
			count++;
		}

		//Goals list is very important, Change values based on level

		goal = new List<float>();
		goal.Add (1);
		goal.Add (20);
		goal.Add (14);
		goal.Add (1000);
		goal.Add (10.0f);

		objective = new List<GameObject>(); //Get all objectives under the objectives list

		// Section 1 prefs keys start at 1; any other level shifts them by 34, so the first child
		// of Section 2 reads "objdone35".
		if (PlayerPrefs.GetInt ("level") == 1) { //obj for Section 1
			lvl = 0;
		}
		else {
			lvl = 34; //Section 2 Objectives
		}

		foreach (Transform child in transform) { //Edit data in all objectives

			lvl++;
			int index;

			if(PlayerPrefs.GetInt("level") == 1){ //Section 1
				// index is the child's position in this list, and it also indexes achievementtext
				// and achievementname, so those arrays must line up with child order.
				index = lvl - 1;
			}
			else{
				// For Section 2 lvl starts at 35, so subtracting 35 brings the first child back to
				// index 0.
				index = lvl - 35; //Section 2
			}

			// Icons repeat in a cycle of 17 numbered 1..17: lvl 17 and 34 use icon 17, lvl 18 uses
			// icon 1.
			icon = lvl%17;
			if(icon == 0){
				icon = 17;
			}

			objective.Add(child.gameObject); //objective object lists are adding

			string donekey = "objdone" + lvl.ToString();

			// A stored value of 1 means done; a missing key reads as 0, so unseen objectives show
			// as not done.
			if(PlayerPrefs.GetInt(donekey) == 1){ //if objective is done

				objective[index].GetComponent<UISprite>().spriteName = "objective_tab2_b"; //Base Objective image

				foreach (Transform child2 in objective[index].transform) { //find components in child objective

					if (child2.gameObject.name == "icon"){ 
						child2.gameObject.GetComponent<UISprite>().spriteName = "achievement" + icon.ToString() + "_a";
					}

					if(child2.gameObject.name == "Label"){
						child2.gameObject.GetComponent<UILabel>().text = ui.achievementtext[index];
					}

					if(child2.gameObject.name == "name"){
						child2.gameObject.GetComponent<UILabel>().text = ui.achievementname[index];
					}

					if(child2.gameObject.name == "Sprite"){ //Check progress indicator

						foreach(Transform child3 in child2.transform){
							if (child3.gameObject.name == "Label"){ //Progress indicator

									string objkey = "obj" + lvl.ToString();
									string goalkey = "goal" + lvl.ToString();

								// Goals above 0.9 are counts shown as whole numbers; smaller goals
								// are distances shown with one decimal.
								if (PlayerPrefs.GetFloat(goalkey) > 0.9f){ //if not distance, show integer values. If distance then float

									// A finished objective shows goal/goal, so the progress reads
									// complete even if the stored progress overshot.
									string obj = ((int)PlayerPrefs.GetFloat(goalkey)).ToString(); //Add objective values and goals
										string bar = "/";
										string goal = ((int)PlayerPrefs.GetFloat(goalkey)).ToString();

										string final = obj + bar + goal;

									child3.gameObject.GetComponent<UILabel>().text = final;
								}
									else{

									string obj = PlayerPrefs.GetFloat(goalkey).ToString("F1");
									string bar = "/";
									string goal = PlayerPrefs.GetFloat(goalkey).ToString("F1");
										string final = obj + bar + goal;

									child3.gameObject.GetComponent<UILabel>().text = final; //Add objective values and goals
									
									}
							}

						}
					}
				}
			
			}

			else{ //if not done

				objective[index].GetComponent<UISprite>().spriteName = "objective_tab1_a"; //basic image

				foreach (Transform child2 in objective[index].transform) {
					
					if (child2.gameObject.name == "icon"){
						child2.gameObject.GetComponent<UISprite>().spriteName = "achievement" + icon.ToString() + "_b";
					}
					
					if(child2.gameObject.name == "Label"){
						child2.gameObject.GetComponent<UILabel>().text = ui.achievementtext[index];
					}
					
					if(child2.gameObject.name == "name"){
						child2.gameObject.GetComponent<UILabel>().text = ui.achievementname[index];
					}
					
					if(child2.gameObject.name == "Sprite"){ //Check progress indicator

						foreach(Transform child3 in child2.transform){
							if (child3.gameObject.name == "Label"){ //Progress indicator
								
								string objkey = "obj" + lvl.ToString();
								string goalkey = "goal" + lvl.ToString();

								string final;

								// Progress at or past the goal is clamped to goal/goal; below it
								// the real stored progress is shown.
								if (PlayerPrefs.GetFloat(objkey) < PlayerPrefs.GetFloat(goalkey)){
									if(PlayerPrefs.GetFloat(goalkey) > 0.9f){ //if not distance, show integer values. If distance then float
										string obj = ((int)PlayerPrefs.GetFloat(objkey)).ToString(); //Add objective values and goals
										string bar = "/";
										string goal = ((int)PlayerPrefs.GetFloat(goalkey)).ToString();
										 final = obj + bar + goal;
									}
									else{
										string obj = PlayerPrefs.GetFloat(objkey).ToString("F1");
										string bar = "/";
										string goal = PlayerPrefs.GetFloat(goalkey).ToString("F1");
										 final = obj + bar + goal;
									}
								}
								else{
									if(PlayerPrefs.GetFloat(goalkey) > 0.9f){ //if not distance, show integer values. If distance then float
										string obj = ((int)PlayerPrefs.GetFloat(goalkey)).ToString(); //Add objective values and goals
										string bar = "/";
										string goal = ((int)PlayerPrefs.GetFloat(goalkey)).ToString();
										final = obj + bar + goal;
									}
									else{
										string obj = PlayerPrefs.GetFloat(goalkey).ToString("F1");
										string bar = "/";
										string goal = PlayerPrefs.GetFloat(goalkey).ToString("F1");
										 final = obj + bar + goal;
									}
								}
								child3.gameObject.GetComponent<UILabel>().text = final;
							}
						}
					}
				}
			}
		}
	}
		
	void Update () {
	}
}

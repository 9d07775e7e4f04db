/*
 * Shows the saved cash on the child named cash, first seeding 1000 into PlayerPrefs when no cash
 * key exists. It rereads the value every frame, so later writes to that key show up.
 */
using UnityEngine;
public class garagecash : MonoBehaviour {
	GameObject cash;

	// Use this for initialization
	void Start () {
		if(!PlayerPrefs.HasKey("cash")){
			PlayerPrefs.SetInt("cash",1000);
			PlayerPrefs.Save();
		}
		foreach(Transform child in transform){
			switch(child.gameObject.name){
			case "cash":
				cash = child.gameObject;break;
			default:
				break;		
			
			}
		}
		
		UILabel label = (UILabel)cash.GetComponent("UILabel");
		label.text = PlayerPrefs.GetInt("cash").ToString();;
	}
	
	// Update is called once per frame
	void Update () {
		cash.GetComponent<UILabel>().text = PlayerPrefs.GetInt("cash").ToString();
	}
}

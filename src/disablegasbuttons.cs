/*
 * Sets a gas purchase button's usable state each time it is enabled, based on the player's gas in
 * UIFlow.plyr. The button named "buy Full" is usable only at half a tank or less, e.g. at most
 * 12.5 of a 25 tank. Any other button is usable whenever the gas is not exactly equal to the tank.
 */
using UnityEngine;

public class disablegasbuttons : MonoBehaviour {

	private UIFlow ui;

	// Use this for initialization
	void Start () {
		ui = GameObject.Find("UI Root").GetComponent<UIFlow>();
	}

	void OnEnable(){
		ui = GameObject.Find("UI Root").GetComponent<UIFlow>();
		if(gameObject.name =="buy Full"){
			if(ui.plyr.Gas > ui.plyr.tank/2f){
				GetComponent<UIButton>().isEnabled = false;
				GetComponent<UIImageButton>().enabled = false;
				GetComponent<UIImageButton>().enabled = true;
			}else{
				GetComponent<UIButton>().isEnabled = true;
				GetComponent<UIImageButton>().enabled = false;
				GetComponent<UIImageButton>().enabled = true;
			}
		
		}else{
			if(ui.plyr.Gas == ui.plyr.tank){
				GetComponent<UIButton>().isEnabled = false;
				GetComponent<UIImageButton>().enabled = false;
				GetComponent<UIImageButton>().enabled = true;
			}else{
				GetComponent<UIButton>().isEnabled = true;
				GetComponent<UIImageButton>().enabled = false;
				GetComponent<UIImageButton>().enabled = true;
			}
		}
	}
	// Update is called once per frame
	void Update () {
	
	}
}

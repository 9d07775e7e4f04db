/*
 * Holds the player's cash and gas, which are loaded from PlayerPrefs when the object is built, and
 * looks up the UI Root object at that time. Cash is clamped at zero, then pushed to every object
 * tagged cash_meter and written to PlayerPrefs only when no such meter exists. Gas is clamped to
 * the tank and saved on every change.
 */
using UnityEngine;

public class citcplayer {

	private int cash;
	private float gas;
	public float tank = 25f;
	public float mileage = 1f;
	private UIFlow ui;
	public int Cash{
		get{
			return cash;
		}

		

	}

	public float Gas{
		get{
			return gas;
		}
	}
	public citcplayer(){
		cash = PlayerPrefs.GetInt("cash");
		gas = PlayerPrefs.GetFloat("gas");
		ui = GameObject.Find("UI Root").GetComponent<UIFlow>();

	}

	public void updateCash(){
		int i = 0;
		foreach(GameObject meter in GameObject.FindGameObjectsWithTag("cash_meter")){
			i++;
			meter.GetComponent<distanceMeter>().setcash(cash);
		}

		if(i==0){
			PlayerPrefs.SetInt("cash",cash);
		}
	}
	
	public void setcash(int amount){
		cash = amount;
		// A negative result becomes 0; there is no upper cap.
		cash = (int)Mathf.Clamp(cash,0f,float.PositiveInfinity);
		updateCash();
	}
	
	public void increasecash(int amount){
		cash += amount;
		cash = (int)Mathf.Clamp(cash,0f,float.PositiveInfinity);
		updateCash();
	}


	public void setgas(float amount){
		gas = amount;
		// Capped at tank, 25 by default.
		gas = Mathf.Clamp(gas,0f,tank);
		
		PlayerPrefs.SetFloat("gas",gas);
		
	}
	
	public void increasegas(float amount){
		gas += amount;
		gas = Mathf.Clamp(gas,0f,tank);
		
		
		PlayerPrefs.SetFloat("gas",gas);
		
	}

}

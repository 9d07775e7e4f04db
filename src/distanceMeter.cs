/*
 * Shows the player's cash in a label and animates gains or losses against the total stored under
 * the "cash" PlayerPrefs key. OnEnable binds the minus, plus and cash children by name. setcash
 * passes a new total to increasecash, or leaves it for Update if the label is not bound yet.
 * increasecash plays the matching indicator, saves the total and raises an achievement popup.
 * finalset later hides both indicators and shows the final balance.
 */
using System;
using UnityEngine;

public class distanceMeter : MonoBehaviour {
	private GameObject unit;
	private GameObject ten;
	private GameObject hundred;
	private GameObject thousand;
	private GameObject tenthousand;
	private GameObject cash;
	private GameObject plus;
	private GameObject minus;
	public TrafficRules2 car;
	private bool triedtoset;
	bool increase;
	int balance;
	private int start;
	private float timer;
	private TweenPosition tp;
	private TweenAlpha ta;
	private UIFlow ui;
	private citcplayer plyr;
	private int coins;
	
	void Start()
	{
		car=GameObject.Find("Car").GetComponent<TrafficRules2>();
		ui=GameObject.Find ("UI Root").GetComponent<UIFlow>();
	}
	void OnEnable ()
	{
		plyr=new citcplayer();
		car=GameObject.Find ("Car").GetComponent<TrafficRules2>();
		ui=GameObject.Find ("UI Root").GetComponent<UIFlow>();
		foreach (Transform child in transform)
		{ 
			switch (child.gameObject.name)
			{
			case "minus":
				minus = child.gameObject;
				break;
			case "plus":
				plus = child.gameObject;
				break;
			case "cash":
				cash=child.gameObject;
				break;
			}
		}
		cash.GetComponent<UILabel>().text=PlayerPrefs.GetInt("cash").ToString();
	}
	// Update is called once per frame
	void Update ()
	{
		if(triedtoset && cash!=null)
		{
			triedtoset=false;
			increasecash (coins);
		}
	}
	public void setcash(int c)
	{
		coins=c;
		if(cash!=null)
		{
			increasecash (coins);
		}
		// Set only while the label is not bound, so Update applies the balance once it is.
		triedtoset=cash==null;
	}
	public void finalset()
	{
		if(plus.activeSelf)
		{
			plus.SetActive(false);
		}
		if(minus.activeSelf)
		{
			minus.SetActive(false);
		}
		cash.GetComponent<UILabel>().text=balance.ToString();
	}
	public void increasecash(int csh)
	{
		balance=csh;
		start=PlayerPrefs.GetInt("cash");
		// A lower total plays minus and labels it with the loss: start 500 and balance 320 show
		// 180. Equal totals play neither indicator but are still saved.
		if(balance<start)
		{
			increase=false;
			minus.SetActive(true);
			minus.GetComponent<TweenPosition>().ResetToBeginning();
			minus.GetComponent<TweenPosition>().Play();
			minus.GetComponent<TweenAlpha>().ResetToBeginning();
			minus.GetComponent<TweenAlpha> ().Play ();
			foreach (Transform child in minus.transform)
			{
				if(child.gameObject.name=="Label")
				{
					child.gameObject.GetComponent<UILabel>().text=(start-balance).ToString();
				}
			}
		}
		else if(balance>start)
		{
			increase=true;
			plus.SetActive(true);
			plus.GetComponent<TweenPosition>().ResetToBeginning();
			plus.GetComponent<TweenPosition>().Play();
			plus.GetComponent<TweenAlpha>().ResetToBeginning();
			plus.GetComponent<TweenAlpha> ().Play ();
		}
		// The slot is looked up before saving, so the total goes under the level's first
		// unfinished objective-4 key.
		string objkey="obj"+objno(4).ToString();
		PlayerPrefs.SetInt("cash",coins);
		PlayerPrefs.SetFloat(objkey,Convert.ToSingle (coins));
		GameObject.Find ("UI Root").GetComponent<UIFlow>().achievementpop(objno(4));
		PlayerPrefs.Save();
	}
	int objno(int objn)
	{
		string objdone; 
		int slot=0;
		int levbeg;
		int levend=0;
		if(PlayerPrefs.GetInt("level")==1)
		{
			levbeg=0;
			levend=2;
		}
		else
		{
			levbeg=2;
			levend=4;
		}
		// With objn 4, level 1 checks slots 4 and 21 and other levels check 38 and 55. The first
		// slot whose objdone flag is zero is returned, or the last one checked if all are set.
		for(int loop=levbeg;loop<levend;loop++)
		{
			slot=loop*17+objn;
			objdone="objdone"+slot.ToString();
			if(PlayerPrefs.GetInt(objdone)==0)
			{
				break;
			}
		}
		return(slot);
	}
}

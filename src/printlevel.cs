/*
 * Logs this object's layer number once, when Start runs.
 */
using UnityEngine;

public class printlevel : MonoBehaviour 
{
	public printlevel()
	{
	}
	
	void Start () 
	{
		Debug.Log(this.gameObject.layer);
	}
	
	void Update () 
	{
	}
}

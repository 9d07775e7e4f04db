/*
 * An empty component whose constructor, Start and Update do nothing.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour 
{
	public NewBehaviourScript()
	{
	}
	
	void Start () 
	{
	}
	
	void Update () 
	{
	
	}
}

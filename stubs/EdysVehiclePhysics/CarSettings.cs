// Stand-in for Edy's vehicle physics: the car's settings, here only whether its inputs come from outside the player's controls.
using UnityEngine;

public class CarSettings : MonoBehaviour
{
	/// <summary>Set while another script drives the car, so the player's controls send nothing.</summary>
	public bool externalInput = false;
}

// Stand-in for NGUI's inventory example: an item template of a database, with the slot it is worn in and its range of levels.
using System;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
	public enum Slot { Head, Body, Hands, Feet, Weapon, Shield }

	public int id;
	public string name = "";
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 1;
	// The model worn on the character's attachment points of the slot (a prefab).
	public GameObject attachment;
}

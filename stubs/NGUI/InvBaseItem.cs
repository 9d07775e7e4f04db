// Stand-in for NGUI's inventory example: an item template of a database, with the slot it is worn in and its range of levels.
using System;

[Serializable]
public class InvBaseItem
{
	public enum Slot { Head, Body, Hands, Feet, Weapon, Shield }

	public int id;
	public string name = "";
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 1;
}

// Stand-in for NGUI: its helper functions.
using UnityEngine;

public static class NGUITools
{
	// A whole number from min to max, both included.
	public static int RandomRange(int min, int max) { return Random.Range(min, max + 1); }
}

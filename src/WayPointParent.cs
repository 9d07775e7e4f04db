/*
 * Holds an inspector auto-arrange flag and a GameObject array, with no behaviour.
 */
using UnityEngine;

public class WayPointParent : MonoBehaviour {

	public bool _auto_arrange = false;
	public GameObject[] objs;
}

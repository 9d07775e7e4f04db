// Stand-in for Edy's vehicle physics: the anti-roll bar; the plain physics has no body roll, so it has nothing to hold.
using UnityEngine;

public class CarAntiRollBar : MonoBehaviour
{
}

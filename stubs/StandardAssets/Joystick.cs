// Stand-in for Unity's standard assets: the on-screen joystick, here a plain behaviour (its only caller, FlyBy, just turns it on and off).
using UnityEngine;

public class Joystick : MonoBehaviour
{
}

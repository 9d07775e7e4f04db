// Stand-in for NGUI: a slider, a scroll bar and a toggle; they hold their state and draw nothing.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIScrollBar : MonoBehaviour
{
	public float value;
}

public class UIToggle : MonoBehaviour { }

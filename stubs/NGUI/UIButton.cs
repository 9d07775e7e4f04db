// Stand-in for NGUI: buttons that hold whether they are enabled.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UIImageButton : MonoBehaviour
{
	public bool isEnabled = true;

	// Turning it on picks up the state of the object's UIButton.
	void OnEnable()
	{
		UIButton button = GetComponent<UIButton>();
		if (button != null) isEnabled = button.isEnabled;
	}
}

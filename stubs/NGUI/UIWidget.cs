// Stand-in for NGUI: the widgets (a base with a colour, a text label, a sprite); they hold their state and draw nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	[System.Serializable]
	public class AnchorPoint
	{
		public int absolute;
	}

	public string spriteName = "";
	public AnchorPoint rightAnchor = new AnchorPoint();
}

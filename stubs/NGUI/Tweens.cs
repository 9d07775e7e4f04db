// Stand-in for NGUI: the tweens of a position, a scale, an alpha and a colour.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) { transform.localPosition = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) { transform.localScale = from * (1f - factor) + to * factor; }
}

// The alpha of the widgets on the object and its children.
public class TweenAlpha : UITweener
{
	public float from;
	public float to;

	protected override void Sample(float factor)
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) w.color.a = Lerp(from, to, factor);
	}
}

// The colour of the widgets on the object and its children.
public class TweenColor : UITweener
{
	public Color from;
	public Color to;

	protected override void Sample(float factor)
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			w.color = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
	}
}

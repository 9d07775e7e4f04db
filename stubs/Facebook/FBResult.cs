// Stand-in for the Facebook SDK: the answer to a request: an error, or a text (or a picture).
using UnityEngine;

public class FBResult
{
	/// <summary>Null unless the request failed.</summary>
	public string Error { get; private set; }
	public string Text { get; private set; }
	public Texture2D Texture { get; private set; }

	public FBResult(string text)
	{
		Text = text;
	}
}

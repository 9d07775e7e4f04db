/*
 * Holds one slider entry's texture and selection flag, which can be edited in the Inspector.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class SliderButton
{
	public Texture2D _content;
	public bool _is_selected = false;
}

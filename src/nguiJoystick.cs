/*
 * Tracks an NGUI button's state for other scripts: whether it is held, how long it has been held,
 * and an on/off toggle flipped by each click. OnEnable clears all of it.
 */
using UnityEngine;

public class nguiJoystick : MonoBehaviour {
	public bool _is_clicked=false;
	public bool _full_click=false;
	public bool on=false;
	public float time_pressed=0f;
	void OnEnable ()
	{
		_is_clicked=false;
		_full_click=false;
		on=false;
		time_pressed=0;
	}
	void Update()
	{
		if (_is_clicked)
		{
			time_pressed+=Time.deltaTime;
		}
	}
	private void OnPress( bool isDown )
	{
		_is_clicked = isDown;
		if (!_is_clicked)
		{
			time_pressed=0f;
		}
	}
	private void OnClick()
	{
		_full_click=true;
		on=!on;
	}
	public int getIsClicked
	{
		get { return _is_clicked ? 1 : 0; }
	}
}

/*
 * Draws an on-screen control with Unity's immediate-mode GUI and turns touches or the mouse into
 * an axis and click state that other scripts read through the get properties. Flags make it a free
 * stick, a one-axis slider, a momentary or toggle button, or a steering wheel. Start lays out
 * pixel rects from screen-fraction positions scaled by MenuManager ratios; Update reads input and
 * sets a knob target; FixedUpdate eases the knob towards that target and derives the axis from its
 * offset; OnGUI draws the backgrounds and the knob. Linked toggle buttons release each other, and
 * moveTo slides the control to a new spot and then redoes the layout.
 */
using UnityEngine;
using System.Collections;

public class nJoystick : MonoBehaviour
{
	/// <summary>
	/// Subtracted from each radius half in non-circular mode, so the knob can reach an axis value
	/// of 1 a little before the clamp edge.
	/// </summary>
	private const float RADIUS_OFFSET = 1.5f;
	public bool _freeze_vertical_movement;
	public bool _freeze_horizontal_movement;
	public bool _is_slider_bar;
	public bool _is_button;
	public bool _is_toggle_button;
	public bool _is_steering_wheel;
	public bool _use_mouse;
	public Texture2D _joystick;
	public Texture2D _joystick_bg;
	public Texture2D _horizontal_bg;
	public Texture2D _vertical_bg;
	/// <summary>
	/// Top-left of the knob as a fraction of the screen; Start clamps each part to -1..2, so the
	/// control can sit up to one screen off either edge.
	/// </summary>
	public Vector2 _joystick_init_position;
	/// <summary>
	/// Half-extent of the travel box in unscaled pixels until Start, then in scaled pixels.
	/// </summary>
	public Vector2 _joystick_radius;
	/// <summary>
	/// Linked toggle buttons; Awake replaces any inspector value with ten empty slots filled by
	/// toggleGroup.
	/// </summary>
	public nJoystick[] _toggle_group;
	/// <summary>
	/// While true, FixedUpdate stops easing the knob and leaves the motion to moveTo.
	/// </summary>
	private bool _is_moving;

	/// <summary>
	/// Knob offset from rest divided by the travel reach, with y flipped so up is positive; a
	/// steering wheel sets only x.
	/// </summary>
	public Vector2 getAxis {
				get {
						return _axis;
				}
		}

		public int getIsClicked {
				get {
						return _is_clicked ? 1 : 0;
				}
		}

		/// <summary>
		/// For buttons that are not toggles, Update clears this each frame, so it is 1 only on the
		/// frame of a press; toggles keep it at 1 while on.
		/// </summary>
		public int getClick {
				get {
						return _click;
				}
		}

		/// <summary>
		/// Returns the screen-fraction position, not pixels.
		/// </summary>
		public Vector2 getNormailisedPosition {
				get {
						return new Vector2 (_joystick_init_position.x, _joystick_init_position.y);
				}
		}

		public Vector2 getPosition {
				get {
						return new Vector2 (_joystick_dimension.x, _joystick_dimension.y);
				}
		}

		/// <summary>
		/// Runs updateState so the backgrounds shown match the new freeze.
		/// </summary>
		public bool freeze_vertical_movement {
				get {
						return _freeze_vertical_movement;
				}
				set {
						_freeze_vertical_movement = value;
						updateState ();
				}
		}

		public bool freeze_horizontal_movement {
				get {
						return _freeze_horizontal_movement;
				}
				set {
						_freeze_horizontal_movement = value;
						updateState ();
				}
		}

		public bool is_moving {
				get {
						return _is_moving;
				}
		}

		/// <summary>
		/// The full background shows only while enabled with both axes free; the horizontal strip
		/// shows when vertical movement is frozen and the vertical strip when horizontal is frozen.
		/// Each flag updates only if its texture is assigned.
		/// </summary>
		private void updateState ()
		{
				if (_joystick_bg) {
						_show_joystick_bg = enabled && !_freeze_horizontal_movement && !_freeze_vertical_movement;
				}
				if (_horizontal_bg) {
						_show_horizontal_bg = _horizontal_bg == null ? false : _freeze_vertical_movement;
				}
				if (_vertical_bg) {
						_show_vertical_bg = _vertical_bg == null ? false : _freeze_horizontal_movement;
				}
		}

		/// <summary>
		/// Only switching on acts: every other live member of the group is released, and
		/// releaseToggleKey does not call back here, so nothing cascades.
		/// </summary>
		private void handleGroupToggles ()
		{
				bool turned_on = _click == 1 ? true : false;
				foreach (nJoystick joystick in _toggle_group) {
						if (turned_on && joystick && joystick != this) {
								joystick.releaseToggleKey ();
						}
				}
		}

		/// <summary>
		/// Redoes Start's layout from the current _joystick_init_position, including resetting the
		/// knob, its target and the rest position to the new spot.
		/// </summary>
		private void recalculate ()
		{

				_joystick_dimension.x = _joystick_init_position.x * Screen.width * MenuManager.x_ratio;
				_joystick_dimension.y = _joystick_init_position.y * Screen.height * MenuManager.y_ratio;
				_joystick_dimension.width = _joystick.width * MenuManager.x_ratio;
				_joystick_dimension.height = _joystick.height * MenuManager.y_ratio;
				_default_postion.x = _joystick_dimension.x;
				_default_postion.y = _joystick_dimension.y;
				_joystick_position.x = _default_postion.x;
				_joystick_position.y = _default_postion.y;
				_joystick_target.x = _default_postion.x;
				_joystick_target.y = _default_postion.y;
				_joystick_graphic_offset = new Vector2 ();
				_joystick_graphic_offset.x = _joystick.width / 2 * MenuManager.x_ratio;
				_joystick_graphic_offset.y = _joystick.height / 2 * MenuManager.y_ratio;
				// The radius is scaled from its value before Start, so repeated calls do not compound.
				_joystick_radius = _unscaled_radius;
				_joystick_radius.Scale (new Vector2 (MenuManager.x_ratio, MenuManager.y_ratio));
				if (_auto_detect_dimensions && _auto_adjust_backgrounds) {
						if (_joystick_bg) {
								_dimension_bg.width = _joystick_bg.width * MenuManager.x_ratio;
								_dimension_bg.height = _joystick_bg.height * MenuManager.y_ratio;
								// Centres the background on the knob centre; a 200-pixel
								// background behind a 100-pixel knob at x 500 gets x = 500 + 50 -
								// 100 = 450.
								_dimension_bg.x = _joystick_dimension.x + _joystick_graphic_offset.x - _dimension_bg.width / 2;
								_dimension_bg.y = _joystick_dimension.y + _joystick_graphic_offset.y - _dimension_bg.height / 2;
						}
						if (_horizontal_bg) {
								_dimension_horizontal_bg.width = _horizontal_bg.width * MenuManager.x_ratio;
								_dimension_horizontal_bg.height = _horizontal_bg.height * MenuManager.y_ratio;
								_dimension_horizontal_bg.x = _joystick_dimension.x + _joystick_graphic_offset.x - _dimension_horizontal_bg.width / 2;
								_dimension_horizontal_bg.y = _joystick_dimension.y + _joystick_graphic_offset.y - _dimension_horizontal_bg.height / 2;
						}
						if (_vertical_bg) {
								_dimension_vertical_bg.width = _vertical_bg.width * MenuManager.x_ratio;
								_dimension_vertical_bg.height = _vertical_bg.height * MenuManager.y_ratio;
								_dimension_vertical_bg.x = _joystick_dimension.x + _joystick_graphic_offset.x - _dimension_vertical_bg.width / 2;
								_dimension_vertical_bg.y = _joystick_dimension.y + _joystick_graphic_offset.y - _dimension_vertical_bg.height / 2;
						}
				}
				_joystick_boundary = new Rect ();
				// The travel box is twice the radius on each axis, centred on the knob centre at
				// rest.
				_joystick_boundary.x = _default_postion.x + _joystick_graphic_offset.x - _joystick_radius.x;
				_joystick_boundary.width = _joystick_radius.x * 2;
				_joystick_boundary.y = _default_postion.y + _joystick_graphic_offset.y - _joystick_radius.y;
				_joystick_boundary.height = _joystick_radius.y * 2;
		}

		/// <summary>
		/// Runs as a coroutine: the knob is eased over duration seconds while FixedUpdate is held
		/// off, and recalculate then makes the new spot the rest position.
		/// </summary>
		public IEnumerator moveTo (Vector2 to, float duration = 1.0f)
		{
				_is_moving = true;
				Vector2 oldPos = new Vector2 (_joystick_boundary.x, _joystick_boundary.y);
				Vector2 newPos = to;
				float moveTime = 0.0f;
				// Stores the target as a screen fraction so recalculate, which multiplies by the
				// screen size, places the layout there.
				_joystick_init_position.x = newPos.x / Screen.width;
				_joystick_init_position.y = newPos.y / Screen.height;
				while (moveTime < duration) {
						moveTime += Time.deltaTime;
						// Update puts the knob back at its old spot each frame, so each step
						// lerps from there by the elapsed fraction and lands on the target once
						// moveTime reaches duration.
						_joystick_dimension.x = Mathf.Lerp (_joystick_dimension.x, newPos.x, moveTime / duration);
						_joystick_dimension.y = Mathf.Lerp (_joystick_dimension.y, newPos.y, moveTime / duration);
						yield return null;
				}
				_is_moving = false;
				recalculate ();
				StopCoroutine ("moveTo");
		}

		/// <summary>
		/// Clears the toggle without notifying the group.
		/// </summary>
		public void releaseToggleKey ()
		{
				_is_clicked = false;
				_click = 0;
		}

		/// <summary>
		/// Adds the other control if it is not already listed, then asks it to add this one; the
		/// second call stops because this side already lists it, so both end up linked once.
		/// </summary>
		public void toggleGroup (nJoystick joystick)
		{
				bool group_exists = true;
				foreach (nJoystick each_joystick in _toggle_group) {
						if (each_joystick && each_joystick == joystick) {
								group_exists = false;
								break;
						}
				} 
				if (group_exists) {
						// Slots come from the ten made in Awake.
						_toggle_group [_group_count] = joystick;
						joystick.toggleGroup (this);
						_group_count++;
				}
		}

		private bool _is_clicked;
		private Vector2 _default_postion;
		private Vector2 _joystick_position;
		public Vector2 _screen_ratio;
		private Vector2 _joystick_graphic_offset;
		private Matrix4x4 _GUI_SCALE;
		private Vector2 _joystick_target;
		/// <summary>
		/// Kept so recalculate can rescale from the raw radius rather than from an already scaled
		/// one.
		/// </summary>
		private Vector2 _unscaled_radius;
		private Rect _joystick_boundary;
		public bool _circular_motion = true;
		public float _slider_damping = 5;
		public float _steering_speed = 4;
		public int _steering_max_angle = 45;
		private Vector2 _axis;
		private int _click;
		/// <summary>
		/// Finger that started on the control; -1 means none is tracked.
		/// </summary>
		private int _last_finger_id = -1;
		private bool _auto_detect_dimensions = true;
		private bool _auto_adjust_backgrounds = true;
		private int _group_count;
		private Rect _dimension_bg;
		private Rect _dimension_horizontal_bg;
		private Rect _dimension_vertical_bg;
		private bool _show_joystick_bg;
		private bool _show_horizontal_bg;
		private bool _show_vertical_bg;
		private Rect _touch_rect;
		private Rect _joystick_dimension;
		private Vector2 _pivot_point;
		private float _target_angle;
		private float _angle;
		private bool _lock_init_touch_position;
		private Vector2 _init_touch_position;
		private float _init_angle;
		private int _prev_angle;

		/// <summary>
		/// Runs before Start, so the group array exists before any toggleGroup call made from
		/// Start.
		/// </summary>
		void Awake ()
		{
				_toggle_group = new nJoystick[10];
		}
		
		void Start ()
		{
				_joystick_init_position.x = Mathf.Clamp (_joystick_init_position.x, -1, 2);
				_joystick_init_position.y = Mathf.Clamp (_joystick_init_position.y, -1, 2);
				// A wheel never translates: both axes frozen via the setters, which also refresh
				// the backgrounds, and the knob only rotates.
				if (_is_steering_wheel) {
						freeze_horizontal_movement = true;
						freeze_vertical_movement = true;
						_is_toggle_button = false;
						_circular_motion = false;
				}
				_use_mouse = false;
				_screen_ratio.x /= _screen_ratio.x;
				_screen_ratio.y /= _screen_ratio.y;
				_joystick_dimension.x = _joystick_init_position.x * Screen.width * MenuManager.x_ratio;
				_joystick_dimension.y = _joystick_init_position.y * Screen.height * MenuManager.y_ratio;
				_joystick_dimension.width = (_joystick.width) * MenuManager.x_ratio;
				_joystick_dimension.height = (_joystick.height) * MenuManager.y_ratio;
				_default_postion.x = _joystick_dimension.x;
				_default_postion.y = _joystick_dimension.y;
				_joystick_position.x = _default_postion.x;
				_joystick_position.y = _default_postion.y;
				_joystick_target.x = _default_postion.x;
				_joystick_target.y = _default_postion.y;
				_joystick_graphic_offset = new Vector2 ();
				_joystick_graphic_offset.x = _joystick.width / 2 * MenuManager.x_ratio;
				_joystick_graphic_offset.y = _joystick.height / 2 * MenuManager.y_ratio;
				// Saved before scaling; recalculate depends on it.
				_unscaled_radius = _joystick_radius;
				_joystick_radius.Scale (new Vector2 (MenuManager.x_ratio, MenuManager.y_ratio));
				if (_auto_detect_dimensions && _auto_adjust_backgrounds) {
						if (_joystick_bg) {
								_dimension_bg.width = _joystick_bg.width * MenuManager.x_ratio;
								_dimension_bg.height = _joystick_bg.height * MenuManager.y_ratio;
								_dimension_bg.x = _joystick_dimension.x + _joystick_graphic_offset.x - _dimension_bg.width / 2;
								_dimension_bg.y = _joystick_dimension.y + _joystick_graphic_offset.y - _dimension_bg.height / 2;
						}
						if (_horizontal_bg) {
								_dimension_horizontal_bg.width = _horizontal_bg.width * MenuManager.x_ratio;
								_dimension_horizontal_bg.height = _horizontal_bg.height * MenuManager.y_ratio;
								_dimension_horizontal_bg.x = _joystick_dimension.x + _joystick_graphic_offset.x - _dimension_horizontal_bg.width / 2;
								_dimension_horizontal_bg.y = _joystick_dimension.y + _joystick_graphic_offset.y - _dimension_horizontal_bg.height / 2;
						}
						if (_vertical_bg) {
								_dimension_vertical_bg.width = _vertical_bg.width * MenuManager.x_ratio;
								_dimension_vertical_bg.height = _vertical_bg.height * MenuManager.y_ratio;
								_dimension_vertical_bg.x = _joystick_dimension.x + _joystick_graphic_offset.x - _dimension_vertical_bg.width / 2;
								_dimension_vertical_bg.y = _joystick_dimension.y + _joystick_graphic_offset.y - _dimension_vertical_bg.height / 2;
						}
				}
				_joystick_boundary = new Rect ();
				_joystick_boundary.x = _default_postion.x + _joystick_graphic_offset.x - _joystick_radius.x;
				_joystick_boundary.width = _joystick_radius.x * 2;
				_joystick_boundary.y = _default_postion.y + _joystick_graphic_offset.y - _joystick_radius.y;
				_joystick_boundary.height = _joystick_radius.y * 2;

				// Rotation centre for the wheel graphic, fixed at the rest centre.
				_pivot_point = _joystick_dimension.center;
				updateState ();
		}
	
		/// <summary>
		/// Reads input, updates click state and sets the knob target; the knob itself moves in
		/// FixedUpdate.
		/// </summary>
		void Update ()
		{
				bool is_touch_mode = true;
				// The draw and hit rect follow the knob, which FixedUpdate smooths towards its
				// target.
				_joystick_dimension.x = _joystick_position.x;
				_joystick_dimension.y = _joystick_position.y;
				Vector2 touch_position = new Vector2 ();
				// Momentary states last one frame; toggles keep theirs.
				if (!_is_toggle_button) {
						_click = 0;
				} 
				if (!_use_mouse) {
						int count = Input.touchCount;
						for (int i = 0; i < count; i++) {
								Touch touch = Input.GetTouch (i);
								Vector2 position = touch.position;
								// Touch y counts up from the bottom and GUI y counts down, so it
								// is flipped.
								position.y = Screen.height - touch.position.y;
								if (_last_finger_id == touch.fingerId) {
										touch_position = position;
								}
								// A 60-pixel square whose centre is 10 pixels left of and above
								// the finger.
								Rect touch_rect = new Rect (position.x - 40, position.y - 40, 60, 60);
								_touch_rect = touch_rect;
								float distance = Vector2.Distance (touch_rect.center, _joystick_dimension.center);
								// Hits when the two circles overlap, centre distance below 30 plus
								// half the knob width, and only for a finger not already tracked,
								// so a held finger triggers once.
								if (distance < touch_rect.width / 2 + _joystick_dimension.width / 2 && _last_finger_id != touch.fingerId) {
										if (_is_button) {
												if (_is_toggle_button) {
														_is_clicked = !_is_clicked;
														_click = _is_clicked ? 1 : 0;
														handleGroupToggles ();
												} else {
														// A held momentary button gives _click = 1 only once
														// until released.
														if (!_is_clicked) {
																_click = 1;
														}
														_is_clicked = true;
												}
										} else {
												_is_clicked = true;
												_click = 1;
										}
										_last_finger_id = touch.fingerId;
								}

								// Ending or cancelling the tracked finger frees it; a toggle keeps
								// its state, other controls unclick.
								if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && _last_finger_id == touch.fingerId) {
										if (_is_toggle_button) {

										} else {

												_is_clicked = false;
										}
										_last_finger_id = -1;
								}
						}
				} else {
						if (_use_mouse == is_touch_mode) {
								Vector3 position = Input.mousePosition;
								// Mouse y is flipped against MenuManager.screen_size, the area
								// OnGUI draws into.
								position.y = MenuManager.screen_size.height - position.y;
								touch_position = position;
								if (_joystick_dimension.Contains (touch_position)) {
										if (_is_button) {
												if (Input.GetMouseButtonDown (0)) {
														if (_is_toggle_button) {
																_is_clicked = !_is_clicked;
																_click = _is_clicked ? 1 : 0;
																handleGroupToggles ();
														} else {
																if (!_is_clicked) {
																		_click = 1;
																}
																_is_clicked = true;
														}
												}
										} else {
												if (Input.GetMouseButton (0)) {
														_is_clicked = true;
														_click = 1;
												}
										}
								}
								if (Input.GetMouseButtonUp (0)) {
										if (_is_toggle_button) {

										} else {
												_is_clicked = false;
										}
								}
						}
				}
				// Buttons stop here; only sticks, sliders and wheels move a knob.
				if (!_is_button) {
						if (_is_clicked) {
								if (_circular_motion) {
										// Moves the finger point from the knob centre to its
										// top-left, then clamps the offset from rest to half the
										// radius vector's length; radius (100,100) allows about
										// 70.7 pixels in any direction.
										Vector2 point = new Vector2 (touch_position.x - _joystick_dimension.width / 2, touch_position.y - _joystick_dimension.height / 2);
										Vector2 newPoint = point - _default_postion;
										newPoint = Vector2.ClampMagnitude (newPoint, _joystick_radius.magnitude / 2);
										point = newPoint + _default_postion;			
										touch_position = point;
								} else {
										touch_position.x = touch_position.x - _joystick_dimension.width / 2;
										touch_position.y = touch_position.y - _joystick_dimension.height / 2;
								}
								if (_is_steering_wheel) {
										// The cast truncates before negation, so -30.6 degrees
										// becomes 30, and negatives wrap into 0..359.
										int current_angle = (int)getAngle (_default_postion, touch_position) * -1;
										if (current_angle < 0) {
												current_angle = 360 + current_angle;
										}
										// Only the direction of change matters: a rise of a degree
										// or more turns the wheel by _steering_speed per second, a
										// fall turns it back.
										if (current_angle - _prev_angle >= 1) {
												_target_angle += _steering_speed * Time.deltaTime;
										} else if (current_angle - _prev_angle <= -1) {
												_target_angle -= _steering_speed * Time.deltaTime;
										} else {
										}

										_prev_angle = current_angle;
										// Keeps the wheel within plus or minus
										// _steering_max_angle.
										if (_target_angle > _steering_max_angle) {
												_target_angle = _steering_max_angle;
										}
										if (_target_angle < -_steering_max_angle) {
												_target_angle = -_steering_max_angle;
										}
								}
								if (!_freeze_horizontal_movement) {
										// The target is a top-left corner, so the graphic offset
										// is subtracted to keep the knob centre inside the travel
										// box.
										_joystick_target.x = Mathf.Clamp (touch_position.x, _joystick_boundary.xMin - _joystick_graphic_offset.x, _joystick_boundary.xMax - _joystick_graphic_offset.x);
								}
								if (!_freeze_vertical_movement) {
										_joystick_target.y = Mathf.Clamp (touch_position.y, _joystick_boundary.yMin - _joystick_graphic_offset.y, _joystick_boundary.yMax - _joystick_graphic_offset.y);
								}
						} else {
								// A slider stays where it was let go; other controls spring back
								// to rest.
								if (!_is_slider_bar) {
										_joystick_target.x = _default_postion.x;
										_joystick_target.y = _default_postion.y;
								} else {
										_joystick_target.x = _joystick_position.x;
										_joystick_target.y = _joystick_position.y;
								}
								// The wheel eases back to straight, closing about ten times
								// deltaTime of the gap per frame.
								if (_is_steering_wheel) {
										if (_target_angle != 0) {
												_target_angle = Mathf.Lerp (_target_angle, 0, Time.deltaTime * 10);
										}
										_prev_angle = 0;
								}
						}
				}
		}

		/// <summary>
		/// Degrees of the vector from the second point to the first, measured with x and y swapped
		/// in Atan2.
		/// </summary>
		private float getAngle (Vector2 vect1, Vector2 vect2)
		{
				return Mathf.Atan2 (vect1.x - vect2.x, vect1.y - vect2.y) * Mathf.Rad2Deg;
		}
	
		/// <summary>
		/// Smooths the knob and recomputes the axis; in FixedUpdate Unity's Time.deltaTime is the
		/// fixed step.
		/// </summary>
		void FixedUpdate ()
		{
				if (_is_steering_wheel == false) {
						if (!_is_moving) {
								// The int cast stops easing once the knob is within a pixel of its
								// target.
								if ((int)Vector2.Distance (_joystick_position, _joystick_target) > 0) {
										_joystick_position.x = Mathf.Lerp (_joystick_position.x, _joystick_target.x, Time.deltaTime * _slider_damping);
										_joystick_position.y = Mathf.Lerp (_joystick_position.y, _joystick_target.y, Time.deltaTime * _slider_damping);
										if (_circular_motion) {
												// Divides by the same reach that clamps the knob, so
												// a full push gives length about 1.
												_axis.x = (_joystick_position.x - _default_postion.x) / (_joystick_radius.magnitude / 2);
												_axis.y = (_joystick_position.y - _default_postion.y) / (_joystick_radius.magnitude / 2);
												_axis.y *= -1;
										} else {
												// With radius 50, a 48.5-pixel offset gives 48.5 /
												// (50 - 1.5) = 1.
												_axis.x = (_joystick_position.x - _default_postion.x) / (_joystick_radius.x - RADIUS_OFFSET);
												_axis.y = (_joystick_position.y - _default_postion.y) / (_joystick_radius.y - RADIUS_OFFSET);
												_axis.y *= -1;
										}
										_joystick_dimension.x = _joystick_position.x;
										_joystick_dimension.y = _joystick_position.y;
								} else if ((int)Vector2.Distance (_joystick_position, _default_postion) == 0 && _axis != Vector2.zero) {
										_axis = Vector2.zero;
								}
						} 
				} else {
						// Wheel axis is the angle over the limit, so 22.5 of 45 gives 0.5.
						_angle = _target_angle;
						float axisX = 0;
						if (_angle != 0) {
								axisX = _angle / _steering_max_angle;
						}
						_axis.x = axisX;
				}
		}

		/// <summary>
		/// Rects are relative to the MenuManager.screen_size group.
		/// </summary>
		void OnGUI ()
		{
				GUI.BeginGroup (MenuManager.screen_size);
				if (_show_joystick_bg) {
						GUI.DrawTexture (_dimension_bg, _joystick_bg);
				}
				if (_show_horizontal_bg) {
						GUI.DrawTexture (_dimension_horizontal_bg, _horizontal_bg);
				}
				if (_show_vertical_bg) {
						GUI.DrawTexture (_dimension_vertical_bg, _vertical_bg);
				}
				
				// Backgrounds are already drawn, so only the knob is rotated, by the wheel angle
				// about its rest centre.
				GUIUtility.RotateAroundPivot (_angle, _pivot_point);
				GUI.DrawTexture (_joystick_dimension, _joystick);
				GUI.EndGroup ();
		}

		/// <summary>
		/// Refreshes the backgrounds, whose visibility depends on enabled, only when a background
		/// texture is set.
		/// </summary>
		void OnDisable ()
		{
				if (_joystick_bg) {
						updateState ();
				}
		}

		void OnEnable ()
		{
				if (_joystick_bg) {
						updateState ();
				}
		}

}

/*
 * Switches between driving the bus and a free-flying map camera. OnGUI draws one button near the
 * top-right corner. Map controls stops the world, enables this camera and the two fly joysticks,
 * and hides the brake, blinker and horn controls. The other button reverses each of those steps
 * and restarts the world. While _fly_by is set, Update reads both joysticks every frame to move
 * and turn the camera.
 */
using UnityEngine;

public class FlyBy : MonoBehaviour {

	bool _fly_by;

	public SetupWorld _world;
	
	public Joystick _look_at_joystick;
	public Joystick _fly_by_joystick;
	
	public Joystick _brake;
	public Joystick _left_blinker;
	public Joystick _right_blinker;
	public Joystick _horn;
	
	/// <summary>
	/// Accumulated pitch is kept here so it can be clamped, while yaw is read back from the
	/// transform each frame.
	/// </summary>
	private float rotationY = 0F;
	
	private Vector2 fly_by = Vector2.zero;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
			
		// Fly mode only moves this camera: the fly joystick moves it forward and back, the look
		// joystick turns it.
		if(_fly_by) {

			fly_by = _fly_by_joystick.position;
			Vector2 look_at = _look_at_joystick.position;

			Vector3 direction = transform.forward;
			
			// Speed is per frame, not per second: full stick (y = 1) moves 4 units every frame.
			direction *= fly_by.y * 4f;

			float rotationX = transform.localEulerAngles.y + look_at.x * 2f;
			
			rotationY += look_at.y * 2f;
			// Pitch stays within plus or minus 50 degrees and is negated when applied, so pushing
			// the look stick up tilts the camera upward.
			rotationY = Mathf.Clamp (rotationY, -50F, 50F);

			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
			transform.position += direction;
		}	
		
	}
	
	void OnGUI(){

		// The area starts 250 pixels from the right edge and is 150 wide, which leaves a 100 pixel
		// margin on the right.
		GUILayout.BeginArea(new Rect(Screen.width - 250, 0,150,100));

		if(!_fly_by) {
			if (GUILayout.Button ("Map Controls")) {
				
				_world.stopWorld ();
				_fly_by = true;
				
				_look_at_joystick.GetComponent<GUITexture>().enabled = true;
				_look_at_joystick.enabled = true;
				camera.enabled = true;

				_fly_by_joystick.GetComponent<GUITexture>().enabled = true;
				_fly_by_joystick.enabled = true;
				
				_brake.enabled = false;
				_brake.GetComponent<GUITexture>().enabled = false;
				
				_left_blinker.enabled = false;
				_left_blinker.GetComponent<GUITexture>().enabled = false;
					
				_right_blinker.enabled = false;
				_right_blinker.GetComponent<GUITexture>().enabled = false;
					
				_horn.enabled = false;
				_horn.GetComponent<GUITexture>().enabled = false;
			
			}
		}else {
		
			if (GUILayout.Button ("Bus Control")) {

				_world.startWorld ();
				_fly_by = false;

				// Returning to the bus disables this camera, hides the fly joysticks and brings
				// the driving buttons back.
				camera.enabled = false;

				_look_at_joystick.GetComponent<GUITexture>().enabled = false;
				_look_at_joystick.enabled = false;

				_fly_by_joystick.GetComponent<GUITexture>().enabled = false;
				_fly_by_joystick.enabled = false;

				_brake.enabled = true;
				_brake.GetComponent<GUITexture>().enabled = true;

				_left_blinker.enabled = true;
				_left_blinker.GetComponent<GUITexture>().enabled = true;

				_right_blinker.enabled = true;
				_right_blinker.GetComponent<GUITexture>().enabled = true;

				_horn.enabled = true;
				_horn.GetComponent<GUITexture>().enabled = true;
			}
		}
		
		GUILayout.EndArea();
		
	}
	
}

/*
 * Moves and turns the object with four on-screen nguiJoystick buttons, and switches the main
 * camera between two heights when the mouse is pressed at the right edge of the screen. Update
 * turns the mouse position into screen fractions and recomputes quarter_turns from the stored yaw;
 * LateUpdate runs after it in the same frame and uses both. Yaw is kept in rot rather than read
 * back from the transform, and position is kept in pos, with only y taken from the transform on
 * each move.
 */
using UnityEngine;

public class move : MonoBehaviour {

	private Vector3 pos;
	private Vector3 mouse_pos;
	private Rect left_rect, right_rect, up_rect, down_rect;
	private Rect left_cam_rect, right_cam_rect, up_cam_rect, down_cam_rect;
	private float dir;
	private float turn_speed = 0.7f;
	private float mov = 0.7f;
	CamSmoothFollow cam;
	public nguiJoystick left;
	public nguiJoystick right;
	public nguiJoystick front;
	public nguiJoystick back;

	Vector3 rot = new Vector3 (); 
	private float start;

	// Use this for initialization
	void Start () {
		pos = transform.position;
		cam = Camera.main.gameObject.GetComponent<CamSmoothFollow>();
		rot = transform.eulerAngles;
		start = rot.y;
		// Both rects are in screen fractions and cover the right tenth of the screen: the upper
		// half raises the camera and the lower half lowers it.
		up_cam_rect = new Rect(0.9f, 0.5f, 0.1f, 0.5f);
		down_cam_rect = new Rect(0.9f, 0f, 0.1f, 0.5f);
	}

	private float quarter_turns;
	private float mx;
	private float mz;
	// Update is called once per frame
	void Update () {
		mouse_pos = Input.mousePosition;
		mouse_pos.x /= Screen.width;
		mouse_pos.y /= Screen.height;
		// This counts quarter turns of the yaw: 90 degrees gives 1 and 180 degrees gives 2.
		quarter_turns = rot.y/90;

	}
	void LateUpdate(){
		if(left._is_clicked){
			// Each frame the button is held, the object turns by 1.4 degrees (turn_speed 0.7 times
			// 2).
			rot.y -= turn_speed*2;
			if (rot.y < 0){
				rot.y = 360;
			}
			transform.eulerAngles = rot;
		}
		if(right._is_clicked){
			rot.y += turn_speed*2;
			
			if (rot.y > 360){
				rot.y = 0;
			}
			transform.eulerAngles = rot;
		}
		if(front._is_clicked){
			// For quarter_turns 0 the move is (mx 0, mz 1), for 1 it is (1, 0), for 2 it is (0, -1) and
			// for 3 it is (-1, 0).
			if (quarter_turns<2){
				mz = 1-quarter_turns;
			}
			if (quarter_turns>=2){
				mz = -(-quarter_turns+3);
			}
			if (quarter_turns>1){
				mx = 2-quarter_turns; 
			}
			if (quarter_turns>3){
				mx = quarter_turns-4;
			}
			if (quarter_turns<=1){
				mx = quarter_turns;
			}
			pos.z += mov*mz;
			pos.x += mov*mx;
			pos.y = transform.position.y;
			transform.position = pos;
			Debug.Log (mz+" "+mx+" "+quarter_turns);
		}
		if(back._is_clicked){
			if (quarter_turns<2){
				mz = 1-quarter_turns;
			}
			if (quarter_turns>=2){
				mz = -(-quarter_turns+3);
			}
			if (quarter_turns>1){
				mx = 2-quarter_turns; 
			}
			if (quarter_turns>3){
				mx = quarter_turns-4;
			}
			if (quarter_turns<=1){
				mx = quarter_turns;
			}
			// This uses the same mx and mz as forward but subtracts them, so the object moves
			// backwards along its facing.
			pos.z -= mov*mz;
			pos.x -= mov*mx;
			pos.y = transform.position.y;
			transform.position = pos;
			Debug.Log (mz+" "+mx+" "+quarter_turns);
		}
		
		if (Input.GetMouseButton(0)){
			if(mouse_pos.x > up_cam_rect.xMin && mouse_pos.x < up_cam_rect.xMax && mouse_pos.y > up_cam_rect.yMin && mouse_pos.y < up_cam_rect.yMax){
				// Raising the camera also raises the step per frame from 0.7 to 5; the lower rect
				// puts both back.
				cam.height = 1000f;
				mov = 5f;
			}
		}
		
		if (Input.GetMouseButton(0)){
			if(mouse_pos.x > down_cam_rect.xMin && mouse_pos.x < down_cam_rect.xMax && mouse_pos.y > down_cam_rect.yMin && mouse_pos.y < down_cam_rect.yMax){
				cam.height = 5f;
				mov = 0.7f;
			}
		}
	}
}

/*
 * Flies a camera over the scene from input: the Horizontal and Vertical axes pan it, and the
 * scroll wheel changes its height, which starts at 100. New positions are applied, looking
 * straight down, only while tool_or_game is set.
 */
using UnityEngine;

public class AdjustableCamera : MonoBehaviour {
	
	private float m_fov;
	private float m_savedFov;
	
	private Camera m_Camera;

	private Vector3 m_pos;
	private Vector3 last_pos;
	public bool tool_or_game ;
	private GameObject m_car;
	private AiSetup m_script;
	void Start () {
		
		m_car = GameObject.Find("ai_car_1"); 
		
		m_Camera = GetComponent<Camera>();
		
		if( m_Camera ) {
			m_fov = m_Camera.fieldOfView;
			m_savedFov = m_Camera.fieldOfView;
		}
			
		m_pos = transform.position;
		m_pos.y = 100;
		
		moveCamera();
	}
	
	void Update () {
		
		last_pos = m_pos;
		
		m_pos = transform.position;
		
		last_pos = m_pos;
		
		// A full axis value of 1 moves the camera 10 units per frame; the comparison below skips
		// frames with no input.
		m_pos.x += Mathf.Clamp(Input.GetAxis("Horizontal"),-1f,1f)* 10f;
		m_pos.z += Mathf.Clamp(Input.GetAxis("Vertical"),-1f,1f)* 10f;
		
		m_pos.y += Input.GetAxis("Mouse ScrollWheel")*100f;
		
	    if( last_pos != m_pos){
			moveCamera(); 
		}
	}
	
	void moveCamera(){
		if(tool_or_game){
			transform.position = m_pos;
			transform.localEulerAngles = new Vector3(90,0,0);
		}
	}
}

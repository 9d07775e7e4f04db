/*
 * Fits GUI meshes laid out for a fixed 1024 by 768 screen to the real screen size at startup.
 * Start records the screen size and sets the attached camera's orthographic size to half the
 * screen height, so the camera's vertical view spans exactly that many units. It then computes
 * per-axis ratios and walks every MeshRenderer under _gui_object, rescaling and repositioning each
 * transform.
 */
using UnityEngine;

public class EGuiManager : MonoBehaviour  {
	
	public const float WIDTH = 1024F;
	public const float HEIGHT = 768F;
	
	public Vector3 _scale_ratio;
	
	public Vector2 _screen_size;
	
	public Camera _gui_camera;
	
	public GameObject _gui_object;
	
	// Use this for initialization
	void Start () {
		_screen_size = new Vector2(Screen.width, Screen.height);
		
		_gui_camera = GetComponent<Camera>();
		_gui_camera.orthographicSize = _screen_size.y/2;
		
		_scale_ratio = new Vector3(_screen_size.x/WIDTH, _screen_size.y/HEIGHT, 1);
		
		
		treatGuiObjects(_gui_object);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void recaluteScreen(){
		
		_screen_size = new Vector2(Screen.width, Screen.height);
		
		_gui_camera = GetComponent<Camera>();
		_gui_camera.orthographicSize = _screen_size.y/2;
		
		_scale_ratio = new Vector2(_screen_size.x/WIDTH, _screen_size.y/HEIGHT);
	
	}
	
	void treatGuiObjects(GameObject gui_object) {
	
		MeshRenderer [] mesh_renderers = gui_object.GetComponentsInChildren<MeshRenderer>();
		
		foreach(MeshRenderer m_r in mesh_renderers) {

			resizeGui(m_r.transform, _scale_ratio);
		}
		
		
	
	}
	
	void resizeGui(Transform gui_object, Vector3 scale)
	{
		Vector3 gui_scale = gui_object.localScale;
		Vector3 position = gui_object.position;
		// Positions are mapped proportionally from the reference screen to the real one, and z is
		// kept: x 512 on a 2048-wide screen becomes 512 / 1024 * 2048 = 1024.
		Vector3 relative_position = new Vector3(position.x/WIDTH, position.y/HEIGHT, position.z);	
		Vector3 new_position= new Vector3(relative_position.x * _screen_size.x, relative_position.y * _screen_size.y, relative_position.z);
		gui_scale.Scale(scale);
		
		gui_object.position = new_position;
		gui_object.localScale = gui_scale;
		
	}
}

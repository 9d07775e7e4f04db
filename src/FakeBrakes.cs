using UnityEngine;

public class FakeBrakes : MonoBehaviour {

	public Texture2D[] _brakes;
	GUITexture _gui;
	public ControllerSetup _bus;
	public float _kmph;
	public int _count;
	float _eased;

	
	// Use this for initialization
	void Start () {
		_count = 0;
		_gui = this.GetComponent<GUITexture> ();
	}
	
	// Update is called once per frame
	void Update () {
		
		// The value eases 20% of the way toward the brake count each frame and is rounded to a
		// whole frame index; easing the unrounded value lets it reach the brake count.
		_eased = Mathf.Lerp(_eased,_bus._brake_count, 0.2f);
		_count = Mathf.RoundToInt(_eased);
		// The clamp allows indices up to 39, so _brakes needs at least 40 textures.
		if(_count > 39){
			_count = 39;
		}
		_gui.texture = _brakes [_count];
	}
}

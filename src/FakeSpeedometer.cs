using UnityEngine;

public class FakeSpeedometer : MonoBehaviour {

	public Texture2D[] _speedometer;
	GUITexture _gui;
	public GUIText _kmph_text;
	public CarSound _car_sound;
	public Rigidbody _bus;
	public float _kmph;
	public float _rpm;
	public int _count;
	public bool _is_rpm;
	
	// Use this for initialization
	void Start () {
		_count = 0;
		_gui = this.GetComponent<GUITexture> ();
	}
	
	// Update is called once per frame
	void Update () {

		// Metres per second to km/h. Example: 10 m/s gives a reading of 36.
		_kmph = _bus.velocity.magnitude*3.6f;
		// The rpm is scaled down to a frame index. Example: 2500 rpm selects frame 25.
		_rpm = _car_sound.rpm/100;
		_kmph_text.text = Mathf.RoundToInt (_kmph).ToString ();
		if (_is_rpm) {
			_count = (int)Mathf.Lerp (_count, _rpm
				                              , 0.6f);
		} else {
			_count = (int)Mathf.Lerp (_count, _kmph
				                              , 0.6f);
		}
		// The clamp allows indices up to 29, so _speedometer needs at least 30 textures.
		if (_count > 29) {
			_count = 29;
		}
		_gui.texture = _speedometer [_count];
	}
}

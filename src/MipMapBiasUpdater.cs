/*
 * Keeps the main-texture mip-map bias of this object's and its children's MeshRenderers equal to
 * _bias. Start reads the first renderer's bias. Update pushes _bias to all of them whenever it
 * differs from the last value pushed.
 */
using UnityEngine;

public class MipMapBiasUpdater : MonoBehaviour {

	public float _bias;

	private float _prev_bias;
	
	public MeshRenderer[] _all_textures;

	// Use this for initialization
	void Start () {
		_all_textures = GetComponentsInChildren<MeshRenderer>();
		
		_bias = _all_textures[0].material.mainTexture.mipMapBias;
		
		tag = "mipmap";
	}

	// Update is called once per frame
	void Update () {
		// _prev_bias starts at 0, so the first Update applies the bias read in Start unless that
		// bias is 0.
		if(_bias != _prev_bias){
			foreach(MeshRenderer r in _all_textures){
				r.material.mainTexture.mipMapBias = _bias;
			}
			
			_prev_bias = _bias;
		}
	}
}

using UnityEngine;

public class applyMaterial : MonoBehaviour {

	public Material mat;

	/// <summary>
	/// Runs in the editor as well, and assigns mat only while the renderer has no material.
	/// </summary>
	void OnDrawGizmos(){
		if(renderer.sharedMaterial == null){
			renderer.sharedMaterial = mat;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}

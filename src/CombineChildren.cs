using UnityEngine;
using System.Collections;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	 
	/// This script combines children meshes from the specific mesh into it's own mesh.
	/// It is useful for optimizing your scene,
	/// because it reduces the amount of draw calls needed to display the object. 
	/// Renderers with the same sharedMaterial are combined into one mesh.
	public bool generateTriangleStrips = true;

	// Use this for initialization
	void  Start () {

		//// Get the local matrix as the new parent object matrix and walk it into all children.
		Component[] filters= GetComponentsInChildren (typeof(MeshFilter));
		
		// Child vertices end up in this object's local space because worldToLocal is multiplied by
		// each child's localToWorld, so the combined mesh lines up under this transform.
		Matrix4x4 myTransform =  transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();
		for (int  c= 0; c < filters.Length; c++)
		{
			MeshFilter filter= (MeshFilter)filters[c];
			Renderer curRenderer  = filters[c].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance();
			instance.mesh = filter.sharedMesh;
			// Disabled renderers and filters without a mesh are skipped, so they add nothing to
			// any combined mesh.
			if (curRenderer!=null && curRenderer.enabled && instance.mesh!=null) {
				instance.transform = myTransform*filter.transform.localToWorldMatrix;
				
				Material[]  materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++)
				{
					// Extra materials reuse the last submesh: three materials on a two-submesh
					// mesh map to submeshes 0, 1, 1.
					instance.subMeshIndex =  System.Math.Min(m, instance.mesh.subMeshCount - 1);
					
					ArrayList objects= (ArrayList)materialToMesh[materials[m]];
					if (objects!=null){
						objects.Add(instance);
					}
					else
					{
						
						objects =new ArrayList ();
						objects.Add( instance);
						materialToMesh.Add(materials[m],objects);
					}
				}
				
				// The source renderer is hidden so the child is not drawn again beside the
				// combined mesh.
				curRenderer.enabled = false;
			}
		}
		
		
		
		foreach (DictionaryEntry de in materialToMesh)
		{
			ArrayList elements = ( ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility. MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));

			// With a single material the mesh goes on this object itself; otherwise each material
			// gets its own child object.
			if (materialToMesh.Count == 1) 
			{
				if (GetComponent(typeof(MeshFilter))==null) 
					gameObject.AddComponent(typeof(MeshFilter));

				if (!GetComponent("MeshRenderer")) 
					gameObject.AddComponent("MeshRenderer");

				MeshFilter filter= (MeshFilter)GetComponent(typeof(MeshFilter)) ;
				
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
				
			} 
			else 
			{

				GameObject go = new GameObject("Combined mesh");
				go.transform.parent =  transform;
				// An identity local transform keeps the vertices, already in this object's space,
				// from being transformed a second time.
				go.transform.localScale = Vector3.one;
				go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter= (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}
	}
	
	
}

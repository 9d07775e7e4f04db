using UnityEngine;

/// <summary>
/// One cross-section of a skid trail. lastIndex is the running number of the previous section in
/// the trail, or -1 at the start of a trail.
/// </summary>
class markSection {
	public float intensity;
	
	public Vector3 pos= Vector3.zero;
	public Vector3 normal= Vector3.zero;
	public Vector4 tangent= Vector4.zero;
	
	public Vector3 posl= Vector3.zero;
	public Vector3 posr= Vector3.zero;
	
	public int lastIndex;
}

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class Skidmarks: MonoBehaviour {
	
	public int maxMarks= 1024;					//The size of the skidmark pool
	public float groundOffset= 0.02f;
	public float minDistance= 0.1f;
	
	int indexShift= 0;
	int numMarks= 0;							//Num added skidmarks (sections)
	markSection[] skidmarks= null;				//Pooled SkidMarks array
	bool updated= false;						//Flag - need to update the mesh
	
	
	void Awake() {
		skidmarks= new markSection[maxMarks];
		for (int i= 0; i<maxMarks; i++)
		skidmarks[i]= new markSection(); 
		
		MeshFilter filter = GetComponent<MeshFilter>();
		// An empty mesh to create the triangles
		if (filter.mesh == null)
			filter.mesh = new Mesh();
	}
	
	
	/// <summary>
	/// Returns this section's running number to pass back as lastIndex next time. Intensity above 1
	/// is clamped to 1, and below 0 nothing is added and -1 is returned.
	/// </summary>
	public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, float width, int lastIndex) {
		
		if (intensity>1) intensity= 1;
		if (intensity<0) return -1;
		
		// Ring buffer: with 1024 slots, section 1030 overwrites slot 6.
		markSection curr= skidmarks[numMarks % maxMarks];
		// Raised along the normal by groundOffset so the strip sits just above the surface.
		curr.pos= pos + normal*groundOffset;
		curr.normal= normal;
		curr.intensity= intensity;
		curr.lastIndex= lastIndex;
		
		if (lastIndex!=-1) {
			markSection last= skidmarks[lastIndex % maxMarks];
			
			// Directtion
			Vector3 dir= curr.pos - last.pos;
			
			// Direction to the side
			Vector3 dirToSide= Vector3.Cross(dir, normal).normalized;
			
			// Mark section pos
			curr.posl= curr.pos + dirToSide*width*0.5f;
			curr.posr= curr.pos - dirToSide*width*0.5f;
			
			// Mark section tangent
			curr.tangent= new Vector4( dirToSide.x, dirToSide.y, dirToSide.z, 1);
			
			// Check if it's a new start (then we don't have a mark on it's last index to connect to
			if (last.lastIndex==-1) {
				last.tangent= curr.tangent;
				last.posl= last.pos + dirToSide*width*0.5f;
				last.posr= last.pos - dirToSide*width*0.5f;			
			}
		}
		
		numMarks++;
		updated= true;
		
		return numMarks-1;
	}
	
	void LateUpdate() {
		
		// If not updated, return it is..
		if (!updated) 
			return;
		// The mesh is rebuilt only on frames where a section was added.
		updated= false;
		
		
		// This counting pass sizes the arrays exactly, so it must use the same test as the build
		// loop below.
		int connectedSections= 0;
		for (int i= 0; i<numMarks && i<maxMarks; i++) 
		{
            
			// Draw only if the previous section is still in the pool, e.g. with numMarks 2000 and
			// 1024 slots, lastIndex must be above 976.
			if (skidmarks[i].lastIndex!=-1 && skidmarks[i].lastIndex > numMarks-maxMarks)
				connectedSections++;
		}
        
		
		// Create the mesh arrays
		Vector3[] verts =  new Vector3[connectedSections*4];
		Vector3[] normals = new Vector3[connectedSections*4];
		Vector4[] tangents = new Vector4[connectedSections*4];
		Color[] colors	= new Color[connectedSections*4];
		Vector2[] uvs 	= new Vector2[connectedSections*4];
		int[] triangles = new int[(connectedSections)*6];
       
		
		// Build mesh from skidmarks
		connectedSections= 0;
		for (int i = 0; i<numMarks && i<maxMarks; i++) 
		{
            
			if (skidmarks [i].lastIndex != -1 && skidmarks [i].lastIndex > numMarks - maxMarks) {
				
				// Mark piece
				markSection curr = skidmarks [i];
				// We always have last piece
				markSection last = skidmarks [curr.lastIndex % maxMarks];
				
				// Construct the quad, we need the previous curr left and right points so it connects..
				// Currents pos is thus the previous...
				verts[connectedSections*4] = last.posl;
				verts[connectedSections*4+1] = last.posr;
				
				verts[connectedSections*4+2] = curr.posl;
				verts[connectedSections*4+3] = curr.posr;
				
				
				// Normals and Tangents
				normals [connectedSections*4] = last.normal;
				normals [connectedSections*4+1] = last.normal;
				normals [connectedSections*4+2] = curr.normal;
				normals [connectedSections*4+3] = curr.normal;
				
				tangents [connectedSections*4] = last.tangent;
				tangents [connectedSections*4+1] = last.tangent;
				tangents [connectedSections*4+2] = curr.tangent;
				tangents [connectedSections*4+3] = curr.tangent;
				
								
				// Colors
				float alpha = Mathf.InverseLerp(numMarks-maxMarks, numMarks-maxMarks/2, curr.lastIndex);
				colors [connectedSections*4] = new Color(0, 0, 0, last.intensity*alpha);
				colors [connectedSections*4+1] = new Color(0, 0, 0, last.intensity*alpha);
				colors [connectedSections*4+2] = new Color(0, 0, 0, curr.intensity*alpha);
				colors [connectedSections*4+3] = new Color(0, 0, 0, curr.intensity*alpha);
				
				// UV - Some gray texture with alpha fade the end
				uvs [connectedSections*4] = new Vector2(0,0);
				uvs [connectedSections*4+1] = new Vector2(1,0);
				uvs [connectedSections*4+2] = new Vector2(0,1);
				uvs [connectedSections*4+3] = new Vector2(1,1);
				
				// Triangles
				triangles [connectedSections*6 + 0] = connectedSections*4 + 0;
				triangles [connectedSections*6 + 2] = connectedSections*4 + 1;
				triangles [connectedSections*6 + 1] = connectedSections*4 + 2;
				
				triangles [connectedSections*6 + 3] = connectedSections*4 + 2;
				triangles [connectedSections*6 + 5] = connectedSections*4 + 1;
				triangles [connectedSections*6 + 4] = connectedSections*4 + 3;
								
				connectedSections++;
			}
		}
		
        
		// Create the mesh
		MeshFilter filter = GetComponent<MeshFilter>();
		Mesh mesh = filter.mesh;
		
		// Clearing first lets the vertex count shrink without old triangles pointing past the new
		// vertices. Vertices must be set before triangles.
		mesh.Clear();

		// And apply the arrays to the mesh
		mesh.vertices = verts;
		mesh.normals = normals;
		mesh.tangents = tangents;
		mesh.triangles = triangles;
		mesh.colors = colors;
		mesh.uv = uvs;
		
	}
}

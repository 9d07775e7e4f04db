// Stand-in for Unity's standard assets: joins meshes into one, each moved by its own matrix.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	/// <summary>A mesh to join: which of its submeshes, and the matrix that places it.</summary>
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>
	/// One mesh holding every instance's vertices, moved by its matrix, and the triangles of its
	/// chosen submesh, renumbered to the joined vertices. The engine's meshes hold plain triangle
	/// lists, so generateStrips changes nothing.
	/// </summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance combine in combines)
		{
			int offset = vertices.Count;
			foreach (Vector3 v in combine.mesh.vertices)
				vertices.Add(combine.transform.MultiplyPoint(v));
			foreach (int t in combine.mesh.GetTriangles(combine.subMeshIndex))
				triangles.Add(t + offset);
		}
		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}

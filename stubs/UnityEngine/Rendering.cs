// Engine stand-in (Unity): rendering data; it holds its state and draws nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material sharedMaterial { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { sharedMaterials = value == null ? new Material[0] : new[] { value }; } }
		bool instanced;

		/// <summary>This renderer's own copy of its first material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null) sharedMaterials[0] = (Material)Object.Instantiate(sharedMaterial);
				instanced = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}

		internal override void OnCloned() { sharedMaterials = (Material[])sharedMaterials.Clone(); instanced = false; }
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Material() { }
		public Material(string name) { this.name = name; }
		/// <summary>
		/// Only the name _Color reaches a field here and any other property name is ignored, unlike
		/// Unity, where SetColor sets whichever property of that name the shader has.
		/// </summary>
		public void SetColor(string property, Color value) { if (property == "_Color") color = value; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public float mipMapBias;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>A texture sized from a PNG file's header.</summary>
		internal static Texture2D FromPng(string name, byte[] png)
		{
			int w = 0, h = 0;
			if (png.Length >= 24) { w = Be(png, 16); h = Be(png, 20); }
			return new Texture2D(w, h) { name = name };
		}

		static int Be(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

		/// <summary>A blank (all black) PNG image of the given size.</summary>
		internal static byte[] BlankPng(int w, int h)
		{
			MemoryStream raw = new MemoryStream();
			byte[] row = new byte[1 + w * 3];
			for (int y = 0; y < h; y++) raw.Write(row, 0, row.Length);
			MemoryStream z = new MemoryStream();
			using (var deflate = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) { raw.Position = 0; raw.CopyTo(deflate); }
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			Put(ihdr, 0, w); Put(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 2;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Put(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4], crc = new byte[4];
			Put(len, 0, data.Length);
			s.Write(len, 0, 4);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			Put(crc, 0, (int)Crc(body));
			s.Write(crc, 0, 4);
		}

		static uint Crc(byte[] data)
		{
			uint c = 0xffffffff;
			foreach (byte b in data)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xedb88320 ^ (c >> 1) : c >> 1;
			}
			return c ^ 0xffffffff;
		}
	}

	public class RenderTexture : Texture { }

	public class Font : Object { }

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector4[] tangents = new Vector4[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		List<int[]> submeshes = new List<int[]> { new int[0] };

		public int[] triangles
		{
			get { List<int> all = new List<int>(); foreach (int[] s in submeshes) all.AddRange(s); return all.ToArray(); }
			set { submeshes = new List<int[]> { value }; }
		}

		public int subMeshCount
		{
			get { return submeshes.Count; }
			set { while (submeshes.Count < value) submeshes.Add(new int[0]); if (value < submeshes.Count) submeshes.RemoveRange(value, submeshes.Count - value); }
		}

		public int[] GetTriangles(int submesh) { return submeshes[submesh]; }

		public void Clear()
		{
			vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0]; uv = new Vector2[0]; colors = new Color[0];
			submeshes = new List<int[]> { new int[0] };
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// The getter returns the shared mesh itself, unlike Unity, where the first read of mesh
		/// gives the filter its own copy; here, edits made through it change every filter that
		/// shares the mesh.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	/// <summary>A screen-space image; pixelInset is its rect in pixels.</summary>
	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class Light : Behaviour { }

	public static class Gizmos
	{
		/// <summary>The shapes drawn by the last Engine.DrawGizmos, as text.</summary>
		public static readonly List<string> drawn = new List<string>();
		public static Color color = Color.white;
		public static void DrawLine(Vector3 a, Vector3 b) { drawn.Add("line " + a + " " + b); }
		public static void DrawSphere(Vector3 c, float r) { drawn.Add("sphere " + c + " " + r); }
		public static void DrawIcon(Vector3 c, string name) { drawn.Add("icon " + c + " " + name); }
	}
}

// Engine stand-in (Unity): a camera's projection, its rect on the screen and the conversions between world, viewport and screen points.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public Rect rect = new Rect(0, 0, 1, 1);
		bool customProjection;
		Matrix4x4 _projection;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		/// <summary>
		/// Unlike Unity, where Camera.allCameras is a public array, this stub's list is internal
		/// and is a List, built new on each read from the enabled cameras found.
		/// </summary>
		internal static List<Camera> allCameras { get { return Engine.FindAll(typeof(Camera)).ConvertAll(o => (Camera)o).FindAll(c => c.enabled); } }

		/// <summary>The camera's rect in pixels, origin bottom-left.</summary>
		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		/// <summary>
		/// Unlike Unity, where aspect can also be set until ResetAspect, it is read-only here:
		/// always the pixel rect's width over its height, or 1 when the height is zero.
		/// </summary>
		public float aspect { get { Rect p = pixelRect; return p.height > 0 ? p.width / p.height : 1; } }

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (customProjection) return _projection;
				if (orthographic) return Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
			set { _projection = value; customProjection = true; }
		}

		public void ResetProjectionMatrix() { customProjection = false; }

		// Camera space looks down -z, as in OpenGL.
		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, -1)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 cam = worldToCameraMatrix.MultiplyPoint3x4(p);
			Vector3 clip = projectionMatrix.MultiplyPoint(cam);
			return new Vector3((clip.x + 1) / 2, (clip.y + 1) / 2, -cam.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Matrix4x4 inv = (projectionMatrix * worldToCameraMatrix).inverse;
			// The depth v.z along the view direction: find the clip z of a camera-space point at that depth.
			Vector3 clipAtDepth = projectionMatrix.MultiplyPoint(new Vector3(0, 0, -v.z));
			return inv.MultiplyPoint(new Vector3(v.x * 2 - 1, v.y * 2 - 1, clipAtDepth.z));
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect r = pixelRect;
			return ViewportToWorldPoint(new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z));
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane + 1));
			return new Ray(near, far - near);
		}
	}
}

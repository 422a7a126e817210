// Stand-in for the engine's Camera: perspective/orthographic projection between world, viewport
// (0..1 over the screen) and screen (pixels, origin bottom-left); z is the depth along the view.
using System;
using System.Linq;

namespace UnityEngine {
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour {
		public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public bool orthographic;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		// The whole screen.
		public Rect pixelRect => new Rect(0, 0, Screen.width, Screen.height);
		// Pixel width / height.
		public float aspect { get { Rect r = pixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

		// The enabled camera on an active object tagged "MainCamera" (first created), else null.
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
		public static Camera mainCamera => main;
		// Enabled cameras on active objects, by depth.
		public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray();

		// Half extents of the view at depth z (1 for perspective means: at distance 1).
		Vector2 HalfSize(float z) {
			float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
			return new Vector2(h * aspect, h);
		}
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 q = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 h = HalfSize(q.z);
			return new Vector3(0.5f + q.x / (2f * h.x), 0.5f + q.y / (2f * h.y), q.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector2 h = HalfSize(v.z);
			return transform.position + transform.rotation * new Vector3((v.x - 0.5f) * 2f * h.x, (v.y - 0.5f) * 2f * h.y, v.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 v) { Rect r = pixelRect; return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 s) { Rect r = pixelRect; return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
		public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
		// The ray starts on the near plane; it goes from the eye (perspective) or along forward (orthographic).
		public Ray ViewportPointToRay(Vector3 v) {
			Vector3 start = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(start, orthographic ? transform.rotation * Vector3.forward : start - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
	}
}

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the touches once a frame (the mouse as finger 0 when there are none) and tells the
/// UnityInputDetectorBehaviours. A touch belongs to the nearest collider under it, across every
/// camera, so a nearer collider blocks the ones behind it. The first detector behaviour makes
/// this object, and it is kept across scene loads.
/// </summary>
public class UnityInputDetector : MonoBehaviour
{
	/// <summary>
	/// A touch that has moved this share of the screen height from where it landed is a drag, not
	/// a tap. It matches HouseCamera's drag threshold, so a camera drag never ends in
	/// OnTouchAndRelease, whatever order the two run in.
	/// </summary>
	private const float tapSlop = 0.02f;
	
	private class TrackedTouch
	{
		public UnityInputDetectorTouch touch = new UnityInputDetectorTouch();
		public GameObject target;
		public Vector2 start;
		public bool moved;
	}
	
	private static UnityInputDetector instance;
	
	private Dictionary<int, TrackedTouch> touches = new Dictionary<int, TrackedTouch>();
	
	
	public static void Create()
	{
		if (instance == null)
		{
			GameObject detectorObject = new GameObject("UnityInputDetector");
			DontDestroyOnLoad(detectorObject);
			instance = detectorObject.AddComponent<UnityInputDetector>();
		}
	}
	
	
	void Update()
	{
		if (Input.touchCount > 0)
		{
			foreach (Touch touch in Input.touches)
			{
				UpdateTouch(touch.fingerId, touch.position, touch.phase);
			}
		}
		else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			TouchPhase phase = Input.GetMouseButtonDown(0) ? TouchPhase.Began : (Input.GetMouseButtonUp(0) ? TouchPhase.Ended : TouchPhase.Moved);
			UpdateTouch(0, Input.mousePosition, phase);
		}
	}
	
	
	private void UpdateTouch(int fingerId, Vector2 position, TouchPhase phase)
	{
		TrackedTouch tracked;
		bool known = touches.TryGetValue(fingerId, out tracked);
		bool ended = phase == TouchPhase.Ended || phase == TouchPhase.Canceled;
		
		if (phase == TouchPhase.Began || (!known && !ended))
		{
			tracked = new TrackedTouch();
			tracked.touch.fingerId = fingerId;
			tracked.start = position;
			tracked.target = Locate(tracked.touch, position);
			touches[fingerId] = tracked;
			Send(Detectors(tracked.target), "OnTouch", tracked.touch, false);
			Send(FindObjectsOfType<UnityInputDetectorBehaviour>(), "OnTouchAnywhere", tracked.touch, false);
		}
		else if (known && (ended || position != tracked.touch.position))
		{
			tracked.moved |= Vector2.Distance(position, tracked.start) >= tapSlop * Screen.height;
			GameObject over = Locate(tracked.touch, position);
			if (!ended)
			{
				Send(Detectors(tracked.target), "OnTouchMove", tracked.touch, true);
				Send(FindObjectsOfType<UnityInputDetectorBehaviour>(), "OnTouchMoveAnywhere", tracked.touch, true);
				return;
			}
			
			// The release on the touched collider comes before the release anywhere, so a script
			// can tell its own release from the others.
			touches.Remove(fingerId);
			Send(Detectors(tracked.target), "OnTouchRelease", tracked.touch, false);
			if (!tracked.moved && over == tracked.target)
			{
				Send(Detectors(tracked.target), "OnTouchAndRelease", tracked.touch, false);
			}
			Send(FindObjectsOfType<UnityInputDetectorBehaviour>(), "OnTouchReleaseAnywhere", tracked.touch, false);
		}
	}
	
	
	/// <summary>
	/// Updates the touch for that screen point and returns the object of the nearest collider
	/// under it, or null.
	/// </summary>
	private static GameObject Locate(UnityInputDetectorTouch touch, Vector2 position)
	{
		GameObject target = null;
		float nearest = Mathf.Infinity;
		touch.position = position;
		touch.camera = null;
		foreach (Camera camera in Camera.allCameras)
		{
			Ray ray = camera.ScreenPointToRay(position);
			RaycastHit hit;
			if (target == null)
			{
				touch.worldPosition = ray.origin;
			}
			if (Physics.Raycast(ray, out hit, camera.farClipPlane) && hit.distance < nearest)
			{
				nearest = hit.distance;
				target = hit.collider.gameObject;
				touch.worldPosition = hit.point;
				touch.camera = camera;
			}
		}
		return target;
	}
	
	
	private static UnityInputDetectorBehaviour[] Detectors(GameObject target)
	{
		return target != null ? target.GetComponents<UnityInputDetectorBehaviour>() : new UnityInputDetectorBehaviour[0];
	}
	
	
	private static void Send(UnityInputDetectorBehaviour[] detectors, string message, UnityInputDetectorTouch touch, bool isMove)
	{
		foreach (UnityInputDetectorBehaviour detector in detectors)
		{
			// A detector may be destroyed or turned off by an earlier receiver.
			if (detector != null && detector.enabled && (detector.detectMove || !isMove))
			{
				detector.Send(message, touch);
			}
		}
	}
	
	
	/// <summary>
	/// Whether the finger is down this frame, and where. Read from the input itself, so a drag
	/// that asks learns of a release in the same frame whatever order the scripts run in.
	/// </summary>
	public static bool GetHeldPosition(int fingerId, out Vector2 position)
	{
		foreach (Touch touch in Input.touches)
		{
			if (touch.fingerId == fingerId)
			{
				position = touch.position;
				return touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
			}
		}
		
		position = Input.mousePosition;
		return Input.touchCount == 0 && fingerId == 0 && Input.GetMouseButton(0);
	}
	
	
	/// <summary>
	/// The camera through which the screen point lies on the collider, blocked or not, or null.
	/// </summary>
	public static Camera CameraOver(Collider target, Vector2 position)
	{
		foreach (Camera camera in Camera.allCameras)
		{
			RaycastHit hit;
			if (target.Raycast(camera.ScreenPointToRay(position), out hit, camera.farClipPlane))
			{
				return camera;
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// Where the camera ray through the screen point meets the plane, or the fallback when the
	/// ray runs along it or away from it.
	/// </summary>
	public static Vector3 PointOnPlane(Camera camera, Vector2 position, Plane plane, Vector3 fallback)
	{
		Ray ray = camera.ScreenPointToRay(position);
		float enter;
		return plane.Raycast(ray, out enter) ? ray.GetPoint(enter) : fallback;
	}
}

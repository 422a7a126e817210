using UnityEngine;

/// <summary>
/// What the drags share. A touch that starts on the object (OnTouch from its own detector, or one
/// forwarded by a child's detector) picks it up while the drag is enabled; the object then follows
/// that finger every frame on a plane through it that faces the camera, keeping where it was
/// grabbed, and lifting the finger drops it. OnDragStart (with the drag), OnDrag and OnDragEnd go
/// to this object and to the listeners, once each. StopDragging drops it without OnDragEnd.
/// </summary>
[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public abstract class DragBase : DispatchingMonoBehaviour
{
	/// <summary>
	/// The camera to drag in; otherwise the one that saw the touch, else the main camera.
	/// </summary>
	public Camera overrideCamera;
	
	/// <summary>
	/// Keeps the dragged object inside the screen.
	/// </summary>
	public bool offscreenPrevention;
	
	private bool dragging;
	private int fingerId;
	private Camera dragCamera;
	private Plane dragPlane;
	private Vector3 grabOffset;
	
	
	public bool IsDragging()
	{
		return dragging;
	}
	
	
	/// <summary>
	/// Picks the object up with the first finger down, as if it had been touched.
	/// </summary>
	public void StartDragging()
	{
		StartDragging(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : 0, null);
	}
	
	
	public void StopDragging()
	{
		EndDragging(false);
	}
	
	
	private void OnTouch(UnityInputDetectorTouch touch)
	{
		if (enabled && !dragging)
		{
			StartDragging(touch.fingerId, touch.camera);
		}
	}
	
	
	private void StartDragging(int finger, Camera touchCamera)
	{
		fingerId = finger;
		dragCamera = overrideCamera != null ? overrideCamera : (touchCamera != null ? touchCamera : Camera.main);
		dragPlane = GetDragPlane(dragCamera);
		
		Vector2 position;
		grabOffset = Vector3.zero;
		if (UnityInputDetector.GetHeldPosition(fingerId, out position))
		{
			grabOffset = transform.position - UnityInputDetector.PointOnPlane(dragCamera, position, dragPlane, transform.position);
		}
		
		dragging = true;
		Notify("OnDragStart");
	}
	
	
	protected virtual Plane GetDragPlane(Camera camera)
	{
		return new Plane(-camera.transform.forward, transform.position);
	}
	
	
	protected virtual void Update()
	{
		Vector2 position;
		if (!dragging)
		{
			return;
		}
		if (!UnityInputDetector.GetHeldPosition(fingerId, out position))
		{
			EndDragging(true);
			return;
		}
		
		Vector3 target = UnityInputDetector.PointOnPlane(dragCamera, position, dragPlane, transform.position - grabOffset) + grabOffset;
		if (offscreenPrevention)
		{
			// Keeps the object just inside the screen edges at the same depth.
			Vector3 viewportPosition = dragCamera.WorldToViewportPoint(target);
			viewportPosition.x = Mathf.Clamp(viewportPosition.x, 0.01f, 0.99f);
			viewportPosition.y = Mathf.Clamp(viewportPosition.y, 0.01f, 0.99f);
			target = dragCamera.ViewportToWorldPoint(viewportPosition);
		}
		MoveTo(target);
		Notify("OnDrag");
	}
	
	
	protected virtual void MoveTo(Vector3 target)
	{
		MoveBodyTo(target, Mathf.Infinity);
	}
	
	
	/// <summary>
	/// Gives the rigidbody (looked up each time, as a script may add it later) the speed that
	/// brings it to the target by the next physics step, at most maxSpeed; a kinematic or missing
	/// body is placed there.
	/// </summary>
	protected void MoveBodyTo(Vector3 target, float maxSpeed)
	{
		Rigidbody body = rigidbody;
		if (body == null || body.isKinematic)
		{
			transform.position = target;
		}
		else
		{
			body.velocity = Vector3.ClampMagnitude((target - body.position) / Time.deltaTime, maxSpeed);
		}
	}
	
	
	private void EndDragging(bool notify)
	{
		if (dragging)
		{
			dragging = false;
			// Dropped, not thrown.
			if (rigidbody != null && !rigidbody.isKinematic)
			{
				rigidbody.velocity = Vector3.zero;
			}
			if (notify)
			{
				Notify("OnDragEnd");
			}
		}
	}
	
	
	private void Notify(string message)
	{
		// Own object once, even when it also listens.
		AddEventListener(gameObject);
		DispatchMessage(message, this);
	}
}

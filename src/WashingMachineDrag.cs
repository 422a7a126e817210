/*
 * Moves an object with the pointer across a plane while it is touched, and dispatches OnDragStart,
 * OnDrag and OnDragEnd to listeners. During a drag, each frame casts a ray from the main camera
 * through the touch point onto objectPlane and moves the object to the hit point. Unless a fixed
 * plane is set, StartDragging first pulls the object toward the camera, then rebuilds the plane to
 * face the camera through its new position. Disabling the component or setting FinishDragging
 * blocks new drags.
 */
using UnityEngine;

[RequireComponent (typeof (UnityInputDetectorBehaviour))]
public class WashingMachineDrag : DispatchingMonoBehaviour
{
	private bool dragging;
	
	public float offsetWhenDragStart;
	public bool useFixedPlane = false;			//for instance, dragging plates use default plane
	public Vector3 fixedPlaneNormal;
	public Vector3 fixedPlanePoint = new Vector3(0, 0, 0);
	
	private Plane objectPlane;
	
	private Camera usingCamera;
	
	private Shader draggedShader;
	private Shader defaultShader;
	
	private bool finishDragging;
	public bool FinishDragging
	{
		set{finishDragging = value;}
		get{return finishDragging;}
	}
	
	void Awake()
	{
		dragging = false;
		finishDragging = false;
		
		if (useFixedPlane)
		{
			objectPlane = new Plane(fixedPlaneNormal, fixedPlanePoint);
		}
		else
		{
			// Without a fixed plane, this z = 0 plane lasts only until the first drag, which
			// replaces it.
			objectPlane = new Plane(new Vector3(0, 0, 1), Vector3.zero);
		}
		
		usingCamera = null;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (usingCamera == null)
		{
			// The main camera is looked up on the first frame and kept after that.
			usingCamera = Camera.mainCamera;
		}
		
		if (dragging)
		{
			Ray ray = usingCamera.ScreenPointToRay(GetTouchPosition());
			float distance;
			// Plane.Raycast returns false when the ray is parallel to the plane or meets it behind
			// the camera; the object then stays where it is.
			if (objectPlane.Raycast(ray, out distance))
			{
				transform.position = ray.GetPoint(distance);
				DispatchMessage("OnDrag", transform.position);
			}
			else
			{
				Debug.Log("WashingMachineDrag : objectPlane may not be correctly seted!");
			}
		}
	}
	
	private Vector3 GetTouchPosition()
	{
		if (Application.isEditor)
		{
			return Input.mousePosition;
		}
		return Input.touches[0].position;
	}
	
	private void OnTouch(UnityInputDetectorTouch touch)
	{
		if (enabled && finishDragging == false)
		{
			StartDragging();
		}
	}
	
	/// <summary>
	/// A release anywhere ends the drag. StopDragging ignores releases when no drag is running, so
	/// OnDragEnd is sent once per drag.
	/// </summary>
	private void OnTouchReleaseAnywhere(UnityInputDetectorTouch touch)
	{
		StopDragging();
	}
	
	private void StartDragging()
	{
		DispatchMessage("OnDragStart", gameObject);
		
		// offset
		Vector3 dir = (usingCamera.transform.position - transform.position).normalized;
		// Moves the object offsetWhenDragStart world units along the line to the camera; an offset
		// of 0.2 brings it 0.2 units closer.
		transform.position = transform.position + offsetWhenDragStart * dir;

		if (useFixedPlane == false)
		{
			// A plane that faces the camera through the new position keeps the object at a fixed
			// depth along the view direction.
			objectPlane = new Plane(-usingCamera.transform.forward, transform.position);
		}
		
		dragging = true;
	}
	
	private void StopDragging()
	{
		if (dragging)
		{
			dragging = false;
			DispatchMessage("OnDragEnd", gameObject);
		}
	}
}

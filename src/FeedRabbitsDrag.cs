/*
 * Lets a touch or mouse drag move this object across a plane and reports the drag to listeners. A
 * touch starts the drag: it sends OnDragStart, moves the object toward the camera and fixes the
 * drag plane. Each Update then puts the object where the pointer meets that plane, keeps it inside
 * the viewport and sends OnDrag. A release ends the drag with a single OnDragEnd.
 */
using UnityEngine;

/*
 * 拖动物体
 */
[RequireComponent(typeof(UnityInputDetectorBehaviour))]
public class FeedRabbitsDrag : DispatchingMonoBehaviour 
{
	public float offsetWhenDragStart;
	/// <summary>
	/// When true, the plane built from planeTransform in Awake is used for every drag; otherwise
	/// StartDragging replaces it with a camera-facing plane through the object.
	/// </summary>
	public bool useFixedPlane = false;
	public Transform planeTransform;

	private bool dragging;
	private Plane objectPlane;
	private	bool finishDragging;
	private Camera usingCamera;

	private Shader draggedShader;
	private Shader defaultShader;

	public bool FinishDragging
	{
		get{ return finishDragging;}
		set{ finishDragging = value;}
	}

	void Awake ()
	{
		dragging = false;
		finishDragging = false;

		if(useFixedPlane)
		{
			objectPlane = new Plane(planeTransform.forward, planeTransform.position);
		}
		else
		{
			objectPlane = new Plane(Vector3.forward, Vector3.zero);
		}

		usingCamera = null;
	}

	void Update ()
	{
		if(usingCamera == null)
		{
			usingCamera = Camera.mainCamera;
		}

		if(dragging)
		{
			Ray touchRay = usingCamera.ScreenPointToRay(GetTouchPosition());
			float enter;

			if(objectPlane.Raycast (touchRay, out enter))
			{
				transform.position = touchRay.GetPoint(enter);

				transform.position = PreventOffScreenPosition(transform.position);

				DispatchMessage("OnDrag", transform.position);
			}
			else
			{
				Debug.Log ("WashingMachineDrag : objectPlane may not be correctly seted!");
			}
		}
	}
	
	private Vector3 GetTouchPosition()
	{
		if(Application.isEditor)
		{
			return Input.mousePosition;
		}
		else
		{
			// On a device this reads the first active touch, so a finger must still be down for
			// the whole drag.
			return Input.touches[0].position;
		}
	}

	private void OnTouch (UnityInputDetectorTouch touch)
	{
		if(enabled && !finishDragging)
		{
			StartDragging ();
		}
	}
	
	private void OnTouchReleaseAnywhere (UnityInputDetectorTouch touch)
	{
		StopDragging ();
	}

	private void StartDragging ()
	{
		DispatchMessage("OnDragStart", this);

		Vector3 dir = (usingCamera.transform.position - transform.position).normalized;
		transform.position = transform.position + offsetWhenDragStart * dir;

		// The plane is built after the offset move, through the new position, so Update's
		// projection keeps the object at that depth.
		if(!useFixedPlane)
		{
			objectPlane = new Plane(- usingCamera.transform.forward, transform.position);
		}

		dragging = true;
	}
	
	private void StopDragging ()
	{
		if(dragging)
		{
			dragging = false;
			DispatchMessage("OnDragEnd", this);
		}
	}

	private Vector3 PreventOffScreenPosition(Vector3 position)
	{
		Camera currentCamera = Camera.mainCamera;
		
		Vector3 viewportPos = currentCamera.WorldToViewportPoint(position);
		// Viewport coordinates run from 0 to 1, so an x of 1.3 becomes 0.99 while the depth z is
		// kept.
		viewportPos.x = Mathf.Clamp(viewportPos.x, 0.01F, 0.99F);
		viewportPos.y = Mathf.Clamp(viewportPos.y, 0.01F, 0.99F);
		
		return currentCamera.ViewportToWorldPoint(viewportPos);
	}
}

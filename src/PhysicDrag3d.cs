using UnityEngine;

/// <summary>
/// Drags the object's rigidbody (see DragBase) over the plane of planeTransform (through its
/// position, facing its forward axis, as FeedRabbitsDrag does), or over the camera-facing plane
/// when there is none.
/// </summary>
public class PhysicDrag3d : DragBase
{
	public Transform planeTransform;
	
	protected override Plane GetDragPlane(Camera camera)
	{
		return planeTransform != null ? new Plane(planeTransform.forward, planeTransform.position) : base.GetDragPlane(camera);
	}
}

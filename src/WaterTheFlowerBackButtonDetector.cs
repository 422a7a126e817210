/*
 * Keeps this object clear of a blocker near the left side of the view. 0.2 seconds after Start,
 * the blocker is placed relative to the camera's left edge. While this object is colliding with
 * the blocker, LateUpdate pushes it just below the blocker or just to its right. The flag set and
 * cleared by the collision events controls whether LateUpdate pushes.
 */
using UnityEngine;

public class WaterTheFlowerBackButtonDetector : MonoBehaviour {

	public Transform ButtonBlocker;
	private bool needAdjustPosition;
	
	// Use this for initialization
	void Start () {		
		needAdjustPosition = false;		
		Invoke("AdjustBlockerPosition",0.2f);
	}
		
	void OnCollisionEnter(Collision collision)
	{
		if(collision.transform == ButtonBlocker)
		{
			needAdjustPosition = true;
		}
	}
	
	void OnCollisionExit(Collision collision)
	{
		if(collision.transform == ButtonBlocker)
		{
			needAdjustPosition = false;
		}
	}
	
	void LateUpdate()
	{
		if(needAdjustPosition)
		{
			Bounds boxBounds = transform.collider.bounds;
			Bounds blockerBounds = ButtonBlocker.collider.bounds;
			Vector3 newPosition = transform.position;
			
			// If the center is left of the blocker's right edge, the object moves under the
			// blocker; otherwise, if it is above the blocker's bottom, it moves to the right.
			// Example: blocker min.y 2 and box height 1 give y = 2 - 0.5 + 0.01 = 1.51, which
			// leaves a 0.01 overlap.
			if (transform.position.x < blockerBounds.max.x)
			{
				newPosition.y = blockerBounds.min.y - boxBounds.size.y * 0.5f + 0.01f;
			}
			else if (transform.position.y > blockerBounds.min.y)
			{
				newPosition.x = blockerBounds.max.x + boxBounds.size.x * 0.5f - 0.01f;
			}
			
			transform.position = newPosition;
		}
	}
	
	private void AdjustBlockerPosition()
	{
		float percentage = 1.1f;
		// 1.1 times the blocker's half-width.
		float adjustedDis = percentage*ButtonBlocker.collider.bounds.extents.x;	
		float offset = CalculateButtonCameraOffset() - adjustedDis;
		Vector3 newPosition = Vector3Helper.ModifyX(ButtonBlocker.position,-offset);
		ButtonBlocker.position = newPosition;
	}
	
	private float CalculateButtonCameraOffset()
	{
		GameStepInfo info = UnityObjectHelper.FindObjectByType<GameStepInfo>();
		Vector3 camLeftBottomPos = info.camera.ViewportToWorldPoint(
		new Vector3(0,0,info.camera.transform.position.z));
					
		// The x distance from the camera's center to the left edge of its viewport.
		Vector3 offset = info.camera.transform.position - camLeftBottomPos;
		return offset.x;
	}
}

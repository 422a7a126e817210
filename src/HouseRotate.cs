/*
 * Rotates an object in local space from its current rotation to a target by spherical
 * interpolation in LateUpdate. It then removes itself. The static RotateTo adds a fresh component
 * for each call.
 */
using UnityEngine;

public class HouseRotate : MonoBehaviour
{
	private Quaternion originalRotation;
	private Quaternion targetRotation;

	private bool isRotating;
	private float progress;
	private float rotateSpeed;

	/// <summary>
	/// A speed of zero or below does nothing. Otherwise the turn lasts 1/speed seconds; for
	/// example, speed 2 finishes in 0.5 s.
	/// </summary>
	public static void RotateTo(GameObject targetObj, Quaternion targetRotation, float speed)
	{
		if(speed <= 0.0f)
		{
			return;
		}

		HouseRotate houseRotateAnim = targetObj.AddComponent<HouseRotate>();
		houseRotateAnim.RotateTo(targetRotation, speed);
	}

	public void RotateTo(Quaternion targetRt, float speed)
	{
		originalRotation = transform.localRotation;
		targetRotation = targetRt;
		isRotating = true;
		rotateSpeed = speed;
		progress = 0.0f;
	}

	private void Awake()
	{
		isRotating = false;
	}

	private void LateUpdate()
	{
		if(isRotating)
		{
			Rotate();
		}
	}

	private void Rotate()
	{
		// Progress grows by speed times frame time, so the turn is tied to real time rather than
		// to the frame count.
		progress += rotateSpeed * Time.deltaTime;
		
		if(progress >= 1.0f)
		{
			transform.localRotation = targetRotation;
			// Destroy takes effect at the end of the frame. The Slerp below still runs, and
			// because Slerp clamps t to 1, it leaves the target rotation.
			Destroy(this);
		}
		
		transform.localRotation = Quaternion.Slerp(originalRotation, targetRotation, progress);
	}
}

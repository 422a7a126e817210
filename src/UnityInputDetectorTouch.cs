using UnityEngine;

/// <summary>
/// One finger as the detectors report it. The same object follows the finger from press to
/// release, so a handler that keeps it sees it move.
/// </summary>
public class UnityInputDetectorTouch
{
	public int fingerId;
	
	/// <summary>
	/// Screen pixels, origin at the bottom left.
	/// </summary>
	public Vector2 position;
	
	/// <summary>
	/// The point of the nearest collider under the finger, or where the camera ray starts when
	/// nothing is under it.
	/// </summary>
	public Vector3 worldPosition;
	
	/// <summary>
	/// The camera that sees the nearest collider under the finger (null when there is none);
	/// the drags move in its view.
	/// </summary>
	public Camera camera;
}

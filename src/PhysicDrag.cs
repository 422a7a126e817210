using UnityEngine;

/// <summary>
/// Drags the object's rigidbody towards the finger (see DragBase), so it still pushes and is
/// pushed by other bodies. maxPower caps its speed at ten times that many units a second.
/// </summary>
public class PhysicDrag : DragBase
{
	public float maxPower = 5f;
	
	protected override void MoveTo(Vector3 target)
	{
		MoveBodyTo(target, maxPower * 10f);
	}
}

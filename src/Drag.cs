using UnityEngine;

/// <summary>
/// Drags the object by moving its transform with the finger (see DragBase).
/// </summary>
public class Drag : DragBase
{
	protected override void MoveTo(Vector3 target)
	{
		transform.position = target;
	}
}

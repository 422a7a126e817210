using UnityEngine;

namespace SGEngine
{
	/// <summary>
	/// Drags the object's rigidbody by giving it the velocity that reaches the finger by the next
	/// physics step, without a speed cap (see DragBase).
	/// </summary>
	public class PhysicVelocityDrag : DragBase
	{
	}
}

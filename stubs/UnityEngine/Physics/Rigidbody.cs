// Stand-in for the engine's Rigidbody (and RigidbodyConstraints, ForceMode, ConstantForce): velocity and forces,
// integrated by Physics.Simulate each frame.
using System;

namespace UnityEngine {
	[Flags]
	public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}
	public enum ForceMode { Force = 0, VelocityChange = 2 }

	public class Rigidbody : Component {
		internal Vector3 pendingAcceleration;  // Force applied over the next step
		public float mass = 1f, drag, angularDrag = 0.05f;   // no rotation is simulated: angularDrag is only kept
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;
		public Vector3 velocity;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) {
			if (isKinematic) return;
			if (mode == ForceMode.Force) pendingAcceleration += f / (mass > 0f ? mass : 1f);
			else velocity += f;
		}
	}

	// Adds its force (world) and relativeForce (the object's axes) every physics step.
	public class ConstantForce : Behaviour {
		public Vector3 force, relativeForce;
	}
}

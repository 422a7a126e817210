// Stand-in for the engine's Rigidbody (and RigidbodyConstraints, ForceMode, ConstantForce): velocity and forces,
// integrated by Physics.Simulate each frame.
using System;

namespace UnityEngine {
	[Flags]
	public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126
	}
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Rigidbody : Component {
		Vector3 v, w;
		internal Vector3 pendingAcceleration;  // Force/Acceleration applied over the next step
		internal bool sleeping;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic, detectCollisions = true;
		public RigidbodyConstraints constraints;
		public Vector3 velocity { get { return v; } set { v = value; sleeping = false; } }
		public Vector3 angularVelocity { get { return w; } set { w = value; sleeping = false; } }
		public bool freezeRotation {
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
		}
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void Sleep() { sleeping = true; v = w = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() => sleeping;
		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) {
			if (isKinematic) return;
			float m = mass > 0f ? mass : 1f; sleeping = false;
			switch (mode) {
				case ForceMode.Force: pendingAcceleration += f / m; break;
				case ForceMode.Acceleration: pendingAcceleration += f; break;
				case ForceMode.Impulse: v += f / m; break;
				default: v += f; break;
			}
		}
		public void AddRelativeForce(Vector3 f, ForceMode mode = ForceMode.Force) { AddForce(transform.rotation * f, mode); }
	}

	// Adds its force (world) and relativeForce (the object's axes) every physics step.
	public class ConstantForce : Behaviour {
		public Vector3 force, relativeForce, torque, relativeTorque;
	}
}

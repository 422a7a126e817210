// Stand-in for the engine's joints and PhysicMaterial: plain holders, no joint simulation.
namespace UnityEngine {
	public class Joint : Component {
		public Rigidbody connectedBody;
	}
	public class HingeJoint : Joint {
		public bool useMotor, useSpring, useLimits;
	}
	public class PhysicMaterial : Object {
		public float dynamicFriction = 0.6f, staticFriction = 0.6f, bounciness;
		public PhysicMaterial() {}
		public PhysicMaterial(string name) { this.name = name; }
	}
}

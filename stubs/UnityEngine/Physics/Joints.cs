// Stand-in for the engine's HingeJoint and PhysicMaterial: plain holders, no joint simulation or friction.
namespace UnityEngine {
	public class HingeJoint : Component {
		public bool useMotor, useSpring;
	}
	public class PhysicMaterial : Object {
		public PhysicMaterial() {}
		public PhysicMaterial(string name) { this.name = name; }
	}
}

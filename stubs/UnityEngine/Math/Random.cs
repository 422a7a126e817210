// Stand-in for the engine's Random: one seedable generator (Random.seed) shared by the scripts.
namespace UnityEngine {
	public static class Random {
		static int s = System.Environment.TickCount;
		static System.Random gen = new System.Random(s);
		public static int seed { get { return s; } set { s = value; gen = new System.Random(value); } }
		// Called by the host's reset: an unseeded generator, as in a new process.
		internal static void Reset() { seed = System.Environment.TickCount; }
		// Both ends included.
		public static float Range(float min, float max) => min + (max - min) * (float)(gen.Next(0, (1 << 24) + 1) / (double)(1 << 24));
		// max excluded; min when the range is empty.
		public static int Range(int min, int max) => max <= min ? min : gen.Next(min, max);
	}
}

// Stand-in for the engine's lights and baked lighting (Light, LightmapSettings, LightmapData, LightProbes,
// LightmapsMode): plain holders; nothing is lit.
using System.Linq;

namespace UnityEngine
{
	public enum LightmapsMode { Single = 0, Dual = 1, Directional = 2 }

	public sealed class Light : Behaviour { }

	public sealed class LightmapData
	{
		public Texture2D lightmapFar;
		public Texture2D lightmapNear;
		internal LightmapData Copy() { return new LightmapData { lightmapFar = lightmapFar, lightmapNear = lightmapNear }; }
	}

	public sealed class LightProbes : Object
	{
		float[] coeffs = new float[0];
		public LightProbes() { }
		/// <summary>Copied in and out, as the engine does.</summary>
		public float[] coefficients {
			get { return (float[])coeffs.Clone(); }
			set { coeffs = value == null ? new float[0] : (float[])value.Clone(); }
		}
	}

	public static class LightmapSettings
	{
		static LightmapData[] maps = new LightmapData[0];
		public static LightProbes lightProbes;
		public static LightmapsMode lightmapsMode;
		/// <summary>Reading gives a copy, writing stores a copy (the engine holds them natively).</summary>
		public static LightmapData[] lightmaps {
			get { return maps.Select(m => m == null ? null : m.Copy()).ToArray(); }
			set { maps = value == null ? new LightmapData[0] : value.Select(m => m == null ? null : m.Copy()).ToArray(); }
		}
		/// <summary>Host side: back to an empty scene's settings.</summary>
		internal static void Reset() { maps = new LightmapData[0]; lightProbes = null; lightmapsMode = LightmapsMode.Single; }
	}
}

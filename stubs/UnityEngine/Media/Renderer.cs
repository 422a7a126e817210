// Stand-in for the engine's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, ParticleSystemRenderer)
// and MeshFilter: plain holders of materials and meshes; nothing is drawn.
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		bool[] own = new bool[0];   // slots holding this renderer's own copy (made by material/materials)

		public bool enabled { get; set; } = true;
		public bool useLightProbes { get; set; }
		public int lightmapIndex { get; set; } = -1;

		public Material sharedMaterial {
			get { return mats.Length > 0 ? mats[0] : null; }
			set { if (mats.Length == 0) sharedMaterials = new[] { value }; else { mats[0] = value; own[0] = false; } }
		}
		public Material[] sharedMaterials {
			get { return (Material[])mats.Clone(); }
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); own = new bool[mats.Length]; }
		}
		/// <summary>This renderer's own copy of the first material, made from the shared one on first use.</summary>
		public Material material {
			get { return mats.Length > 0 ? Own(0) : null; }
			set { sharedMaterial = value; own[0] = true; }
		}
		public Material[] materials {
			get { for (int i = 0; i < mats.Length; i++) Own(i); return (Material[])mats.Clone(); }
			set { sharedMaterials = value; for (int i = 0; i < own.Length; i++) own[i] = true; }
		}
		Material Own(int i)
		{
			if (!own[i] && mats[i] != null) {
				mats[i] = new Material(mats[i]);
				mats[i].name = mats[i].name + " (Instance)";
			}
			own[i] = true;
			return mats[i];
		}

		protected internal override void OnInstantiated()
		{
			mats = (Material[])mats.Clone();
			own = new bool[mats.Length];
		}
	}

	public class MeshRenderer : Renderer { }

	public class ParticleSystemRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		Mesh shared;
		bool owned;
		public Mesh sharedMesh { get { return shared; } set { shared = value; owned = false; } }
		/// <summary>This filter's own copy of the shared mesh, made on first use.</summary>
		public Mesh mesh {
			get {
				if (!owned && shared != null) { var m = Instantiate(shared); m.name = shared.name + " Instance"; shared = m; }
				owned = true;
				return shared;
			}
			set { shared = value; owned = true; }
		}
		protected internal override void OnInstantiated() { owned = false; }
	}
}

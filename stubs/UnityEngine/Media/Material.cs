// Stand-in for the engine's Material and Shader: plain holders. A material keeps its properties in
// dictionaries by name; Shader.Find gives one shader object per name (no shader code exists).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
		Shader() { }
		/// <summary>
		/// Any name gives a shader here: one is created on first request and the same object is
		/// returned for that name afterwards, whereas Unity's Shader.Find returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!byName.TryGetValue(name, out s)) byName[name] = s = new Shader { name = name };
			return s;
		}
	}

	public sealed class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		/// <summary>Blank material, with the default shader.</summary>
		Material() : this(Shader.Find("Diffuse")) { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			CopyFrom(source);
		}
		void CopyFrom(Material m)
		{
			colors = new Dictionary<string, Color>(m.colors);
			floats = new Dictionary<string, float>(m.floats);
			textures = new Dictionary<string, Texture>(m.textures);
		}
		protected internal override void OnInstantiated() { CopyFrom(this); }

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		/// <summary>An unset colour reads as white.</summary>
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}
}

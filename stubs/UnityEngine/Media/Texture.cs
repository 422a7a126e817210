// Stand-in for the engine's textures (Texture, Texture2D and their enums): a Texture2D keeps real pixels
// in memory (readable, no GPU upload; Apply does nothing).
using System;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

	public class Texture : Object
	{
		protected Texture() { }
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public sealed class Texture2D : Texture
	{
		Color[] pixels;
		int w, h;

		/// <summary>Blank placeholder: 4x4 white.</summary>
		Texture2D() : this(4, 4) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.format = format;
			Alloc(width, height);
		}
		void Alloc(int width, int height)
		{
			w = width; h = height;
			pixels = new Color[w * h];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = new Color(1f, 1f, 1f, 1f);
		}

		public TextureFormat format { get; private set; }
		public override int width { get { return w; } }
		public override int height { get { return h; } }

		int Index(int x, int y)
		{
			if (wrapMode == TextureWrapMode.Clamp) {
				x = Math.Max(0, Math.Min(w - 1, x)); y = Math.Max(0, Math.Min(h - 1, y));
			} else {
				x = ((x % w) + w) % w; y = ((y % h) + h) % h;
			}
			return y * w + x;
		}
		Color Store(Color c)
		{
			if (format == TextureFormat.RGB24 || format == TextureFormat.RGB565) c.a = 1f;
			if (format == TextureFormat.Alpha8) { c.r = c.g = c.b = 1f; }
			return c;
		}

		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= w || y >= h) return;
			pixels[y * w + x] = Store(color);
		}
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * w - 0.5f, fy = v * h - 0.5f;
			int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
			float tx = fx - x0, ty = fy - y0;
			Color a = Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color b = Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Lerp(a, b, ty);
		}
		static Color Lerp(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = pixels[Index(x + i, y + j)];
			return r;
		}
		public void SetPixels(Color[] colors) { SetPixels(0, 0, w, h, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		public Color32[] GetPixels32()
		{
			var r = new Color32[pixels.Length];
			for (int i = 0; i < r.Length; i++) r[i] = To32(pixels[i]);
			return r;
		}
		public void SetPixels32(Color32[] colors)
		{
			for (int i = 0; i < pixels.Length; i++) { var c = colors[i]; pixels[i] = Store(new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f)); }
		}
		static Color32 To32(Color c)
		{
			return new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
		}
		static byte B(float f) { return (byte)Math.Round(Math.Max(0f, Math.Min(1f, f)) * 255f); }

		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
		public bool Resize(int width, int height) { Alloc(width, height); return true; }

		protected internal override void OnInstantiated() { pixels = (Color[])pixels.Clone(); }
	}
}

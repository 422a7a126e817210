// Stand-in for the engine's textures (Texture, Texture2D and their enums): a Texture2D keeps real pixels
// in memory (readable, no GPU upload; Apply does nothing).
using System;

namespace UnityEngine
{
	public enum TextureFormat { RGBA32 = 4 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		protected Texture() { }
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
		public TextureWrapMode wrapMode { get; set; }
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
			w = width; h = height;
			pixels = new Color[w * h];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
		}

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

		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= w || y >= h) return;
			pixels[y * w + x] = color;
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = pixels[Index(x + i, y + j)];
			return r;
		}
		/// <summary>
		/// Both arguments are ignored and nothing is uploaded, so GetPixel and GetPixels still work
		/// afterwards, unlike Unity, where makeNoLongerReadable set to true frees the readable
		/// pixel copy.
		/// </summary>
		public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

		protected internal override void OnInstantiated() { pixels = (Color[])pixels.Clone(); }
	}
}

// Stand-in for the Unity engine: Texture and Texture2D (pixels kept in memory, PNG through BigGustave;
// the screen read by ReadPixels is blank black). Written for this project; a plain stand-in, not a
// rebuilt engine.
using System;
using System.IO;
using BigGustave;

namespace UnityEngine {
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	// Pixels row by row from the bottom-left corner, as Unity counts them.
	public class Texture2D : Texture {
		int w, h;
		Color[] pixels;

		public Texture2D (int width, int height) : this (width, height, TextureFormat.RGBA32, true) { }
		public Texture2D (int width, int height, TextureFormat format, bool mipmap) {
			Resize (width, height);
		}

		public override int width { get { return w; } set { } }
		public override int height { get { return h; } set { } }

		public bool Resize (int width, int height) {
			w = width; h = height;
			pixels = new Color[w * h];
			return true;
		}

		public void SetPixel (int x, int y, Color color) {
			if (x >= 0 && x < w && y >= 0 && y < h) pixels[y * w + x] = color;
		}
		public Color[] GetPixels (int x, int y, int blockWidth, int blockHeight) {
			if (x < 0 || y < 0 || x + blockWidth > w || y + blockHeight > h) throw new ArgumentException ("Texture rectangle is out of bounds");
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; row++) Array.Copy (pixels, (y + row) * w + x, block, row * blockWidth, blockWidth);
			return block;
		}
		public void SetPixels (Color[] colors) { SetPixels (0, 0, w, h, colors); }
		public void SetPixels (int x, int y, int blockWidth, int blockHeight, Color[] colors) {
			if (colors.Length < blockWidth * blockHeight) throw new ArgumentException ("Array size must be at least width*height");
			for (int row = 0; row < blockHeight; row++)
				for (int col = 0; col < blockWidth; col++) SetPixel (x + col, y + row, colors[row * blockWidth + col]);
		}
		public void Apply () { }

		// Decodes a PNG and takes its size.
		public bool LoadImage (byte[] data) {
			Png png;
			try { png = Png.Open (data, (IChunkVisitor)null); } catch (Exception) { return false; }
			Resize (png.Width, png.Height);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++) {
					Pixel p = png.GetPixel (x, h - 1 - y);
					pixels[y * w + x] = new Color32 (p.R, p.G, p.B, p.A);
				}
			return true;
		}

		// Reads the screen, which is always blank black here.
		public void ReadPixels (Rect source, int destX, int destY) {
			for (int row = 0; row < (int)source.height; row++)
				for (int col = 0; col < (int)source.width; col++) SetPixel (destX + col, destY + row, Color.black);
		}

		// A blank PNG of the given size (black), for Application.CaptureScreenshot.
		internal static byte[] BlankPng (int width, int height) {
			return PngBuilder.Create (width, height, false).Save ();
		}
	}
}

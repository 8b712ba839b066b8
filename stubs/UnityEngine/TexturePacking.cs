// Stand-in for Unity (UnityEngine): Texture2D.PackTextures, a real packing of textures into one atlas.
using System;

namespace UnityEngine
{
	public partial class Texture2D
	{
		/// <summary>
		/// Packs the textures into this one shelf by shelf, tallest first, sizing it to powers of two up to
		/// maximumAtlasSize and halving the textures while they don't fit; returns their rects in uv (0..1), in the order given.
		/// </summary>
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize = 2048)
		{
			int n = textures.Length;
			var rects = new Rect[n];
			if (n == 0)
				return rects;
			var order = new int[n];
			for (int i = 0; i < n; i++)
				order[i] = i;
			Array.Sort(order, (a, b) => textures[b].height.CompareTo(textures[a].height));
			var w = new int[n];
			var h = new int[n];
			var x = new int[n];
			var y = new int[n];
			for (float scale = 1f; ; scale *= 0.5f)
			{
				long area = 0;
				int widest = 1;
				for (int i = 0; i < n; i++)
				{
					w[i] = Math.Max(1, (int)(textures[i].width * scale));
					h[i] = Math.Max(1, (int)(textures[i].height * scale));
					area += (long)(w[i] + padding) * (h[i] + padding);
					widest = Math.Max(widest, w[i]);
				}
				for (int width = PowerOfTwo(Math.Max(widest, (int)Math.Sqrt(area))); width <= maximumAtlasSize; width *= 2)
				{
					int used = Shelve(order, w, h, x, y, padding, width);
					int height = PowerOfTwo(used);
					if (height > maximumAtlasSize)
						continue;
					if (height > width && width * 2 <= maximumAtlasSize)
						continue;
					Resize(width, height);
					for (int i = 0; i < n; i++)
					{
						var source = textures[i];
						for (int py = 0; py < h[i]; py++)
							for (int px = 0; px < w[i]; px++)
								SetPixel(x[i] + px, y[i] + py, source.GetPixel(px * source.width / w[i], py * source.height / h[i]));
						rects[i] = new Rect((float)x[i] / width, (float)y[i] / height, (float)w[i] / width, (float)h[i] / height);
					}
					return rects;
				}
			}
		}

		static int Shelve(int[] order, int[] w, int[] h, int[] x, int[] y, int padding, int width)
		{
			int cx = 0, cy = 0, shelf = 0;
			foreach (var i in order)
			{
				if (cx > 0 && cx + w[i] > width)
				{
					cy += shelf;
					cx = 0;
					shelf = 0;
				}
				x[i] = cx;
				y[i] = cy;
				cx += w[i] + padding;
				shelf = Math.Max(shelf, h[i] + padding);
			}
			return cy + shelf;
		}

		static int PowerOfTwo(int value)
		{
			int p = 1;
			while (p < value)
				p *= 2;
			return p;
		}
	}
}

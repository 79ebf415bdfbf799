/*
 * RGBA colour with float channels, plus named constants; nothing clamps the channels, so values
 * above 1 are kept.
 */
using System;

namespace Phase.NET.Modules {
	[Serializable]
	public struct ColorHDR {
		public float R;
		public float G;
		public float B;
		public float A;

		public static readonly ColorHDR White = new ColorHDR (1f, 1f, 1f);
		public static readonly ColorHDR Black = new ColorHDR (0f, 0f, 0f);
		public static readonly ColorHDR Red = new ColorHDR (1f, 0f, 0f);
		public static readonly ColorHDR DarkRed = new ColorHDR (0.5f, 0f, 0f);
		public static readonly ColorHDR Green = new ColorHDR (0f, 1f, 0f);
		public static readonly ColorHDR Blue = new ColorHDR (0f, 0f, 1f);
		public static readonly ColorHDR Yellow = new ColorHDR (1f, 1f, 0f);
		/// <summary>
		/// The gray constructor sets R, G and B to one value with full alpha.
		/// </summary>
		public static readonly ColorHDR Gray = new ColorHDR (0.5f);
		public static readonly ColorHDR LightGray = new ColorHDR (0.75f);
		public static readonly ColorHDR DarkGray = new ColorHDR (0.25f);
		public static readonly ColorHDR Transparent = new ColorHDR (0f, 0f, 0f, 0f);
		/// <summary>
		/// Same channels as White; Transparent is black with zero alpha.
		/// </summary>
		public static readonly ColorHDR Solid = new ColorHDR (1f, 1f, 1f, 1f);

		public ColorHDR (float _r, float _g, float _b) : this (_r, _g, _b, 1f) {
		}

		public ColorHDR (float _r, float _g, float _b, float _a) {
			this.R = _r;
			this.G = _g;
			this.B = _b;
			this.A = _a;
		}

		/// <summary>
		/// Keeps the RGB of another colour and replaces only its alpha.
		/// </summary>
		public ColorHDR (ColorHDR _color, float _a) : this (_color.R, _color.G, _color.B, _a) {
		}

		public ColorHDR (float _gray) : this (_gray, _gray, _gray, 1f) {
		}

		public static ColorHDR FromBytes (byte _r, byte _g, byte _b, byte _a = 255) {
			// Maps each byte from 0–255 to 0–1: 255 gives 1 and 128 about 0.502; alpha defaults to
			// fully opaque.
			return new ColorHDR (_r / 255f, _g / 255f, _b / 255f, _a / 255f);
		}
	}
}

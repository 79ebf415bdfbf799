// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.Color): an 8-bit RGBA colour; float channels are clamped to 0..1 and scaled to 0..255 as XNA does.
using System;

namespace Microsoft.Xna.Framework.Graphics {
	public struct Color {
		private byte mR;
		private byte mG;
		private byte mB;
		private byte mA;

		public byte R { get { return mR; } }
		public byte G { get { return mG; } }
		public byte B { get { return mB; } }
		public byte A { get { return mA; } }

		public Color(byte _r, byte _g, byte _b, byte _a) {
			mR = _r;
			mG = _g;
			mB = _b;
			mA = _a;
		}

		public Color(float _r, float _g, float _b, float _a) {
			mR = ToByte(_r);
			mG = ToByte(_g);
			mB = ToByte(_b);
			mA = ToByte(_a);
		}

		private static byte ToByte(float _value) {
			if (float.IsNaN(_value) || _value <= 0f) {
				return 0;
			}
			if (_value >= 1f) {
				return 255;
			}
			return (byte)Math.Round(_value * 255f);
		}
	}
}

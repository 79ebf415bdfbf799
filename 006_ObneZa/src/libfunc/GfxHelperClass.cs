using Phase.NET;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
#if SOLLETIX_WINDOWS
#endif

using ObneZa.AdvObjects;
using ObneZa.AdvType;
using ObneZa.Visual;
using ObneZa.Visual2D;
using ObneZa.libfunc;
using ObneZa.midenor;



namespace ObneZa.libfunc
{
	// Color Class
	public class GfxColor
	{
		private ColorHDR mColor;

		public GfxColor(int _r, int _g, int _b)
		{
			mColor = new ColorHDR(_r, _g, _b);
		}

		public void SetColor(int _r, int _g, int _b)
		{
			mColor = new ColorHDR(_r, _g, _b);
		}

		public ColorHDR GetOSColor()
		{
			return mColor;
		}

		public void CopyOSColor(ColorHDR _oscol)
		{
			mColor.R = _oscol.R;
			mColor.G = _oscol.G;
			mColor.B = _oscol.B;
			mColor.A = _oscol.A;
		}
	}
}

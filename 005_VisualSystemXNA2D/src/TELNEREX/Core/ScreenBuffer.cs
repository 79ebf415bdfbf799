using Phase.NET.Modules;
using Phase.NET.GfxBase;
using Phase.NET.Base;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace TELNEREX.Core
{
	public class ScreenBuffer : DrawableBitmap2D, IScreen
	{
		/// <summary>
		/// Screen and buffer width is 1024
		/// </summary>
		public const float SCREEN_WIDTH = 1024.0f;
		/// <summary>
		/// Screen and buffer height is 768
		/// </summary>
		public const float SCREEN_HEIGHT = 768.0f;



		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="_gfxsys">Graphics system</param>
		internal ScreenBuffer(GfxSys _gfxsys) : base(_gfxsys, SCREEN_WIDTH, SCREEN_HEIGHT)
		{
			
		}

		
		/// <summary>
		/// Internal function - resets the buffer on device resets.
		/// </summary>
		/// <param name="_gfxsys">Graphics system to reset buffer in.</param>
		internal override void Reset(GfxSys _gfxsys)
		{
			// Reset
			mResetCounter = _gfxsys.ResetCounter;

			// The target is rebuilt at the buffer size on every device reset. PreserveContents
			// keeps its pixels when it is set as the target again.
			int width = (int)mSize.X;
			int height = (int)mSize.Y;

			mRT = new RenderTarget2D (_gfxsys.Device, width, height, 
				1, SurfaceFormat.Color, RenderTargetUsage.PreserveContents);
		}

		/// <summary>
		/// Rounds up to a power of two by spreading the highest set bit downward and then adding
		/// one. For example, 600 becomes 599, then 1023, then 1024. Exact powers are returned
		/// unchanged, and 0 gives 0.
		/// </summary>
		int NextPowerOfTwo(int _n)
		{
			int 
				k = _n - 1;
			
			k |= (k>>1);
			k |= (k>>2);
			k |= (k>>4); 
			k |= (k>>8);
			k |= (k>>16);
			k++;

			return k;
		}

		long NextPowerOfTwo(long _n)
		{
			long 
				k = _n - 1;
			
			k |= (k>>1);
			k |= (k>>2);
			k |= (k>>4); 
			k |= (k>>8);
			k |= (k>>16);
			k |= (k>>32);
			k++;

			return k;
		}

	}
}

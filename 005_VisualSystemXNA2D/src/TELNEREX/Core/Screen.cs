using Phase.NET.GfxBase;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace TELNEREX.Core
{
  public class Screen : DrawableBitmap2D, IScreen
  {
    private bool mRenderingStarted = false;

    /// <summary>
    /// The size is taken from the device viewport once, at construction.
    /// </summary>
    internal Screen(GfxSys _gfxsys)
      : base(_gfxsys, _gfxsys.Device.Viewport.Width, _gfxsys.Device.Viewport.Height, null)
    {

    }

    internal override void Reset(GfxSys _gfxsys)
    {
      // Only syncs the reset counter. Nothing is recreated here.
      mResetCounter = _gfxsys.ResetCounter;
    }

    public override bool BeginDraw()
    {
      if (!this.mGfxSys.ReadyToRender)
      {
        return false;
      }

      // Make sure that we're rendering to the screen:
      if (this.mGfxSys.CurrentRT != this.mGfxSys.Screen && this.mGfxSys.Screen != null)
      {
        this.mGfxSys.Screen.BeginDraw();
      }

      // Start rendering:
      if (this.mRenderingStarted == false)
      {
        this.mGfxSys.StartRendering();
        this.mRenderingStarted = true;
      }
      return true;
    }

    public override void EndDraw()
    {
      if (!this.mGfxSys.ReadyToRender)
      {
        // When not ready, buffers are still flipped, but the rendering flag is left untouched.
        this.mGfxSys.FlipBuffers();
        return;
      }

      // Because we now allow multiple BeginDraw() calls without EndDraw() calls, we need to make sure
      // that rendering was started:
      if (this.mRenderingStarted == true)
      {
        // Any other active render target is ended before rendering stops.
        if (this.mGfxSys.CurrentRT != this && this.mGfxSys.CurrentRT != null)
        {
          this.mGfxSys.CurrentRT.EndDraw();
        }

        this.mGfxSys.StopRendering();
        this.mGfxSys.FlipBuffers();
        // Clearing the flag lets the next BeginDraw start rendering again.
        this.mRenderingStarted = false;
      }
    }
  }
}

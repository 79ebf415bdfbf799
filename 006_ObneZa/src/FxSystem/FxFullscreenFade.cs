/*
 * Fullscreen black fade built on FxBitmap2D's colour animation. Start and end values are inverted
 * into alpha, so a value of 1 leaves the scene visible and 0 covers it in black. When started, it
 * animates alpha over the fade time, renders under the GUI and raises FadeCompleteEvent when the
 * alpha animator finishes. Its rendering ignores any bitmap.
 */
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using System;
using ObneZa.Defines;

namespace ObneZa.FxSystem
{
  [Serializable]
  public class FxFullscreenFade : FxBitmap2D
  {
    private readonly float mStartVal;
    private readonly float mEndVal;
    private readonly float mFadeTime;
    private Effect mAlphaAnimator;

    public event FxFullscreenFade.FadeComplete FadeCompleteEvent;

    public FxFullscreenFade()
    {
    }

    public FxFullscreenFade(float _predelay, float _time, float _startVal, float _endVal, bool _stayAtEnd = false)
    {
      this.PreDelay = _predelay;
      // With _stayAtEnd, no TimeOut is set here, so the effect keeps drawing at its final alpha.
      if (!_stayAtEnd)
        this.TimeOut = _time;
      this.mFadeTime = _time;
      this.mStartVal = _startVal;
      this.mEndVal = _endVal;
    }

    /// <summary>
    /// Smears the highest set bit downward to round up to a power of two. For example, 100 becomes
    /// 99, then 127, then 128; exact powers such as 64 stay 64.
    /// </summary>
    private int NextPowOf2(int _num)
    {
      --_num;
      for (int index = 1; index < 32; index *= 2)
        _num |= _num >> index;
      ++_num;
      return _num;
    }

    protected override void _OnStart()
    {
      base._OnStart();
      this.mAlphaAnimator = this.AddAlphaAnimator(0.0f, this.mFadeTime, 1f - this.mStartVal, 1f - this.mEndVal);
      this.mAlphaAnimator.DoneEvent += new IsDone(this.alpha_DoneEvent);
      // This is set after base._OnStart, so it replaces the OnTopOfGUI layer that base start gives
      // GUI effects.
      this.RenderLayer = ObneZa.Defines.RenderLayer.UnderGUI;
    }

    private void alpha_DoneEvent(Effect _sender, bool _forced)
    {
      if (this.FadeCompleteEvent == null)
        return;
      this.FadeCompleteEvent();
    }

    protected override void _Render(IGfxSys _gfx, ObneZa.Defines.RenderLayer _layer)
    {
      if (_layer != this.RenderLayer)
        return;
      // Only the alpha of the animated colour is used; the rectangle is always black.
      _gfx.Screen.DrawFilledRectangle(_gfx.Screen.Area, new ColorHDR(0.0f, 0.0f, 0.0f, this.Color.Value.A));
    }

    protected override void _OnIsDone()
    {
      base._OnIsDone();
      if (this.mAlphaAnimator == null)
        return;
      // Detaches the handler so a finished fade no longer raises FadeCompleteEvent.
      this.mAlphaAnimator.DoneEvent -= new IsDone(this.alpha_DoneEvent);
    }

    public delegate void FadeComplete();
  }
}

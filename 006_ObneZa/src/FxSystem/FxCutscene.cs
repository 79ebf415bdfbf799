/*
 * Cutscene effect that plays its Screens list as a chain of FxText2D child effects run by the
 * parallelizer. When queued, it builds one child per screen, centred on the screen and timed so
 * that each fades in, holds and fades out. When started, it pauses the world GUI and adds a Skip
 * button that ends the cutscene early. Finishing removes the button and unpauses.
 */
using Phase.NET.GUI;
using Phase.NET.Modules;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using ObneZa.Defines;

namespace ObneZa.FxSystem
{
  [Serializable]
  public class FxCutscene : EffectParallelizer
  {
    [NonSerialized]
    private Button mSkipButton;

    [Category("Cutscene")]
    [Description("List of screens to show")]
    public List<FxCutscene.Screen> Screens
    {
      get
      {
        return this.mScreens;
      }
      set
      {
        this.mScreens = value;
      }
    }

    private List<FxCutscene.Screen> mScreens = new List<FxCutscene.Screen>();

    public FxCutscene()
    {
    }

    protected override void _OnQueued()
    {
      // The cutscene itself is a GUI effect, while each child below is marked as non-GUI.
      this.IsGuiEffect = true;
      float preDelay = 0.0f;
      foreach (Screen screen in this.Screens)
      {
        FxText2D fxText2D = new FxText2D();
        fxText2D.BitmapToken = screen.BitmapToken;
        fxText2D.TextToken = screen.TextToken;
        fxText2D.TextRect = new Rectangle2D<float>(screen.TextPos, screen.TextSize);
        fxText2D.IsGuiEffect = false;
        // Each child lives for ScreenTime plus 0.4: a 0.2 fade-in, the hold, then a 0.2 fade-out
        // starting at ScreenTime + 0.2.
        fxText2D.TimeOut = screen.ScreenTime + 0.4f;
        fxText2D.AddAlphaAnimator(0.0f, 0.2f, 0.0f, 1f);
        fxText2D.AddAlphaAnimator(screen.ScreenTime + 0.2f, 0.2f, 1f, 0.0f);
        fxText2D.PreDelay = preDelay;
        fxText2D.Origin = Origin.Center;
        fxText2D.Position = new Position2D<float>(this.Director.Context.GfxSys.Screen.Width / 2f, this.Director.Context.GfxSys.Screen.Height / 2f);
        this.AddEffect(fxText2D);
        // The next screen starts as this one begins fading out, so the fades overlap. With screens
        // of 3 and 2 seconds, the second starts at 3.2 and the first ends at 3.4.
        preDelay += screen.ScreenTime + 0.2f;
      }
    }

    protected override void _OnStart()
    {
      base._OnStart();
      this.Director.AdvWorldRef.GUIScreenPause = true;
      int width = (int) this.Director.Context.GfxSys.Screen.Width;
      int height = (int) this.Director.Context.GfxSys.Screen.Height;
      // The 200x30 button is anchored to the bottom-right corner of the screen.
      this.mSkipButton = new Button(width - 200, height - 30, 200f, 30f);
      this.mSkipButton.Text = this.Director.TexId.GetTextForToken("TXTSYSTEM_SKIP_BUTTON");
      // Clicking the button calls OnIsDone, so skipping and finishing normally both reach
      // _OnIsDone.
      this.mSkipButton.Activated += new ActivatedHandler(e => this.OnIsDone());
      this.Director.Context.GuiManager.Add(this.mSkipButton);
    }

    protected override void _OnIsDone()
    {
      this.Director.Context.GuiManager.Remove(this.mSkipButton);
      this.Director.AdvWorldRef.GUIScreenPause = false;
    }

    /// <summary>
    /// Serializable editor data for one cutscene image, its text and its display time.
    /// </summary>
    [Serializable]
    public class Screen
    {
      [Editor("SharedControls.PropGridSupport.ResourceTokenEditor, SharedControls", typeof (UITypeEditor))]
      [Description("Token of bitmap to show")]
      public string BitmapToken { get; set; }

      [Description("Token of text to show")]
      public string TextToken { get; set; }

      [Description("Top left position of text area")]
      public Position2D<float> TextPos { get; set; }

      [Description("Width and height of text area")]
      public Position2D<float> TextSize { get; set; }

      [Description("Time in seconds the picture is displayed")]
      public float ScreenTime { get; set; }

      public override string ToString()
      {
        // Shows "not-set" when no bitmap token is set.
        return this.BitmapToken ?? "not-set";
      }
    }
  }
}

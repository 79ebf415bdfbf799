/*
 * Serializable 2D effect that draws one bitmap as a sprite. Its colour, position, X/Y scale,
 * rotation and a darkening overlay are animatable values registered by name, so AddValueAnimator
 * calls can address them as "Color", "ScaleX" and so on. The bitmap can be given directly or
 * loaded lazily from BitmapToken at the first render. Rendering converts the position to a centre
 * point based on CoordMode and Origin, draws the sprite, and then optionally draws a black overlay
 * whose alpha is Darken. The helper methods build linear scale and alpha animators relative to the
 * current or default scale.
 */
using Phase.NET;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using ObneZa.Defines;

namespace ObneZa.FxSystem
{
  [Serializable]
  public class FxBitmap2D : Effect
  {
    /// <summary>
    /// Not serialized; after deserialization it is null until _Render reloads it from mBitmapToken.
    /// </summary>
    [NonSerialized]
    private IBitmap2D mBitmap;
    private readonly AnimatableColor mColor;
    private readonly AnimatablePosition2D mPos;
    private readonly AnimatableFloat mScaleX;
    private readonly AnimatableFloat mScaleY;
    private readonly AnimatableFloat mRotation;
    private readonly AnimatableFloat mDarken;
    private Origin mOrigin;
    private string mBitmapToken;
    /// <summary>
    /// Absolute uses mPos as pixels; any other mode treats it as a fraction of the screen size.
    /// </summary>
    private CoordMode mCoordMode;
    private RenderLayer mRenderLayer;

    [Description("Defines the origin of this bitmap's coordinate system")]
    public Origin Origin
    {
      get
      {
        return this.mOrigin;
      }
      set
      {
        this.mOrigin = value;
      }
    }

    [Editor("SharedControls.PropGridSupport.ResourceTokenEditor, SharedControls", typeof (UITypeEditor))]
    public string BitmapToken
    {
      get
      {
        return this.mBitmapToken;
      }
      set
      {
        this.mBitmapToken = value;
      }
    }

    public RenderLayer RenderLayer
    {
      get
      {
        return this.mRenderLayer;
      }
      set
      {
        this.mRenderLayer = value;
      }
    }

    [XmlIgnore]
    public IBitmap2D Bitmap
    {
      get
      {
        return this.mBitmap;
      }
      set
      {
        this.mBitmap = value;
      }
    }

    public AnimatableColor Color
    {
      get
      {
        return this.mColor;
      }
    }

    public float ScaleX
    {
      get
      {
        return this.mScaleX.Value;
      }
      // Sets DefaultValue as well as Value. The pulse and factor animators scale from and return
      // to DefaultValue.
      set
      {
        this.mScaleX.Value = value;
        this.mScaleX.DefaultValue = value;
      }
    }

    public float ScaleY
    {
      get
      {
        return this.mScaleY.Value;
      }
      set
      {
        this.mScaleY.Value = value;
        this.mScaleY.DefaultValue = value;
      }
    }

    /// <summary>
    /// Returns 0 while no bitmap is set or loaded.
    /// </summary>
    public float ScaledWidth
    {
      get
      {
        if (this.mBitmap == null)
          return 0.0f;
        return this.mScaleX.Value * this.mBitmap.Width;
      }
    }

    public float ScaledHeight
    {
      get
      {
        if (this.mBitmap == null)
          return 0.0f;
        return this.mScaleY.Value * this.mBitmap.Height;
      }
    }

    public AnimatableFloat Darken
    {
      get
      {
        return this.mDarken;
      }
    }

    public Position2D<float> Position
    {
      get
      {
        return this.mPos.Value;
      }
      set
      {
        this.mPos.Value = value;
      }
    }

    public CoordMode CoordMode
    {
      get
      {
        return this.mCoordMode;
      }
      set
      {
        this.mCoordMode = value;
      }
    }

    public float Rotation
    {
      get
      {
        return this.mRotation.Value;
      }
      set
      {
        this.mRotation.Value = value;
      }
    }

    /// <summary>
    /// Both constructors create every animatable before registering, so no registered entry is
    /// null. The default colour is opaque white in both.
    /// </summary>
    public FxBitmap2D()
    {
      this.mPos = new AnimatablePosition2D(new Position2D<float>());
      this.mScaleX = new AnimatableFloat(1f);
      this.mScaleY = new AnimatableFloat(1f);
      this.mColor = new AnimatableColor(new ColorHDR(1f, 1f, 1f, 1f));
      this.mDarken = new AnimatableFloat(0.0f);
      this.mRotation = new AnimatableFloat(0.0f);
      this.RegisterAnimatableValues();
    }

    public FxBitmap2D(float _predelay, float _time, IBitmap2D _bmp, float _xpos, float _ypos)
    {
      this.TimeOut = _time;
      this.PreDelay = _predelay;
      this.mBitmap = _bmp;
      this.mPos = new AnimatablePosition2D(new Position2D<float>(_xpos, _ypos));
      this.mColor = new AnimatableColor(ColorHDR.White);
      this.mScaleX = new AnimatableFloat(1f);
      this.mScaleY = new AnimatableFloat(1f);
      this.mDarken = new AnimatableFloat(0.0f);
      this.mRotation = new AnimatableFloat(0.0f);
      this.RegisterAnimatableValues();
    }

    /// <summary>
    /// The keys here are the names the Add*Animator helpers pass to AddValueAnimator. Calling this
    /// twice on one instance would add the same keys again.
    /// </summary>
    private void RegisterAnimatableValues()
    {
      this.mAnimatableValues.Add("Color", this.mColor);
      this.mAnimatableValues.Add("Position", this.mPos);
      this.mAnimatableValues.Add("ScaleX", this.mScaleX);
      this.mAnimatableValues.Add("ScaleY", this.mScaleY);
      this.mAnimatableValues.Add("Darken", this.mDarken);
      this.mAnimatableValues.Add("Rotation", this.mRotation);
    }

    public override void _Process(float _timedelta)
    {
      base._Process(_timedelta);
    }

    protected override void _OnStart()
    {
      base._OnStart();
      // GUI effects are forced onto OnTopOfGUI when they start, which overrides any serialized
      // RenderLayer.
      if (!this.IsGuiEffect)
        return;
      this.mRenderLayer = ObneZa.Defines.RenderLayer.OnTopOfGUI;
    }

    protected override void _Render(IGfxSys _gfx, ObneZa.Defines.RenderLayer _layer)
    {
      // Render is called once per layer; the effect draws only on its own layer.
      if (_layer != this.mRenderLayer)
        return;
      base._Render(_gfx, _layer);
      if (this.mBitmap == null)
      {
        this.LoadBitmap();
        if (this.mBitmap == null)
          return;
      }
      float width = this.mBitmap.Width * this.mScaleX.Value;
      float height = this.mBitmap.Height * this.mScaleY.Value;
      float x;
      float y;
      if (this.mCoordMode == CoordMode.Absolute)
      {
        x = this.mPos.Value.X;
        y = this.mPos.Value.Y;
      }
      else
      {
        // For example, an X of 0.5 on a 1280-pixel-wide screen gives 640.
        x = this.mPos.Value.X * this.Director.Context.GfxSys.Screen.Width;
        y = this.mPos.Value.Y * this.Director.Context.GfxSys.Screen.Height;
      }
      // This turns the position into the sprite's centre. For TopLeft at (100,50) with a 64x32
      // size, the centre is (132,66), so left and top come back to 100 and 50. Origin values with
      // no case here, such as Center, use the position as the centre.
      switch (this.mOrigin)
      {
        case Origin.TopLeft:
          x += width / 2f;
          y += height / 2f;
          break;
        case Origin.Top:
          y += height / 2f;
          break;
        case Origin.Bottom:
          y -= height / 2f;
          break;
      }
      float left = x - width / 2f;
      float top = y - height / 2f;
      Rectangle2D<float> posDest = new Rectangle2D<float>(left, top, width, height);
      _gfx.Screen.DrawSprite(this.mBitmap, this.mBitmap.Area, posDest, this.mColor.Value, this.mRotation.Value);
      // The overlay covers the same destination rectangle as the sprite and is skipped when Darken
      // is exactly 0.
      if (this.mDarken.Value == 0.0f)
        return;
      _gfx.Screen.DrawFilledRectangle(posDest, new ColorHDR(0.0f, 0.0f, 0.0f, this.mDarken.Value));
    }

    /// <summary>
    /// Loads the bitmap from bitmap token by querying the director's resource manager.
    /// </summary>
    protected void LoadBitmap()
    {
      // With no token, mBitmap stays null and _Render returns without drawing.
      if (this.mBitmapToken == null || string.IsNullOrEmpty(this.mBitmapToken))
        return;
      this.mBitmap = this.Director.ResourceManager.GetBitmap2D(this.mBitmapToken);
    }

    /// <summary>
    /// Scales the image by the given factor and back to its default scale within the given time.
    /// </summary>
    /// <param name="_predelay"></param>
    /// <param name="_time"></param>
    public void AddScaleAnimator_Pulse(float _predelay, float _time, float _scaleFactor)
    {
      // The first pair runs from _predelay for half of _time toward DefaultValue times the factor.
      // For example, with _time 1, factor 1.5 and default 1, the scale grows to 1.5 by 0.5 and
      // returns to 1 by 1.0.
      FloatAnimLinear _anim1 = new FloatAnimLinear(_predelay, _time / 2f, this.mScaleX.DefaultValue * _scaleFactor);
      FloatAnimLinear _anim2 = new FloatAnimLinear(_predelay, _time / 2f, this.mScaleY.DefaultValue * _scaleFactor);
      this.AddValueAnimator("ScaleX", _anim1);
      this.AddValueAnimator("ScaleY", _anim2);
      // The second pair starts exactly where the first ends and heads back to DefaultValue.
      FloatAnimLinear _anim1_1 = new FloatAnimLinear(_predelay + _time / 2f, _time / 2f, this.mScaleX.DefaultValue);
      FloatAnimLinear _anim2_1 = new FloatAnimLinear(_predelay + _time / 2f, _time / 2f, this.mScaleY.DefaultValue);
      this.AddValueAnimator("ScaleX", _anim1_1);
      this.AddValueAnimator("ScaleY", _anim2_1);
    }

    /// <summary>
    /// Scales the image by the given factor of its default scale.
    /// </summary>
    /// <param name="_predelay"></param>
    /// <param name="_time"></param>
    public void AddScaleAnimator(float _predelay, float _time, float _scaleFactor)
    {
      // The target is relative to DefaultValue, not to the current animated value.
      FloatAnimLinear _anim1 = new FloatAnimLinear(_predelay, _time, this.mScaleX.DefaultValue * _scaleFactor);
      FloatAnimLinear _anim2 = new FloatAnimLinear(_predelay, _time, this.mScaleY.DefaultValue * _scaleFactor);
      this.AddValueAnimator("ScaleX", _anim1);
      this.AddValueAnimator("ScaleY", _anim2);
    }

    /// <summary>
    /// Adds a linear animation for the bitmap alpha. The value of 1 means opaque, 0 means fully transparent.
    /// </summary>
    /// <param name="_time"></param>
    public ColorAnim AddAlphaAnimator(float _predelay, float _time, float _start, float _end)
    {
      ColorHDR colorHdr = this.Color.Value;
      // Keeps the current RGB and animates only alpha. The animator is returned so callers can
      // subscribe to its DoneEvent, as FxFullscreenFade does.
      ColorAnim _anim = new ColorAnim(_predelay, _time, new ColorHDR(colorHdr.R, colorHdr.G, colorHdr.B, _start), new ColorHDR(colorHdr.R, colorHdr.G, colorHdr.B, _end));
      this.AddValueAnimator("Color", _anim);
      return _anim;
    }

    public void AddScaleAnimator(float _predelay, float _time, float _destWidth, float _destHeight)
    {
      // The current scales are saved because ScaleToPixelSize overwrites them to compute the
      // target.
      float scaleX = this.ScaleX;
      float scaleY = this.ScaleY;
      // Without a bitmap this changes nothing, so the animators run from the current scale to the
      // same scale.
      this.ScaleToPixelSize(_destWidth, _destHeight);
      FloatAnimLinear _anim1 = new FloatAnimLinear(_predelay, _time, scaleX, this.ScaleX);
      FloatAnimLinear _anim2 = new FloatAnimLinear(_predelay, _time, scaleY, this.ScaleY);
      this.AddValueAnimator("ScaleX", _anim1);
      this.AddValueAnimator("ScaleY", _anim2);
      // This restores the starting scale so the animation begins from it. Because it goes through
      // the setters, DefaultValue also becomes the starting scale.
      this.ScaleX = scaleX;
      this.ScaleY = scaleY;
    }

    /// <summary>
    /// Scales the object's width and height to the desired pixel size.
    /// </summary>
    /// <param name="_width"></param>
    /// <param name="_height"></param>
    public void ScaleToPixelSize(float _width, float _height)
    {
      if (this.mBitmap == null)
        return;
      // Sets Value only, leaving DefaultValue untouched. For example, a 64-pixel-wide bitmap and a
      // _width of 128 give a scale of 2.
      this.mScaleX.Value = _width / this.mBitmap.Width;
      this.mScaleY.Value = _height / this.mBitmap.Height;
    }
  }
}

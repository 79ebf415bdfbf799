/*
 * Registers an XNA 2D graphics factory as the shared factory instance and builds the concrete
 * font, object manager, sprite and text objects. Initialize stores one instance in the base
 * class's static field. The create methods downcast the given graphics system to the concrete type
 * their objects need.
 */
using System;
using Phase.NET.GfxBase;
using VisualSystemXNA2D.Visual;

namespace VisualSystemXNA2D.Core
{
  public class GfxFactoryXNA2D : GfxFactory
  {
    public static void Initialize()
    {
      // A second call throws instead of replacing the stored instance.
      if (GfxFactory.mInstance == null)
      {
        GfxFactory.mInstance = new GfxFactoryXNA2D();
        return;
      }
      else
      {
        throw new ApplicationException("Already initialized.");
      }
    }

    public override IBitmapFont CreateBitmapFont(IGfxSys _gfxsys)
    {
      // The cast throws InvalidCastException for a graphics system of any other implementation;
      // the same holds for CreateObjectMgr.
      TELNEREX.Core.GfxSys xnasys = (TELNEREX.Core.GfxSys)_gfxsys;
      return new TELNEREX.Core.BitmapFont(xnasys);
    }

    public override IObjectMgr CreateObjectMgr(IGfxSys _gfxsys)
    {
      TELNEREX.Core.GfxSys xnasys = (TELNEREX.Core.GfxSys)_gfxsys;
      return new TELNEREX.Core.ObjectMgr(xnasys);
    }

    public override ISpriteObject CreateSpriteObject()
    {
      return new TELNEREX.Core.SpriteObject();
    }

    public override ITextObject CreateTextObject()
    {
      return new TELNEREX.Core.TextObject();
    }

    public GfxFactoryXNA2D()
      : base()
    {

    }
  }
}

/*
 * Abstract factory reached through a static Instance, which stays null until a subclass assigns
 * mInstance. Implementations build the visual manager context from the engine's services and list
 * the available effect types.
 */
using Phase.NET;
using Phase.NET.GfxBase;
using System;
using ObneZa.effect;
using ObneZa.FxSystem;
using ObneZa.libfunc;
using ObneZa.res;
using ObneZa.Visual;

namespace ObneZa.Interfaces
{
  public abstract class AdvSysFactory
  {
    protected static AdvSysFactory mInstance;

    public static AdvSysFactory Instance
    {
      get
      {
        return AdvSysFactory.mInstance;
      }
    }

    public abstract VisualManagerContext CreateVisualManagerContext(IGfxSys _gfxsys, ISoundManager _mgr, UnifiedGameResourceManager _reman, TextIDManager _texid, TextManager _txtmanager, IObjectMgr _objmgr, TextLineManager _txtlinemgr, EffectManager _fxmgr, Director _director, object _guimgr);

    public abstract Type[] GetEffectTypes();
  }
}

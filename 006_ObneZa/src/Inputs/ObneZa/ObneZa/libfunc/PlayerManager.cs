using Phase.NET.GfxBase;
using Phase.NET.Scripting;
using Phase.NET.Base;
using Phase.NET.Assets;
using Phase.NET.GfxEvents;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;

namespace ObneZa.libfunc
{
    /// <summary>
    /// management class for game players
    /// </summary>
  public class PlayerManager
  {
    public PlayerManager()
    {
    }
  }
}

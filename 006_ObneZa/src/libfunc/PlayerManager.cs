using Phase.NET.GfxBase;
using Phase.NET.Base;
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

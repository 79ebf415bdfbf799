using Phase.NET;
using Phase.NET.Input;
using Phase.NET.Video;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.Affectors;
using Phase.NET.GfxBase;

using ObneZa;
using ObneZa.UI;
using ObneZa.Helper;
using ObneZa.AdvType;

namespace BraroVel.src
{
    class deponie
    {
    }
}

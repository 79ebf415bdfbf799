/*
 * Declares an empty internal class deponie with no members.
 */
using Phase.NET;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.Affectors;
using Phase.NET.GfxBase;

using ObneZa;
using ObneZa.AdvType;

namespace BraroVel.src
{
    class deponie
    {
    }
}

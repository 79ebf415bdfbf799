using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AI;
using ObneZa.FxSystem;
using Phase.NET.GfxBase;
using Phase.NET.Base;
using Phase.NET.GUI;
using Phase.NET.Modules;
using Phase.NET.GUI.Helper;

namespace ObneZa.Visual2D {
}

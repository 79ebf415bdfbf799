using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AI;
using ObneZa.libfunc.CombatUseSpeed;
using ObneZa.kcsg.Steering;
using ObneZa.FxSystem;
using ObneZa.AdvSys.AdvObjectSystem;
using Phase.NET.GfxBase;
using Phase.NET.Base;
using Phase.NET.GUI;
using Phase.NET.Modules;
using Phase.NET.GUI.Helper;
using phase.net.GUI;

namespace ObneZa.Visual2D {
}

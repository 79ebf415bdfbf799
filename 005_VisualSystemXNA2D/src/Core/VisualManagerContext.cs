/*
 * Extends the shared visual manager context with a GUI manager, so 2D visuals can register buttons
 * beside the base services. The copy constructor shares the same GUI manager reference rather than
 * building a new one.
 */
using TELNEREX.Core;
using Phase.NET.GfxBase;
using Phase.NET.GUI;
using ObneZa.Visual;
using ObneZa.FxSystem;
using ObneZa.libfunc;
using ObneZa.res;
using ObneZa.effect;

namespace VisualSystemXNA2D.Core
{
	public class VisualManagerContextXNA2D : VisualManagerContext
	{
		public VisualManagerContextXNA2D(
			GfxSys _gfxsys,
			ISoundManager _sndmgr,
			UnifiedGameResourceManager _reman,
			TextIDManager _texid,
			TextManager _txtmanager,
			ObjectMgr _objmgr,
			TextLineManager _txtlinemgr,
			EffectManager _fxmgr,
			Director _director,
			GUIManager _guimgr
			)
                : base(_gfxsys, _sndmgr, _reman, _texid, _txtmanager, _objmgr, _txtlinemgr, _fxmgr, _director)
	    {
	    	mGuiManager = _guimgr;
	    }
		
		public VisualManagerContextXNA2D(VisualManagerContextXNA2D _src) : base(_src)
		{
			mGuiManager = _src.mGuiManager;
		}
		
		/// <summary>
		/// Overridden so that copying through the base type still yields the XNA2D type; the 2D
		/// visuals cast VisualContext to it to reach GuiManager.
		/// </summary>
		public override VisualManagerContext CopyMe()
		{
			return new VisualManagerContextXNA2D(this);
		}		
	}
}

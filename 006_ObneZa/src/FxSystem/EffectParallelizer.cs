using System;

using Phase.NET.GfxBase;

using ObneZa;
using ObneZa.Defines;

namespace ObneZa.FxSystem
{
	/// <summary>
	/// Summary description for EffectParallelizer.
	/// </summary>
	[Serializable]
	public class EffectParallelizer : EffectMulti
	{
		public EffectParallelizer()
		{
			mEffects.SortMode = EffectList<Effect>.eSortMode.ByPredelay;
			mEffects.TimeMode = EffectList<Effect>.eTimeMode.Parallel;
		}

		public override void _Process(float _timedelta)
		{
			base._Process (_timedelta);			// call base class function
			
			// process timers and effects. When all of them are done, then OnIsDone()
			// make a copy of the list so we can delete from the main list as we go. Seems to work fine.
			bool _alldone = true;
			// Iterate a snapshot so effects removed from mEffects during Process don't break the
			// loop; a removed effect still runs this frame.
			System.Collections.Generic.List<Effect> _cloned_effects = new System.Collections.Generic.List<Effect>(this.mEffects);

			foreach (Effect _eff in _cloned_effects)
			{
				_eff.Process(_timedelta);
				// Every effect is processed each frame regardless; an empty list counts as done,
				// so OnIsDone fires at once.
				_alldone = (_alldone && _eff.IsDone);
			}

			if (_alldone == true)
				OnIsDone();
		}
		
		protected override void _Render(IGfxSys _gfx, RenderLayer _layer)
		{	
			base._Render(_gfx, _layer);

			foreach (Effect _eff in this.mEffects)
			{
				_eff.Render(_gfx, _layer);
			}
		}

		public override float GetTotalTime()
		{
			// find the longest running sub-Effect and report that as the time.
			float _maxtime = 0.0f;
			// Parallel children overlap, so the total is the longest child, not the sum: 1.5 and
			// 2.0 give 2.0; empty gives 0.
			foreach (Effect _eff in this.mEffects)
			{
				if (_eff.GetTotalTime() > _maxtime)
					_maxtime = _eff.GetTotalTime();
			}
			return _maxtime;
		}

	}
}

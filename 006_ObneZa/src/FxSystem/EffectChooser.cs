/*
 * An effect that plays one sub-effect picked at random. When it is queued, it draws one entry from
 * its sub-effect list, empties the list and adds back only that entry, which queues it under the
 * Director. Each frame it processes and renders the chosen effect, and it finishes when that
 * effect is done. It also finishes at once if there was nothing to pick from.
 */
namespace ObneZa.FxSystem
{
    using static Phase.NET.Base.Baselib;
    using Phase.NET.GfxBase;
    using System;
    using System.Runtime.CompilerServices;
    using ObneZa;
    using ObneZa.Defines;

    [Serializable]
    public class EffectChooser : EffectMulti
    {
        private Effect mChosen;

        public EffectChooser()
        {
            base.mEffects.SortMode = EffectList<Effect>.eSortMode.None;
            base.mEffects.TimeMode = EffectList<Effect>.eTimeMode.Parallel;
        }

        /// <summary>
        /// Reports the longest sub-effect time and ignores this effect's own PreDelay and TimeOut;
        /// an empty list gives 0.
        /// </summary>
        public override float GetTotalTime()
        {
            float maxTime = 0f;
            foreach (Effect effect in base.mEffects)
            {
                if (effect.GetTotalTime() > maxTime)
                {
                    maxTime = effect.GetTotalTime();
                }
            }
            return maxTime;
        }

        /// <summary>
        /// Replaces EffectMulti's queuing without calling it, so only the chosen effect is ever
        /// queued.
        /// </summary>
        protected override void _OnQueued()
        {
            if (base.mEffects.Count == 0)
            {
                base.OnIsDone();
            }
            else
            {
                // Taking the draw modulo the count keeps the index within the list: with 3
                // sub-effects, a draw of 2501 picks index 2501 % 3 = 2.
                this.mChosen = base.mEffects[(Zufall.Next(base.mEffects.Count * 0x3e8) % base.mEffects.Count)];
                base.mEffects.Clear();
                base.AddEffect(this.mChosen);
            }
        }

        public override void _Process(float _timedelta)
        {
            base._Process(_timedelta);
            bool done = true;
            if (this.mChosen != null)
            {
                this.mChosen.Process(_timedelta);
                done = this.mChosen.IsDone;
            }
            // Also ends the chooser when nothing was chosen.
            if (done)
            {
                base.OnIsDone();
            }
        }

        protected override void _Render(IGfxSys _gfx, RenderLayer _layer)
        {
            base._Render(_gfx, _layer);
            if (this.mChosen != null)
            {
                this.mChosen.Render(_gfx, _layer);
            }
        }
    }
}

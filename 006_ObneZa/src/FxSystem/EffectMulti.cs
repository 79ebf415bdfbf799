/*
 * A container effect that holds a list of sub-effects. The children receive the parent's Director
 * when it is queued, or right away if they are added after queuing. A timeout on the container
 * times out every child and then empties the list. Subclasses such as EffectChooser access the
 * list through the protected field.
 */
namespace ObneZa.FxSystem
{
    using Phase.NET.GfxBase;
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using ObneZa;
    using ObneZa.Defines;

    [Serializable]
    public class EffectMulti : Effect
    {
        protected EffectList<Effect> mEffects;

        public EffectMulti()
        {
            this.mEffects = new EffectList<Effect>(this);
        }

        public Effect AddEffect(Effect _fx)
        {
            // A null argument is ignored and null is returned, so the list never holds null
            // entries.
            if (_fx == null)
            {
                return null;
            }
            this.mEffects.Add(_fx);
            _fx.Parent = this;
            // Directly queues a child added after the container got its Director, because
            // _OnQueued only covers children present at that time.
            if (base.Director != null)
            {
                _fx.OnQueued(base.Director);
            }
            return _fx;
        }

        protected override void _OnQueued()
        {
            base._OnQueued();
            foreach (Effect effect in this.mEffects)
            {
                effect.OnQueued(base.Director);
            }
        }

        /// <summary>
        /// Sub-effects are timed out through the non-forced overload. The list is cleared
        /// afterwards, so the container holds no children once it times out.
        /// </summary>
        protected override void _OnTimeOut(bool _forced)
        {
            base._OnTimeOut(_forced);
            foreach (Effect effect in this.mEffects)
            {
                effect.OnTimeOut();
            }
            this.mEffects.Clear();
        }

        [Description("List of sub effects."), Editor("SharedControls.PropGridSupport.EffectListEditor, SharedControls", typeof(UITypeEditor)), Category("General")]
        public EffectList<Effect> SubEffects
        {
            get
            {
                return this.mEffects;
            }
            set
            {
                this.mEffects = value;
            }
        }
    }
}

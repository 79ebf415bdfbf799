/*
 * Runs a timed effect through a lifecycle. OnQueued hands the Director to the effect and its
 * animators. Process, called every frame, moves the state from PreDelay to Running and, if a
 * timeout is set, on to Done through OnTimeOut. OnIsDone makes the move to Done only once and
 * raises DoneEvent. Animators in Modifiers are processed after the effect's own _Process hook, and
 * subclasses add behaviour through the underscore-prefixed virtual methods. Render draws only
 * while the effect is running, and Clone makes a deep copy through binary serialization.
 */
namespace ObneZa.FxSystem
{
    using Phase.NET.GfxBase;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Xml.Serialization;
    using ObneZa.Defines;

    [Editor("SharedControls.PropGridSupport.EffectEditor, SharedControls", typeof(UITypeEditor)), TypeConverter("SharedControls.PropGridSupport.EffectConverter, SharedControls"), Serializable]
    public class Effect : ICloneable
    {
        private string mEffectToken = "not-set";
        protected OverridableParameters mOverridableParams;
        /// <summary>
        /// Starts at PreDelay, the enum's first member, so every new effect waits out its predelay
        /// before OnStart.
        /// </summary>
        private eState mState;
        private bool mIsGuiEffect;
        /// <summary>
        /// Held as an AnimatableFloat, so the TimeOut property reads and writes its Value.
        /// </summary>
        private AnimatableFloat mTimeOut = new AnimatableFloat(0f);
        private DeletedOn mPriority;
        protected float mTimePassed;
        private float mPreDelay;
        private EffectList<AnimatorBase> mAnimators;
        /// <summary>
        /// The Director and Parent fields and the DoneEvent subscribers are not serialized, so a
        /// Clone comes back without them and must be queued and subscribed again.
        /// </summary>
        [NonSerialized]
        private Director mDirector;
        [NonSerialized]
        private Effect mParent;
        /// <summary>
        /// Name lookup used by GetAnimatable. This class adds no entries, so the dictionary holds
        /// only what subclasses put into it.
        /// </summary>
        protected Dictionary<string, IAnimatableValue> mAnimatableValues = new Dictionary<string, IAnimatableValue>();

        [field: NonSerialized]
        public event IsDone DoneEvent;

        public Effect()
        {
            this.mAnimators = new EffectList<AnimatorBase>(this);
            this.mAnimators.SortMode = EffectList<AnimatorBase>.eSortMode.ByPredelay;
        }

        public Effect AddValueAnimator(string _value, AnimatorBase _anim)
        {
            // GetAnimatable throws KeyNotFoundException for an unknown name, and it does so before
            // the animator is added to the list.
            _anim.Target = this.GetAnimatable(_value);
            return this.AddValueAnimator(_anim);
        }

        public Effect AddValueAnimator(AnimatorBase _anim)
        {
            this.mAnimators.Add(_anim);
            _anim.Parent = this;
            // An animator added after this effect was queued gets the Director at once. Animators
            // added earlier receive it in OnQueued.
            if (this.Director != null)
            {
                _anim.OnQueued(this.Director);
            }
            return _anim;
        }

        public IAnimatableValue GetAnimatable(string _name)
        {
            return this.mAnimatableValues[_name];
        }

        /// <summary>
        /// Deep copy: the whole object graph is serialized, including animators, sub-effects and
        /// the current state and elapsed time, and then read back. The 500 is only the stream's
        /// starting capacity.
        /// </summary>
        public object Clone()
        {
            using (MemoryStream stream = new MemoryStream(500))
            {
                IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, this);
                stream.Seek(0L, SeekOrigin.Begin);
                return formatter.Deserialize(stream);
            }
        }

        public virtual float GetTotalTime()
        {
            // For example, a PreDelay of 0.5 and a TimeOut of 2 give 2.5.
            return (this.PreDelay + this.TimeOut);
        }

        protected void OnIsDone()
        {
            this.OnIsDone(false);
        }

        protected void OnIsDone(bool _forced)
        {
            // Guards against a second call: the _OnIsDone hook and DoneEvent run only on the first
            // move to Done. A forced flag passed later is ignored.
            if (this.mState != eState.Done)
            {
                this.mState = eState.Done;
                this._OnIsDone();
                if (this.DoneEvent != null)
                {
                    this.DoneEvent(this, _forced);
                }
            }
        }

        protected virtual void _OnIsDone()
        {
        }

        internal void OnQueued(Director _headhoncho)
        {
            // The Director is set before the animators and _OnQueued run, so EffectMulti's
            // children and any later AddValueAnimator calls can read it.
            this.Director = _headhoncho;
            foreach (AnimatorBase base2 in this.mAnimators)
            {
                base2.OnQueued(this.Director);
            }
            this._OnQueued();
        }

        protected virtual void _OnQueued()
        {
        }

        internal void OnStart()
        {
            this._OnStart();
        }

        protected virtual void _OnStart()
        {
        }

        public void OnTimeOut()
        {
            this.OnTimeOut(false);
        }

        public void OnTimeOut(bool _forced)
        {
            // Runs in this order: the subclass hook, then each animator that is not yet done, then
            // the move to Done. StopAndRemove passes forced as true, and that flag reaches
            // DoneEvent.
            this._OnTimeOut(_forced);
            foreach (AnimatorBase base2 in this.mAnimators)
            {
                if (!base2.IsDone)
                {
                    base2.OnTimeOut(_forced);
                }
            }
            this.OnIsDone(_forced);
        }

        protected virtual void _OnTimeOut(bool _forced)
        {
        }

        public void Process(float _timedelta)
        {
            // Each step is capped at 0.1, so a 0.25 frame moves the timeline only 0.1. Nested
            // effects apply the cap again at each level.
            _timedelta = Math.Min(_timedelta, 0.1f);
            if (!this.IsDone)
            {
                this.mTimePassed += _timedelta;
                // If both PreDelay and TimeOut are 0, the effect never times out on its own and
                // stays running until something calls OnIsDone or OnTimeOut.
                if ((this.TimeOut + this.mPreDelay) > 0f)
                {
                    // A TimeOut of 0 disables the timeout even when a predelay is set. Example:
                    // with PreDelay 0.5 and TimeOut 2, the effect ends on the first frame where
                    // the elapsed time goes past 2.5.
                    if ((this.mTimePassed > (this.TimeOut + this.mPreDelay)) && (this.TimeOut > 0f))
                    {
                        this.OnTimeOut();
                        this.OnIsDone();
                        return;
                    }
                    // During the predelay nothing runs: no _Process, no animators, and Render is
                    // blocked because the state is still PreDelay.
                    if (this.mTimePassed < this.mPreDelay)
                    {
                        return;
                    }
                }
                if ((this.mState == eState.PreDelay) && ((this.mPreDelay == 0f) || (this.mTimePassed >= this.mPreDelay)))
                {
                    this.OnStart();
                    // OnStart may already have ended the effect, and this check keeps that Done
                    // state from being overwritten with Running.
                    if (this.mState != eState.Done)
                    {
                        this.mState = eState.Running;
                    }
                }
                this._Process(_timedelta);
                foreach (AnimatorBase base2 in this.mAnimators)
                {
                    if (!base2.IsDone)
                    {
                        base2.Process(_timedelta);
                    }
                }
            }
        }

        public virtual void _Process(float _timedelta)
        {
        }

        /// <summary>
        /// Draws only in the Running state, not during the predelay and not after Done.
        /// </summary>
        public void Render(IGfxSys _gfx, RenderLayer _layer)
        {
            if (!this.InPreDelay && !this.IsDone)
            {
                this._Render(_gfx, _layer);
            }
        }

        protected virtual void _Render(IGfxSys _gfx, RenderLayer _layer)
        {
        }

        public void StopAndRemove()
        {
            this.OnTimeOut(true);
        }

        public override string ToString()
        {
            return string.Concat(new object[] { this.mEffectToken, " [", base.GetType().Name, " (", this.GetTotalTime(), " secs)]" });
        }

        [Browsable(false), XmlIgnore]
        public OverridableParameters OverridableParams
        {
            get
            {
                return this.mOverridableParams;
            }
            set
            {
                this.mOverridableParams = value;
            }
        }

        [Browsable(false)]
        public bool IsDone
        {
            get
            {
                return (this.mState == eState.Done);
            }
        }

        public bool IsGuiEffect
        {
            get
            {
                return this.mIsGuiEffect;
            }
            set
            {
                this.mIsGuiEffect = value;
            }
        }

        [Category("Timing"), DefaultValue(0f), Description("Hard time out for effect in msecs, predelay is not included. After TimeOut, the effect will be fast forwarded to it's final state, then stopped and deleted.")]
        public float TimeOut
        {
            get
            {
                return this.mTimeOut.Value;
            }
            set
            {
                this.mTimeOut.Value = value;
            }
        }

        [Description("Time in msecs before the effect starts."), DefaultValue(0f), Category("Timing")]
        public float PreDelay
        {
            get
            {
                return this.mPreDelay;
            }
            set
            {
                this.mPreDelay = value;
            }
        }

        [Browsable(false), XmlIgnore]
        public float TimePassed
        {
            get
            {
                return this.mTimePassed;
            }
        }

        protected bool InPreDelay
        {
            get
            {
                return (this.mState == eState.PreDelay);
            }
        }

        protected float TimeLeft
        {
            get
            {
                // Returns 0 when no timeout is set. Otherwise it counts down to the end of
                // predelay plus timeout: with TimeOut 2, PreDelay 0.5 and 1 second passed, it
                // returns 1.5.
                if (!(this.mTimeOut.Value > 0f))
                {
                    return 0f;
                }
                return ((this.mTimeOut.Value - this.mTimePassed) + this.mPreDelay);
            }
        }

        [Description("Determines when the effect is going to be deleted")]
        public DeletedOn DeletedOn
        {
            get
            {
                return this.mPriority;
            }
            set
            {
                this.mPriority = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public Director Director
        {
            get
            {
                return this.mDirector;
            }
            set
            {
                this.mDirector = value;
            }
        }

        internal Effect Parent
        {
            get
            {
                return this.mParent;
            }
            set
            {
                this.mParent = value;
            }
        }

        [Editor("SharedControls.PropGridSupport.EffectListEditor, SharedControls", typeof(UITypeEditor)), Description("List of parameter modifiers."), Category("ZModifiers"), Browsable(false)]
        public EffectList<AnimatorBase> Modifiers
        {
            get
            {
                return this.mAnimators;
            }
            set
            {
                this.mAnimators = value;
            }
        }

        [Description("Name of this effect. Only relevant for top level effects"), XmlAttribute("Token"), DefaultValue(""), Category("General")]
        public string Token
        {
            get
            {
                return this.mEffectToken;
            }
            set
            {
                this.mEffectToken = value;
            }
        }

        private enum eState
        {
            PreDelay,
            Running,
            Done
        }

        /// <summary>
        /// Holds per-effect parameter overrides. In this class ApplyData does nothing, and Clone
        /// makes a deep copy through the same serialization round trip as Effect.Clone.
        /// </summary>
        [Serializable]
        public class OverridableParameters
        {
            public virtual void ApplyData(Effect.OverridableParameters _ed)
            {
            }

            public Effect.OverridableParameters Clone()
            {
                using (MemoryStream stream = new MemoryStream(500))
                {
                    IFormatter formatter = new BinaryFormatter();
                    formatter.Serialize(stream, this);
                    stream.Seek(0L, SeekOrigin.Begin);
                    return (formatter.Deserialize(stream) as OverridableParameters);
                }
            }
        }
    }
}

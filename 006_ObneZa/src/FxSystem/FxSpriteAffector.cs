/*
 * Drives one property of a sprite-based object, its alpha, scale or rotation, towards a target
 * value over the effect's remaining time. The settings sit in a nested parameters object stored in
 * the base effect's parameter slot, and the public properties pass through to it. Queuing resolves
 * the object token through links to its root and stores that token, or ends the effect at once if
 * nothing is found. Each tick moves the property a share of the remaining gap, and the timeout
 * snaps it exactly to the target.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using Phase.NET.GfxBase;
using ObneZa.AdvObjects;
using ObneZa.Visual2D;

namespace ObneZa.FxSystem
{
    [Serializable]
    public class FxSpriteAffector : Effect
    {
        [Serializable]
        public class OverridableParamsObjectAlpha : OverridableParameters
        {
            private string mObjectAttachToken = string.Empty;
            private FxType mFxType = new FxType();
            /// <summary>
            /// Starts at 0, so unless it is set, the effect drives its property toward zero.
            /// </summary>
            public float mTargetValue = new float();

            [Editor("SharedControls.PropGridSupport.ObjectTokenEditor, SharedControls", typeof(UITypeEditor))]
            [Description("Token of runtime object to which this effect is attached.")]
            public string ObjectAttachToken
            {
                get { return mObjectAttachToken; }
                set { mObjectAttachToken = value; }
            }

            [Description("Type of this effect.")]
            public FxType Type
            {
                get { return mFxType; }
                set { mFxType = value; }
            }

            [Description("Final value after effect.")]
            public float TargetValue
            {
                get { return mTargetValue; }
                set { mTargetValue = value; }
            }

            public override void ApplyData(OverridableParameters _ed)
            {
                base.ApplyData(_ed);
                // Copies the token, type and target only from parameters of this same type; any
                // other type passes just its base data.
                if (!(_ed is OverridableParamsObjectAlpha))
                {
                    return;
                }
                OverridableParamsObjectAlpha x = _ed as OverridableParamsObjectAlpha;
                mObjectAttachToken = x.ObjectAttachToken;
                mTargetValue = x.TargetValue;
                mFxType = x.mFxType;
            }
        }

        [XmlIgnore]
        private OverridableParamsObjectAlpha OverridableParams
        {
            // Null if the base slot holds another parameter type, in which case every property
            // below throws; the constructor sets the right type first.
            get { return mOverridableParams as OverridableParamsObjectAlpha; }
            set { mOverridableParams = value; }
        }

        [Editor("SharedControls.PropGridSupport.ObjectTokenEditor, SharedControls", typeof(UITypeEditor))]
        [Description("Token of runtime object to which this effect is attached.")]
        public string ObjectAttachToken
        {
            get
            {
                return OverridableParams.ObjectAttachToken;
            }
            set
            {
                OverridableParams.ObjectAttachToken = value;
            }
        }

        [Description("Type of this effect.")]
        public FxType Type
        {
            get
            {
                return OverridableParams.Type;
            }
            set
            {
                OverridableParams.Type = value;
            }
        }

        [Description("Final value after fade")]
        public float TargetValue
        {
            get
            {
                return OverridableParams.TargetValue;
            }
            set
            {
                OverridableParams.TargetValue = value;
            }
        }

        public FxSpriteAffector()
        {
            OverridableParams = new OverridableParamsObjectAlpha();
        }

        protected override void _OnQueued()
        {
            base._OnQueued();

            // The lookup follows links, so the stored token may name a linked object rather than
            // its root.
            AdvObject jAdvObject = Director.AdvWorldRef.AdvObjectMgr.GetAdvObjectFollowLinks(ObjectAttachToken);
            if (jAdvObject == null)
            {
                // With nothing to attach to, the effect finishes straight away instead of running
                // ticks against a missing object.
                OnIsDone();
                return;
            }
            // Storing the root token means the lookups in _Process and _OnTimeOut start from the
            // already resolved object.
            ObjectAttachToken = jAdvObject.Token; //compute linked root token
        }

        public override void _Process(float _timedelta)
        {
            base._Process(_timedelta);

            // The object or its visual can vanish while the effect runs; the tick is then skipped
            // without ending the effect.
            AdvObject jAdvObject = Director.AdvWorldRef.AdvObjectMgr.GetAdvObjectFollowLinks(ObjectAttachToken);
            if (jAdvObject == null)
            {
                return;
            }

            VisualTypeObjectSprite jVisual = jAdvObject.GetMainVisual() as VisualTypeObjectSprite;
            if (jVisual == null)
            {
                return;
            }
            // Clamping the remaining time to at least this tick's delta stops overshoot: when
            // delta exceeds the time left, the divisor equals delta and the step covers exactly
            // the whole gap, landing on the target.
            float jTimeRemains = TimeLeft;
            if (_timedelta > jTimeRemains)
            {
                jTimeRemains = _timedelta;
            }
            switch (Type)
            {
                case FxType.Alpha:
                    // Each tick covers the gap divided by the time left, times delta, recomputed
                    // from the current value; e.g. alpha 0, target 1, 0.5 s left and a 0.1 s tick
                    // give 0 + (1 - 0) / 0.5 * 0.1 = 0.2.
                    jVisual.Alpha += (TargetValue - jVisual.Alpha) / jTimeRemains * _timedelta;
                    break;
                case FxType.Scale:
                    // Scale and rotation need a sprite on the visual; without one this tick leaves
                    // the property as it was.
                    if (jVisual.Sprite != null)
                        jVisual.Sprite.Scale += ((TargetValue - jVisual.Sprite.Scale) / jTimeRemains) * _timedelta;
                    break;
                case FxType.VStretch:
                    break;
                case FxType.Rotation:
                    if (jVisual.Sprite != null)
                        jVisual.Sprite.Rotation += ((TargetValue - jVisual.Sprite.Rotation) / jTimeRemains) * _timedelta;
                    break;
                default:
                    // Reached only by an FxType value outside the four named members, such as an
                    // integer cast to the enum.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Sets the exact target when time runs out, whether or not the timeout was forced, so any
        /// gap left by the per-tick steps is closed.
        /// </summary>
        protected override void _OnTimeOut(bool _forced)
        {
            base._OnTimeOut(_forced);
            AdvObject jAdvObject = Director.AdvWorldRef.AdvObjectMgr.GetAdvObjectFollowLinks(ObjectAttachToken);
            if (jAdvObject == null)
            {
                return;
            }

            VisualTypeObjectSprite jVisual = jAdvObject.GetMainVisual() as VisualTypeObjectSprite;
            if (jVisual == null)
            {
                return;
            }
            switch (Type)
            {
                case FxType.Alpha:
                    jVisual.Alpha = TargetValue;
                    break;
                case FxType.Scale:
                    if (jVisual.Sprite != null)
                        jVisual.Sprite.Scale = TargetValue;
                    break;
                case FxType.VStretch:
                    break;
                case FxType.Rotation:
                    if (jVisual.Sprite != null)
                        jVisual.Sprite.Rotation = TargetValue;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Chooses which sprite property the effect drives; Alpha is the zero value, so a new
        /// parameter set starts as an alpha effect.
        /// </summary>
        public enum FxType
        {
            Alpha,
            VStretch,
            Scale,
            Rotation
        }
    }
}

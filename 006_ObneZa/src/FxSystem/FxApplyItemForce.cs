/*
 * Defines an effect whose settings, a target object token and a force vector, live in a nested
 * parameters object held in the base effect's parameter slot. The public properties read and write
 * through that object, so property editors and serialization see the same values. ApplyData copies
 * those values from another parameter set of the same kind. Once queued, the effect times itself
 * out at once.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using Phase.NET.Modules;
using ObneZa.AdvObjects;

namespace ObneZa.FxSystem
{
    [Serializable]
    public class FxApplyItemForce : Effect
    {
        /// <summary>
        /// Holds the overridable settings for this effect, so one parameter set can be copied onto
        /// another through ApplyData.
        /// </summary>
        [Serializable]
        public class OverridableParamsItemForce : OverridableParameters
        {
            private string mObjectAttachToken = string.Empty;
            private Position3D<float> mForceVector = new Position3D<float>();

            [Description("Token of runtime object to which this effect is attached.")]
            [Editor("SharedControls.PropGridSupport.ObjectTokenEditor, SharedControls", typeof(UITypeEditor))]
            public string ObjectAttachToken
            {
                get { return mObjectAttachToken; }
                set { mObjectAttachToken = value; }
            }

            [Description("The force vector.")]
            public Position3D<float> ForceVector
            {
                get { return mForceVector; }
                set { mForceVector = value; }
            }

            public override void ApplyData(OverridableParameters _ed)
            {
                base.ApplyData(_ed);
                // Parameters of any other type leave the token and force vector here unchanged;
                // only the base data is copied.
                if (!(_ed is OverridableParamsItemForce))
                {
                    return;
                }
                OverridableParamsItemForce x = _ed as OverridableParamsItemForce;
                mObjectAttachToken = x.ObjectAttachToken;
                mForceVector = x.ForceVector;
            }
        }

        [XmlIgnore]
        private OverridableParamsItemForce OverridableParams
        {
            // The cast uses as, so this is null if the base slot holds some other parameter type;
            // the public properties below would then throw, which is why the constructor fills the
            // slot first.
            get { return mOverridableParams as OverridableParamsItemForce; }
            set { mOverridableParams = value; }
        }

        [Description("Token of runtime object to which this effect is attached.")]
        [Editor("SharedControls.PropGridSupport.ObjectTokenEditor, SharedControls", typeof(UITypeEditor))]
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

        [Description("The force vector.")]
        public Position3D<float> ForceVector
        {
            get
            {
                return OverridableParams.ForceVector;
            }
            set
            {
                OverridableParams.ForceVector = value;
            }
        }

        public FxApplyItemForce() :
            base()
        {
            OverridableParams = new OverridableParamsItemForce();
        }

        protected override void _OnQueued()
        {
            base._OnQueued();
            // Calls the timeout right after the base queuing step, so the effect finishes the
            // moment it is queued rather than after a duration.
            OnTimeOut();
        }
    }
}

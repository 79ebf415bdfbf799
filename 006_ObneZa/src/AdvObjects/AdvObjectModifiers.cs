/*
 * Holds the serializable state of a base modifier: where it acts (destination type and token), how
 * long it lives, its timing values and its buff class. The constructor fills neutral defaults, and
 * CreateOriginalObject produces an empty AdvObjectModifier for a given manager.
 */
using System;

using Phase.NET;

using ObneZa;
using ObneZa.AdvSys;

using BraroVel;
using ObneZa.AdvType;

namespace ObneZa.AdvObjects
{
    [Serializable]
    public class AdvObjectModifierData : AdvObjectData
    {
        public AdvObjectModifier.DestinationType mDestinationType;      // type of the destination object
        /// <summary>
        /// Token of the target object, which the combat effect modifier resolves through the object
        /// manager's GetObject.
        /// </summary>
        public string mDestinationToken;                                

        public AdvObjectModifier.LifetimeType mLifetimeType;            // type of modifier lifetime self-destruction or permanent
        public int mLifetimeValue;                                      // miliseconds of lifetime

        public int mLifetimeStartedDelta;

        public int mStartTimeValue;                                     // start time, ohne das verschwindet das mod sofort !

        public double mTimeDeltaPassed;                                 // akkumulator, factor für die renderzeit ...

        public AdvObjectModifier.BuffClassification mBuffClassValue;

        public AdvObjectModifierData()
        {
            mDestinationType = AdvObjectModifier.DestinationType.None;
            // Defaults to the text not-set rather than null or an empty string.
            mDestinationToken = "not-set";
            mLifetimeType = AdvObjectModifier.LifetimeType.None;
            mLifetimeValue = 0;
            mLifetimeStartedDelta = 0;
            mStartTimeValue = 0;
            mTimeDeltaPassed = 0;
            mBuffClassValue = AdvObjectModifier.BuffClassification.NormalBuff;
        }
        // --------------------------------------------------------------------------------
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            // Builds a plain base modifier; derived data types such as the combat effect data
            // override this to create their own live type.
            return new AdvObjectModifier(_mObjectMgrReference);
        }
    }
}

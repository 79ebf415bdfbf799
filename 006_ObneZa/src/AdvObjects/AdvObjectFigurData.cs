/*
 * Holds the saved state of a figure and turns it back into a live figure. On top of the
 * AI-controlled base data it keeps the token of the figure's state box, its X/Y heading, the last
 * activated "Fanger" token, a slowdown delta, and money and experience values.
 * CreateOriginalObject builds a new AdvObjectFigur bound to the given object manager.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using Phase.NET.GfxBase;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.Visual;


namespace ObneZa.AdvObjects
{
    // ------------------------------------------------------------------------
    // ------------------------------------------------------------------------
    // ------------------------------------------------------------------------
    [Serializable()]
    public class AdvObjectFigurData : AdvObjectAIControlledData
    {
        public string mStateboxObjectToken;    // der TypeObject-Token für die Statebox, die zur Figur gehört
        public float mHeadingX, mHeadingY;    // ausrichtung der Figur in den X/Y-Achsen. der wert kann also von +1.0 bis -1.0 sich bewegen
        public string mFangerLastActivated;
        public float mMoveSlowDownDelta;
        public int mMoneyValue, mExperienceValue;

        public AdvObjectFigurData()
            : base()
        {
            // Both token fields start as the "not-set" marker rather than null, so the figure
            // begins with no state box assigned; the heading, delta and values all start at zero.
            mStateboxObjectToken = "not-set";
            mHeadingX = mHeadingY = 0.0f;            
            mFangerLastActivated = "not-set";

            mMoveSlowDownDelta = 0.0f;

            mMoneyValue = 0;
            mExperienceValue = 0;
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            return new AdvObjectFigur(_mObjectMgrReference); 
        }

    }


}

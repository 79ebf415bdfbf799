/*
 * Describes a player combining two objects and holds both as read-only references set once in the
 * constructor. Results such as ChangeCombineIDResult cast a CombineActionBase to this type when
 * its Type is Combine, then inspect Obj1 and Obj2.
 */
using Phase.NET.Base;
using System.Xml.Serialization;
using ObneZa.AdvObjects;
using ObneZa.questengine;
using ObneZa.AI;
using ObneZa.AdvSys;
using Phase.NET.Modules;
using ObneZa.combineengine;

namespace ObneZa.combineengine
{
    public class CombineAction : CombineActionBase
    {
        #region Fields

        private AdvObject mObject1;
        private AdvObject mObject2;

        #endregion

        #region Properties

        public AdvObject Obj1
        {
            get { return mObject1; }
        }

        public AdvObject Obj2
        {
            get { return mObject2; }
        }

        #region Constructors

        public CombineAction(AdvObject _obj1, AdvObject _obj2)
        {
            mType = CombineActionType.Combine;
            mObject1 = _obj1;
            mObject2 = _obj2;
        }

        public override string ToString()
        {
            // A null object prints as "?", so a missing second object gives text like "COMBINE key
            // + ?".
            return "COMBINE " + (mObject1 != null ? mObject1.Token : "?") + " + " + (mObject2 != null ? mObject2.Token : "?");
        }
        #endregion
        #endregion
    }
}

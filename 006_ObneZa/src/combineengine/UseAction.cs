/*
 * Describes a player using a single object, holding a token and the object, both fixed at
 * construction. Results cast a CombineActionBase to this type when its Type is Use and then read
 * Obj.
 */
using Phase.NET.Base;
using ObneZa.AdvObjects;
using ObneZa.questengine;
using ObneZa.AI;
using ObneZa.AdvSys;
using Phase.NET.Modules;
using ObneZa.combineengine;

namespace ObneZa.combineengine
{
    public class UseAction : CombineActionBase
    {
        #region Fields

        private string mToken;
        private AdvObject mObject;

        #endregion

        #region Properties

        public string Token
        {
            get { return mToken; }
        }

        public AdvObject Obj
        {
            get { return mObject; }
        }

        #region Constructors

        public UseAction(string _token, AdvObject _obj)
        {
            mType = CombineActionType.Use;
            mToken = _token;
            mObject = _obj;
        }

        public override string ToString()
        {
            // Only the object's token is printed; the stored Token is not part of the text.
            return "USE " + (mObject != null ? mObject.Token : "?");
        }


        #endregion
        #endregion
    }
}

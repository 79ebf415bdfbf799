/*
 * Bundles references to the adventure system, the live object manager, the template object manager
 * and a timer so they travel as one argument. The objects' save and restore methods take it in
 * that form.
 */
using Phase.NET.Base;
using ObneZa.AdvType;
using ObneZa.AdvObjects;


namespace ObneZa.AdvSys
{
    public class AdvSystemContext
    {
        private AdvSystem mAdvSystemReference;
        private AdvObjectManager mAdvObjectManagerReference;
        private AdvObjectManager mAdvObjectTemplateManagerReference;
        private Timer mTimerReference;

        public AdvSystem AdvSystemRef { get { return mAdvSystemReference; } }
        public AdvObjectManager AdvObjMgr { get { return mAdvObjectManagerReference; } set { mAdvObjectManagerReference = value; } }
        public AdvObjectManager AdvObjTmplMgr { get { return mAdvObjectTemplateManagerReference; }  }
        public Timer TimerReference { get { return mTimerReference; } set { mTimerReference = value; } }

        public AdvSystemContext(AdvSystem _advsystem, AdvObjectManager _objmgrref, AdvObjectManager _tmplobjmgrref, Timer _timerref)
        {
            mAdvSystemReference = _advsystem;
            mAdvObjectManagerReference = _objmgrref;
            mAdvObjectTemplateManagerReference = _tmplobjmgrref;
            mTimerReference = _timerref;
        }

        /// <summary>
        /// Shallow copy: the new context points at the same system, managers and timer. It differs
        /// from the source only once AdvObjMgr or TimerReference is reassigned, since the other two
        /// have no setters.
        /// </summary>
        public AdvSystemContext(AdvSystemContext _obj)
        {
            mAdvSystemReference = _obj.mAdvSystemReference;
            mAdvObjectManagerReference = _obj.mAdvObjectManagerReference;
            mAdvObjectTemplateManagerReference =_obj.mAdvObjectTemplateManagerReference;
            mTimerReference = _obj.mTimerReference;
        }


        /// <summary>
        /// Virtual so a derived context can return a copy of its own type.
        /// </summary>
        public virtual AdvSystemContext CopyMe()
        {
            return new AdvSystemContext(this);
        }
    }
}

/*
 * Deferred command that adds a timed change to a living object. The constructor stores the target,
 * lifetime type, lifetime in milliseconds, change value and effect flag. Execute forwards all of
 * them unchanged to AddLivingChangeToObject on the command executive.
 */
using ObneZa.AdvObjects;

namespace ObneZa.comexec
{
    public class AdvSysComExecObjectAddLivingChangeToObject : AdvSysComExecObj
    {
        public AdvObjectLiving mLiving;
        public AdvObjectModifier.LifetimeType mLifetimetype;
        public int mLifetimems;
        public float mChangevalue;
        public bool mPlayeffect;

		public AdvSysComExecObjectAddLivingChangeToObject(AdvObjectLiving _living, AdvObjectModifier.LifetimeType _lifetimetype, int _lifetimems, float _changevalue, bool _playeffect)
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.AddModifierToObject;
			mLiving = _living;
            mLifetimetype = _lifetimetype;
            mLifetimems = _lifetimems;
            mChangevalue = _changevalue;
            mPlayeffect = _playeffect;
        }
        
        public override void Execute()
        {
			mComExecReference.AddLivingChangeToObject(mLiving, mLifetimetype, mLifetimems, mChangevalue, mPlayeffect);
		}
	}
}

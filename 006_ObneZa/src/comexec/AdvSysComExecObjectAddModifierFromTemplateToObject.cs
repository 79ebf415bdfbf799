/*
 * Deferred command that applies a modifier template to an object. It keeps the target, the
 * creator, the template token and a base name. Execute hands all four to
 * AddModifierFromTemplateToObject on the command executive.
 */
using ObneZa.AdvObjects;

namespace ObneZa.comexec
{
	public class AdvSysComExecObjectAddModifierFromTemplateToObject : AdvSysComExecObj
	{
		public AdvObject mObject;
        public AdvObject mCreator;
		private string mTemplateToken;
        private string mBasename;
		
		public AdvSysComExecObjectAddModifierFromTemplateToObject(AdvObject _obj, AdvObject _creator, string _template, string _basename)
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.AddModifierFromTemplateToObject;
			mObject = _obj;
			mTemplateToken = _template;
            mCreator = _creator;
            mBasename = _basename;
		}
		
		public override void Execute()
		{
			mComExecReference.AddModifierFromTemplateToObject(mObject, mCreator, mTemplateToken, mBasename);
		}
	}
}

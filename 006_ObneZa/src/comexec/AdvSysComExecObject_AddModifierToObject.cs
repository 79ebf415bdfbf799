/*
 * Wraps a request to attach a modifier to an adventure object as a deferred command: the
 * constructor captures both, and Execute later hands them to the inherited executive reference.
 */
using System.Xml.Serialization;

using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.AI;
using ObneZa.midenor;
using ObneZa.combineengine;
using ObneZa.questengine;
using ObneZa.misc;

namespace ObneZa.comexec
{
    public class AdvSysComExecAddModifierToObject : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public AdvObject mDestinationObject;
        public AdvObjectModifier mModifier;

        public AdvSysComExecAddModifierToObject(AdvObject _obj, AdvObjectModifier _modifier)
        {
            // Tags the command's kind so it can be identified without a type check.
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.AddModifierToObject;
            this.mDestinationObject = _obj;
            this.mModifier = _modifier;
        }

        public override void Execute()
        {
            // mComExecReference is not set here, so it must be assigned before Execute runs.
            this.mComExecReference.AddModifierToObject(this.mDestinationObject, this.mModifier);
        }
    }
}

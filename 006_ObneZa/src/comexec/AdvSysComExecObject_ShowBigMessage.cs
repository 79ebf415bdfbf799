/*
 * Wraps showing a big message as a command. The text is stored privately at construction, and
 * Execute passes it to ShowBigMessage without change.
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
	public class AdvSysComExecObjectShowBigMessage : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private string mText;

		public AdvSysComExecObjectShowBigMessage(string _txt)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.ShowBigMessage;
            this.mText = _txt;
        }

        public override void Execute()
        {
            this.mComExecReference.ShowBigMessage(this.mText);
        }
    }
}

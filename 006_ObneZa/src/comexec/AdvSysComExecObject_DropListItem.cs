/*
 * Defers dropping an item from a drop list. The constructor stores the drop-list token, the
 * creating object and the target position in private fields, so code outside the class cannot
 * change them after construction. Execute hands all three to DropListItem.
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
    public class AdvSysComExecObjectDropListItem : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private string mDroplistToken;
        private AdvObject mCreator;
        private TokenPosition mTokenpos;

        public AdvSysComExecObjectDropListItem(string _droplisttoken, AdvObject _creator, TokenPosition _tokenpos)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.DropListItem;
            this.mDroplistToken = _droplisttoken;
            this.mCreator = _creator;
            this.mTokenpos = _tokenpos;
        }

        public override void Execute()
        {
            this.mComExecReference.DropListItem(this.mDroplistToken, this.mCreator, this.mTokenpos);
        }
    }
}

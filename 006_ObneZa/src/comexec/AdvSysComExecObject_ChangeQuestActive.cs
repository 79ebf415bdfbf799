/*
 * Queues a change to a quest's active flag. The BunkerQuest and the flag are captured at
 * construction, and Execute applies them through SetQuestActiveFlag. True and false take the same
 * path.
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
    public class AdvSysComExecChangeQuestActive : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public BunkerQuest mQuest;
        public bool mActivate;

        public AdvSysComExecChangeQuestActive(BunkerQuest _quest, bool _enable)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.ChangeQuestActive;
            this.mQuest = _quest;
            this.mActivate = _enable;
        }

        public override void Execute()
        {
            this.mComExecReference.SetQuestActiveFlag(this.mQuest, this.mActivate);
        }
    }
}

/*
 * Defers removing quest items of one object type from a player. Execute passes the player, the
 * type token and an amount to DeleteQuestItems.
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
    public class AdvSysComExecDeleteQuestItems : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public AdvPlayer mPlayer;
        public string mObjectTypeToken;
        public int mAmount;

        public AdvSysComExecDeleteQuestItems(AdvPlayer _plr, string _objectTypeToken)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.DeleteQuestItems;
            this.mPlayer = _plr;
            this.mObjectTypeToken = _objectTypeToken;
            // The constructor takes no amount, so every new command carries -1 unless the public
            // field is changed before Execute.
            this.mAmount = -1;
        }

        public override void Execute()
        {
            this.mComExecReference.DeleteQuestItems(this.mPlayer, this.mObjectTypeToken, this.mAmount);
        }
    }
}

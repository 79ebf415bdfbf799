/*
 * Defers adding a dialog to an NPC. The constructor stores the NPC, a dialog token and a use
 * token. Execute passes all three, unchanged, to NPCAddDialog on the command executive.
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
    public class AdvSysComExecNPCAddDialog : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public AdvObjectNPC mNPC;
        public string mDialogToken;
        /// <summary>
        /// This is kept separately from the dialog token and passed third.
        /// </summary>
        public string mUseToken;

        public AdvSysComExecNPCAddDialog(AdvObjectNPC _npc, string _dialogToken, string _useToken)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.NPCAddDialog;
            this.mNPC = _npc;
            this.mDialogToken = _dialogToken;
            this.mUseToken = _useToken;
        }

        public override void Execute()
        {
            this.mComExecReference.NPCAddDialog(this.mNPC, this.mDialogToken, this.mUseToken);
        }
    }
}

/*
 * Runs one of a fixed set of special game commands when a combination fires. Execute switches on
 * Command: ShowOutroBackToMenu queues an AdvSysComExecObjectShowOutroAndBackToMenu, and
 * BossFightStart queues an AdvSysComExecBossFightSTART for the room the current player stands in,
 * together with UseToken. DoNothing queues nothing, and every case returns true. In the XML,
 * UseToken is optional: it is written only when non-null and read only when its element is
 * present.
 */
using System;
using System.Xml;
using ObneZa.AdvSys;
using ObneZa.comexec;
using ObneZa.AdvObjects;
using ObneZa.AI;
using ObneZa.questengine;
using Phase.NET.Base;
using Phase.NET.Modules;

namespace ObneZa.combineengine
{
    public sealed class ExecuteComexecResult : CombineResult
    {
        #region Enums

        /// <summary>
        /// Command is stored as the member's name in the Command element, so renaming a member
        /// changes which saved values parse.
        /// </summary>
        public enum CommandType
        {
            DoNothing,
            ShowOutroBackToMenu,
            BossFightStart
        }

        #endregion

        #region Fields

        public CommandType Command;
        public string UseToken;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only for XmlSerializer
        /// </summary>
        internal ExecuteComexecResult()
        {

        }

        public ExecuteComexecResult(AdvWorld _worldreference)
			: base(_worldreference)
        {
            mType = CombineResultType.ExecuteComexec;
            Command = CommandType.DoNothing;
        }


        #endregion

        #region Methods

        #endregion

        #region Overrides

        public override bool Execute(CombineActionBase _action)
        {
            switch (Command)
            {
                case CommandType.ShowOutroBackToMenu:
                    AdvSysComExecObjectShowOutroAndBackToMenu lComexec = new AdvSysComExecObjectShowOutroAndBackToMenu();
                    mWorldRef.ComExec.QueueAddObject(lComexec);
                    break;
                case CommandType.BossFightStart:
                    // The room comes from the player's WorldPosition.PositionToken. If no room
                    // matches, the boss fight is skipped without notice and Execute still returns
                    // true.
                    AdvObjectRoom lRoom = mWorldRef.AdvObjectMgr.GetRoomForToken(mWorldRef.ActualPlayer.WorldPosition.PositionToken);
                    if (lRoom != null)
                        mWorldRef.ComExec.QueueAddObject(new AdvSysComExecBossFightSTART(lRoom, UseToken ?? string.Empty));
                    break;
            }
            return true;
        }

        #endregion

        #region Overrides

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            Command = CodeUtils.Parse.Enum<CommandType>(reader.ReadElementString("Command"));
            // Data without a UseToken element still loads, and the field then stays as it was,
            // which is null on a freshly built instance.
            if (reader.IsStartElement("UseToken"))
                UseToken = reader.ReadElementString("UseToken");
            reader.ReadEndElement();
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteElementString("Command", Command.ToString());
            if (UseToken != null)
                writer.WriteElementString("UseToken", UseToken);
        }

        public override string ToString()
        {
            return mType.ToString() + " " +
                Command.ToString();
        }
        #endregion
    }
}

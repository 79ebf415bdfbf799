/*
 * Triggers the object named by ObjectToken when a combination fires, choosing the command by the
 * object's ObjectType. A Fanger gets an AdvSysComExecObjectTriggerFanger aimed at the current
 * player's figure. A SpawnGenerator gets an AdvSysComExecObjectTriggerSpawnGenerator with its
 * CreateObjectsPerProcessCount. Both commands are queued on ComExec, while any other type or an
 * unknown token queues nothing and still returns true.
 */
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
    public sealed class TriggerFangerResult : CombineResult
    {
        #region Fields

        public string ObjectToken;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only for XmlSerializer
        /// </summary>
        internal TriggerFangerResult()
        {

        }

        public TriggerFangerResult(AdvWorld _worldreference)
            : base(_worldreference)
        {
            mType = CombineResultType.TriggerFanger;
            ObjectToken = string.Empty;
        }

        #endregion

        #region Methods

        #endregion

        #region Overrides

        public override bool Execute(CombineActionBase _action)
        {
            AdvObject lObj = null;

            lObj = mWorldRef.AdvObjectMgr.GetAdvObject(ObjectToken);

            if (lObj != null)
            {
                switch (lObj.ObjectType)
                {
                    case AdvObjectManager.AdvObjectType.Fanger:
                        // The object is looked up a second time and cast, and if it is not an
                        // AdvObjectFanger the cast gives null and nothing is queued.
                        AdvObjectFanger lFanger = mWorldRef.AdvObjectMgr.GetAdvObject(ObjectToken) as AdvObjectFanger;
                        if (lFanger != null)
                        {
                            // The current player's figure is fetched when Execute runs and is
                            // handed to the command.
                            AdvSysComExecObjectTriggerFanger lCom = new AdvSysComExecObjectTriggerFanger(lFanger, mWorldRef.ActualPlayer.Figur);
                            mWorldRef.ComExec.QueueAddObject(lCom);
                        }
                        break;
                    case AdvObjectManager.AdvObjectType.SpawnGenerator:
                        // The count is read from the generator at the moment of triggering, not
                        // stored in this result.
                        mWorldRef.ComExec.QueueAddObject(new AdvSysComExecObjectTriggerSpawnGenerator(ObjectToken, ((AdvObjectSpawnGenerator)lObj).CreateObjectsPerProcessCount));
                        break;
                }
            }
            return true;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            ObjectToken = reader.ReadElementString("ObjectToken");
            reader.ReadEndElement();
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteElementString("ObjectToken", ObjectToken);
        }

        public override string ToString()
        {
            return mType.ToString() + " " + ObjectToken;
        }
        #endregion
    }
}

using System;

using ObneZa.AdvSys;
using ObneZa.AI;
using ObneZa.AI.Goals;
using ObneZa.AI.Math;

namespace ObneZa.AdvObjects
{
    /// <summary>
    /// A living object steered by an AI brain, a target system and a steering controller. All three
    /// are rebuilt by CreateBrain whenever the object is constructed, imported from a data object
    /// or bound to another template.
    /// </summary>
    public class AdvObjectAIControlled : AdvObjectLiving
    {
        private const string mTokenBaseString = "AICONTROLLED";

        private AIProfileSelector mProfileSelector;

        /// <summary>
        /// Internal controller for all the physical effects like gravity and new standing on the floor etc.
        /// </summary>
        protected SteeringController mSteeringController;

        /// <summary>
        /// Master Enable / Disable flag for AI processing.
        /// </summary>
        bool mAiEnabled;

        /// <summary>
        /// Ref auf die AI der Kreatur. (Gehirn).
        /// </summary>
        private GoalThink mBrain;

        private TargetSystem mTargetSystem;


        /* Properties */

        public AIProfileSelector AIProfileSelector
        {
            get { return mProfileSelector; }
            set { mProfileSelector = value; }
        }

        public AIProfile ActiveAIProfile
        {
            // This forwards to the selector, so it throws once AIProfileSelector has been set to
            // null. Every constructor and every import with a stored selector leave one in place.
            get { return mProfileSelector.ActiveProfileRef; }
        }


        public SteeringController SteeringController
        {
            get { return mSteeringController; }
        }

        /// <summary>
        /// Disable or enable the AI functionality for the creature.
        /// </summary>
        public bool AiEnabled
        {
            get { return mAiEnabled; }
            set { mAiEnabled = value; }
        }

        public GoalThink Brain
        {
            get { return mBrain; }
        }

        public TargetSystem TargetSystem
        {
            get { return mTargetSystem; }
        }

        /* Standard Methods */
        public AdvObjectAIControlled(ObjectBaseManager _objmgrref) : base(_objmgrref)
        {
            this.mObjectType = AdvObjectManager.AdvObjectType.AIControlled;
            // This starts from an empty default profile set. Copies and imported data replace the
            // whole selector instead of filling this one.
            mProfileSelector = new AIProfileSelector();
            mProfileSelector.SetupEmptyDefault();
            CreateBrain();
        }

        public AdvObjectAIControlled(ObjectBaseManager _objmgrref, AdvObjectAIControlled _obj) : this(_obj)
        {
            // This runs after the copy constructor has finished. The manager given here therefore
            // overrides whatever the copy took over from _obj.
            mObjectMgrReference = _objmgrref;
            mProfileSelector = new AIProfileSelector(_obj.AIProfileSelector);
            mProfileSelector.ActiveProfileChangedEvent += new ActiveProfileChangedDelegate(mProfileSelector_ActiveProfileChangedEvent);
            CreateBrain();
        }

        public AdvObjectAIControlled(AdvObjectAIControlled _obj)
            : base(_obj)
        {
            this.mObjectType = AdvObjectManager.AdvObjectType.AIControlled;
            // A new selector is built from the source's selector. The copy never holds the
            // source's selector instance, so a profile change on one object does not fire the
            // other's handler.
            mProfileSelector = new AIProfileSelector(_obj.AIProfileSelector);
            mProfileSelector.ActiveProfileChangedEvent += new ActiveProfileChangedDelegate (mProfileSelector_ActiveProfileChangedEvent);
            // This comes last, after the selector is in place. The brain, the target system and
            // the steering controller are never copied; each object gets its own, bound to itself.
            CreateBrain();
        }

        public override string GetDynTokenBase()
        {
            // This is the base for dynamic tokens of this type; derived classes return their own
            // base.
            return mTokenBaseString;
        }

        public override ObjectBase CopyMe()
        {
            return new AdvObjectAIControlled(this);
        }
        /// <summary>
        /// This method initializes the AdvObject. All necessary links are put into place. Override this
        /// method iff your AdvObject needs additional special initialization properties that
        /// are resolved after the data from template is copied. Otherwise the AdvObject
        /// will have no default values for these properties.
        /// </summary>
        /// <param name="_creator">Generic Object that created this AdvObject. May be the AdvObjectManager or another AdvObject.</param>
        /// <param name="_originator">The dynamic AdvObject in which context this object was created.</param>
        public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
        {
            base.Init(_creator, _originator, _activateflag);
        }

        /// <summary>
        /// Resettet den Runtime Status auf die default Werte des Tempaltes.
        /// </summary>
        public override void ResetToTemplateData()
        {
            base.ResetToTemplateData();
            
        }  // end of ResetToTemplateData()

        /// <summary>
        /// This method processes the AI processes of this creature.
        /// </summary>
        /// <param name="_actualtimer">Szenentimer</param>
        /// <param name="_frameTime">Zeit seit letztem Frame in Sekunden.</param>
        public void ProcessAI(int _actualtimer, double _frameTime)
        {
            // The order is brain, then target system, then steering. A brain that reports
            // Completed is terminated but kept; only CreateBrain replaces it.
            if (mBrain != null)
            {
                if (mBrain.Process() == Goal.State.Completed)
                {
                    mBrain.Terminate();
                }
            }
            if (mTargetSystem != null)
            {
                // The target system takes the frame time as float, while the steering controller
                // below keeps the double.
                mTargetSystem.Process(_actualtimer, (float)_frameTime );
            }
            if (mSteeringController != null)
            {
                mSteeringController.Process(_frameTime);
            }
        }
  
        /// <summary>
        /// A profile change on the selector reaches the brain as a message, so running goals can
        /// react to the new profile.
        /// </summary>
        void mProfileSelector_ActiveProfileChangedEvent()
        {
            if (Brain != null)
            {
                Message_ProfileChanged msg = new Message_ProfileChanged();
                Brain.HandleMessage(msg);
            }
        }

        /// <summary>
        /// Tells the AI actor brain that a start of combat is possible now.
        /// Usally do this after fraction has changed.
        /// </summary>
        private void SendMidenorActionPossibleMessage()
        {
            if (Brain != null)
            {
                Message_MidenorCombatStartPossible msg = new Message_MidenorCombatStartPossible();
                Brain.HandleMessage(msg);
            }
        }

        #region tool methods

        public bool IsAtPosition(Phase.NET.Modules.Position3D<float> _pos, float _radius)
        {
            Vector targetpos = new Vector(_pos);
            Vector mypos = new Vector(RoomPos.Pos);

            // The radius is clamped to at least 0.2. With a radius of zero or below, a target up
            // to 0.2 units away still counts as reached.
            return ((targetpos - mypos).Length() <= Math.Max (_radius, 0.2f));
        }

        public bool IsInSameRoom(AdvObject _o)
        {
            // The walk starts at this object's parent and climbs the container chain. It is true
            // as soon as an ancestor equals _o's direct parent. If _o has no parent, the walk runs
            // to the top and returns false.
            ObjectBase osearch = ContainerParent;
            while ((osearch != _o.ContainerParent) && (osearch != null))
            {
                osearch = osearch.ContainerParent;
            }
            return (osearch != null);
        }

        /// <summary>
        /// Verändert die Midenor Attribut speed so, dass nur die schnellsten Gegner / Gruppe gleichzeitig an der Reihe sind.
        /// </summary>
        public bool SyncGroupMidenorTimer()
        {
            // Zero means no sync group. Any other value is an index into AIProfile.DropListNames.
            if (ActiveAIProfile.GroupSyncList == 0)
            {
                return false;
            }
            misc.DropList groupdroplist = ObjectMgrReference.AdvWorldRef.DropManager.DropList_Get(AIProfile.DropListNames[(int)ActiveAIProfile.GroupSyncList]);

            foreach (misc.BlueprintObject entry in groupdroplist.mDropList)
            {
                // Only objects listed before this one in the parent container are checked, and
                // reaching this object ends the scan. The first object in the list therefore never
                // finds a partner, and the first match wins.
                foreach (ObjectBase curobj in ContainerParent.Container.ContainerList)
                {
                    if (curobj == this)
                    {
                        break;
                    }
                    AdvObjectAIControlled curai = curobj as AdvObjectAIControlled;
                    if (curai != null)
                    {
                        // Check if in droplist
                        if (curai.GetTemplateObjectReferenceToken() == entry.mObjectTemplateToken)
                        {
                            // The random attack speed is switched off on both sides, so neither
                            // keeps a random offset on the synchronised timer.
                            ActiveAIProfile.AttackSpeedRandomizer = AttackSpeedRandomizer.None;
                            curai.ActiveAIProfile.AttackSpeedRandomizer = AttackSpeedRandomizer.None;

                            return Midenor_SyncCombatRound(curai);
                        }
                    }
                }
            }
            return false;
        }

        #endregion // tool methods

        #region Collision & AI Contact

        /// <summary>
        /// Collision between objects - this is the Physics Trigger event.
        /// </summary>
        /// <param name="_obj">AdvObject colliding with this one.</param>
        public override void CollisionStart(AdvObject _obj)
        {
            // Pass message to AI Controller.
            base.CollisionStart(_obj);
            // Self-collisions and null are filtered here, after the base class has already seen
            // the collision.
            if ((_obj != null) && (Brain != null) && (_obj != this))
            {
                Message_ObjTouch msg = new Message_ObjTouch(_obj);
                Brain.HandleMessage(msg);
            }
        }

        /// <summary>
        /// Sends an AI message to this actor.
        /// </summary>
        /// <param name="_msg">AI message object</param>
        public override void SendAIMessage(Message _msg)
        {
            if (Brain != null)
            {
                Brain.HandleMessage(_msg);
            }
        }

        #endregion // Collision & AI Contact

        #region Delta Actions

        /// <summary>
        /// Apply movement.
        /// </summary>
        public virtual void MoveDelta(float _xd, float _yd, float _zd )
        {
        }


        #endregion // DeltaActions

        #region OnTemplateReferenceChanged
        /// <summary>
        /// Idea behind OnTemplateReferenceChanged() is to implement all necessary actions to
        /// provide the AdvObject with the possibility to change its template object (TemplateObjectReferenceToken)
        /// at runtime. This is used when an object must map a different set of attributes than the one bound to the
        /// preset original object. This method is called after the mTemplateObjectReferenceToken has been changed.
        /// All final actions necessary to finish the change should be done in this method. The template object may
        /// not be available at this point anymore if this method is used from the Import-From-Data-Object method
        /// since the virtual tree has not been updated yet and the correct template object may be unavailable
        /// because it is another fresh AdvObject as well.
        /// Example: An item with a monster attached which arrives in a dynamic world from a serialized file. At loading
        /// the whole virtual hirarchy is instanciated for the item, including all its container objects. Resolving the
        /// references between them becomes even more complicated there because the creature inside the item has a reference
        /// to its container - the item - which does not yet exist. The OnTemplateReferenceChanged method is always called
        /// during the import of an AdvObjects. The idea here is to provide a hook to override in case you want to sustain
        /// information given just during the import. (From RelocateFromDataObject)
        ///
        /// It is important to remember that this method is not only called by the import section. When templates are
        /// changed at random runtime (which is not a supported feature, however) this method _should_ be called to reflect
        /// the change on objects already bound to another template. When resolveing virtual hirarchies to other sections
        /// during the import it is important to note that if you use GetTemplateObjectReference() this call resolves to
        /// the default template since the runtimedatacontext for the virtual will probably not be ready at that time.
        /// Use the runtimedatacontext, too, in that case to get you token.
        /// </summary>
        protected override void OnTemplateReferenceChanged()
        {
            // The old brain is terminated before CreateBrain replaces it, so its goals do not
            // outlive the template change. The steering controller and target system are replaced
            // along with it.
            base.OnTemplateReferenceChanged();
            if (Brain != null)
            {
                Brain.Terminate();
            }
            CreateBrain();
        }

        #endregion // OnTemplateReferenceChanged
        
        #region IO Operations

        /// <summary>
        /// Create a AdvObjectData object for file operations.
        /// </summary>
        /// <returns>The initialized data object</returns>
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            AdvObjectAIControlledData obj = new AdvObjectAIControlledData();
            WriteDataObject(_advsyscontext, obj);
            return obj;
        } // end of CreateDataObject()

        /// <summary>
        /// Export all data of this object to AdvObject derived data object for file or network operations.
        /// </summary>
        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // The type is checked before the cast. This class's field is written first, then the
            // base class writes its own.
            if (! (_dataobj is AdvObjectAIControlledData) )
            {
                throw new Exception("Wrong parameter type");
            }
            AdvObjectAIControlledData targetobj = (AdvObjectAIControlledData)_dataobj;
            // A copy of the selector is stored, so later runtime changes to the live selector do
            // not alter the data object.
            targetobj.mAIProfileSelector = new AIProfileSelector(AIProfileSelector);

            base.WriteDataObject(_advsyscontext, _dataobj);
        } // end of WriteDataObject()

        /// <summary>
        /// Import all AdvObject{GFXID] specific properties from the data object.
        /// Calling base.RelocateFromDataObject() is mandatory when implementing this method.
        /// </summary>
        /// <param name="_advsyscontext">AdvSystemContext of this AdvObject.</param>
        /// <param name="_dataobj">Data object to import from.</param>
        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // The base import runs before the type check.
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if (!(_dataobj is AdvObjectAIControlledData))
            {
                throw new Exception("Wrong parameter type");
            }
            AdvObjectAIControlledData dataobject = (AdvObjectAIControlledData)_dataobj;
            // Data without a stored selector keeps the current selector, including its event
            // subscription.
            if (dataobject.mAIProfileSelector != null)
            {
                mProfileSelector = new AIProfileSelector(dataobject.mAIProfileSelector);
                // This completes profiles that are absent from the stored data before the selector
                // goes into use.
                mProfileSelector.FillInMissingProfiles();
                mProfileSelector.ActiveProfileChangedEvent += new ActiveProfileChangedDelegate(mProfileSelector_ActiveProfileChangedEvent);
                
            }
            // The brain is rebuilt in every case, even when no selector was stored, so it matches
            // the imported state.
            CreateBrain();
        } // end of RelocateDataObject()
    
        #endregion // IO Operations
        #region AI Brain

        private void CreateBrain()
        {
            if ((TypeMgrRef != null) && (TypeMgrRef.VisualContextDefaultRef != null))
            {
                // Activate Steering Controller;
                mSteeringController = new SteeringController (this );
            }
            else
            {
                mSteeringController = new SteeringController(this);
            }

            // The target system is created after the brain, and gravity is enabled last on the new
            // controller. A freshly built AI object therefore always starts with gravity on.
            mBrain = BrainFactory.CreateBrain (this);
            mTargetSystem = new TargetSystem(this);

            SteeringController.EnableGravity();
        }

        /// <summary>
        /// Prüft ob das Obj. einen ref zu einem der Int ids in der Droplist hat.
        /// Die ids sind auch in DropListNames als string aufgeführt.
        /// </summary>
        /// <param name="_droplisttoken">ein Droplist Name wie him MidenorGroup</param>
        public bool IsMemberOfDropListGroup(string _droplisttoken)
        {
            // An unknown drop list name yields false. Membership compares this object's template
            // token with each entry's template token.
            misc.DropList droplist = ObjectMgrReference.AdvWorldRef.DropManager.DropList_Get(_droplisttoken);
            if (droplist == null)
            {
                return false;
            }
            foreach (misc.BlueprintObject entry in droplist.mDropList)
            {
                if (GetTemplateObjectReferenceToken() == entry.mObjectTemplateToken)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion // AI Brain
    } // end of AdvObject class

}

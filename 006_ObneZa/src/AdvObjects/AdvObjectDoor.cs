/*
 * A door game object that stores the token of a destination warp point and an effect description
 * for use, and mirrors both into a serializable data object for saving and loading.
 * CreateDataObject builds an AdvObjectDoorData and fills it through WriteDataObject, which writes
 * the door fields and then lets the base class write its part. RelocateFromDataObject works the
 * other way round: the base class loads first, then the door fields are read back. The destination
 * defaults to the marker "not-set", which the debug reference listing treats as no destination.
 */
using System;
using Phase.NET.Base;
using Phase.NET.GfxBase;

using ObneZa.AdvType;

using ObneZa.AdvSys;

namespace ObneZa.AdvObjects
{
    public class AdvObjectDoor : AdvObjectGame
    {
        private const string mTokenBaseString = "DOOR";

        /// <summary>
        /// Token of the warp point the door leads to; the literal "not-set" marks a door without
        /// destination and must match the check in DEBUG_AddReferences and the data object's
        /// default.
        /// </summary>
        protected string mDestinationWarpPointToken;

        /// <summary>
        /// Each door keeps its own EffectData object; copying, saving and loading each build a new
        /// one from the source instead of passing the reference on.
        /// </summary>
        protected FxSystem.EffectData mEffectOnUse;
        public FxSystem.EffectData EffectOnUse {
            get {return mEffectOnUse;}
            set{ mEffectOnUse = value;}
        }

        private bool mShowDoorActive;

        public bool ShowDoorActive
        {
            get { return mShowDoorActive; }
            set { mShowDoorActive = value; }
        }


        /// <summary>
        /// A new door has the "not-set" destination, a default effect and ShowDoorActive true;
        /// mActive is set here after the base constructor has already run.
        /// </summary>
        public AdvObjectDoor(ObneZa.AdvSys.ObjectBaseManager _objmgrref)
            : base(_objmgrref)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Door;

            mDestinationWarpPointToken = "not-set";

            EffectOnUse = new FxSystem.EffectData();
            mActive = false; //startmäßig inaktiv
            mShowDoorActive = true;
        }

        /// <summary>
        /// Copies the door fields on top of the base copy, and gives the new door its own
        /// EffectData built from the source's.
        /// </summary>
        public AdvObjectDoor(AdvObjectDoor _obj)
            : base(_obj)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Door;

            this.mDestinationWarpPointToken = _obj.mDestinationWarpPointToken;
            this.mShowDoorActive = _obj.mShowDoorActive;

            this.EffectOnUse = new FxSystem.EffectData( _obj.EffectOnUse );
        }


        /// <summary>
        /// Create a new AdvObject through an existing object.
        /// </summary>
        /// <param name="_objmgrref">Reference to the ObjectBaseManager which holds this new object</param>
        /// <param name="_obj">Object which will be cloned</param>
        public AdvObjectDoor(ObneZa.AdvSys.ObjectBaseManager _objmgrref, AdvObjectDoor _obj)
            : this(_obj)
        {
            // Runs the copy constructor first, then binds the copy to the given manager in place
            // of whatever the copy took over.
            this.mObjectMgrReference = _objmgrref;
        }


        public override ObneZa.AdvSys.ObjectBase CopyMe()
        {
            return new AdvObjectDoor(this);
        }

        public override string GetDynTokenBase()
        {
            return AdvObjectDoor.mTokenBaseString;
        }

        public override void Init(AdvObject _creator, AdvObject _originator,
            bool _activateflag)
        {
            base.Init(_creator, _originator, _activateflag);
        }

        public override void ResetToTemplateData()
        {
            base.ResetToTemplateData();            
        }

        public override void Update()
        {
            base.Update();
        }

        public void SetDestination( string _dest )
        {
            mDestinationWarpPointToken = _dest;
        }

        public string GetDestinationWarpPointToken()
        {
            return mDestinationWarpPointToken;
        }

        public override void DEBUG_DumpObject(Phase.NET.Base.BLLog _parselog)
        {
            base.DEBUG_DumpObject(_parselog);
            _parselog.LogInfo("Destination Warp Point token:: <" + this.mDestinationWarpPointToken +">");
        
            
        }
        public override void DEBUG_AddReferences(ObneZa.AdvSys.AdvReferenceList _reflist)
        {
            base.DEBUG_AddReferences(_reflist);

            // Only a real destination adds a reference, from this door's token to the warp point
            // token; a null or "not-set" destination adds nothing.
            if (this.mDestinationWarpPointToken != null && this.mDestinationWarpPointToken != "not-set") 
                _reflist.AddReference(new AdvReferenceSimple(this.Token, this.mDestinationWarpPointToken, AdvReferenceSimple.SimpleReferenceSpecification.ObjectToken));
        }
       

        public override void CreateVisuals()
        {
            base.CreateVisuals();
        }

        protected override void DestroyVisuals(bool _onlyUpdate)
        {
            base.DestroyVisuals(_onlyUpdate);
        }

        public override void CollisionReset()
        {
        }
        
        // collides with ...
        public override void CollidesWith(AdvObject _obj) 
        {
            if (_obj == null) 
                return;
            
            AdvObjectManager.AdvObjectType actualType = _obj.ObjectType;
        }

        //ends collision
        public override void CollisionEnd(AdvObject _obj) 
        {                    
            if (_obj == null) 
                return;
            
            AdvObjectManager.AdvObjectType actualType = _obj.ObjectType;
        }
        
        public override ObjectBaseData CreateDataObject( ObneZa.AdvSys.AdvSystemContext _advsyscontext) // creates and returns the data object for this object instance (should be overriden and refine the ObjectBaseData object accordingly)
        {   
            // The door-specific data type is created here so that the type check in
            // WriteDataObject passes.
            AdvObjectDoorData _newdataobject = new AdvObjectDoorData();
            WriteDataObject(_advsyscontext, _newdataobject);
            return _newdataobject;
        }

        protected override void WriteDataObject( ObneZa.AdvSys.AdvSystemContext _advsyscontext,ObjectBaseData _dataobj)
        {
            // Only AdvObjectDoorData is accepted; any other data object, and null, makes the is
            // test false and throws.
            if ( !(_dataobj is AdvObjectDoorData) )
                throw new Exception("Wrong parameter type");

            AdvObjectDoorData _conv_door = (AdvObjectDoorData)_dataobj;
            _conv_door.mDestinationWarpPointToken = this.mDestinationWarpPointToken;
            _conv_door.mEffectOnUse = new FxSystem.EffectData(this.EffectOnUse);

            // The base fields are written after the door fields, into the same data object.
            base.WriteDataObject( _advsyscontext, _dataobj);
        }


        /// <summary>
        /// Loads the attributes of the object from the data Object into this AdvObjectDoor instance.
        /// 
        /// </summary>
        /// <param name="_advsyscontext">The context of the adventure system.</param>
        /// <param name="_dataobj">The data object with the AdvObjectDoor attributes</param>
        public override void RelocateFromDataObject( ObneZa.AdvSys.AdvSystemContext _advsyscontext,ObjectBaseData _dataobj)
        {
            // The base part is loaded before the type check, so a wrong data type throws only
            // after the base fields have been applied.
            base.RelocateFromDataObject(_advsyscontext,_dataobj);

            if ( !(_dataobj is AdvObjectDoorData) )
                throw new Exception("Wrong parameter type");

            AdvObjectDoorData _conv_door = (AdvObjectDoorData)_dataobj;

            this.mDestinationWarpPointToken = _conv_door.mDestinationWarpPointToken;
            // Builds a new EffectData from the stored one, so the data object and the door never
            // share it.
            this.mEffectOnUse = new FxSystem.EffectData( _conv_door.mEffectOnUse );
        }

    }
    
    /// <summary>
    /// Serializable form of a door's destination and use effect, stored on top of the game-object
    /// data.
    /// </summary>
    [Serializable]
    public class AdvObjectDoorData : AdvObjectGameData
    {
        public string mDestinationWarpPointToken;
        public FxSystem.EffectData mEffectOnUse;
        
        
        public AdvObjectDoorData() 
            : base()
        {
            // Uses the same "not-set" marker as the door, so a default data object stands for a
            // door without destination.
            mDestinationWarpPointToken = "not-set";

            mEffectOnUse = new FxSystem.EffectData();
        }

        
        public AdvObjectDoorData(string _warpdest)
            : base()
        {
            mDestinationWarpPointToken = _warpdest;
            mEffectOnUse = new FxSystem.EffectData();
        }


        /// <summary>
        /// The returned door has default fields; the values held here reach it only through
        /// RelocateFromDataObject.
        /// </summary>
        public override ObjectBase CreateOriginalObject( ObjectBaseManager _mObjectMgrReference )
        {
            return new AdvObjectDoor(_mObjectMgrReference);
        }
    }
}

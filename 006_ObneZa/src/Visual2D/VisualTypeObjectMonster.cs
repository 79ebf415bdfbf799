/*
 * A monster sprite visual built on the living-object visual; it marks itself with the
 * VisualMonster type and mirrors its sprite to match the living object's facing on each update. It
 * counts as the main visual only for AdvObjectMonster objects. Saving goes through
 * VisualTypeObjectMonsterData, whose CreateOriginalObject asks a TypeObjectManager for a new
 * monster visual instead of calling the constructor. The other overrides only pass through to the
 * base class.
 */
using System;

using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.Visual;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectMonster
		: VisualTypeObjectLiving
    {       
        public VisualTypeObjectMonster(VisualManagerContext _visualcontext, AdvSys.AdvObjectManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            // Set after the base constructor, so it replaces whatever type the base assigned.
            mObjectType = TypeObjectType.VisualMonster;
        }
		public VisualTypeObjectMonster( VisualTypeObjectMonster _fromobj )
			: base( _fromobj )
		{
			mObjectType = TypeObjectType.VisualMonster;
		}
		public override AdvSys.ObjectBase CopyMe()
		{
			return new VisualTypeObjectMonster( this );
		}
        
        public override void Initialize(AdvSys.ObjectBase _referenceobject, string _referencetoken)
        {
            base.Initialize(_referenceobject, _referencetoken);
        }

        public override void Update(double _frameTime)
        {
            base.Update(_frameTime);
            // Runs after the base update; only Left orientation flips the sprite, and any other
            // orientation shows it unflipped.
            this.mSprite.HFlip = (this.mLivingRef.Orientation == SimpleOrientation.Left);
        }

        public override void Remove()
        {
            base.Remove();
        }

        /// <summary>
        /// Decides by the object's runtime type alone, so subclasses of AdvObjectMonster also
        /// match.
        /// </summary>
        public override bool CheckIfThisIsTheMainVisual(AdvObject _obj)
        {
            return (_obj is AdvObjectMonster);            
        }
        
        public override Position3D<float> GetPosition()
        {
            // Position comes from the sprite, not from the object's room position.
            return new Position3D<float>(mSprite.Position);
        }

        /// <summary>
        /// The monster data type is created so that its type field reads VisualMonster when saved.
        /// </summary>
        public override AdvSys.ObjectBaseData CreateDataObject(AdvSys.AdvSystemContext _advsyscontext)  // creates and returns the data object for this object instance (should be overriden and refine the ObjectBaseData object accordingly)
        {
            VisualTypeObjectMonsterData vdata = new VisualTypeObjectMonsterData();
            WriteDataObject(_advsyscontext, vdata);
            return vdata;
        }

        protected override void WriteDataObject( AdvSys.AdvSystemContext _advsyscontext,AdvSys.ObjectBaseData _objdata)
        {
            base.WriteDataObject( _advsyscontext, _objdata);     
        }

        public override void RelocateFromDataObject( AdvSys.AdvSystemContext _advsyscontext,AdvSys.ObjectBaseData _objdata)
        {
            base.RelocateFromDataObject( _advsyscontext, _objdata);
        }
    }

    [Serializable]
    public class VisualTypeObjectMonsterData : VisualTypeObjectLivingData
    {
        public VisualTypeObjectMonsterData()
            : base()
        {
            mObjectType = TypeObjectType.VisualMonster;
        }

        public VisualTypeObjectMonsterData(string _token, bool _active, int _timeinterval, string _gfxtoken)
            : base(_token, _active, _timeinterval, _gfxtoken)
        {
            mObjectType = TypeObjectType.VisualMonster;
        }

        public override AdvSys.ObjectBase CreateOriginalObject( AdvSys.ObjectBaseManager _mObjectMgrReference )
        {
            // The manager must be a TypeObjectManager; otherwise the as cast yields null and the
            // next call throws a NullReferenceException.
            TypeObjectManager typeobjmgr = _mObjectMgrReference as TypeObjectManager;
            return typeobjmgr.CreateNewVisualTypeObject( TypeObjectType.VisualMonster );
        }
    }
}

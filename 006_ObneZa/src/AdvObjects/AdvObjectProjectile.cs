/*
 * Represents a projectile game object that carries a visual token, motion and damage data, and a
 * link to the object that fired it. When the owner reports that the target position was reached,
 * the projectile either just deletes itself or first queues an explosion command at that position,
 * carrying the originator, and then deletes itself. Init runs the base setup, resets template data
 * and then records the originator link. WriteDataObject and RelocateFromDataObject move only the
 * visual token, the reaction, the explosion token and the originator link to and from an
 * AdvObjectProjectileData; Motion and KampfData are not part of that data object.
 */
using System;

using ObneZa.libfunc;
using ObneZa.AdvSys;
using ObneZa.midenor;
using ObneZa.comexec;

namespace ObneZa.AdvObjects
{
    public class AdvObjectProjectile : AdvObject
    {
        #region Fields & Properties

        /// <summary>
        /// Returned by GetDynTokenBase, so every projectile uses the same dynamic token base.
        /// </summary>
        private const string mTokenBaseString = "PROJECTILE";

        /// <summary>
        /// Selects the branch taken in Callback_PositionReached.
        /// </summary>
        public enum PositionReachedReaction
        {
            Nothing,
            Explode,
        }

        protected string mVisObjToken;
        public string VisualObjectToken
        {
            get { return mVisObjToken; }
            set { mVisObjToken = value; }
        }

        /// <summary>
        /// Defaults to Nothing, so a projectile deletes itself without an explosion unless this is
        /// set to Explode.
        /// </summary>
        public PositionReachedReaction mPositionReached;
        /// <summary>
        /// Passed to the explosion command and read only on the Explode branch.
        /// </summary>
        public string mExplosionTypeToken;
        public AdvObjectLink mOriginatorObjectRef;         // object that created this projectile. needed for explosion damage, or other kampf stuff.
        private MotionInfo mMotion;
        public MotionInfo Motion { get { return mMotion; } set { mMotion = value; } }
        private KampfInfoData mKampfData;          // contains all damage values for this projectile, if it doesnt explode (for fire damage etc.)
        public KampfInfoData KampfData { get { return mKampfData; } set { mKampfData = value; } }

        #endregion

        // constructor
        public AdvObjectProjectile(ObjectBaseManager _objmgrref) : base(_objmgrref)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Projectile;

            // All string tokens start as "not-set" and the originator link starts empty until Init
            // supplies an originator.
            mVisObjToken = "not-set";
            mExplosionTypeToken = "not-set";
            mPositionReached = PositionReachedReaction.Nothing;
            mOriginatorObjectRef = new AdvObjectLink();

            mMotion = new MotionInfo();
            mKampfData = new KampfInfoData();
        }

        /// <summary>
        /// Copy constructor: the object type is forced to Projectile, motion and damage data go
        /// through CopyMe and Clone, and the originator gets a new AdvObjectLink built from the
        /// source link.
        /// </summary>
        public AdvObjectProjectile(AdvObjectProjectile _obj) : base(_obj)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Projectile;

            mMotion = _obj.mMotion.CopyMe();
            mKampfData = _obj.mKampfData.Clone();
            mVisObjToken = _obj.mVisObjToken;
            mExplosionTypeToken = _obj.mExplosionTypeToken;
            mPositionReached = _obj.mPositionReached;
            mOriginatorObjectRef = new AdvObjectLink(_obj.mOriginatorObjectRef);
        }

        /// <summary>
        /// Copies a template and then points the copy at another object manager; the manager field
        /// is assigned after the copy constructor has run.
        /// </summary>
        public AdvObjectProjectile(ObjectBaseManager _objmgrref, AdvObjectProjectile _obj) : this(_obj)
        {
            mObjectMgrReference = _objmgrref;
        }

        public override ObjectBase CopyMe()
        {
            return new AdvObjectProjectile(this);
        }

        public override string GetDynTokenBase()
        {
            return mTokenBaseString;
        }

        public override bool SkipSerialize()
        {
            return true;
        }

        /// <summary>
        /// Order matters: the base Init runs before the template reset, and the originator is
        /// linked last. When _originator is null the link keeps whatever it held before, either
        /// empty from the constructor or copied from a template.
        /// </summary>
        public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
        {
            base.Init(_creator, _originator, _activateflag);

            ResetToTemplateData();

            if (_originator != null)
            {
                mOriginatorObjectRef.SetLink(_originator, AdvObjectLink.LinkType.Reference);
            }
        }

        public override void ResetToTemplateData()
        {
            base.ResetToTemplateData();
        }

        /// <summary>
        /// Coordinates are truncated to Int32 for the explosion, so 12.9 becomes 12 and -3.7
        /// becomes -3. The explosion is queued through ComExec rather than created here. The
        /// projectile requests its own deletion on both branches.
        /// </summary>
        public override void Callback_PositionReached(float _xpos, float _ypos, float _zpos)
        {
            switch (mPositionReached)
            {
                case PositionReachedReaction.Nothing:
                    {
                        this.Callback_DeleteMe();
                        break;
                    }
                case PositionReachedReaction.Explode:
                    {
                        // create explosion gameobject
                        AdvSysComExecObjectCreateExplosion newExplosionCommand = new AdvSysComExecObjectCreateExplosion(PositionToken, (Int32)_xpos, (Int32)_ypos, (Int32)_zpos, mExplosionTypeToken, mOriginatorObjectRef.LinkedObject);
                        mObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(newExplosionCommand);

                        // remove projectile gameobject
                        this.Callback_DeleteMe();
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds a projectile-specific data object and fills it through WriteDataObject, which
        /// also writes the base fields.
        /// </summary>
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            AdvObjectProjectileData dataobj = new AdvObjectProjectileData();

            this.WriteDataObject(_advsyscontext, dataobj);

            return dataobj;
        }

        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Any data object that is not an AdvObjectProjectileData raises an exception before
            // anything is written.
            if (_dataobj is AdvObjectProjectileData == false)
                throw new Exception("Wrong parameter type");

            AdvObjectProjectileData projdataobj = (AdvObjectProjectileData)_dataobj;

            projdataobj.mVisObjToken = mVisObjToken;
            projdataobj.mPositionReached = mPositionReached;
            projdataobj.mExplosionTypeToken = mExplosionTypeToken;

            // The originator is stored as a link data object, not as the object itself.
            projdataobj.OriginatorObjectRef = mOriginatorObjectRef.CreateDataObject();

            base.WriteDataObject(_advsyscontext, _dataobj);
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // The base fields are restored before the type check, so a data object of the wrong
            // type has already been applied to the base part when the exception is thrown.
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if (_dataobj is AdvObjectProjectileData == false)
                throw new Exception("Wrong parameter type");

            AdvObjectProjectileData projdataobj = (AdvObjectProjectileData)_dataobj;

            mVisObjToken = projdataobj.mVisObjToken;
            mPositionReached = projdataobj.mPositionReached;
            mExplosionTypeToken = projdataobj.mExplosionTypeToken;
            // A fresh link is created and then resolved against the object manager in the context,
            // so the originator is looked up again rather than kept from before.
            mOriginatorObjectRef = new AdvObjectLink();
            mOriginatorObjectRef.RelocateFromDataObject(_advsyscontext.AdvObjMgr, projdataobj.OriginatorObjectRef);
        }

    }   // class AdvObjectProjectile
}   // namespace ObneZa.AdvObjects

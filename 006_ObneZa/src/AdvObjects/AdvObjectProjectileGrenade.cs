/*
 * A thrown grenade whose flight, damage and collision mode are set by SetFlightValues. When the
 * mode is Explode and it touches something it can hit, it queues an explosion command at its own
 * position and marks itself for deletion. Copies keep the collision mode, and save data is written
 * into an AdvObjectProjectileGrenadeData.
 */
using System;

using Phase.NET.Base;
using Phase.NET.Modules;

using ObneZa.libfunc;
using ObneZa.AdvSys;
using ObneZa.midenor;
using ObneZa.comexec;

namespace ObneZa.AdvObjects
{
    /// <summary>
    /// Run-time thrown projectile of a grenade weapon; explodes where it lands or, if its weapon says so, where it hits something.
    /// </summary>
    public class AdvObjectProjectileGrenade : AdvObjectProjectile
    {
        private const string mTokenBaseString = "GRENADE";

        private AdvObjectItemWaffe.FlightCollision mFlightCollision;
        public AdvObjectItemWaffe.FlightCollision FlightCollisionValue { get { return mFlightCollision; } }

        public AdvObjectProjectileGrenade(ObjectBaseManager _objmgrref) : base(_objmgrref)
        {
            mObjectType = AdvObjectManager.AdvObjectType.ProjectileGrenade;
            // With the default NoEffect, CollisionStart ignores every hit until SetFlightValues
            // gives the grenade another mode.
            mFlightCollision = AdvObjectItemWaffe.FlightCollision.NoEffect;
        }

        public AdvObjectProjectileGrenade(AdvObjectProjectileGrenade _obj) : base(_obj)
        {
            mObjectType = AdvObjectManager.AdvObjectType.ProjectileGrenade;
            mFlightCollision = _obj.mFlightCollision;
        }

        /// <summary>
        /// Copies the grenade and then replaces the copy's object manager reference with the one
        /// passed in.
        /// </summary>
        public AdvObjectProjectileGrenade(ObjectBaseManager _objmgrref, AdvObjectProjectileGrenade _obj) : this(_obj)
        {
            mObjectMgrReference = _objmgrref;
        }

        public override ObjectBase CopyMe()
        {
            return new AdvObjectProjectileGrenade(this);
        }

        public override string GetDynTokenBase()
        {
            return mTokenBaseString;
        }

        /// <summary>
        /// Sets the flight line, the damage and what happens when the grenade hits something on its way
        /// </summary>
        public void SetFlightValues(MotionInfo _motion, KampfInfoData _kampfdata, AdvObject _originator, AdvObjectItemWaffe.FlightCollision _flightcollision)
        {
            Motion = _motion;
            KampfData = _kampfdata;
            mFlightCollision = _flightcollision;
            // A null originator leaves the existing originator link unchanged.
            if (_originator != null)
            {
                mOriginatorObjectRef.SetLink(_originator, AdvObjectLink.LinkType.Reference);
            }
        }

        public override void CollisionStart(AdvObject _obj)
        {
            // Nothing happens unless the mode is Explode, and a grenade already marked for delete
            // does not explode again.
            if (mFlightCollision != AdvObjectItemWaffe.FlightCollision.Explode || mDeleteMark)
                return;

            // A null object still leads to an explosion; only a non-null object that this grenade
            // cannot hit is skipped.
            if (_obj != null && !_obj.CanBeHitBy(this))
                return;

            // explode where the grenade hit
            Position3D<float> pos = GetPosition3D();
            // The coordinates are truncated to Int32 for the command, so X 12.7 becomes 12 and
            // -3.9 becomes -3. The originator object is passed along with the explosion type
            // token.
            AdvSysComExecObjectCreateExplosion newExplosionCommand = new AdvSysComExecObjectCreateExplosion(PositionToken, (Int32)pos.X, (Int32)pos.Y, (Int32)pos.Z, mExplosionTypeToken, mOriginatorObjectRef.LinkedObject);
            // The explosion is queued on the world's command executor rather than created here.
            mObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(newExplosionCommand);

            // The grenade is marked for deletion rather than removed at once.
            mObjectMgrReference.MarkObjectForDelete(this);
        }

        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            AdvObjectProjectileGrenadeData lData = new AdvObjectProjectileGrenadeData();
            WriteDataObject(_advsyscontext, lData);
            return lData;
        }
    }
}

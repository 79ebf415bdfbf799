/*
 * Serializable projectile data whose CreateOriginalObject override builds an
 * AdvObjectProjectileGrenade bound to the given object manager instead of the base projectile.
 */
using System;

using ObneZa.AdvSys;

namespace ObneZa.AdvObjects
{
    [Serializable]
    public class AdvObjectProjectileGrenadeData : AdvObjectProjectileData
    {
        public AdvObjectProjectileGrenadeData() : base()
        {
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            return new AdvObjectProjectileGrenade(_mObjectMgrReference);
        }
    }
}

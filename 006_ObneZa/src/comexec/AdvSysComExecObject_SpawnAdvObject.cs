/*
 * Defers spawning an object by type token. The constructor stores the token, the creating object,
 * a position and two flags. Execute forwards all five to SpawnAdvObject.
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
    public class AdvSysComExecObjectSpawnAdvObject : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public string mItemtypeToken;
        public AdvObject mCreator;
        public TokenPosition mTokenPosition;
        /// <summary>
        /// This flag and mRefreshRoomActive are independent booleans; each is passed on exactly as
        /// given, in this order.
        /// </summary>
        public bool mPlacOngroundActive;
		public bool mRefreshRoomActive;

        public AdvSysComExecObjectSpawnAdvObject(string _itemtypetoken, AdvObject _creator, TokenPosition _tokenpos, bool _placeonground, bool _refreshroom)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.SpawnAdvObject;
            this.mItemtypeToken = _itemtypetoken;
            this.mCreator = _creator;
            this.mTokenPosition = _tokenpos;
            this.mPlacOngroundActive = _placeonground;
			this.mRefreshRoomActive = _refreshroom;
        }

        // execute 
        public override void Execute()
        {
            this.mComExecReference.SpawnAdvObject(this.mItemtypeToken, this.mCreator, this.mTokenPosition, this.mPlacOngroundActive, this.mRefreshRoomActive);
        }
    }
}

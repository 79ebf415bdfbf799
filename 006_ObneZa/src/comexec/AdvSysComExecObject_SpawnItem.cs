/*
 * Defers spawning an item. The constructor stores a type token, a BlueprintObjectItem.ItemType,
 * the creating object, a position and two flags. Execute forwards all six to SpawnItem.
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
    public class AdvSysComExecObjectSpawnItem : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public string mItemtypeToken;
        public AdvObject mCreator;
        public TokenPosition mTokenPosition;
        public BlueprintObjectItem.ItemType mItemtype;
        public bool mPlacOngroundActive;
		public bool mRefreshRoomActive;

        /// <summary>
        /// The item type comes second here, right after the token, and Execute keeps that same
        /// argument order when calling SpawnItem.
        /// </summary>
        public AdvSysComExecObjectSpawnItem(string _itemtypetoken, BlueprintObjectItem.ItemType _itemtype, AdvObject _creator, TokenPosition _tokenpos, bool _placeonground, bool _refreshroom)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.SpawnItem;
            this.mItemtypeToken = _itemtypetoken;
            this.mItemtype = _itemtype;
            this.mCreator = _creator;
            this.mTokenPosition = _tokenpos;
            this.mPlacOngroundActive = _placeonground;
			this.mRefreshRoomActive = _refreshroom;
        }

        // execute 
        public override void Execute()
        {
            this.mComExecReference.SpawnItem(this.mItemtypeToken, this.mItemtype, this.mCreator, this.mTokenPosition, this.mPlacOngroundActive, this.mRefreshRoomActive);
        }
    }
}

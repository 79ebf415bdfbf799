/*
 * Wraps player and world actions as command objects that store their arguments when built and
 * replay them later against an AdvSysCommandExecutive. Each subclass sets mObjectType in its
 * constructor and overrides Execute to pass its stored fields to one method of the executive or of
 * its ComExLib. The executive is not a constructor argument: SetComExecReference must run first,
 * because Execute dereferences it without a check. As CommandExecutiveObjectBase subclasses, these
 * objects can be run at once through ExecuteObject or queued and run in FIFO order by
 * ExecuteQueue.
 */
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
namespace ObneZa.comexec
{

	/// <summary>
	/// Base command: it starts with no executive and type Invalid, and its Execute does nothing, so
	/// running a plain instance has no effect.
	/// </summary>
	public class AdvSysComExecObj : CommandExecutiveObjectBase
	{
		protected AdvSysCommandExecutive.ComExecObjectType mObjectType;
		protected AdvSysCommandExecutive mComExecReference;
		public AdvSysCommandExecutive.ComExecObjectType ObjectType { get { return mObjectType; } }
		public AdvSysCommandExecutive ComExecRef { get { return mComExecReference; } }
		public AdvSysComExecObj()
			: base()
		{
			mComExecReference = null;
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.Invalid;
		}
		/// <summary>
		/// Must be called before Execute on any subclass; the reference can be replaced later, and
		/// the next Execute uses the newest one.
		/// </summary>
		public void SetComExecReference(AdvSysCommandExecutive _comexecref)
		{
			mComExecReference = _comexecref;
		}
		override public void Execute()
		{
		}
	}

	public class AdvSysComExecObjectPlayerStartCombineWorldObject : AdvSysComExecObj
	{
		private AdvPlayer mPlayer;
		public AdvObject mObject;
		public AdvSysComExecObjectPlayerStartCombineWorldObject(AdvPlayer _plr, AdvObject _object)
			: base()
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerStartCombineWorldObject;
			mPlayer = _plr;
			mObject = _object;
		}
		override public void Execute()
		{
			// The world timer is read when Execute runs, not when the command is built, so a
			// queued command gets the time of its execution.
			mComExecReference.PlayerStartCombineWorldObject(mPlayer, mObject, mComExecReference.AdvWorld.TimerReference.GetTimeMS());
		}
	}

	public class AdvSysComExecObjectPlayerUseObject : AdvSysComExecObj
	{
		public AdvPlayer mPlayer;
		public AdvObject mObject;
		public AdvSysComExecObjectPlayerUseObject(AdvPlayer _plr, AdvObject _object): base()
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerUseObject;

			mPlayer = _plr;
			mObject = _object;
		}
		override public void Execute()
		{
			// As with the combine command, the millisecond timestamp is taken at execution.
			mComExecReference.PlayerUseObject(mPlayer, mObject, mComExecReference.AdvWorld.TimerReference.GetTimeMS());
		}
	}

	public class AdvSysComExecObjectPlayerUseDoor : AdvSysComExecObj
	{
		private AdvPlayer mPlayer;
		private AdvObjectDoor mDoor;
		/// <summary>
		/// Exposes the target door; the player stays private.
		/// </summary>
		public AdvObjectDoor Door { get { return mDoor; } }
		public AdvSysComExecObjectPlayerUseDoor(AdvPlayer _plr, AdvObjectDoor _door)
			: base()
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerUseDoor;
			mPlayer = _plr;
			mDoor = _door;
		}
		override public void Execute()
		{
			mComExecReference.PlayerUseDoor(mPlayer, mDoor);
		}
	}
	public class AdvSysComExecObjectPlayerWarpToRoom : AdvSysComExecObj
	{
		private AdvPlayer mPlayer;
		private string mDestRoomToken;
		private AdvObjectWarpPoint mPoint;
		public AdvSysComExecObjectPlayerWarpToRoom(AdvPlayer _plr, string _destRoom, AdvObjectWarpPoint _point)
			: base()
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerWarpRoom;
			mPlayer = _plr;
			mDestRoomToken = _destRoom;
			mPoint = _point;
		}
		override public void Execute()
		{
			// Passes the stored room token and warp point, with a fixed true as the third
			// argument.
			mComExecReference.WarpToRoom(mPlayer, mDestRoomToken, true, mPoint);
		}
	}
	public class AdvSysComExecObjectShowSign : AdvSysComExecObj
	{
		public AdvObjectSign mSign;
		public AdvSysComExecObjectShowSign(AdvObjectSign _sign) : base()
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.ShowSign;
			mSign = _sign;
		}
		override public void Execute() {
			// Needs no player; only the sign is forwarded.
			mComExecReference.ShowSign(mSign);
		}
	}

	public class AdvSysComExecObjectPlayerUnlockDoor : AdvSysComExecObj
	{
		private AdvPlayer mPlayer;
		private AdvObjectDoor mDoor;
		private AdvObjectModLock mLock;
		private AdvObjectItemKey mkey;
		public AdvSysComExecObjectPlayerUnlockDoor(AdvPlayer _plr, AdvObjectDoor _door, AdvObjectModLock _lock, AdvObjectItemKey _key) : base()
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerUnlockDoor;
			mPlayer = _plr;
			mDoor = _door;
			mLock = _lock;
			mkey = _key;
		}
		override public void Execute()
		{
			// Door, lock and key are forwarded exactly as the constructor received them.
			mComExecReference.PlayerUnlockDoor(mPlayer, mDoor, mLock, mkey);
		}
	}
	public class AdvSysComExecObjectPlayerUnlockItem : AdvSysComExecObj
	{
		private AdvPlayer mPlayer;
		private AdvObjectItem mItem;
		private AdvObjectModLock mLock;
		private AdvObjectItemKey mkey;
		public AdvSysComExecObjectPlayerUnlockItem(AdvPlayer _plr, AdvObjectItem _item, AdvObjectModLock _lock, AdvObjectItemKey _key) : base()
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerUnlockItem;
			mPlayer = _plr;
			mItem = _item;
			mLock = _lock;
			mkey = _key;
		}
		override public void Execute()
		{
			mComExecReference.PlayerUnlockItem(mPlayer, mItem, mLock, mkey);
		}
	}
	public class AdvSysComExecObjectPlayerUnlockObject : AdvSysComExecObj
	{
		private AdvPlayer mPlayer;
		private AdvObject mObject;
		private AdvObjectModLock mLock;
		private AdvObjectItemKey mkey;
		public AdvSysComExecObjectPlayerUnlockObject(AdvPlayer _plr, AdvObject _object, AdvObjectModLock _lock, AdvObjectItemKey _key)
			: base()
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerUnlockObject;
			mPlayer = _plr;
			mObject = _object;
			mLock = _lock;
			mkey = _key;
		}
		override public void Execute()
		{
			// The general-object variant calls PlayerUnlockAdvObject, unlike the door and item
			// variants.
			mComExecReference.PlayerUnlockAdvObject(mPlayer, mObject, mLock, mkey);
		}
	}
	public class AdvSysComExecObjectNotPossibleMessage : AdvSysComExecObj
	{
		private AdvPlayer mPlayer;
		private string mMessageToken;
		public string MessageToken { get { return mMessageToken; } }
		public AdvSysComExecObjectNotPossibleMessage(AdvPlayer _plr, string _msgtoken) : base()
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.NotPossibleMessage;
			mPlayer = _plr;
			mMessageToken = _msgtoken;
		}
		override public void Execute()
		{
			// Goes through ComExLib rather than the executive itself and passes the stored token
			// as it is.
			mComExecReference.ComExLib.ShowNotPossibleMessage(mPlayer, mMessageToken);
		}
	}
	public class AdvSysComExecObjectLockedMessage : AdvSysComExecObj
	{
		private AdvPlayer mPlayer;
		private string mMessageToken;
		public string MessageToken { get { return mMessageToken; } }
		public AdvSysComExecObjectLockedMessage(AdvPlayer _plr, string _msgtoken)
			: base()
		{
			mObjectType = AdvSysCommandExecutive.ComExecObjectType.NotPossibleMessage;
			mPlayer = _plr;
			mMessageToken = _msgtoken;
		}
		override public void Execute()
        {
			// Shows the locked-object message through ComExLib with the stored token.
			mComExecReference.ComExLib.ShowObjectLockedMessage(mPlayer, mMessageToken);
		}
    }
}

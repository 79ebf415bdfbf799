/*
 * Serializable snapshot of a lock modifier's lock and visual token, with the same defaults a new
 * AdvObjectModLock gets.
 */
using System;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using ObneZa.libfunc;

namespace ObneZa.AdvObjects
{
	[Serializable]
	public class AdvObjectModLockData : AdvObjectModifierData
	{
		public GameLock mLockObject;
		public string mLockVisualTypeToken;

		public AdvObjectModLockData()
			: base()
		{
			mLockObject = new GameLock( -1, -1, GameLockKey.KeyFormat.SimpleValueFit );
			mLockVisualTypeToken = "not-set";
		}

		/// <summary>
		/// The returned object carries only its own defaults; none of this data's fields are copied
		/// into it here.
		/// </summary>
		public override ObjectBase CreateOriginalObject( ObjectBaseManager _mObjectMgrReference )
		{
			return( new AdvObjectModLock( _mObjectMgrReference ) );
		}
	}
}

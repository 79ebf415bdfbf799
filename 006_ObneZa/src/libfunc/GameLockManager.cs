/*
 * Keeps a registry of lock key types indexed by integer ID and creates locks only for key groups
 * that are registered. The text helpers convert enum names for key format, lock state and lock
 * type through the parse utility.
 */
using System;
using System.Collections.Generic;

using Phase.NET.Base;

namespace ObneZa.libfunc
{
    public class GameLockManager
    {
        /// <summary>
        /// Maps each key type ID to its key type, with one entry per ID.
        /// </summary>
        private Dictionary<Int32, GameLockKeyType> mKeyTypeList;

        // constructor baby, yeah
        public GameLockManager()
        {
            mKeyTypeList = new Dictionary<Int32, GameLockKeyType>();
        }

        /// <summary>
        /// Returns null and logs a warning when _keygroupid has no registered key type; otherwise a
        /// new lock is created each call and is not stored here.
        /// </summary>
        public GameLock CreateLock(Int32 _keyvalue, Int32 _keygroupid, GameLockKey.KeyFormat _keyformat)
        {
            if (mKeyTypeList.ContainsKey(_keygroupid) == false)
            {
                BLLog.Warning("CreateLock: Key not registered : >>" + _keygroupid + "<<");
                return null;
            }

            if (GetKeyType(_keygroupid) == null)
            {
                BLLog.Warning("CreateLock: Key type not found : >>" + _keygroupid + "<<");
                return null;
            }

            return new GameLock(_keyvalue, _keygroupid, _keyformat);
        }

        /// <summary>
        /// A duplicate ID logs a warning and returns null, leaving the registered key type
        /// unchanged.
        /// </summary>
        public GameLockKeyType CreateKeyType(Int32 _id, GameLockKeyType.KeyFormat _keyformat)
        {
            if (mKeyTypeList.ContainsKey(_id))
            {
                BLLog.Warning("CreateKeyType: Key already registered : >>" + _id + "<<");
                return null;
            }

            GameLockKeyType newkey = new GameLockKeyType(_id, _keyformat);
            InsertNewKeyType(newkey);

            return newkey;
        }

        public void InsertNewKeyType(GameLockKeyType _keytype)
        {
            if (mKeyTypeList.ContainsKey(_keytype.KeyTypeID))
            {
                BLLog.Warning("InsertNewKeyType: Key already registered : >>" + _keytype.KeyTypeID + "<<");
                return;
            }

            // Reached only for new IDs, so the first registration of an ID always wins.
            mKeyTypeList[_keytype.KeyTypeID] = _keytype;
        }

        /// <summary>
        /// Returns null rather than throwing for an unknown ID.
        /// </summary>
        public GameLockKeyType GetKeyType(Int32 _id)
        {
            if (mKeyTypeList.ContainsKey(_id) == false)
                return null;

            return mKeyTypeList[_id];
        }

        public GameLockKeyType.KeyFormat GetKeyFormatFromText(string _txt)
        {
            return CodeUtils.Parse.Enum<GameLockKeyType.KeyFormat>(_txt);
        }

        public GameLock.LockState GetLockStateFromText(string _txt)
        {
            return CodeUtils.Parse.Enum<GameLock.LockState>(_txt);
        }

        public GameLockKey.LockType GetLockTypeFromText(string _txt)
        {
            return CodeUtils.Parse.Enum<GameLockKey.LockType>(_txt);
        }

    }   // class GameLockManager
}   // namespace ObneZa

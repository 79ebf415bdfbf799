/*
 * Models keys and locks for opening things. GameLockKey holds whether the object is a key or a
 * lock, a key format, a key value and a group ID, with -1 marking invalid values and group IDs.
 * GameLock adds an open, locked or broken state. CheckFit decides whether a key opens the lock
 * from the lock state, the key's format and the two groups and values. The lock's own format is
 * never consulted.
 */
using System;
using Phase.NET.GfxBase;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.AdvType;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;

namespace ObneZa.libfunc
{
    /// <summary>
    /// stellt einen Schlüssel für soetwas wie sperren zu öffnen dar
    /// </summary>
    [Serializable()]
    public class GameLockKey
    {
        /// <summary>
        /// Shared marker for "no value"; the default constructor uses it, and CheckFit treats a
        /// group ID equal to KeyGroupIDInvalid as absent.
        /// </summary>
        public const int GameKeyValueInvalid = -1;
        public const int KeyGroupIDInvalid = -1;


        // Typen von Schlüsseln
        public enum KeyFormat
        {
            SimpleValueFit = 0,
            NeverOpen = 1,
            GeneralKey = 2       // funktioniert immer, öffnet alle Schlösser
        }


        public enum LockType
        {
            IsKey = 0,          // ist ein Schlüssel
            IsLock = 1          // ist ein Schloss
        }

        protected LockType mLockTypeValue;

        private KeyFormat mKeyFormatValue;
        
        private int mGameKeyValue;
        
        private int mKeyGroupID;


        #region "property-accessor"

        /// <summary>
        /// Schlüssel oder Schloss ? 
        /// </summary>
        public LockType LockTypeValue
        {
            get { return mLockTypeValue; }
            set { mLockTypeValue = value; }
        }

        public KeyFormat KeyFormatValue
        {
            get { return mKeyFormatValue; }
            set { mKeyFormatValue = value; }
        }

        /// <summary>
        /// der eigentliche Schlüsselwert, wenn _keytype == KeyTypeSimpleValueScale
        /// </summary>
        public int GameKeyValue
        {
            get { return mGameKeyValue; }
            set { mGameKeyValue = value; }
        }

        /// <summary>
        /// wenn das schloss ein KeyTypeSimpleValueScale ist, dann wird hier die Gruppen-zugehörigkeit angegeben.
        /// </summary>
        public int KeyGroupID
        {
            get { return mKeyGroupID; }
            set { mKeyGroupID = value; }
        }

        #endregion

        #region "Konstruktoren"

        /// <summary>
        /// A default key is a general key with neither value nor group. Such a key reaches
        /// CheckFit's warning branch and still opens every lock that is not broken.
        /// </summary>
        public GameLockKey()
        {
            mLockTypeValue = LockType.IsKey;
            mGameKeyValue = GameKeyValueInvalid;
            mKeyGroupID = KeyGroupIDInvalid;
            mKeyFormatValue = KeyFormat.GeneralKey;
        }

        public GameLockKey(int _keyvalue, int _keygroupid, KeyFormat _keyformat)
        {
            mLockTypeValue = LockType.IsKey;
            mGameKeyValue = _keyvalue;
            mKeyGroupID = _keygroupid;
            mKeyFormatValue = _keyformat;
        }

        public GameLockKey(GameLockKey _obj)
        {
            this.mGameKeyValue = _obj.mGameKeyValue;
            this.mLockTypeValue = _obj.mLockTypeValue;
            this.mKeyGroupID = _obj.mKeyGroupID;
            this.mKeyFormatValue = _obj.mKeyFormatValue;
        }

        #endregion
    }

    [Serializable()]
    public class GameLock : GameLockKey
    {

        /// <summary>
        /// der Zustand der Sperre
        /// </summary>
        public enum LockState
        {
            Open = 0,
            Locked = 1,
            Broken = 2
        }

        public LockState mLockState;

        public GameLock()
        {
            // The base constructor marks the object as a key, so each GameLock constructor
            // switches it to IsLock afterwards.
            mLockTypeValue = LockType.IsLock;
            mLockState = LockState.Open;
        }

        public GameLock(int _keyvalue, int _keygroupid, GameLockKey.KeyFormat _keyformat)
            : base(_keyvalue, _keygroupid, _keyformat)
        {
            mLockTypeValue = LockType.IsLock;
            mLockState = LockState.Open;
        }

        public GameLock(GameLock _obj)
            : base((GameLockKey)_obj)
        {
            // The copied lock type is overwritten so that a GameLock is always marked as a lock.
            mLockTypeValue = LockType.IsLock;
            this.mLockState = _obj.mLockState;
        }

        public void Lock()
        {
            mLockState = LockState.Locked;
        }

        public void Unlock()
        {
            mLockState = LockState.Open;
        }    

        public void Broken()
        {
            mLockState = LockState.Broken;
        }

        public void Repair()
        {
            // Repairing and unlocking both leave the lock Open; no separate repaired state exists.
            mLockState = LockState.Open;
        }

        /// <summary>
        /// überprüft ob sich der GameLockKey öffnen lässt.
        /// </summary>
        public bool CheckFit(GameLockKey _key)
        {
            // Only Broken blocks every key. Locked and Open are not checked, so CheckFit reports
            // whether a key matches, not whether the lock is currently shut.
            if (mLockState == LockState.Broken)
            {
                return false;
            }   

            // The group check runs only when both sides have a valid group ID. For a
            // SimpleValueFit key, a group mismatch rejects the key, while a group match falls
            // through to the value check below.
            if( (KeyGroupID != GameLockKey.KeyGroupIDInvalid) &&  
                (_key.KeyGroupID != GameLockKey.KeyGroupIDInvalid) )
            {
                switch (_key.KeyFormatValue)
                {
                    case GameLockKey.KeyFormat.SimpleValueFit:
                        if(_key.KeyGroupID != KeyGroupID)
                        {
                            return false;
                        }
                        break;

                    case GameLockKey.KeyFormat.NeverOpen:
                        return false;

                    case GameLockKey.KeyFormat.GeneralKey:
                        return true;
                }
            }
            else
            {
                // Reached when either group ID is -1. The code logs a warning and still decides by
                // the value check below.
                BLLog.Warning("GameLock.CheckFit: Inconsistency detected !!  Lock-GameKeyValue: " + this.GameKeyValue + " Key-GameKeyValue: " + _key.GameKeyValue);
            }

            // Decides by the key's format alone. Example: a lock with group 3 and value 7 accepts
            // a SimpleValueFit key with group 3 and value 7, rejects the same key with group 4,
            // and accepts it with group -1 after the warning.
            switch (_key.KeyFormatValue)
            {
                    case KeyFormat.SimpleValueFit:
                        if(_key.GameKeyValue == GameKeyValue)
                        {
                            return true;
                        }
                        break;

                    case KeyFormat.NeverOpen:
                        return false;

                    case KeyFormat.GeneralKey:
                        return true;
            }

            // Reached when a SimpleValueFit value does not match, or when the format is none of
            // the three listed.
            return false;
        }
    }
}

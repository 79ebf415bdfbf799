/*
 * Serializable value describing a lock key type: a numeric id paired with a format telling how the
 * key is matched. The default is id 0 with format Invalid. The copy constructor copies both
 * fields, and neither field can change after construction.
 */
using System;

using Phase.NET.GfxBase;
using Phase.NET.Modules;
using Phase.NET.Base;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;

namespace ObneZa.libfunc
{
    [Serializable]
    public class GameLockKeyType
    {
        public enum KeyFormat : int
        {
            Invalid = 0,
            SimpleValueFit = 1,
            NeverOpen = 2,
            GeneralKey = 3,
        }

        private int mKeyTypeID;
        private KeyFormat mKeyFormatValue;

        public int KeyTypeID
        {
            get { return mKeyTypeID; }
        }

        public KeyFormat KeyFormatValue
        {
            get { return mKeyFormatValue; }
        }

        public GameLockKeyType()
        {
            mKeyTypeID = 0;
            mKeyFormatValue = KeyFormat.Invalid;
        }

        public GameLockKeyType(int _id, KeyFormat _format)
        {
            mKeyTypeID = _id;
            mKeyFormatValue = _format;
        }

        public GameLockKeyType(GameLockKeyType _obj)
        {
            mKeyTypeID = _obj.mKeyTypeID;
            mKeyFormatValue = _obj.mKeyFormatValue;
        }
    }
}

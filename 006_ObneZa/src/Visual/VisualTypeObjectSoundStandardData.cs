/*
 * Holds the serializable settings for a standard sound visual type object: an ambient flag and a
 * SoundInfo with volume, range and loop, tagged with the VisualSoundStandard object type. The
 * TypeObjectManager's factory builds the matching live object from it.
 */
using System;

using Phase.NET.Base;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.libfunc;

namespace ObneZa.Visual
{
    [Serializable]
    public class VisualTypeObjectSoundStandardData : VisualTypeObjectData
    {
        public bool Ambient { get; set; }
        public SoundInfo SoundInfoValue { get; set; }

        /// <summary>
        /// Gets a standard data template object.
        /// </summary>
        /// <returns>Initialized data object.</returns>
        public VisualTypeObjectSoundStandardData()
            : base()
        {
            // The type tag is set after the base constructor runs, so it replaces any tag the base
            // data class assigned.
            mObjectType = TypeObjectType.VisualSoundStandard;
            Ambient = false;
            // A fresh SoundInfo keeps the property non-null for a default-built data object.
            SoundInfoValue = new SoundInfo();
        }

        public VisualTypeObjectSoundStandardData(string _token, bool _active, int _timeinterval, string _gfxtoken,
            bool _ambient, float _volume, float _range, bool _loop)
            : base(_token, _active, _timeinterval, _gfxtoken)
        {
            mObjectType = TypeObjectType.VisualSoundStandard;

            Ambient = _ambient;
            SoundInfoValue = new SoundInfo(_volume, _range, _loop );
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _ObjectMgrReference)
        {
            TypeObjectManager _tom = _ObjectMgrReference as TypeObjectManager;
            if (_tom != null)
            {
                VisualManagerContext context = _tom.VisualContextDefaultRef;
            }
            // The live object comes from the manager's factory for the VisualSoundStandard type,
            // not from a direct constructor call.
            return _tom.CreateNewVisualTypeObject(TypeObjectType.VisualSoundStandard);
        }
    }
}

/*
 * Serializable snapshot fields for visual type objects: it adds the graphic resource token to the
 * TypeObjectData fields, and VisualTypeObject writes that token in WriteDataObject and restores it
 * in RelocateFromDataObject.
 */
using System;

namespace ObneZa.Visual
{
    [Serializable]
    public abstract class VisualTypeObjectData : ObneZa.AdvType.TypeObjectData
    {
        /// <summary>
        /// the gfx token for the graphic resourcemanager
        /// </summary>
        public string mGfxToken;

        public VisualTypeObjectData()
        {
            mGfxToken = null;
        }
        public VisualTypeObjectData(string _token, bool _active, int _timeinterval, string _gfxtoken)
            : base(_token, _active, _timeinterval)
        {
            mObjectType = AdvType.TypeObjectType.Invalid;
            mGfxToken = _gfxtoken;
        }
    }
}

/*
 * Serializable data record for the large sign visual, carrying the text-box frame alongside the
 * base visual data. VisualTypeObjectSignBig writes and reads this frame directly.
 * CreateOriginalObject asks the TypeObjectManager for a new VisualSignBig object.
 */
using System;

using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using ObneZa.AdvType;
using ObneZa.Visual;
using Phase.NET.Modules;

namespace ObneZa.Visual2D
{
    [Serializable]
    public class VisualTypeObjectSignBigData : VisualTypeObjectData
    {
        /// <summary>
        /// Public so the sign visual can copy it in and out during save and restore.
        /// </summary>
        public Rectangle2D<int> mTextBoxFrameSize = new Rectangle2D<int>();

        // ****************************************************************

        public VisualTypeObjectSignBigData()
            : base()
        {
            mObjectType = TypeObjectType.VisualSignBig;
        }
		
        public VisualTypeObjectSignBigData(string _token, bool _active, int _timeinterval, string _gfxtoken, 
			float _posx, float _posy, float _width, float _height)
            : base(_token, _active, _timeinterval, _gfxtoken)
        {
            mObjectType = TypeObjectType.VisualSignBig;
            // The float position and size are cast to int, which truncates toward zero: 12.9
            // becomes 12 and -3.7 becomes -3.
            mTextBoxFrameSize = new Rectangle2D<int>((int)_posx, (int)_posy, (int)_width, (int)_height);
        }
		
        // ****************************************************************

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            TypeObjectManager objmgr = _mObjectMgrReference as TypeObjectManager;

            return objmgr.CreateNewVisualTypeObject(TypeObjectType.VisualSignBig);
        }

        // ****************************************************************

    } // class 
} // namespace ObneZa.Visual2D

/*
 * VisualTypeObjectDataNPCStateBox is the serializable description of a VisualNPCStateBox visual.
 * It holds the base token, active flag, time interval and graphics token, plus a float rectangle
 * and a ColorHDR. CreateOriginalObject asks the TypeObjectManager to create the visual instead of
 * constructing it directly.
 */
using System.Xml.Serialization;
using System.Windows.Forms;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.AdvType;
using ObneZa.Visual;
using ObneZa.Visual2D;
using ObneZa.AdvSys;

namespace ObneZa.VisualData.Visual2D
{
	[System.Serializable]
	public class VisualTypeObjectDataNPCStateBox : VisualTypeObjectData
	{
		public Rectangle2D<float> mRectangleBalken;
		public ColorHDR mRarecolor;

		public VisualTypeObjectDataNPCStateBox() : base()
		{ 
			mObjectType = TypeObjectType.VisualNPCStateBox;
			mRectangleBalken = new Rectangle2D<float>();
			mRarecolor = new ColorHDR();
		}

		public VisualTypeObjectDataNPCStateBox(string _token, bool _active, int _timeinterval, string _gfxtoken, 
												 float _xpos,float _ypos, float _w,float _h,
												 int _red, int _green, int _blue, int _alpha)
			: base(_token, _active, _timeinterval, _gfxtoken)
		{
			mObjectType = TypeObjectType.VisualNPCStateBox;
			// The rectangle is given as x, y, width and height, and the color as four int
			// channels: red, green, blue and alpha.
			mRectangleBalken = new Rectangle2D<float>(_xpos, _ypos, _w, _h);
			mRarecolor = new ColorHDR(_red, _green, _blue, _alpha);

		}

		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
		{
			TypeObjectManager mgr = _mObjectMgrReference as TypeObjectManager;
			return mgr.CreateNewVisualTypeObject(TypeObjectType.VisualNPCStateBox);
		}

	} // class VisualTypeObjectDataNPCStateBox

}

/*
 * Holds a token naming a umap segment together with an integer offset position, and offers a
 * default, a copying and a value constructor.
 */
using System;
using Phase.NET.Modules;
using System.Xml.Serialization;

namespace ObneZa.AdvSys
{
	[Serializable]
	public class UMapObject
	{
		// currently referenced umapsegment token
		private string					mUMapSegmentToken;

		private Position2D<int>			mUMapOffsetPosition;

		public string UMapToken
		{
			get { return mUMapSegmentToken; }
			set { mUMapSegmentToken = value; }
		}

		public Position2D<int> UMApOffsetPosition
		{
			get { return mUMapOffsetPosition; }
			set { mUMapOffsetPosition = value; }
		}

		public UMapObject()
		{
			// The defaults mark an unset object: token "not-set" and offset (-1, -1).
			mUMapSegmentToken = "not-set";
			mUMapOffsetPosition = new Position2D<int>(-1, -1);
		}

		public UMapObject(UMapObject _obj)
		{
			// A null source leaves both fields at their language defaults instead of the "not-set"
			// values.
			if (_obj == null)
				return;

			mUMapSegmentToken = _obj.mUMapSegmentToken;
			mUMapOffsetPosition = new Position2D<int>(_obj.mUMapOffsetPosition);
		}

		public virtual UMapObject CopyMe()
		{
			return new UMapObject(this);
		}

		public UMapObject(string _umaptoken, Position2D<int> _offsetpos)
		{
			mUMapSegmentToken = _umaptoken;
			// Stores _offsetpos as given, whereas the copy constructor builds a new Position2D.
			mUMapOffsetPosition = _offsetpos;
		}
	}
}

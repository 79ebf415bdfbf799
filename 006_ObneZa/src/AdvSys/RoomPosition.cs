/*
 * Stores a 3D position in a room and treats negative infinity on all axes as "nowhere". Each
 * setter and mutator runs a check that turns any NaN or positive-infinity coordinate into that
 * nowhere state.
 */
using System;
using System.Xml.Serialization;
using Phase.NET.Modules;

namespace ObneZa.AdvSys
{
	[Serializable]
	public class RoomPosition
	{
		/// <summary>
		/// Sentinel for "nowhere". Negative infinity is used because VerifyPosition accepts it,
		/// while NaN or positive infinity would be reset.
		/// </summary>
		static Position3D<float> NOWHERE = new Position3D<float>(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);

		Position3D<float> mPos;

		public Position3D<float> Pos
		{
			get { return mPos; }
			set
			{ 
				mPos = value;
				VerifyPosition();
			}
		}

		public float XPos
		{
			get { return mPos.X; }
			set
			{
				mPos.X = value;
				VerifyPosition();
			}
		}
		public float YPos
		{
			get { return mPos.Y; }
			set
			{
				mPos.Y = value;
				VerifyPosition();
			}
		}
		public float ZPos
		{
			get { return mPos.Z; }
			set
			{
				mPos.Z = value;
				VerifyPosition();
			}
		}
		public bool IsNowhere
		{
			// This is true only when all three axes equal the sentinel. A position with just one
			// axis at negative infinity does not count as nowhere.
			get { return mPos == NOWHERE; }
		}
		public RoomPosition()
		{
			SetNowhere();
		}
		public RoomPosition(float _xpos, float _ypos, float _zpos)
		{
			mPos = new Position3D<float>(_xpos, _ypos, _zpos);
			VerifyPosition();
		}
		public RoomPosition(RoomPosition _pos)
		{
			SetPosition(_pos);
		}
		public virtual RoomPosition CopyMe()
		{
			return new RoomPosition(this);
		}
		public void SetPosition(RoomPosition _pos)
		{
			mPos = _pos.Pos;

			VerifyPosition();
		}
		public void SetPosition(float _xpos, float _ypos, float _zpos)
		{
			mPos = new Position3D<float>(_xpos, _ypos, _zpos);
			VerifyPosition();
		}

		public void MoveDelta(float _xpos, float _ypos, float _zpos)
		{
			// Deltas are ignored for a nowhere position, so it cannot drift into a partly valid
			// coordinate.
			if (IsNowhere)
				return;

			mPos.X += _xpos;
			mPos.Y += _ypos;
			mPos.Z += _zpos;

			VerifyPosition();
		}
		public void SetNowhere()
		{
			mPos = NOWHERE;
		}

		/// <summary>
		/// For example, setting YPos to NaN on (10, 20, 0) replaces the whole position with the
		/// sentinel, not just Y.
		/// </summary>
		private void VerifyPosition()
		{
			if (Single.IsNaN(mPos.X) || Single.IsPositiveInfinity(mPos.X) ||
				Single.IsNaN(mPos.Y) || Single.IsPositiveInfinity(mPos.Y) ||
				Single.IsNaN(mPos.Z) || Single.IsPositiveInfinity(mPos.Z))
			{
				SetNowhere();
			}
		}		
	}
}

/*
 * Serializable holder for a sound's volume, range and loop flag; the copy constructor and CopyMe
 * produce a separate instance with the same three values.
 */
using System;
using System.Xml.Serialization;

using Phase.NET.Base;

using CodeUtils;

namespace ObneZa.libfunc
{
	[Serializable]
	public class SoundInfo
	{
		public float	Volume { get; set; }
		public bool		Loop { get; set; }
		public float	Range { get; set; }

		public SoundInfo()
		{
			Volume = 0.0f;
			Loop = false;
			Range = 0.0f;
		}

		/// <summary>
		/// The parameter order is volume, range, loop.
		/// </summary>
		public SoundInfo(float _volume, float _range, bool _loop)
		{
			Volume = _volume;
			Loop = _loop;
			Range = _range;
		}

		public SoundInfo(SoundInfo _obj)
		{
			Volume = _obj.Volume;
			Loop = _obj.Loop;
			Range = _obj.Range;
		}

		public SoundInfo CopyMe()
		{
			return new SoundInfo(this);
		}
	}
}

/*
 * Holds one ColorHDR behind a get/set property and implements the IAnimatableValue interface.
 */
using System;
using Phase.NET.Modules;

namespace ObneZa.FxSystem
{
	[Serializable]
	public class AnimatableColor : IAnimatableValue
	{
		ColorHDR mValue;
		public ColorHDR Value
		{
			get { return mValue; }
			set { mValue = value; }
		}
		public AnimatableColor(ColorHDR _val)
		{
			mValue = _val;
		}
		
	}
}

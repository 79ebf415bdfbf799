/*
 * Declares gamepad buttons, a numeric pad position scale, and bitwise-combinable keyboard modifier
 * flags.
 */
using System;

namespace Phase.NET.Modules
{
    public enum PadButton {
		 A,
		 B,
		 X,
		 Y,
		 LeftShoulder,
		 RightShoulder,
		 LeftStick,
		 RightStick,
		 Back,
		 Start
	};

	public enum PadPosition {
		Min = 0,
		Half = 5,
		Max = 10,
		DoubleMax=20
	};
	[Flags]
	public enum KeyModifiers {
		None=0,
		Shift = 0x1,
		Ctrl= 0x2,
		Alt = 0x4,
		Win = 0x8,
		LShift = 0x10,
		RShift = 0x20,
		LCtrl = 0x40,
		RCtrl = 0x80,
		LAlt = 0x100,
		RAlt = 0x200,
		LWin = 0x400,
		RWin = 0x800,
		/// <summary>
		/// BothMask gathers the side-neutral bits and LRMask the side-specific bits; NotSet lies
		/// outside both.
		/// </summary>
		BothMask=Shift | Ctrl | Alt | Win,
		LRMask = LShift | RShift | LCtrl | RCtrl | LAlt | RAlt | LWin | RWin,
		NotSet = 0x8000,
	}

}

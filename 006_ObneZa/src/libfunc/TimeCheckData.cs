/*
 * Saved TimeCheck state: its interval and the milliseconds elapsed since its last processing.
 */
using System;

namespace ObneZa.libfunc
{
public class TimeCheckData
{
	//
	// public
	//
	public Int32 mLastProcessDeltaFromNow;
	public Int32 mTimerProcessInterval;
	
	public TimeCheckData()
	{
		mLastProcessDeltaFromNow = 0;
		mTimerProcessInterval = 0;
	}
}
}

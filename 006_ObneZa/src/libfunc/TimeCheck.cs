using System;
using Phase.NET.Base;

namespace ObneZa.libfunc
{
/// <summary>
/// A numeric state condition to be used for polling processing state changes.
/// First use: Countdown checks, i.e. potions, statusflags, game timer
/// Version : 0.1
/// </summary>
public class TimeCheck
{
	//
	// protected
	//
	protected Int32 mTimerLastProcess;
	protected Int32 mTimerProcessInterval;
	
	//
	// public prop
	//
	public Int32 TimerProcessInterval
	{
		get { return mTimerProcessInterval; }
		set { mTimerProcessInterval = value; }
	}
	
	//
	// public
	//
	public TimeCheck()
	{
		mTimerLastProcess = 0;
		mTimerProcessInterval = 0;
	}
	
	public TimeCheck( TimeCheck _check )
	{
		mTimerLastProcess = _check.mTimerLastProcess;
		mTimerProcessInterval = _check.mTimerProcessInterval;
	}
	
	public TimeCheck( Int32 _lastprocess, Int32 _interval)
	{
		mTimerLastProcess = _lastprocess;
		mTimerProcessInterval = _interval;
	}
	
	public virtual TimeCheck Clone()
	{
		return new TimeCheck(this);
	}
	
	/// <summary>
	/// _actualtimer is not saved, but the requesting function should pass its state timer.
	/// If the function requesting the check has its own timer reference, no timer update method is required to
	/// be invoked.
	/// </summary>
	/// <param name="_actualtimer"></param>
	/// <returns></returns>
	public bool CheckProcessTimerInterval(Int32 _actualtimer)
	{
		if (   _actualtimer < mTimerLastProcess + TimerProcessInterval  )
		{
			return false;// due
		} else
		{			
			return true;// process
		}		
	}	
	
	public Int32 CheckProcessTimerIntervalAndReset(Int32 _actualtimer)
	{
			if( CheckProcessTimerInterval(_actualtimer) )
			{
				if( mTimerProcessInterval <= 0 )
				{
					return 1;	// externally processed every frame
				} else
				{
					Int32 procs = 0;
					Int32 timediff = _actualtimer - mTimerLastProcess;
					
					if( timediff < 0 )
					{
						return 0;
					}
					
					// limit the amount of processes
					timediff = Math.Min(timediff, mTimerProcessInterval * 9);
					
 					for( ; timediff >= mTimerProcessInterval; timediff -= mTimerProcessInterval )
					{
						++procs;
						
						if( procs > 9 )
						{
							break;
						}
					}
					
					SetLastProcess(_actualtimer, 0);
					return Math.Max(procs, 1);
				}
			} else
			{
				return 0;
			}		
	}
	
	public void SetLastProcess(Int32 _actualtimer, Int32 _offset)
	{
		mTimerLastProcess = _actualtimer + _offset;
	}
	
	public void SetLastProcessToNow(Timer _timer, Int32 _offset)
	{
		SetLastProcess(_timer.GetTimeMS(), _offset);
	}
	
	public TimeCheckData CreateDataObject(Timer _mastertimer)
	{
		TimeCheckData dataobj = new TimeCheckData();
		
		WriteDataObject(_mastertimer, dataobj);
		
		return dataobj;
	}
	
	public void WriteDataObject(Timer _mastertimer, TimeCheckData _dataobj)
	{
		// delta between last process and now 
		_dataobj.mTimerProcessInterval = mTimerProcessInterval;
		_dataobj.mLastProcessDeltaFromNow = _mastertimer.GetTimeMS() - mTimerLastProcess;
		
		return;
	}
	
	public void RelocateFromDataObject(Timer _mastertimer, TimeCheckData _dataobj)
	{
		// delta between last process and now 
		mTimerProcessInterval = _dataobj.mTimerProcessInterval;
		mTimerLastProcess = _mastertimer.GetTimeMS() - _dataobj.mLastProcessDeltaFromNow;
		
		return;
	}
}
}

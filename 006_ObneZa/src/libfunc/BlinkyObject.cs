/*
 * Holds the blink settings for an object: when it blinks, how blinking is shown, the interval and
 * a resource token. The settings are plain data, copied value by value through the copy
 * constructor and CopyMe.
 */
using Phase.NET.GfxBase;
using Phase.NET;
using Phase.NET.Base;


namespace ObneZa.libfunc
{
	public class BlinkyObject
	{
		public enum BlinkMode
		{
			None,
			Automatic,
			OnRequest,
			AutoAndRequest	
		}
		
		public enum BlinkSystem
		{
			None,
			Highlight,
			ShowObject,
			Animation
		}
		
	/// <summary>
	/// Interval stored exactly as given, with no range check; it is 0 by default.
	/// </summary>
	protected int 		mBlinkInterval;
	protected BlinkMode		mBlinkModeValue;
	protected	BlinkSystem		mBlinkSystemValue;
	protected string		mResourceValue;
	public int BlinkInterval
	{
		get { return mBlinkInterval; }
		set { mBlinkInterval = value; }
	}
	public BlinkMode BlinkModeValue
	{
		get {return mBlinkModeValue;}
		set {mBlinkModeValue = value;}
	}
	public BlinkSystem BlinkSystemValue
	{
		get {return mBlinkSystemValue;}
		set {mBlinkSystemValue = value;}
	}
	public string ResourceValue
	{
		get { return mResourceValue;}
		set { mResourceValue = value;}
	}
	
	/// <summary>
	/// Defaults are no blink mode, no blink system, interval 0 and resource "not-set".
	/// </summary>
	public BlinkyObject()
	{
		mBlinkInterval = 0;
		mBlinkModeValue = BlinkMode.None;
		mBlinkSystemValue = BlinkSystem.None;
		mResourceValue = "not-set";
	}
	public BlinkyObject(BlinkMode _mode,
	                    BlinkSystem _system,
	                    int _interval,
	                    string _resource)
	{
		mBlinkInterval = _interval;
		mBlinkModeValue = _mode;
		mBlinkSystemValue = _system;
		mResourceValue = _resource;
	}
	public BlinkyObject(BlinkyObject _obj)
	{
		mBlinkInterval = _obj.mBlinkInterval;
		mBlinkModeValue = _obj.mBlinkModeValue;
		mBlinkSystemValue = _obj.mBlinkSystemValue;
		mResourceValue = _obj.ResourceValue;
	}
	
	
	/// <summary>
	/// Virtual so that derived classes can override it; this version copies all four settings.
	/// </summary>
	public virtual BlinkyObject CopyMe()
	{
		return new BlinkyObject(this);
	}
	}
}

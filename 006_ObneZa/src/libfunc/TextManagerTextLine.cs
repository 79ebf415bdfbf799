/*
 * A single line of on-screen text that can fade out on a timer. The line keeps its text, font,
 * colour, layer and position. CreateVisuals builds a text object from them and registers it with
 * an object manager, and DestroyVisuals removes it again. SetPos and SetTransparency touch the
 * text object only while visuals exist. Process drives the fade from the LifeTime set by
 * SetTimedLifeTime, after ActivateFadeOut has set how long the line stays solid.
 */
using System;

using Phase.NET.Modules;
using Phase.NET.GfxBase;

namespace ObneZa.libfunc {
	
public class TextLine {
	
	/// <summary>
	/// Guards every use of mTextObject; it is true only between CreateVisuals and DestroyVisuals.
	/// </summary>
	protected Boolean mVisualsCreated;
	
	private String mText;
	public String Text{get{return(mText);}set{mText=value;}}

	protected ITextObject mTextObject;
	protected Position2D<int> mScreenPos;
	
	protected IBitmapFont mFont;
	private ColorHDR mColor;

	private Boolean mFadeOutActive;
	public Boolean FadeOutActive{get{return(mFadeOutActive);}set{mFadeOutActive=value;}}
	protected Int32 mFadeOutStaySolidTime;
	private LifeTime mLifeTime;
	public LifeTime LifeTimeValue{get{return(mLifeTime);}set{mLifeTime=value;}}

  	private GameLayer mObjectLayer;
	public GameLayer ObjectLayer{get{return(mObjectLayer);}set{mObjectLayer=value;}}
	
	public TextLine() {
		mVisualsCreated=false;
		mText="not-set";
		mTextObject=null;
		mFont=null;
		mColor=ColorHDR.Black;
		mLifeTime=new LifeTime();
		mScreenPos=new Position2D<int>(-1,-1);
		mFadeOutActive=false;
		mFadeOutStaySolidTime=0;
		mObjectLayer=GameLayer.Foreground;
	}

	public TextLine(String _txt,IBitmapFont _font,ColorHDR _color,GameLayer _layer) {
		mVisualsCreated=false;
		mTextObject=null;
		mScreenPos=new Position2D<int>(-1,-1);
		mFont=_font;
		mText=_txt;
		mColor=_color;
		mObjectLayer=_layer;
		mLifeTime=new LifeTime();
		mFadeOutActive=false;
		mFadeOutStaySolidTime=0;
	}	
	
	public TextLine(TextLine _obj) {
		mVisualsCreated=_obj.mVisualsCreated;

		mFadeOutActive=_obj.mFadeOutActive;
		mFadeOutStaySolidTime=_obj.mFadeOutStaySolidTime;
		mLifeTime=_obj.mLifeTime.CopyMe();

		mObjectLayer=_obj.mObjectLayer;
					
		mFont=_obj.mFont;				
		mText=_obj.mText;
		mColor=_obj.mColor;	
		
		// The copy keeps the same text object reference and visuals flag, so the copy and the
		// original drive one on-screen object; only the LifeTime is duplicated through CopyMe.
		mTextObject=_obj.mTextObject;
		mScreenPos=_obj.mScreenPos;
	}
	
	public virtual TextLine Clone() {
		return(new TextLine(this));
	}
    
	// this is the code that manages the fade out
	public virtual void Process(int _actualms) {
        if(mFadeOutActive) {
			int timeleft=mLifeTime.GetTimeLeft(_actualms);
			// Worked example: a lifetime of 3000 and a stay-solid time of 1000 start the fade once
			// the time left drops below 2000. The factor is 100/2000 = 0.05, so 1000 ms left gives
			// 50%, and 0 ms left gives 0%.
			if(timeleft<(mLifeTime.LifeTimeValue-mFadeOutStaySolidTime)) {
				Single tmpval=100.0f/((Single)(mLifeTime.LifeTimeValue-mFadeOutStaySolidTime));
                SetTransparency((int)(tmpval*timeleft));
			}
        }
	}
	
	public void SetPos(int _xpos,int _ypos) {
		mScreenPos.X=_xpos;
		mScreenPos.Y=_ypos;
		if(!mVisualsCreated) return;
		mTextObject.X=mScreenPos.X;
		mTextObject.Y=mScreenPos.Y;
	}
	
	public float GetWidth() {
		// Needs a font; the default constructor leaves mFont null.
		return(mFont.GetStringArea(mText).X);
	}
	
	public void SetTransparency(int _percent) {
        if(!mVisualsCreated) return;
		// Maps 0..100 percent to an alpha of 0..255 (100 gives 255). The colour is always white,
		// replacing the colour the line was created with.
		Single tmpval=2.55f*((Single)_percent);
		mTextObject.Color=ColorHDR.FromBytes((byte)255,(byte)255,(byte)255,(byte)tmpval);
	}
	
	public void ActivateFadeOut(Int32 _staysolid) {
		mFadeOutActive=true;
		mFadeOutStaySolidTime=_staysolid;
	}
	
	public void SetTimedLifeTime(int _timeperiod,int _actualtimems) {
		// Replaces the old LifeTime with one that runs _timeperiod ms from _actualtimems; Process
		// and CheckTimedOut both read this value.
		mLifeTime=new LifeTime(_timeperiod,_actualtimems);
	}
	
	public Boolean CheckTimedOut(int _actualtimems) {
		// Returns true once the LifeTime no longer reports the line alive at the given time.
		if(!mLifeTime.CheckAlive(_actualtimems)) return(true);
		return(false);
	}

	public virtual void CreateVisuals(IObjectMgr _objmanager) {
		// Repeated calls do nothing, so the text object is never registered twice.
		if(mVisualsCreated) return;

		mTextObject=GfxFactory.Instance.CreateTextObject();
		mTextObject.Text=mText;
        mTextObject.Font=mFont;
        mTextObject.Color=mColor;
        mTextObject.Layer=mObjectLayer;
        mTextObject.X=mScreenPos.X;
        mTextObject.Y=mScreenPos.Y;

		_objmanager.Add(mTextObject);
		mVisualsCreated=true;	
	} 
	 
	public virtual void DestroyVisuals(IObjectMgr _objmanager) {
		if(!mVisualsCreated) return;
		_objmanager.Remove(mTextObject);
		mTextObject=null;
		mVisualsCreated=false;
    }	
}
}

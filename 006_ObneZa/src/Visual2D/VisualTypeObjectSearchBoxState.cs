/*
 * Shows a progress bar sprite above a search box object while its search is running. Initialize
 * loads the frame bitmap named by mGfxBoxFrameToken and creates a drawable of the same size. It
 * wraps that drawable in an initially hidden sprite centred over the object and derives the bar
 * rectangle inside the frame. Update compares the search state with mBarPresent and calls
 * CreateBar or RemoveBar, which toggle the flag and the sprite's visibility. RenderGfx repaints
 * frame and bar only while the flag is set, and Remove releases the sprite and drawable so that a
 * later Initialize can run.
 */
namespace ObneZa.Visual2D
{
	using System;
	using System.Collections.Generic;
	
	using System.Xml.Serialization;
	
	
	using Phase.NET.GfxBase;
	using Phase.NET.Base;
	using Phase.NET.Modules;
	
	using ObneZa.AdvObjects;
	using ObneZa.AdvType;
	using ObneZa.AdvSys;
	using ObneZa.Visual;
	using ObneZa.libfunc;
	
	
	public class VisualTypeObjectSearchBoxState : VisualTypeObject
	{
		protected AdvObjectSearchBox		mObjectRef;
	    /// <summary>
	    /// Resource token of the frame bitmap. It must name an existing bitmap by the time
	    /// Initialize runs, which throws otherwise.
	    /// </summary>
	    public	string						mGfxBoxFrameToken;
	    /// <summary>
	    /// Bar area in frame-bitmap coordinates. Initialize overwrites it with the frame area inset
	    /// by one pixel.
	    /// </summary>
	    public	Rectangle2D<float>			mRectangleBalken;
		
		protected IBitmap2D					mFrameBitmap;
		protected IDrawableBitmap2D 		mFinalBitmap;
		protected ISpriteObject 			mFinalSprite;
		
		/// <summary>
		/// Fill, background and border colours of the bar, passed to BalkenDiagramm in RenderGfx.
		/// </summary>
		private	ColorHDR 					mBoxDrawColorForeground;
		
		private	ColorHDR 					mBoxDrawColorBackground;
		
		private	ColorHDR 					mBoxDrawColorBorder;
		
		/// <summary>
		/// True while the bar is shown. Update uses it to choose which transition applies.
		/// </summary>
		protected bool 						mBarPresent;
		
		
		public VisualTypeObjectSearchBoxState(VisualManagerContext _visualcontext, AdvObjectManager _objmgrref)
			: base(_visualcontext, _objmgrref)
		{
			mObjectType = TypeObjectType.VisualSearchBoxState;
			mObjectRef = null;
			
		    mGfxBoxFrameToken = "not-set";
		    
		    mBoxDrawColorForeground = new ColorHDR(0.92f, 0.5f, 0.023f, 1.0f);
			mBoxDrawColorBackground = new ColorHDR(0.53f, 0.33f, 0.082f, 1.0f);
			mBoxDrawColorBorder = ColorHDR.Black;
			
		    mBarPresent = false;
		    
		    mFinalSprite = null;
		    mFrameBitmap = null;
		    mFinalBitmap = null;
		    
		    mRectangleBalken = new Rectangle2D<float>();
		}
		
		
		/// <summary>
		/// Copies the configuration and shares the frame bitmap, but not the sprite or drawable.
		/// The copy needs its own Initialize to display anything.
		/// </summary>
		public VisualTypeObjectSearchBoxState(VisualTypeObjectSearchBoxState _obj)
			: base(_obj)
		{
			mObjectType = TypeObjectType.VisualSearchBoxState;
			mObjectRef = null;
			
		    mGfxBoxFrameToken = _obj.mGfxBoxFrameToken;
		    
		    mBoxDrawColorForeground = _obj.mBoxDrawColorForeground;
			
			mBoxDrawColorBackground = _obj.mBoxDrawColorBackground;
			
			mBoxDrawColorBorder = _obj.mBoxDrawColorBorder;
			
		    mFinalSprite = null;
		    mFinalBitmap = null;
		    
		    mFrameBitmap = _obj.mFrameBitmap;
		    
		    mBarPresent = _obj.mBarPresent;
    		
		    mRectangleBalken = new Rectangle2D<float>(_obj.mRectangleBalken);
		}
		
		
		public override ObjectBase CopyMe()
		{
			return new VisualTypeObjectSearchBoxState(this);
		}
		
		public override void Initialize(ObjectBase _referenceobject, string _referencetoken)
		{
			if (mInitialized)
			{
				BLLog.Warning("VisualTypeObjectSearchBoxState.Initialize(): already initialized. ");
				return;
			}
			
			mObjectRef = _referenceobject as AdvObjectSearchBox;
			if (mObjectRef == null)
			{
				BLLog.Error("VisualTypeObjectSearchBoxState.Initialize(): _referenceobject is NOT AdvObjectSearchBox. (" + _referenceobject + ")");
				
				return;
			}
	        base.Initialize(_referenceobject, _referencetoken);
	        
	        // The frame bitmap comes from the resource manager, and a missing resource is fatal.
	        mFrameBitmap = VisualContext.ResMan.GetBitmap2D(mGfxBoxFrameToken);
			if (mFrameBitmap == null)
			{
				throw new Exception("Resource frame for Searchbox not found ! Searchbox: <" + Token + "> Resource: <" + mGfxBoxFrameToken + ">");
			}
			
			
			mFinalBitmap = VisualContext.GfxSys.CreateDrawableBitmap((int)mFrameBitmap.Width, (int)mFrameBitmap.Height);
			
    		Position3D<float> pos = mObjectRef.RoomPos.Pos;
    		
			mFinalSprite = GfxFactory.Instance.CreateSpriteObject();
	        mFinalSprite.SetSprite(mFinalBitmap);
	        
	        // Centres the frame horizontally over the object and places its bottom edge at the
	        // object's Y. Example: an object width of 64 and a frame width of 48 give an offset of
	        // 8.
	        float xposoffset = (mObjectRef.Extends.X - mFrameBitmap.Width) * 0.5f;
	        mFinalSprite.Position = new Position2D<float>(pos.X+xposoffset, pos.Y-mFrameBitmap.Height);
	        mFinalSprite.Layer = GameLayer.WorldGfx2;
	        
	        VisualContext.ObjMgr.Add(mFinalSprite);
	        
	        mFinalSprite.Reference = _referencetoken;
	        // Stays hidden until Update sees a running search.
	        mFinalSprite.Visible = false;
	        
	        //unsichtbarer Balken:
    		mRectangleBalken = mFrameBitmap.Area;
			// Example: a 50 by 10 frame area at 0,0 gives a bar at (1, 1) of 48 by 8, leaving a
			// one-pixel margin on every side.
			mRectangleBalken.X += 1;
			mRectangleBalken.Y += 1;
			mRectangleBalken.Width -= 2;
			mRectangleBalken.Height -= 2;
	        
    		// Runs before mInitialized is set. Update does not check that flag, so a search
    		// already running shows the bar immediately.
    		this.Update(0);
    		
    		mInitialized = true;
		}
		
		
		/// <summary>
		/// Transitions: with the bar shown, a finished or non-running search hides it. With the bar
		/// hidden, it is shown only when the search is running and not finished.
		/// </summary>
		public override void Update(double _frameTime)
		{
			base.Update(_frameTime);
			
			//Balken verwalten:
			if (mBarPresent)
			{
				if (mObjectRef.SearchBoxValue.CheckSearchFinished())
				{
					//remove Balkengrafik
					this.RemoveBar();
				}
				
				if (mObjectRef.SearchBoxValue.CheckSearchRunning() == false)
				{
					this.RemoveBar();
				}
			}
			else
			{
				if (mObjectRef.SearchBoxValue.CheckSearchFinished())
				{
					return;//nichts tun
				}
				
				if (mObjectRef.SearchBoxValue.CheckSearchRunning() == false)
				{
					return;//nichts tun
				}
				
				//create Balkengrafik
				this.CreateBar();
			}
		}
		
		
	    /// <summary>
	    /// Moves the sprite only, and only after Initialize has created it; otherwise it logs a
	    /// warning.
	    /// </summary>
	    public void SetPos(int _xpos, int _ypos, int _zpos)
	    {
	    	if (mFinalSprite == null)
	    	{
	    		BLLog.Warning("VisualTypeObjectSearchBoxState.SetPos(): mFinalSprite object not initialized.");
	    		return;
	    	}
	    	
	    	mFinalSprite.Position = new Position2D<float>(_xpos, _ypos);
	    }
	    
	    
	    /// <summary>
	    /// Reports the sprite's size, or zero before Initialize and after Remove.
	    /// </summary>
	    public override Position3D<float> GetExtends()
	    {
	    	if (mFinalSprite == null)
	    	{
	    		return new Position3D<float>(0,0,0);
	    	}
	    	
	    	return new Position3D<float>(mFinalSprite.Width, mFinalSprite.Height, 0);
	    }
	    
	    
	    /// <summary>
	    /// The sprite leaves the manager before the drawable it shows is disposed. mInitialized is
	    /// reset so the object can be initialized again.
	    /// </summary>
	    public override void Remove()
		{
	    	if (mFinalSprite != null)
	    	{
	    		VisualContext.ObjMgr.Remove(mFinalSprite);
	    	}
	    	//bitmaps are being hold by the resmanager
	    	mFinalSprite = null;
	    	
	    	if (mFinalBitmap != null)
	    	{
	    		mFinalBitmap.Dispose();
	    		mFinalBitmap = null;
	    	}
	    		
			base.Remove();
			
			mInitialized = false;
		}
	    
	    
		/// <summary>
		/// While the bar is shown, each call repaints the drawable from scratch: the frame first,
		/// then the bar over it.
		/// </summary>
		public override void RenderGfx()
		{
			if (!mBarPresent)
			{
				return;//nothing to do so far...
			}
			
    			
    		mFinalBitmap.Clear();
    		
			mFinalBitmap.DrawSprite(mFrameBitmap, mFrameBitmap.Area, mFrameBitmap.Area, ColorHDR.White);
			
			
			
			//hier die Balken zeichnen
			float brw = mRectangleBalken.Width;
			
			// Clamps the bar so it cannot run past the drawable's right edge. Example: X 1 and
			// width 60 on a 50-wide bitmap give width 49.
			if ((brw + mRectangleBalken.X) > mFinalBitmap.Width)
			{
				brw = mFinalBitmap.Width - mRectangleBalken.X;
			}
			
			if (mBarPresent)
			{
				BalkenDiagramm balken = new BalkenDiagramm(mFinalBitmap);
				// Bar length comes from the search's elapsed percentage against a maximum of 100,
				// drawn with a one-pixel border.
				balken.InitBalkenDiagramm((int)mRectangleBalken.X, (int)mRectangleBalken.Y, (int)brw, (int)mRectangleBalken.Height, mObjectRef.SearchBoxValue.GetElapsedPercentage(), 100);
				balken.SetColors(mBoxDrawColorForeground, mBoxDrawColorBackground, mBoxDrawColorBorder);
				balken.SetBorderSize(1);
				balken.Draw();
			}
			
			base.RenderGfx();
		}
	    
	    /// <summary>
	    /// Both CreateBar and RemoveBar need the sprite that Initialize creates.
	    /// </summary>
	    public void CreateBar()
		{
			mBarPresent = true;
			
			mFinalSprite.Visible = true;
		}
		public void RemoveBar()
		{
			mBarPresent = false;
			
			mFinalSprite.Visible = false;
		}
	    
	    
		/// <summary>
		/// Height of the frame bitmap, or 0 before Initialize loads it.
		/// </summary>
		public override int GetTotalHeight()
		{
			if (mFrameBitmap != null)
			{
				return (int)mFrameBitmap.Height;
			}
			return 0;
		}
		
		
		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			VisualTypeObjectDataSearchBoxState obj = new VisualTypeObjectDataSearchBoxState();
			this.WriteDataObject(_advsyscontext, obj);
			return obj;
		}
		
		/// <summary>
		/// Direct cast: a data object of another type raises InvalidCastException after the base
		/// fields have been written.
		/// </summary>
		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
		{
			base.WriteDataObject(_advsyscontext, _objdata);
			VisualTypeObjectDataSearchBoxState dataobj = (VisualTypeObjectDataSearchBoxState)_objdata;
			
			dataobj.mGfxBoxFrameToken = mGfxBoxFrameToken;
			
			dataobj.mRectangleBalken = mRectangleBalken;
		}
		
		/// <summary>
		/// Restores the token and rectangle. A later Initialize loads the bitmap for the token and
		/// replaces the rectangle with the derived one.
		/// </summary>
		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
		{
			base.RelocateFromDataObject(_advsyscontext, _objdata);
			VisualTypeObjectDataSearchBoxState dataobj = (VisualTypeObjectDataSearchBoxState)_objdata;
			
			mGfxBoxFrameToken = dataobj.mGfxBoxFrameToken;
			
			mRectangleBalken = dataobj.mRectangleBalken;
		}
	}
	
	
	/// <summary>
	/// Serializable record of the box's frame token and bar rectangle, in addition to the base
	/// visual fields.
	/// </summary>
	[Serializable]
	public class VisualTypeObjectDataSearchBoxState : VisualTypeObjectData
	{
	    public	string			mGfxBoxFrameToken;
		
	    public	Rectangle2D<float>	mRectangleBalken;
		
	    
		/// <summary>
		/// Defaults match the visual object's own: frame token "not-set" and an empty rectangle.
		/// </summary>
		public VisualTypeObjectDataSearchBoxState()
		{
			mObjectType = TypeObjectType.VisualSearchBoxState;
			
			mGfxBoxFrameToken = "not-set";
			
			mRectangleBalken = new Rectangle2D<float>();
		}
		
		public VisualTypeObjectDataSearchBoxState(string _token,
		                                          bool _active,
	                                              int _timeinterval,
		                                          string _gfxtoken,
		                                          string _frametoken,
		                                          float _posx,
		                                          float _posy,
		                                          float _posw,
		                                          float _posh)
			: base(_token, _active, _timeinterval, _gfxtoken)
		{
			mObjectType = TypeObjectType.VisualSearchBoxState;
			
			mGfxBoxFrameToken = _frametoken;
			
			mRectangleBalken = new Rectangle2D<float>(_posy, _posx, _posw, _posh);
		}
		
		/// <summary>
		/// Returns a new box of this type from the TypeObjectManager. The manager argument must be
		/// one, because the result of the as-cast is used directly.
		/// </summary>
		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
		{
			TypeObjectManager objmgr = _mObjectMgrReference as TypeObjectManager;
			return objmgr.CreateNewVisualTypeObject(TypeObjectType.VisualSearchBoxState);
		}
	}
}

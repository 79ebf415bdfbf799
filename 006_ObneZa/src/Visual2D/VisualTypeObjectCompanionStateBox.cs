/*
 * Draws a row of portrait sprites under a figure, one for each companion held in that figure's
 * container. Initialize binds the figure and builds the sprites. Update rebuilds them whenever the
 * refresh TimeCheck gives a nonzero result. Remove takes them out of the visual object manager.
 * The shared state is mSpriteList: every sprite that CreateCompanionSprite adds to the manager is
 * also recorded there, so RemoveSpriteList can remove exactly those sprites again. Persisted data
 * carries only the base fields.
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
	using ObneZa.AdvSys;
	using ObneZa.AdvType;
	using ObneZa.Visual;
	using ObneZa.libfunc;
	
	
	
/// <summary>
/// StateBox with portraits grafics.
/// I got some generalized similarities with VisualTypeObjectActivationBox, but no time to redesign for that at the moment.
/// </summary>
public class VisualTypeObjectCompanionStateBox : VisualTypeObject
{
		/// <summary>
		/// Chooses the axis along which successive portraits are stacked. CreateSpriteList and
		/// CreateCompanionSprite both read it, so each portrait advances the row by its height when
		/// vertical and by its width when horizontal.
		/// </summary>
		public enum CompanionRowOrientation
		{
			Vertical,
			Horizontal
		}
		
		protected CompanionRowOrientation mOrientation = CompanionRowOrientation.Vertical;
		
		protected AdvObjectFigur			mFigurRef;
		protected List<ISpriteObject>		mSpriteList;
		
		/// <summary>
		/// Interval check that drives the periodic rebuild in Update. It is built with
		/// mRefreshTimerValue and checked against the world timer's GetTimeMS.
		/// </summary>
		protected TimeCheck 				mRefreshTimerInterval;
		private const int					mRefreshTimerValue = 10000;
		
		protected const float 				mBoxStartOffsetX = 0;
		/// <summary>
		/// Offsets from the figure's position to the first portrait. The Y offset is added below
		/// the figure's extent, so the row starts 48 units below the figure's bottom.
		/// </summary>
		protected const float				mBoxStartOffsetY = 48;
		/// <summary>
		/// Gap added between consecutive portraits along the orientation axis.
		/// </summary>
		protected const float				mPortraitSpacing = 8;
		
		protected const string 				mBackgndResToken		= "RES_GUI_COMPANION_FRAME";
		
		
		public VisualTypeObjectCompanionStateBox(VisualManagerContext _visualcontext,
		                                     ObjectBaseManager _objmgrref)
			: base(_visualcontext, _objmgrref)
		{
			mObjectType = TypeObjectType.VisualCompanionStateBox;
			mSpriteList = new List<ISpriteObject>();
			
			mRefreshTimerInterval = new TimeCheck(0, mRefreshTimerValue);
			mFigurRef = null;
		}
		
		/// <summary>
		/// Copies only the base data. The figure reference and sprite list stay empty, so the copy
		/// draws nothing until it is initialized itself.
		/// </summary>
		public VisualTypeObjectCompanionStateBox(VisualTypeObjectCompanionStateBox _fromobj)
			: base(_fromobj)
		{
			mObjectType = TypeObjectType.VisualCompanionStateBox;
			mSpriteList = new List<ISpriteObject>();
			
			mRefreshTimerInterval = new TimeCheck(0, mRefreshTimerValue);
			mFigurRef = null;
		}
		
		public override ObjectBase CopyMe()
		{
			return new VisualTypeObjectCompanionStateBox(this);
		}
		
		public override void Initialize(ObjectBase _referenceobject,
		                                string _referencetoken)
		{
			// A second call is refused, so a second set of sprites is never added while the first
			// is still registered.
			if (mInitialized)
			{
				BLLog.Warning("VisualTypeObjectCompanionStateBox.Initialize(): already initialized. ");
				return;
			}
			
			// The type check comes before base.Initialize. On a wrong type mInitialized stays
			// false, so later Update, RebuildSpriteList and Remove calls only log a warning.
			mFigurRef = _referenceobject as AdvObjectFigur;
			if (mFigurRef == null)
			{
				BLLog.Error("VisualTypeObjectCompanionStateBox.Initialize(): _referenceobject is NOT AdvObjectFigur. (" + _referenceobject + ")");
				return;
			}
			
		    base.Initialize(_referenceobject, _referencetoken);
		    
		    CreateSpriteList();
		    
		    mInitialized = true;
		}
		
		
		/// <summary>
		/// Lays out one portrait per companion, starting below the figure and stepping along the
		/// orientation axis.
		/// </summary>
		protected void CreateSpriteList()
		{
			TokenPosition pos;
			Position3D<float> ext;
			string visualtoken;
			VisualTypeObject vobj;
			float addedspace;

			pos = mFigurRef.GetPosition();
			ext = mFigurRef.GetExtends();
	        
    		float xpos = pos.PosX + mBoxStartOffsetX;
    		// Example: a figure at (100, 200) with an extent Y of 64 puts the first portrait at
    		// (100, 312).
    		float ypos = pos.PosY + ext.Y + mBoxStartOffsetY;
    		
    		List<AdvObject> objlist;
    		// A null or empty companion list leaves mSpriteList empty.
    		if ((objlist = mFigurRef.ContainerGetFilteredObjectList(AdvObjectManager.FilterObjectTypes.Companion)) == null)
    			return;
    		
    		if (objlist.Count < 1)
    			return;
    		
    		foreach (AdvObject obj in objlist)
    		{
    			// Only the first visual token of each companion is used. Companions without a
    			// token or a matching type are skipped without advancing the position.
    			visualtoken = obj.VisualTokens[0];
    			if (string.IsNullOrEmpty(visualtoken))
					continue;
				
				if ((vobj = (VisualTypeObject)mObjectMgrReference.AdvWorldRef.TypeMgrRef.GetTypeForToken(visualtoken)) == null)
					continue;
				
				addedspace = CreateCompanionSprite(xpos, ypos, 0, vobj.mGfxToken);
				
				// Example, vertical: a portrait 80 high at y 312 puts the next one at 312 + 80 + 8
				// = 400. If sprite creation returned 0, only the spacing is added.
				if (mOrientation == CompanionRowOrientation.Vertical)
					ypos += addedspace + mPortraitSpacing;
				else
					xpos += addedspace + mPortraitSpacing;
    		}
	    }
	    
	    /// <summary>
	    /// Removes from the visual object manager every sprite this box added, then forgets them.
	    /// On an empty list it does nothing.
	    /// </summary>
	    protected void RemoveSpriteList()
		{
			foreach (ISpriteObject obj in mSpriteList)
				VisualContext.ObjMgr.Remove(obj);
			mSpriteList.Clear();
		}
	    
	    /// <summary>
	    /// Composes one framed portrait into a new drawable the size of the frame, registers it as
	    /// a sprite at the given position and returns its size along the orientation axis. It
	    /// returns 0 without adding anything when either bitmap or the drawable cannot be obtained.
	    /// </summary>
	    protected float CreateCompanionSprite(float _xpos, float _ypos, float _zpos, string _token)
	    {
	    	string backtoken = mBackgndResToken;
	    	IBitmap2D backgnd;
	    	if ((backgnd = VisualContext.ResMan.GetBitmap2D(backtoken)) == null)
	    	{
	    		return 0;
	    	}
	    	IBitmap2D avatar;
	    	if ((avatar = VisualContext.ResMan.GetBitmap2D(_token)) == null)
	    	{
	    		return 0;
	    	}
	    	IDrawableBitmap2D sprite;
			if ((sprite = VisualContext.GfxSys.CreateDrawableBitmap((int)backgnd.Width, (int)backgnd.Height)) == null)
			{
				return 0;
			}
	    	
	    	// The avatar target is shifted right by 5 and narrowed by 5, so its right edge stays
	    	// in place, and it is shortened by 5 at the bottom. Example: a frame area at 0,0 of
	    	// 100 by 120 gives x 5, width 95, height 115.
	    	Rectangle2D<float> spriterect = new Rectangle2D<float>(backgnd.Area);
	    	spriterect.X += 5;
	    	spriterect.Width -= 5;
	    	spriterect.Height -= 5;// de facto feste Größe, wegen Rahmen
	    	
	    	sprite.Clear();
	    	
	    	// The avatar is drawn first so that the frame, drawn second over the full area, lies
	    	// on top of the avatar's edges.
	    	sprite.DrawSprite(avatar, avatar.Area, spriterect, ColorHDR.White);
    		sprite.DrawSprite(backgnd, backgnd.Area, backgnd.Area, ColorHDR.White);
			
			ISpriteObject spriteobj = GfxFactory.Instance.CreateSpriteObject();
	        spriteobj.SetSprite(sprite);
	        spriteobj.Layer = GameLayer.WorldGfx2;
	        // Each sprite is tagged with the reference object's token.
	        spriteobj.Reference = ReferenceObject.Token;
	        spriteobj.X = _xpos;
	        spriteobj.Y = _ypos;
	        
	        VisualContext.ObjMgr.Add(spriteobj);
	        
	        mSpriteList.Add(spriteobj);
	        
	        float rval;
			
			if (mOrientation == CompanionRowOrientation.Vertical)
				rval = spriteobj.Height;
			else
				rval = spriteobj.Width;
			
			return rval;
	    }
	    
		public override void Update(double _frameTime)
		{
			if (!mInitialized)
			{
				BLLog.Warning("VisualTypeObjectCompanionStateBox.Update(): was not initialized.");
				return;
			}
			base.Update(_frameTime);
			
			// A zero result returns early. Any other result rebuilds all portraits, so changes to
			// the companion list appear at the next refresh.
			if ((mRefreshTimerInterval.CheckProcessTimerIntervalAndReset(mObjectMgrReference.AdvWorldRef.TimerReference.GetTimeMS())) == 0)
				return;
			
			this.RebuildSpriteList(0);
		}
		
		/// <summary>
		/// Rebuilds from scratch: it removes all current sprites, lays them out again from the
		/// figure's current companions, and then runs Update, which repeats the base update and the
		/// interval check. _frameTime is only passed on to Update.
		/// </summary>
		public void RebuildSpriteList(double _frameTime)
		{
			if (!mInitialized)
			{
				BLLog.Warning("VisualTypeObjectCompanionStateBox.RebuildSpriteList(): was not initialized.");
				return;
			}
			
			this.RemoveSpriteList();
			this.CreateSpriteList();
			this.Update(_frameTime);
		}
		
		/// <summary>
		/// Sprites are removed before base.Remove. mInitialized is not reset here.
		/// </summary>
		public override void Remove()
		{
			if (!mInitialized)
			{
				BLLog.Warning("VisualTypeObjectCompanionStateBox.Remove(): was not initialized.");
				return;
			}
			
			this.RemoveSpriteList();
			
			base.Remove();
		}
		
		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			VisualTypeObjectCompanionStateBoxData dobj = new VisualTypeObjectCompanionStateBoxData();
			this.WriteDataObject(_advsyscontext, dobj);
			return dobj;
		}
		
		/// <summary>
		/// No fields of its own are written. The type check only makes a mismatched data object
		/// throw, after the base fields have already been written.
		/// </summary>
		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			base.WriteDataObject(_advsyscontext, _dataobj);
			if (!(_dataobj is VisualTypeObjectCompanionStateBoxData))
				throw new Exception("Wrong parameter type");
			VisualTypeObjectCompanionStateBoxData dataobj = (VisualTypeObjectCompanionStateBoxData)_dataobj;
		}
		
		/// <summary>
		/// Mirrors WriteDataObject: base fields are restored first, then a wrong data type throws.
		/// </summary>
		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			base.RelocateFromDataObject(_advsyscontext, _dataobj);
			if (!(_dataobj is VisualTypeObjectCompanionStateBoxData))
				throw new Exception("Wrong parameter type");
			VisualTypeObjectCompanionStateBoxData dataobj = (VisualTypeObjectCompanionStateBoxData)_dataobj;
		}
	}
	
	
	
	/// <summary>
	/// Serializable record for this box. It holds only the base visual fields, with the object type
	/// fixed to VisualCompanionStateBox.
	/// </summary>
	[Serializable]
	public class VisualTypeObjectCompanionStateBoxData : VisualTypeObjectData
	{
	    public VisualTypeObjectCompanionStateBoxData()
		{
	    	mObjectType = TypeObjectType.VisualCompanionStateBox;
		}
	    public	VisualTypeObjectCompanionStateBoxData(string _token,
		                                     bool _active,
	                                         int _timeinterval,
		                                     string _gfxtoken)
			: base(_token, _active, _timeinterval, _gfxtoken)
		{
	    	mObjectType = TypeObjectType.VisualCompanionStateBox;
		}
	    
		/// <summary>
		/// Returns a new box of this type from the TypeObjectManager. The manager passed in must be
		/// one, because the result of the as-cast is used directly.
		/// </summary>
		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
		{
			TypeObjectManager objmgr = _mObjectMgrReference as TypeObjectManager;
			return objmgr.CreateNewVisualTypeObject(TypeObjectType.VisualCompanionStateBox);
		}
	}
}

/*
 * Manages the on-screen sprite of a bullet projectile. Initialize builds the sprite, gives it a
 * move affector driven by the motion's fly delta and two delete-outside-area affectors, then
 * registers it with the visual context's object manager. When either delete affector fires, its
 * callback finds the game object by the sprite's reference token and tells it to delete itself or
 * that it reached its position. SetPos, GetPos and MoveDelta act directly on the sprite, so they
 * need Initialize first; Remove unregisters the sprite. A serializable data class records the
 * bullet type and recreates the object through the type object manager.
 */
using System; 
using System.Collections.Generic;
using ObneZa;
using ObneZa.libfunc; 
using ObneZa.AdvType;
using ObneZa.AdvObjects;
using Phase.NET.Base; 
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using ObneZa.AdvSys;
using Phase.NET.Affectors;

namespace ObneZa.Visual
{
    public class VisualTypeObjectProjectileBullet : VisualTypeObject
    {
        #region members

        /// <summary>
        /// Created in Initialize and set back to null in Remove, so the position methods work only
        /// between those two calls.
        /// </summary>
        private ISpriteObject mSprite;
        #endregion

        #region constructors

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="_visualcontext"></param>
        public VisualTypeObjectProjectileBullet(VisualManagerContext _visualcontext, AdvObjectManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualProjectileBullet;
        }

        /// <summary>
        /// mSprite is not assigned here, so the copy has no sprite of its own until Initialize runs
        /// on it.
        /// </summary>
        public VisualTypeObjectProjectileBullet(VisualTypeObjectProjectileBullet _fromobj)
            : base(_fromobj)
        {
            mObjectType = TypeObjectType.VisualProjectileBullet;
        }


        /// <summary>
        /// creates a copy of this object
        /// </summary>
        public override ObjectBase CopyMe()
        {
          return new VisualTypeObjectProjectileBullet(this); 
        }
        #endregion

        #region methods


        /// <summary>
        /// initializes the sprite with its move and delete affectors and adds it to the visual context
        /// </summary>
        public void Initialize(String _referencetoken, MotionInfo _motion)
        {
            // Without this guard a second call would create and register another sprite and add
            // duplicate affectors.
            if (mInitialized)
            {
                Phase.NET.Base.BLLog.Warning("VisualTypeObjectProjectileBullet.Initialize(): already initialized. "); 
                return;
            }

            mSprite = GfxFactory.Instance.CreateSpriteObject();

            // The callbacks pass this token to GetObject to find the owning game object.
            mSprite.Reference = _referencetoken; 
            // Sets the draw layer 100 above TileLayerTwo.
            mSprite.Layer = GameLayer.TileLayerTwo + 100;
            
            MoveAffector mymoveaffector = mSprite.AddAffector<MoveAffector>();
            // The sprite is moved by the motion's fly delta.
            mymoveaffector.Speeds = _motion.mFlyDelta;
            mymoveaffector.Active = true;

            // add delete thing if nothing gets hit....
            DeleteOutsideAreaAffector deleteaffector = mSprite.AddAffector<DeleteOutsideAreaAffector>();
            // When the sprite leaves the rectangle given by 0, 0, 1024, 768,
            // Callback_AffectorObjectDeleted runs.
            deleteaffector.Area = new Rectangle2D<int>( 0, 0, 1024, 768);
            deleteaffector.ObjectDeleted += new AffectorEvent(Callback_AffectorObjectDeleted);
            deleteaffector.Active = true; 

            // other deleteobjectaffector -> for maxdistance
            deleteaffector = mSprite.AddAffector<DeleteOutsideAreaAffector>();
            // The variable now refers to the second affector; the first keeps its own handler and
            // area.
            deleteaffector.ObjectDeleted += new AffectorEvent(Callback_AffectorObjectDistanceReached);
            deleteaffector.Active = true;


          // Registration comes after all affectors are set up.
          VisualContext.ObjMgr.Add(mSprite);
          mInitialized = true;
        }
        

        public void Callback_AffectorObjectDeleted(IObjectBase _obj)
        {
            // This is a direct cast, so a found object that is not an AdvObject throws
            // InvalidCastException; only a null result reaches the check below.
            AdvObject advobj = (AdvObject)mObjectMgrReference.GetObject(_obj.Reference);

            if (advobj == null)
            {
                Phase.NET.Base.BLLog.Error("VisualTypeObjectProjectileBullet.Callback_AffectorObjectDeleted(): object reference not found: <<" + _obj.Reference + ">>"); 
                return;
            }

            advobj.Callback_DeleteMe();

        }

        public void Callback_AffectorObjectDistanceReached(IObjectBase _obj)
        {
            AdvObject advobj = (AdvObject)mObjectMgrReference.GetObject(_obj.Reference);

            if (advobj == null)
            {
                Phase.NET.Base.BLLog.Error("VisualTypeObjectProjectileBullet.Callback_AffectorObjectDistanceReached(): object reference not found: <<" + _obj.Reference + ">>");
                return;
            }

            // Reports the sprite's current coordinates, with z always 0.
            advobj.Callback_PositionReached(mSprite.X, mSprite.Y, 0);
        }

        /// <summary>
        /// _zpos is ignored because the sprite has only X and Y.
        /// </summary>
        public void SetPos(int _xpos, int _ypos, int _zpos)
        {
          mSprite.X = _xpos;
          mSprite.Y = _ypos; 
        }

        public Position3D<float> GetPos()
        {
          // Returns the sprite's X and Y as floats, with z fixed at 0.
          return new Position3D<float>(mSprite.X, mSprite.Y, 0); 
        }

        /// <summary>
        /// Moves relative to the current position: a sprite at (10, 20) after MoveDelta(3, -5, 9)
        /// is at (13, 15), and z is ignored.
        /// </summary>
        public void MoveDelta(int _xpos, int _ypos, int _zpos)
        {
          mSprite.X += _xpos;
          mSprite.Y += _ypos; 
        }


        /// <summary>
        /// deinitialize
        /// </summary>
        override public void Remove()
        {
            if (!mInitialized)
            {
                Phase.NET.Base.BLLog.Warning("VisualTypeObjectProjectileBullet.Remove(): was not initialized.");
                return;
            }

            // The sprite is unregistered before the reference is dropped, and the flag is reset so
            // that Initialize can run again.
            VisualContext.ObjMgr.Remove(mSprite);          // remove from visual context
            mSprite = null;
            mInitialized = false;
        }
        #endregion
    }

    #region Type Objects persistency class

    /// <summary>
    /// persistency class for VisualTypeObjectProjectileBullet
    /// </summary>
    [Serializable]  
    public class VisualTypeObjectDataProjectileBullet : VisualTypeObjectData 
    {
        public VisualTypeObjectDataProjectileBullet()
            : base()
        {
            mObjectType = TypeObjectType.VisualProjectileBullet;
        }

        public VisualTypeObjectDataProjectileBullet(String _token, Boolean _active, Int32 _timeinterval, String _gfxtoken)
            : base(_token, _active, _timeinterval, _gfxtoken)
        {
            mObjectType = TypeObjectType.VisualProjectileBullet;
        }

        /// <summary>
        /// Asks the type object manager for a new bullet type object.
        /// </summary>
        public override ObneZa.AdvSys.ObjectBase CreateOriginalObject(ObneZa.AdvSys.ObjectBaseManager _mObjectMgrReference)
        {
            TypeObjectManager typemanager = _mObjectMgrReference as TypeObjectManager;
            return typemanager.CreateNewVisualTypeObject(TypeObjectType.VisualProjectileBullet); 
        }
    }
    #endregion
}

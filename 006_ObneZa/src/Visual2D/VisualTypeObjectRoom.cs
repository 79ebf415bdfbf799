/*
 * Draws a room as a horizon sprite plus optional parallax layer sprites, and pans the view from a
 * start offset to an end offset over time. Initialize creates and registers the horizon sprite
 * first, then InitializeParallax loads the layer data, creates one sprite per layer object, fills
 * in default panning info on the referenced room, derives start and end offsets from horizon and
 * screen sizes, and sets the world's IsPanning flag. Update moves the pan position toward the end
 * each frame, slowing near the target, shifts the horizon by the negated offset, and asks each
 * layer object for its own position. Remove unhooks the cancel handler and unregisters every
 * sprite, and VisualTypeObjectDataRoom carries the layer data token for saving and restoring.
 */
using System;
using System.Collections.Generic;

using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using ObneZa.AdvType;
using ObneZa.Visual;
using ObneZa.libfunc;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectRoom : VisualTypeObject
    {

        /// <summary>
        /// Created in Initialize and cleared in Remove; its width and height set the pan range.
        /// </summary>
        protected ISpriteObject mHorizonSprite = null;
        /// <summary>
        /// One sprite per loaded layer object; stays null when no layer data was loaded, which
        /// Update and Remove check before use.
        /// </summary>
        protected Dictionary<RoomLayerData.LayerObject, ISpriteObject> mParallaxSprites;
        /// <summary>
        /// Resource token of the layer data file; an empty value or "not-set" means the room has no
        /// parallax layers.
        /// </summary>
        protected string mLayerDataToken;
        protected RoomLayerData mRoomLayers;

        // panning
        protected Position2D<float> mPanningPos;
        /// <summary>
        /// Room given as the reference object, whose PanningInfo this class both reads and writes;
        /// null when the reference object is not an AdvObjectRoom.
        /// </summary>
        protected AdvObjectRoom mRefRoom; 

        public VisualTypeObjectRoom(VisualManagerContext _visualcontext, ObneZa.AdvSys.AdvObjectManager _objmgrref)
            :base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualRoom;
        }

        /// <summary>
        /// Besides the base state, only the layer data token is copied; sprites and layer data are
        /// rebuilt when the copy is initialized.
        /// </summary>
        public VisualTypeObjectRoom(VisualTypeObjectRoom _fromobj)
            : base(_fromobj)
        {
            mObjectType = TypeObjectType.VisualRoom;
            mLayerDataToken = _fromobj.mLayerDataToken;
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectRoom(this);
        }

        /// <summary>
        /// A second call only logs a warning, so Remove must run before the object can be
        /// initialized again.
        /// </summary>
        public override void Initialize(ObjectBase _referenceobject, string _referencetoken)
        {
            if (mInitialized)
            {
                BLLog.Warning("VisualTypeObjectRoom.Initialize(): already initialized. (Horizon: >>"+mGfxToken+"<<)");
                return;
            }

            base.Initialize(_referenceobject, _referencetoken);
            mRefRoom = _referenceobject as AdvObjectRoom;
                                
            // Load Horizon
            mHorizonSprite = GfxFactory.Instance.CreateSpriteObject();

            // A missing bitmap leaves the horizon sprite without an image, but it is still
            // positioned and registered.
            IBitmap2D bmp = VisualContext.ResMan.GetBitmap2D(mGfxToken);
            if (bmp != null)
            {
                mHorizonSprite.SetSprite(bmp);
            }

            mHorizonSprite.X = 0;
            mHorizonSprite.Y = 0;
            mHorizonSprite.Reference = _referencetoken;
            mHorizonSprite.Layer = GameLayer.Horizon;
            VisualContext.ObjMgr.Add(mHorizonSprite);

            // Must follow horizon creation, because the pan start and end offsets are computed
            // from the horizon sprite's size.
            InitializeParallax(_referencetoken);

            mInitialized = true;
        }

        private void InitializeParallax(string _reftoken)
        {
            // Each early return leaves mParallaxSprites null and the room's PanningInfo untouched.
            if (string.IsNullOrEmpty(mLayerDataToken) || mLayerDataToken=="not-set") return;
            
            string file = VisualContext.ResMan.GetResourceFilepath(mLayerDataToken);
            if (string.IsNullOrEmpty(file)) return;
            
            // Laden
            mRoomLayers = RoomLayerData.Load(VisualContext.ResMan.ModifyPath(file), false);
            // A failed load ends setup here, so no layer sprites exist and panning is not
            // configured.
            if (mRoomLayers == null) return;
            
            mParallaxSprites = new Dictionary<RoomLayerData.LayerObject, ISpriteObject>();

            ISpriteObject sprite;
            foreach (RoomLayerData.LayerObject lo in mRoomLayers.LayerObjects)
            {
                sprite = GfxFactory.Instance.CreateSpriteObject();
                sprite.SetSprite(VisualContext.ResMan.GetBitmap2D(lo.mResourceToken));
                sprite.Reference = _reftoken;
                // Layers with a depth factor below 1 go to the background layer; others get a
                // layer chosen by ParallaxHelper from their depth.
                if (lo.mDepthFactor < 1f)
                    sprite.Layer = GameLayer.Background;
                else
                    sprite.Layer = ParallaxHelper.DepthToLayer(lo.mDepthFactor);
                VisualContext.ObjMgr.Add(sprite);
                
                mParallaxSprites.Add(lo, sprite);
            }

            // Panning info / default values
            if (mRefRoom.PanningInfo == null)
            {
                // Default panning is left to right, at speed 40 horizontally and 2 vertically;
                // ComputePanUpdate multiplies these by the frame time.
                mRefRoom.PanningInfo = new PanningInfo();
                mRefRoom.PanningInfo.VisualPanningValue = PanningInfo.VisualPanning.LeftRight;
                mRefRoom.PanningInfo.VisualPanningSpeed = new Position2D<float>(40, 2);
            }

            if (mRefRoom.PanningInfo != null)
            {
                switch(mRefRoom.PanningInfo.VisualPanningValue)
                {
                    case PanningInfo.VisualPanning.RightLeft:
                    // Example: a horizon 1600 wide on an 800-wide screen gives start X 800 and end
                    // X 0, so the view begins at the right edge and moves left.
                    mRefRoom.PanningInfo.VisualPanningStartPos = new Position2D<float>(mHorizonSprite.Width - VisualContext.GfxSys.Screen.Width, 0);
                    mRefRoom.PanningInfo.VisualPanningEndPos = new Position2D<float>(0, 0);
                    break;

                    case PanningInfo.VisualPanning.LeftRight:
                    mRefRoom.PanningInfo.VisualPanningStartPos = new Position2D<float>(0, 0);
                    mRefRoom.PanningInfo.VisualPanningEndPos = new Position2D<float>(mHorizonSprite.Width - VisualContext.GfxSys.Screen.Width, 0);
                    break;

                    case PanningInfo.VisualPanning.BottomTop:
                    mRefRoom.PanningInfo.VisualPanningStartPos = new Position2D<float>(0, mHorizonSprite.Height - VisualContext.GfxSys.Screen.Height);
                    mRefRoom.PanningInfo.VisualPanningEndPos = new Position2D<float>(0, 0);
                    break;

                    case PanningInfo.VisualPanning.TopBottom:
                    mRefRoom.PanningInfo.VisualPanningStartPos = new Position2D<float>(0, 0);
                    mRefRoom.PanningInfo.VisualPanningEndPos = new Position2D<float>(0, mHorizonSprite.Height - VisualContext.GfxSys.Screen.Height);
                    break;

                    default:
                    break;
                }
                
                // A new object is built from the start values, so moving mPanningPos never changes
                // VisualPanningStartPos. For None and other values, the room's existing start and
                // end are used.
                mPanningPos = new Position2D<float>(mRefRoom.PanningInfo.VisualPanningStartPos.X, mRefRoom.PanningInfo.VisualPanningStartPos.Y);
            }
            else
                mPanningPos = new Position2D<float>();

            // Panning is on only when start and end differ; a horizon no larger than the screen
            // gives 0 and 0, so no cancel handler is attached.
            this.ReferenceObject.ObjectMgrReference.AdvWorldRef.IsPanning = (mRefRoom.PanningInfo.VisualPanningEndPos.X != mPanningPos.X || mRefRoom.PanningInfo.VisualPanningEndPos.Y != mPanningPos.Y);
            if (this.ReferenceObject.ObjectMgrReference.AdvWorldRef.IsPanning)
            {
                this.ReferenceObject.ObjectMgrReference.AdvWorldRef.CancelPanningEvent += new AdvWorld.PanningDelegate(AdvWorldRef_CancelPanningEvent);
            }
        }

        /// <summary>
        /// Jumps straight to the end offset and clears IsPanning; the next Update then finds the
        /// end reached and stops moving.
        /// </summary>
        void AdvWorldRef_CancelPanningEvent()
        {
            PanningInfo pi = mRefRoom.PanningInfo;
            if (pi != null)
            {
                mPanningPos.X = pi.VisualPanningEndPos.X;
                mPanningPos.Y = pi.VisualPanningEndPos.Y;
                this.ReferenceObject.ObjectMgrReference.AdvWorldRef.IsPanning = false;
            }
        }

        /// <summary>
        /// Unsubscribing a handler that was never attached does nothing in C#, so rooms without
        /// panning are removed the same way.
        /// </summary>
        public override void Remove()
        {
            if (!mInitialized)
            {
                BLLog.Warning("VisualTypeObjectRoom.Remove(): was not initialized. (Horizon: >>" + mGfxToken + "<<)");
                return;
            }

            if (this.ReferenceObject != null) this.ReferenceObject.ObjectMgrReference.AdvWorldRef.CancelPanningEvent -= AdvWorldRef_CancelPanningEvent;

            // Remove Horizon & Layers
            base.Remove();

            VisualContext.ObjMgr.Remove(mHorizonSprite);
            mHorizonSprite = null;

            if (mParallaxSprites != null)
            {
                foreach (ISpriteObject obj in mParallaxSprites.Values)
                {
                    VisualContext.ObjMgr.Remove(obj);
                }
            }
            mParallaxSprites = null;
            mRoomLayers = null;

            // Resetting the flag allows Initialize to run again and makes Update a no-op in the
            // meantime.
            mInitialized = false;
        }

        public override void Update(double _frameTime)
        {
            if (!mInitialized) return;

            base.Update(_frameTime);

            // panning
            PanningInfo pi = mRefRoom.PanningInfo;
            if (pi != null && pi.VisualPanningValue != PanningInfo.VisualPanning.None)
            {
                // Both axes step in the same frame, and an axis that is already at its end gets a
                // step of zero.
                if (pi.VisualPanningEndPos.X != mPanningPos.X || pi.VisualPanningEndPos.Y != mPanningPos.Y)
                {
                    mPanningPos.X += ComputePanUpdate(pi.VisualPanningSpeed.X, mPanningPos.X, pi.VisualPanningEndPos.X, _frameTime);
                    mPanningPos.Y += ComputePanUpdate(pi.VisualPanningSpeed.Y, mPanningPos.Y, pi.VisualPanningEndPos.Y, _frameTime);
                }

                // Exact float equality is reached because ComputePanUpdate never overshoots, and
                // within 1 unit it returns the full remaining distance.
                if (pi.VisualPanningEndPos.X == mPanningPos.X && pi.VisualPanningEndPos.Y == mPanningPos.Y)
                {
                    this.ReferenceObject.ObjectMgrReference.AdvWorldRef.IsPanning = false;
                }
            }

            // The horizon moves opposite to the pan offset: a pan X of 300 puts the horizon at x =
            // -300.
            mHorizonSprite.Position = new Position2D<float>(- mPanningPos.X, - mPanningPos.Y);

            float dx, dy;
            if (mParallaxSprites != null)
            {
                foreach (KeyValuePair<RoomLayerData.LayerObject, ISpriteObject> lo in mParallaxSprites)
                {
                    // Each layer computes its position from its sprite size, the screen size, the
                    // horizon width and the horizontal pan offset; vertical pan is not passed.
                    lo.Key.ComputeParallaxPos(false,
                        lo.Value.Width, lo.Value.Height, VisualContext.GfxSys.Screen.Width,
                        VisualContext.GfxSys.Screen.Height, mHorizonSprite.Width, mPanningPos.X, out dx, out dy);

                    lo.Value.Position = new Position2D<float>(dx, dy);
                }
            }
        }

        /// <summary>
        /// Example: speed 40 and frame time 0.5 give a step of 20. With pos 90 and dest 100 the gap
        /// is 10, so the step is clamped to 10, then eased to 10 × 10/50 = 2. It is negated when
        /// moving toward smaller values.
        /// </summary>
        private float ComputePanUpdate(float _speed, float _pos, float _dest, double _frameTime)
        {
            float res = (float)(_speed * _frameTime);
            float diff = Math.Abs(_dest - _pos);
            if (res > diff) res = diff;

            if (_dest < _pos) res = -res;

            // The slowdown applies only to gaps between 1 and 50, so the final approach shrinks
            // each frame until the gap is at most 1, where the clamped step lands exactly.
            if (diff < 50 && diff > 1)
                res *= (diff / 50);

            return res;
        }

        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            VisualTypeObjectDataRoom tdata = new VisualTypeObjectDataRoom();
            WriteDataObject(_advsyscontext, tdata);
            return tdata;
        }

        /// <summary>
        /// The base fields are written first; the cast expects a VisualTypeObjectDataRoom, as
        /// CreateDataObject supplies.
        /// </summary>
        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
        {
            base.WriteDataObject(_advsyscontext, _objdata);
            (_objdata as VisualTypeObjectDataRoom).mLayerDataToken = mLayerDataToken;
        }

        /// <summary>
        /// The restored token takes effect on the next Initialize, since only InitializeParallax
        /// reads it.
        /// </summary>
        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
        {
            base.RelocateFromDataObject(_advsyscontext, _objdata);
            mLayerDataToken = (_objdata as VisualTypeObjectDataRoom).mLayerDataToken;
        }
    }

    /// <summary>
    /// Serializable stored form of the room; it adds only the layer data token to the base visual
    /// data.
    /// </summary>
    [Serializable()]
    public class VisualTypeObjectDataRoom: VisualTypeObjectData
    {
        public string mLayerDataToken;

        public VisualTypeObjectDataRoom()
            : base()
        {
            mObjectType = TypeObjectType.VisualRoom;
        }

        public VisualTypeObjectDataRoom(string _token, bool _active, int _timeinterval, string _gfxtoken, string _layerdatatoken)
            : base(_token, _active, _timeinterval, _gfxtoken)
        {
            mObjectType = TypeObjectType.VisualRoom;
            mLayerDataToken = _layerdatatoken;
        }

        /// <summary>
        /// Returns a fresh room object from the type manager; this method does not copy the stored
        /// fields into it.
        /// </summary>
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            TypeObjectManager tmgr = _mObjectMgrReference as TypeObjectManager;

            return tmgr.CreateNewVisualTypeObject(TypeObjectType.VisualRoom);
        }
    }
}

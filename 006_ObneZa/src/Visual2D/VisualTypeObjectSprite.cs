/*
 * Base for sprite visuals that hides its sprite while the world is panning and shows it again
 * afterwards. Initialize creates an animatable alpha of 1.0 and subscribes to the world's
 * PanningDoneEvent. During panning RenderGfx hides the sprite and zeroes that alpha, and the event
 * handler queues an animation on it and shows the sprite. mSprite is assigned by subclasses such
 * as VisualTypeObjectLiving, and each sprite method here checks for null first.
 */
using System.Collections.Generic;
using Phase.NET.GfxBase;
using ObneZa.Visual;
using Phase.NET.Base;
using ObneZa.AdvObjects;
using Phase.NET.Modules;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.FxSystem;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectSprite : VisualTypeObject
    {
        protected ISpriteObject mSprite;
        /// <summary>
        /// Null until Initialize; PostPanningAlpha reads that as fully opaque (1.0).
        /// </summary>
        private AnimatableFloat mPostPanningAlphaValue;

        #region properties
        public ISpriteObject Sprite
        {
            get
            {
                return mSprite;
            }
        }

        /// <summary>
        /// modifier value for the alpha gained from after panning fade-in effect
        /// </summary>
        protected float PostPanningAlpha
        {
            get { return mPostPanningAlphaValue == null ? 1.0f : mPostPanningAlphaValue.Value; }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualTypeObjectSprite"/> class.
        /// </summary>
        public VisualTypeObjectSprite(VisualManagerContext _visualcontext, AdvSys.ObjectBaseManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mSprite = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualTypeObjectSprite"/> class.
        /// </summary>
        /// <param name="_fromobj">The _fromobj.</param>
        public VisualTypeObjectSprite(VisualTypeObjectSprite _fromobj)
            : base(_fromobj)
        {
            mSprite = null;
        }

        /// <summary>
        /// Copies me.
        /// </summary>
        /// <returns></returns>
        public override AdvSys.ObjectBase CopyMe()
        {
            return new VisualTypeObjectSprite(this);
        }

        /// <summary>
        /// Creates this visual for the given reference object.
        /// </summary>
        /// <param name="_refobj">The _refobj.</param>
        /// <param name="_referencetoken">The _referencetoken.</param>
        public override void Initialize(AdvSys.ObjectBase _refobj, string _referencetoken)
        {
            if (mInitialized)
            {
                BLLog.Warning("VisualTypeObjectSprite.Initialize(): already initialized. ");
                return;
            }

            base.Initialize(_refobj, _referencetoken);

            // A fresh alpha of 1.0 on each Initialize, so a visual that never saw panning renders
            // opaque.
            mPostPanningAlphaValue = new AnimatableFloat(1.0f);
            // Remove detaches this with a new delegate, which C# matches by target and method, so
            // the same subscription is removed.
            ReferenceObject.ObjectMgrReference.AdvWorldRef.PanningDoneEvent += new AdvWorld.PanningDelegate(AdvWorldRef_PanningDoneEvent);

            mInitialized = true;            
        }

        void AdvWorldRef_PanningDoneEvent()
        {
            if (mSprite == null)
            {
                return;
            }

            FloatAnimLinear activationBubbleFade = new FloatAnimLinear(0.0f, 0.4f, 1.0f);
            activationBubbleFade.Target = mPostPanningAlphaValue;
            // The animation drives mPostPanningAlphaValue, and each RenderGfx call copies that
            // value into the sprite colour, which gives the fade; visibility is restored at once.
            VisualContext.Director.QueueEffect(activationBubbleFade, "PostPanningSpriteFadeIn");

            mSprite.Visible = true;
        }

        /// <summary>
        /// Renders the GFX.
        /// </summary>
        public override void RenderGfx()
        {
            // mark object as rendered
            base.RenderGfx();

            // base.RenderGfx has already cleared mRenderDirty, so the object counts as rendered
            // even without a sprite.
            if (mSprite == null)
            {
                return;
            }

            // After any render during panning the alpha is 0, so the fade queued by
            // PanningDoneEvent begins from a transparent sprite.
            if (ReferenceObject.ObjectMgrReference.AdvWorldRef.IsPanning)
            {
                mSprite.Visible = false;
                mPostPanningAlphaValue.Value = 0.0f;
            }

            // Keeps the sprite's colour and replaces only its alpha, e.g. 0.5 mid-fade gives the
            // same colour at half opacity.
            mSprite.Color = new ColorHDR(mSprite.Color, mPostPanningAlphaValue.Value);
        }

        public override Position3D<float> GetExtends()
        {
            if (mSprite == null)
            {
                return new Position3D<float>();
            }

            return new Position3D<float>(mSprite.Width, mSprite.Height, 0);
        }

        /// <summary>
        /// Sets the pos.
        /// </summary>
        /// <param name="_xpos">The _xpos.</param>
        /// <param name="_ypos">The _ypos.</param>
        /// <param name="_zpos">The _zpos.</param>
        public override void SetPos(float _xpos, float _ypos, float _zpos)
        {
            if (mSprite == null)
            {
                BLLog.Warning("VisualTypeObjectSprite.SetPos(): mLockSprite not initialized.");
                return;
            }

            // The casts truncate toward zero, so 10.7 becomes 10 and -2.5 becomes -2; _zpos is
            // ignored.
            mSprite.X = (int)_xpos;
            mSprite.Y = (int)_ypos;
        }

        public override Position3D<float> GetPosition()
        {
            if (mSprite == null)
            {
                return new Position3D<float>();
            }

            return new Position3D<float>(mSprite.Position);
        }

        public override void Remove()
        {
            if (!mInitialized)
            {
                BLLog.Warning("VisualTypeObjectSprite.Remove(): was not initialized.");
                return;
            }

            ReferenceObject.ObjectMgrReference.AdvWorldRef.PanningDoneEvent -= new AdvWorld.PanningDelegate(AdvWorldRef_PanningDoneEvent);

            // A subclass such as VisualTypeObjectLiving may already have removed and cleared the
            // sprite; this step is then skipped.
            if(mSprite != null)
            {
                VisualContext.ObjMgr.Remove(mSprite);
            }

            mSprite = null;
                
            base.Remove();
            mInitialized = false;
        }
    }
}

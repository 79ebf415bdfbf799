/*
 * Shows one sprite as a ground icon for an item. Initialize creates the sprite, puts it on a layer
 * taken from the reference object and registers it with the shared object manager. It also
 * attaches a fade-in that removes itself when done, and Remove unregisters the sprite again. The
 * mInitialized flag pairs these two calls, so a second Initialize or an early Remove only logs a
 * warning. ToggleHighlight needs the sprite that Initialize creates.
 */
using System.Collections.Generic;

using Phase.NET;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using Phase.NET.Affectors;
using Phase.NET.Base;

using ObneZa;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using ObneZa.AdvType;

using BraroVel;

namespace ObneZa.Visual
{
    public class VisualTypeObjectItemGroundIcon : VisualTypeObject
    {
        /// <summary>
        /// Null until Initialize runs and again after Remove.
        /// </summary>
        protected ISpriteObject mGroundIconSprite;               // ground icon sprite
        // --------------------------------------------------------------------------------
        public VisualTypeObjectItemGroundIcon(VisualManagerContext _visualcontext,
                                              AdvObjectManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualGroundIcon;

            mGroundIconSprite = null;
        }
        // --------------------------------------------------------------------------------
        public VisualTypeObjectItemGroundIcon(VisualTypeObjectItemGroundIcon _fromobj) : base(_fromobj)
        {
            // The copy never shares the source's sprite, so removing one object cannot unregister
            // the other's sprite.
            mObjectType = TypeObjectType.VisualGroundIcon;

            mGroundIconSprite = null;
        }
        // --------------------------------------------------------------------------------
        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectItemGroundIcon(this);
        }
        // --------------------------------------------------------------------------------
        public void Initialize(string _referencetoken)
        {
            if (mInitialized == true)
            {
                BLLog.Warning("VisualTypeObjectItemGroundIcon.Initialize(): already initialized.");
                return;
            }

            mGroundIconSprite = GfxFactory.Instance.CreateSpriteObject();

            mGroundIconSprite.X = -1;  // = nicht aktiv
            mGroundIconSprite.Y = -1;  // = nicht aktiv
            // ReferenceObject is cast to AdvObject, so it must be set to an AdvObject before
            // Initialize is called.
            mGroundIconSprite.Layer = ((AdvObject)ReferenceObject).GetTackerLayer((GameLayer)700);
            mGroundIconSprite.Reference = _referencetoken;

            // Registration with the object manager is what Remove later undoes.
            VisualContext.ObjMgr.Add(mGroundIconSprite);

            FadeColorAffector fadeIn = mGroundIconSprite.AddAffector<FadeColorAffector>();
            fadeIn.StartColor = ColorHDR.FromBytes(255, 255, 255,   0);  // farbe = weiß, alpha = 0
            fadeIn.EndColor =   ColorHDR.White;                          // ENDE = volle farbe !
            fadeIn.Time = 0.333f;       // Einblenden dauert 0.333 Sek.
            fadeIn.Active = true;
            // The handler captures fadeIn, so it detaches exactly this affector once the fade from
            // alpha 0 to white finishes after 0.333 seconds.
            fadeIn.ColorFaded += delegate(IObjectBase _obj)
            {
                _obj.RemoveAffector(fadeIn);
            };

            mInitialized = true;
        }
        // --------------------------------------------------------------------------------
        public override void Remove()
        {
            if (mInitialized == false)
            {
                BLLog.Warning("VisualTypeObjectItemGroundIcon.Remove(): was not initialized.");
                return;
            }

            // The sprite leaves the manager before the field is cleared, because after that no
            // reference is left to remove it.
            VisualContext.ObjMgr.Remove(mGroundIconSprite);
            mGroundIconSprite = null;

            mInitialized = false;
        }
        // --------------------------------------------------------------------------------
        public override void SetPos(float _xpos, float _ypos, float _zpos)
        {
        }
        // --------------------------------------------------------------------------------
        public override void ToggleHighlight(bool _onoff)
        {
            if (_onoff == true)
            {
                // Alpha 128 of 255 draws the highlighted icon at about half opacity;
                // unhighlighting sets opaque white.
                mGroundIconSprite.Color = ColorHDR.FromBytes(255, 255, 255, 128);
            }
            else
            {
                mGroundIconSprite.Color = ColorHDR.White;

            }
        }
    }
}

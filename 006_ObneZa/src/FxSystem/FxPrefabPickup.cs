/*
 * A pickup effect that, once queued, takes the sprite bitmap of the current context item and
 * animates it from the item's room position toward the fixed point (120, 24), adding scale and
 * alpha animators. The item is found through the object manager's link lookup, and the effect ends
 * at once when no item or no sprite bitmap is found. Modifiers and SubEffects are passed through
 * to the base unchanged and only hidden from property browsers.
 */
using System;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using Phase.NET.Base;
using System.Xml.Serialization;
using System.ComponentModel;

using ObneZa.Visual2D;
using ObneZa.AdvObjects;
using ObneZa.FxSystem;

namespace ObneZa.FxSystem
{
    [Serializable]
    public class FxPrefabPickup : EffectParallelizer
    {
        private string mSoundToken;
        public string SoundToken
        {
            get { return mSoundToken; }
            set { mSoundToken = value; }
        }

        [Browsable( false )]
        public new EffectList<AnimatorBase> Modifiers
        {
            get { return base.Modifiers; }
            set { base.Modifiers = value; }
        }

        [Browsable( false )]
        public new EffectList<Effect> SubEffects
        {
            get { return base.SubEffects; }
            set { base.SubEffects = value; }
        }

        protected override void _OnQueued()
        {
            base._OnQueued();
            
            // The as cast yields null when the link leads to something other than an item, which
            // is handled like a missing object.
            AdvObjectItem itemObj = Director.AdvWorldRef.AdvObjectMgr.GetAdvObjectFollowLinks("INTERNAL_CONTEXTOBJ_LINK") as AdvObjectItem;
            if (itemObj == null)
            {
                // Ends the effect before any sub-effect is added, since there is nothing to show.
                OnIsDone();
                return;
            }
            
            IBitmap2D myBitmap = null;
            VisualTypeObjectSprite visSprite = itemObj.GetMainVisual() as VisualTypeObjectSprite;
            // Sprite, its bitmap and the visual itself must all be present; any null among them
            // ends the effect.
            if (visSprite != null && visSprite.Sprite != null && visSprite.Sprite.Bitmap != null)
            {    
                myBitmap = visSprite.Sprite.Bitmap;
            }
            else
            {
                OnIsDone();
                return;
            }
            
            FxBitmap2D fxBitmap = new FxBitmap2D(0f, 0.4f, myBitmap, itemObj.RoomPos.XPos, itemObj.RoomPos.YPos);
            
            Position2D<float> pos = new Position2D<float>(120f,24f);
            Pos2DInterpolation interpolator = new Pos2DInterpolation(0f,0.4f,pos);
            
            fxBitmap.AddValueAnimator("Position", interpolator );
            fxBitmap.AddScaleAnimator(0.2f,fxBitmap.TimeOut-0.2f, 1f, 1f);
            fxBitmap.AddAlphaAnimator(.35f, 0.05f, 1f, 0f );

            // The bitmap effect runs as a sub-effect of this parallelizer.
            AddEffect(fxBitmap);
        }
    }
}

/*
 * Shows one icon bitmap of a player figure as a GUI effect at a fixed screen offset, swaps it for
 * an optional highlighted bitmap on mouse focus, and pulses its scale as a notification.
 * Subclasses call SetGfxData with the graphic tokens and the offset. Initialize then loads the
 * bitmaps from the resource manager, builds the FxBitmap2D and queues it with the director. The
 * focus handlers and the notification methods act only while that effect exists, and Remove stops
 * it and drops all references.
 */
using System;

using Phase.NET.Base;
using Phase.NET.GfxBase;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.Defines;
using ObneZa.FxSystem;
using ObneZa.Visual;

namespace ObneZa.Visual2D
{
    // ****************************************************************

    /// <summary>
    /// Base of the GUI icons of the player figure (inventory, journal, quest log, map):
    /// shows the icon graphic at its screen offset, highlights it on mouse focus and pulses it as notification.
    /// </summary>
    public abstract class VisualTypeObjectFigurIcon : VisualTypeDynamic
    {
        /// <summary>
        /// Scale handed to the pulse animator for a notification.
        /// </summary>
        private const float mNotificationScale = 1.5f;

        protected AdvObjectFigur mReferenceFigur;
        protected IBitmap2D mIcon;
        protected IBitmap2D mIconHighlighted;
        protected FxBitmap2D mIconGfx;

        /// <summary>
        /// Resource tokens read by Initialize; the constructor's "not-set" stays in use unless
        /// SetGfxData runs before Initialize.
        /// </summary>
        private string mIconGfxToken;
        private string mIconGfxTokenHighlighted;
        private float mObjectOffset_x;
        private float mObjectOffset_y;
        /// <summary>
        /// Effect time at which the last pulse ends, on the same clock as mIconGfx.TimePassed.
        /// </summary>
        private float mNotificationEndTime;

        // ****************************************************************

        public float ObjectOffset_x
        {
            get { return mObjectOffset_x; }
        }

        public float ObjectOffset_y
        {
            get { return mObjectOffset_y; }
        }

        // ****************************************************************

        public VisualTypeObjectFigurIcon(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mIconGfxToken = "not-set";
            mIconGfxTokenHighlighted = "";
        }

        /// <summary>
        /// Copies only the tokens and offsets; the bitmaps, the effect and the figur reference stay
        /// unset until Initialize runs on the copy.
        /// </summary>
        public VisualTypeObjectFigurIcon(VisualTypeObjectFigurIcon _obj)
            : base(_obj)
        {
            mIconGfxToken = _obj.mIconGfxToken;
            mIconGfxTokenHighlighted = _obj.mIconGfxTokenHighlighted;
            mObjectOffset_x = _obj.mObjectOffset_x;
            mObjectOffset_y = _obj.mObjectOffset_y;
        }

        // ****************************************************************

        /// <summary>
        /// Sets the graphics (highlighted graphic optional, empty for none) and the screen offset of the icon
        /// </summary>
        protected void SetGfxData(string _gfxtoken, string _gfxtokenhighlighted, float _offset_x, float _offset_y)
        {
            mIconGfxToken = _gfxtoken;
            // An empty highlighted token makes Initialize load no highlighted bitmap, so focus
            // leaves the normal icon shown.
            mIconGfxTokenHighlighted = _gfxtokenhighlighted;
            mObjectOffset_x = _offset_x;
            mObjectOffset_y = _offset_y;
        }

        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {
            base.Initialize(_refobj, _referencetoken);

            // Null when the referenced object is not an AdvObjectFigur.
            mReferenceFigur = _refobj as AdvObjectFigur;

            mIcon = VisualContext.ResMan.GetBitmap2D(mIconGfxToken);
            if (mIcon == null)
            {
                BLLog.Warning("VisualTypeObjectFigurIcon.Initialize(): icon graphic " + mIconGfxToken + " not found.");
            }
            mIconHighlighted = null;
            if (!string.IsNullOrEmpty(mIconGfxTokenHighlighted))
            {
                mIconHighlighted = VisualContext.ResMan.GetBitmap2D(mIconGfxTokenHighlighted);
            }

            // the icon stays until it is removed (no timeout), its offset is the top left corner
            mIconGfx = new FxBitmap2D(0.0f, 0.0f, mIcon, mObjectOffset_x, mObjectOffset_y);
            mIconGfx.Origin = Origin.TopLeft;
            mIconGfx.IsGuiEffect = true;
            // The effect name comes from the token, so two icons with the same token queue effects
            // under the same name.
            VisualContext.Director.QueueEffect(mIconGfx, "FigurIcon_" + mIconGfxToken);

            // Starts the new effect with no pulse pending.
            mNotificationEndTime = 0.0f;
            mInitialized = true;
        }

        public override void Remove()
        {
            if (mIconGfx != null)
            {
                // Stops the effect before its reference is dropped, since it cannot be reached
                // afterwards.
                mIconGfx.StopAndRemove();
            }
            mIconGfx = null;
            mIcon = null;
            mIconHighlighted = null;
            mReferenceFigur = null;

            base.Remove();
            mInitialized = false;
        }

        // ****************************************************************

        /// <summary>
        /// Pulses the icon once within the given time (secs)
        /// </summary>
        protected void PlayNotificationEffect(float _time)
        {
            if (mIconGfx == null)
            {
                return;
            }
            // The pulse starts at animator time 0 and lasts _time seconds, using
            // mNotificationScale as its scale.
            mIconGfx.AddScaleAnimator_Pulse(0.0f, _time, mNotificationScale);
            // For example, with TimePassed at 12.0 and _time 0.5, the end time becomes 12.5, and
            // IsNotificationEffectRunning stays true until TimePassed reaches 12.5.
            mNotificationEndTime = mIconGfx.TimePassed + _time;
        }

        protected bool IsNotificationEffectRunning()
        {
            // False when there is no effect, as before Initialize or after Remove.
            return (mIconGfx != null) && (mIconGfx.TimePassed < mNotificationEndTime);
        }

        // ****************************************************************

        protected void onInvisibleButton_EventMouseSetFocus()
        {
            // Without a highlighted bitmap, the icon keeps its normal bitmap on focus.
            if (mIconGfx != null && mIconHighlighted != null)
            {
                mIconGfx.Bitmap = mIconHighlighted;
            }
        }

        protected void onInvisibleButton_EventMouseLostFocus()
        {
            if (mIconGfx != null)
            {
                // Restores the normal bitmap whether or not a highlighted one was set.
                mIconGfx.Bitmap = mIcon;
            }
        }
    } // class
} // namespace

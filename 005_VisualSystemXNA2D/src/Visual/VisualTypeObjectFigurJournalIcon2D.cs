/*
 * Places an invisible GUI button over a journal icon, so that mouse enter, leave and click events
 * reach the icon's base-class handlers. Initialize runs the base setup first, because the button's
 * size depends on the icon bitmap and its graphic scale. It then registers the hidden button with
 * the GUI manager of the XNA2D visual context. Remove takes the button back out before the base
 * teardown runs. Both methods only log a warning when they are called in the wrong state.
 */
using System;
using System.Collections.Generic;
using Phase.NET.GfxBase;
using ObneZa.Visual;
using ObneZa;
using ObneZa.Visual2D;
using ObneZa.AdvSys;

using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.AdvObjects;
using Phase.NET.GUI;

namespace VisualSystemXNA2D.Visual
{
    public class VisualTypeObjectFigurJournalIcon2D : VisualTypeObjectFigurJournalIcon
    {

        /// <summary>
        /// Hidden button that only catches mouse input for the icon. It is null before Initialize
        /// and after Remove.
        /// </summary>
        protected Button mInvisibleButton;

        public VisualTypeObjectFigurJournalIcon2D(ObneZa.Visual.VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = ObneZa.AdvType.TypeObjectType.VisualFigurJournalIcon;
        }

        public VisualTypeObjectFigurJournalIcon2D(VisualTypeObjectFigurJournalIcon _obj)
            : base(_obj)
        {
            mObjectType = ObneZa.AdvType.TypeObjectType.VisualFigurJournalIcon;
            // The copy does not keep the source's icon and reference figure.
            mIcon = null;
            mReferenceFigur = null;
        }

        public override ObneZa.AdvSys.ObjectBase CopyMe()
        {
            return new VisualTypeObjectFigurJournalIcon2D(this);
        }

        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {
            if (mInitialized)
            {
                BLLog.Warning("VisualTypeObjectFigurQuestLogSackIcon.Initialize(): already initialized. ");
                return;
            }

            base.Initialize(_refobj, _referencetoken);

            // The button size is the icon's pixel size times its graphic scale, truncated to int.
            // For example, a 64 by 32 icon at scale 0.5 by 2 gives a 32 by 64 button. This relies
            // on mIcon and mIconGfx being set by the base call above.
            int width = (int)(mIcon.Width * mIconGfx.ScaleX);
            int height = (int)(mIcon.Height * mIconGfx.ScaleY);

            mInvisibleButton = new Button((float)this.ObjectOffset_x, (float)this.ObjectOffset_y,
                width, height);

            // Hidden so that the icon beneath stays the visible image. The three handlers below
            // pass enter, leave and click on to the base class.
            mInvisibleButton.Visible = false;
            mInvisibleButton.GotMouse += new EventHandler(mInvisibleButton_GotMouse);
            mInvisibleButton.LostMouse +=new EventHandler(mInvisibleButton_LostMouse);
            mInvisibleButton.Activated += new ActivatedHandler(mInvisibleButton_Activated);

            (this.VisualContext as VisualSystemXNA2D.Core.VisualManagerContextXNA2D).GuiManager.Add(mInvisibleButton);
        }

        public override void Remove()
        {
            if (!mInitialized)
            {
                BLLog.Warning("VisualTypeObjectFigurQuestLog.Remove(): was not initialized.");
                return;
            }

            if (mInvisibleButton != null)
            {
                (this.VisualContext as VisualSystemXNA2D.Core.VisualManagerContextXNA2D).GuiManager.Remove(mInvisibleButton);
            }
            mInvisibleButton = null;

            // The button leaves the GUI manager before the base teardown runs, which is the
            // reverse of the order in Initialize.
            base.Remove();
        }

        void mInvisibleButton_Activated(ActivatedEventData _args)
        {
            this.onInvisibleButton_EventMouseButtonClick();
        }

        void mInvisibleButton_LostMouse(object _sender, EventArgs _args)
        {
            this.onInvisibleButton_EventMouseLostFocus();
        }

        void mInvisibleButton_GotMouse(object _sender, EventArgs _args)
        {
            this.onInvisibleButton_EventMouseSetFocus();
        }

    }
}

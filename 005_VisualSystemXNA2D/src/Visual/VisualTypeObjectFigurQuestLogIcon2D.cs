/*
 * Adds a hidden, clickable region to the quest log figure icon. Initialize lets the base class set
 * up the icon first, then sizes a button from the icon's dimensions and scale and registers it
 * with the XNA2D GUI manager. The button's mouse-enter, mouse-leave and activation events are
 * forwarded to the base class handlers. Remove unregisters the button before the base class tears
 * down the rest.
 */
using System;
using Phase.NET.GUI;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.Visual;
using ObneZa.Visual2D;

namespace VisualSystemXNA2D.Visual
{
    /// <summary>
    /// Visual für das Icon der Figur im Questlog das sagt: "Hier (Gegenstände etc) kannst Du klicken". 
    /// </summary>
    public class VisualTypeObjectFigurQuestLogIcon2D : VisualTypeObjectFigurQuestLogIcon
    {
        public VisualTypeObjectFigurQuestLogIcon2D(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref) : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualFigurQuestLogIcon;
        }

        /// <summary>
        /// The copy clears mIcon and mReferenceFigur, so it does not share the source's icon or
        /// reference figure.
        /// </summary>
        public VisualTypeObjectFigurQuestLogIcon2D(VisualTypeObjectFigurQuestLogIcon _obj) : base(_obj)
        {
            mObjectType = TypeObjectType.VisualFigurQuestLogIcon;

            mIcon = null;
            mReferenceFigur = null;            
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectFigurQuestLogIcon2D(this);
        }

        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {
            if (mInitialized)
            {
                Phase.NET.Base.BLLog.Warning("VisualTypeObjectFigurQuestLogSackIcon.Initialize(): already initialized. ");
                return;
            }

            // Runs first because the button size below reads mIcon and mIconGfx.
            base.Initialize(_refobj, _referencetoken);

            // unsichtbarer Button
            int width = (int)(mIcon.Width * mIconGfx.ScaleX);
            // The scaled size is truncated to whole pixels, e.g. an icon 40 wide with ScaleX 1.5
            // gives a button 60 wide.
            int height = (int)(mIcon.Height * mIconGfx.ScaleY);

            mInvisibleButton = new Button(ObjectOffset_x, ObjectOffset_y, width, height);
            mInvisibleButton.Visible = false;

            mInvisibleButton.GotMouse += new EventHandler(mInvisibleButton_GotMouse);
            mInvisibleButton.LostMouse += new EventHandler(mInvisibleButton_LostMouse);
            mInvisibleButton.Activated += new ActivatedHandler(mInvisibleButton_Activated);

            (VisualContext as VisualSystemXNA2D.Core.VisualManagerContextXNA2D).GuiManager.Add(mInvisibleButton);
        }
        
        public override void Remove()
        {
            if (!mInitialized)
            {
                Phase.NET.Base.BLLog.Warning("VisualTypeObjectFigurQuestLog.Remove(): was not initialized.");
                return;
            }

            // Eventschicht freigeben
            if (mInvisibleButton != null)
                (VisualContext as VisualSystemXNA2D.Core.VisualManagerContextXNA2D).GuiManager.Remove(mInvisibleButton);
            // Cleared after unregistering, so a later Remove skips the GUI manager call through
            // the null check.
            mInvisibleButton = null;

            base.Remove();
        }

        /// <summary>
        /// Each handler only forwards its event to the matching base class method, so the behaviour
        /// on click, hover and leave is defined there.
        /// </summary>
        private void mInvisibleButton_Activated(ActivatedEventData _args)
        {
            base.onInvisibleButton_EventMouseButtonClick();
        }

        private void mInvisibleButton_LostMouse(object _sender, EventArgs _args)
        {
            base.onInvisibleButton_EventMouseLostFocus();
        }

        private void mInvisibleButton_GotMouse(object _sender, EventArgs _args)
        {
            base.onInvisibleButton_EventMouseSetFocus();
        }
    
        #region class fields

        protected Button mInvisibleButton;

        #endregion
    }
}

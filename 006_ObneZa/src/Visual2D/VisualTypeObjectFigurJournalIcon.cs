/*
 * Journal button shown with a figure. It specializes the figure icon: on initialization it hands
 * its fixed graphic token and offsets to SetGfxData, and then lets the base icon set itself up.
 * Its click handler toggles the referenced figure's journal. Initialization runs once per instance
 * and requires an AdvObjectFigur as the reference object.
 */
using System;

using Phase.NET.Base;
using ObneZa.AdvObjects;
using ObneZa.Visual;
using ObneZa.AdvType;
using ObneZa.AdvSys;
using ObneZa.Input;
using Phase.NET.Modules;

namespace ObneZa.Visual2D
{
    // ****************************************************************

    public class VisualTypeObjectFigurJournalIcon : VisualTypeObjectFigurIcon
    {
		private const string mIconGfxToken = "RES_GUI_BUTTON_JOURNAL";
		private const string mIconGfxTokenHighlighted = "";

        /// <summary>
        /// These offsets, 40 on x and 8 on y, go to SetGfxData together with the graphic tokens.
        /// </summary>
        private const int mObjectOffset_x = 40;
		private const int mObjectOffset_y = 8;

        // ****************************************************************

        public VisualTypeObjectFigurJournalIcon(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualFigurJournalIcon;
        }

        /// <summary>
        /// CopyMe uses this copy constructor to produce another journal icon with the same type
        /// tag.
        /// </summary>
        public VisualTypeObjectFigurJournalIcon(VisualTypeObjectFigurJournalIcon _obj)
            : base(_obj)
        {
            mObjectType = TypeObjectType.VisualFigurJournalIcon;
        }
        
        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectFigurJournalIcon(this);
        }

        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {
            // A second call only logs a warning and returns, so the graphic data is not set again.
            if (mInitialized)
            {
                BLLog.Warning("VisualTypeObjectFigurJournalIcon.Initialize(): already initialized. ");
                return;
            }

            // Any reference that is not an AdvObjectFigur throws before any graphic data is set.
            if (!(_refobj is AdvObjectFigur))
            {
                throw new Exception("Wrong parameter for reference Object !");
            }

            // The graphic data is set first, then the base icon initializes with the reference
            // figure and token.
            SetGfxData(mIconGfxToken, mIconGfxTokenHighlighted, mObjectOffset_x, mObjectOffset_y);
            base.Initialize(_refobj, _referencetoken);
        }

        // ****************************************************************

        protected void onInvisibleButton_EventMouseButtonClick()
        {
            // ToggleJournal is given null here, while QuestListGUI.Show passes false to the same
            // method.
            mReferenceFigur.ToggleJournal(null);
        }
    } // class
} // namespace

using System;
using System.Text;
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.GUI;
using Phase.NET.Modules;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.Journal;
using ObneZa.libfunc;
using ObneZa.Visual;
using ObneZa.Visual2D;

namespace ObneZa.Storyengine
{
    /// <summary>
    /// Zeigt das Journal der geführten Dialoge an.
    /// </summary>
    public class JournalGUI
    {

        #region fields
        /// <summary>
        /// Der VisualManager.
        /// </summary>
        private VisualManagerContext mContext;

        /// <summary>
        /// Der GUIManager.
        /// </summary>
        private GUIManager mGui;

        /// <summary>
        /// Das Journal dem wir folgen.
        /// </summary>
        private JournalMgr mJournal;

        /// <summary>
        /// Dazugehöriges Visual2D.
        /// </summary>
        private VisualTypeObjectFigurJournalScreen2D mVisual;

        /// <summary>
        /// Das aktuelle Fenster. Ist es != null, wird der Dialog angezeigt.
        /// </summary>
        private Window mWindow;

        /// <summary>
        /// Listbox mit den Journaleinträgen.
        /// </summary>
        private ListBox mEntryList;
        /// <summary>
        /// Textur das Schriftstück Bild.
        /// </summary>
        private StaticImage mTextImage;
        /// <summary>
        /// Kontrollelement für den Inhalt des gewählten Journaleintrags.
        /// </summary>
        private ListBox mTextLines;

        #endregion

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="_context">Der VisualManager.</param>
        public JournalGUI(VisualManagerContext _context, JournalMgr _journal, VisualTypeObjectFigurJournalScreen2D _visual)
        {
            mContext = _context;
            mGui = _context.GuiManager;
            mJournal = _journal;
            mVisual = _visual;

            mWindow = null;
            mEntryList = null;
            mTextImage = null;
            mTextLines = null;
        }


        /// <summary>
        /// Für Debugzwecke steht hier der Text der gerade angezeigt wird.
        /// </summary>
        public string Text { get; set; }


        /// <summary>
        /// Ist true wenn gerade ein Dialog angezeigt wird.
        /// </summary>
        public bool IsVisible
        {
            get { return mWindow != null; }
        }

        /// <summary>
        /// Zeigt den GUIDialog an.
        /// </summary>
        public void Show()
        {
            if (IsVisible)
            {
                BLLog.DefaultLogsys.LogError("Stacking info windows not supported. Ignoring new window.");
                return;
            }

            AdvObjectFigur fig = mVisual.ReferenceObject as AdvObjectFigur;
            if (fig == null || fig.Player == null || fig.Player.AdvWorld == null)
            {
                return;
            }

            // Andere offene Fenster schließen.
            fig.ToggleQuestLog(false);
            fig.ToggleInventory(false);
            fig.ToggleUMap(false);

            // Interaktionen sperren, solange das Journal offen ist.
            fig.InteractionsAllowed = false;

            int w = 800;
            int h = 600;
            this.mWindow = new Window(((int)(this.mGui.Renderer.VirtualWidth - w) / 2), ((int)(this.mGui.Renderer.VirtualHeight - h) / 2), w, h);

            // Close Button
            w = 150;
            h = 32;
            Button db = new Button(((int)(this.mWindow.Width - w) / 2), (int)(this.mWindow.Height - h - 24), w, h);
            db.Text = mContext.TexidMgr.GetTextForToken("TXT_UI_BUTTON_CLOSE");
            db.Activated += new ActivatedHandler(closeButton_Activated);
            this.mWindow.AddChild(db);

            // Close Icon button
            db = new Button((int)(this.mWindow.Width - 68), 0, 68, 32);
            db.Text = " X";
            db.Activated += new ActivatedHandler(closeButton_Activated);
            this.mWindow.AddChild(db);


            // Listbox mit Journaleinträgen
            Rectangle2D<float> area = mWindow.Area;
            area.X = 40;
            area.Width = 260;
            area.Y = 40;
            area.Height -= 128;

            this.mEntryList = new ListBox(area);
            this.mEntryList.ItemSelected += new SelectionChangedHandler(mEntryList_ItemSelected);
            this.mWindow.AddChild(this.mEntryList);

            // Hintergrundbild das Schriftstück und Bildanzeigegebiet.
            area = mWindow.Area;
            // The right column starts at x 320 and is 800-360 = 440 wide, ending 40 before the
            // edge. It is 472 high, like the entry list. mTextLines uses the same area.
            area.X = 320;
            area.Width -= 360;
            area.Y = 40;
            area.Height -= 128;

            this.mTextImage = new StaticImage(area);
            this.mTextImage.ScaleMode = StaticImage.Scale.ScaleToFit;

            // Zeigt die Zeilen über dem Hintergund
            this.mTextLines = new ListBox(area);


            this.mWindow.AddChild(this.mTextLines);


            // notice but don't preserve text
            this.Text = string.Empty;
            // clear text display
            this.UpdateText(null);

            // Fill the journal entry list and select the first one
            UpdateJournal();

            // Added non-modal, unlike the info window, which uses ShowModal.
            mGui.Add(mWindow);

            
            // Zustand des Spiels einfrieren außer GUI.
            ObjectBaseManager omgr = fig.ObjectMgrReference;
            omgr.AdvWorldRef.GUIScreenPause = true;
        }

        /// <summary>
        /// Ändert den Text mit dem Inhalt des spezifizierten Journalentrys.
        /// </summary>
        /// <param name="_entries"></param>
        private void UpdateText(List<JournalDialogEntry> _entries)
        {
            // Without the font, the lines are not even cleared.
            IBitmapFont f = mContext.TextMgr.GetFont(TextManager.FontType.Display16);
            if (f == null || this.mTextLines == null)
                return;
            
            this.mTextLines.ClearItems();

            if (_entries == null)
                return;

            // The wrap width is the list width less 50, so 440 gives 390. The height is set to
            // 10000 rather than the list height.
            Position2D<float> size = this.mTextLines.Area.Size;
            size.X -= 50;
            size.Y = 10000;


            foreach (JournalDialogEntry entry in _entries)
            {
                string talker = entry.Talker;
                string text = f.SplitLines(entry.Text, size);
                string[] lines = text.Split('\n');

                ListBoxItem lbi = new ListBoxItem();
                
                // The talker line and the text lines carry different '#...#' prefixes, the same
                // ones used in Text. An empty item then separates entries.
                lbi.Text = "#EFCFAF#" + talker;
                lbi.Font = f;
                this.mTextLines.AddItem(lbi);

                foreach (string line in lines)
                {
                    lbi = new ListBoxItem();
                    lbi.Text = "#FFFFFF#" + line;
                    lbi.Font = f;
                    this.mTextLines.AddItem(lbi);
                }

                lbi = new ListBoxItem();
                lbi.Text = string.Empty;
                lbi.Font = f;
                this.mTextLines.AddItem(lbi);
            }
        }

        /// <summary>
        /// Fills the journal entry list and selects the first one.
        /// </summary>
        private void UpdateJournal()
        {
            mEntryList.ClearItems();
            // A copy is reversed, so the journal's own list keeps its order while the screen shows
            // it back to front.
            List<JournalDialog> list = new List<JournalDialog>(mJournal.Dialogs);
            list.Reverse();

            IBitmapFont f = mContext.TextMgr.GetFont(TextManager.FontType.Display16);

            foreach (JournalDialog entry in list)
            {
                string text = mContext.TexidMgr.GetTextForToken(entry.DialogName);
                ListBoxItem lbi = new ListBoxItem();
                lbi.Text = text;
                lbi.Tag = entry;

                if (f != null)
                    lbi.Font = f;

                this.mEntryList.AddItem(lbi);
            }


            // The handler is called directly; it reads SelectedItem, not its argument, so null is
            // passed. If nothing is selected, it clears the text.
            this.mEntryList.SelectedIndex = 0;
            mEntryList_ItemSelected(null);
        }


        #region GUI event handlers
        /// <summary>
        /// Closes the screen.
        /// </summary>
        private void closeButton_Activated(ActivatedEventData _args)
        {
            Button db = _args.Self as Button;
            if (db != null)
                db.Activated -= new ActivatedHandler(this.closeButton_Activated);

            Hide();
        }

        /// <summary>
        /// An item of the Journal entry list has been selected. Update the display.
        /// </summary>
        private void mEntryList_ItemSelected(SelectionChangedEventData _args)
        {
            ListBoxItem lbi = mEntryList.SelectedItem;

            if (lbi == null)
            {
                Text = string.Empty;
                UpdateText(null);
                return;
            }

            JournalDialog journalentry = lbi.Tag as JournalDialog;
            // An item whose Tag is not a JournalDialog leaves the display as it is.
            if (journalentry == null)
                return;

            // Text is a flat copy of the dialog with "#000000#-" lines between entries. The screen
            // itself is drawn from the entry list by UpdateText.
            StringBuilder sb = new StringBuilder();
            foreach (JournalDialogEntry textentry in journalentry.Entries)
            {
                if (sb.Length > 0)
                    sb.Append("#000000#-\n");

                sb.Append("#EFCFAF#");
                sb.Append(textentry.Talker);
                sb.Append("\n#FFFFFF#");
                sb.Append(textentry.Text);
                sb.Append("\n");
            }

            Text = sb.ToString();
            UpdateText(journalentry.Entries);
        }

        #endregion


        /// <summary>
        /// Schließt den Infodialog.
        /// </summary>
        public void Hide()
        {
            if (mWindow != null)
                this.mGui.Remove(this.mWindow);

            // The controls are cleared so that a later UpdateText call returns early.
            mWindow = null;
            mEntryList = null;
            mTextImage = null;
            mTextLines = null;

            if (mVisual == null || mVisual.ReferenceObject == null)
                return;
            
            AdvObjectFigur fig = mVisual.ReferenceObject as AdvObjectFigur;
            if (fig == null)
                return;
            
            fig.InteractionsAllowed = true;
            // Zustand des Spiels wieder freigeben.

            ObjectBaseManager omgr = fig.ObjectMgrReference;
            omgr.AdvWorldRef.GUIScreenPause = false;
        }



        public void Toggle()
        {
            if (IsVisible)
                Hide();
            else
                Show();
        }
    }
}

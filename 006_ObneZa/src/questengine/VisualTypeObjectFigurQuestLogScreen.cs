/*
 * Quest log window for the player figure. The public Show closes the journal, inventory and map,
 * blocks interactions and pauses the world's GUI screen. It then passes the quest engine's running
 * and solved arrays to the private Show, which builds the window and widgets once and afterwards
 * only refreshes the list. UpdateQuestList fills the list box with the quests shown for the active
 * player, each prefixed by a colour code, and QuestList_ChangeSelection shows the selected quest's
 * name, progress and rendered description. Hide detaches the handlers, removes the window, clears
 * the arrays and lifts the interaction block and pause.
 */
using System;
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using Phase.NET.GUI;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.AdvObjects;
using ObneZa.Visual;
using ObneZa.Visual2D;
using ObneZa.Input;
using ObneZa.res;
using ObneZa.libfunc;

namespace ObneZa.questengine
{
    // ****************************************************************

    public class QuestListGUI
    {
        private const string LAYOUTFILENAME = "QuestLog.layout";
        private const string WINDOWNAME = "QuestLog_Window";

        /// <summary>
        /// COLOR_ACTIVE prefixes running quests and unfinished progress; COLOR_SOLVED prefixes
        /// solved quests and reached targets.
        /// </summary>
        private const string COLOR_ACTIVE = "#FF5236#";
        private const string COLOR_SOLVED = "#59FF3C#";

        private VisualManagerContext mContext;
        private VisualTypeObjectFigurQuestLogScreen2D mVisual;
        private GUIManager mGui;

        /// <summary>
        /// The window exists only while shown, so a non-null window is the visibility test.
        /// </summary>
        public bool IsVisible { get { return mWindow != null; } }

        private Window mWindow;
        private string mWindowCaption;

        /// <summary>
        /// Replaced on each Show and set to null by Hide.
        /// </summary>
        private BunkerQuest[] mRunningQuests;
        private BunkerQuest[] mSolvedQuests;

        /// <summary>
        /// Refers to whichever array the list currently displays; the private Show compares it by
        /// reference to decide what to refresh.
        /// </summary>
        private BunkerQuest[] mShowingQuests;

        private ListBox mQuestList;
        private Label mQuestName;
        private Label mQuestProgress;
        private StaticImage mQuestDescription;

        private Button mActiveQuestsButton;
        private Button mSolvedQuestsButton;
        private Button mCloseQuestsButton;

        public QuestListGUI(VisualManagerContext _context, VisualTypeObjectFigurQuestLogScreen2D _visual)
        {
            mContext = _context;
            mVisual = _visual;
            mGui = _context.GuiManager;

            mWindow = null;
            mWindowCaption = null;

            mRunningQuests = null;
            mSolvedQuests = null;
            mShowingQuests = null;

            mQuestList = null;
            mQuestName = null;
            mQuestProgress = null;
            mQuestDescription = null;

            mActiveQuestsButton = null;
            mSolvedQuestsButton = null;
            mCloseQuestsButton = null;
        }

        public void Show()
        {
            // Does nothing unless the visual refers to a figure whose player has a world, because
            // the quests come from that world.
            if (mVisual == null || mVisual.ReferenceObject == null)
            {
                return;
            }

            AdvObjectFigur tmpPlayer = mVisual.ReferenceObject as AdvObjectFigur;
            if (tmpPlayer == null || tmpPlayer.Player == null || tmpPlayer.Player.AdvWorld == null)
            {
                return;
            }

            // Disable other windows, but don't blank fadelevel on close!
            tmpPlayer.ToggleJournal(false);
            tmpPlayer.ToggleInventory(false);
            tmpPlayer.ToggleUMap(false);
            // Interactions stay blocked, and the pause set below stays on, until Hide restores
            // both.
            tmpPlayer.InteractionsAllowed = false;

            QuestEngine quests = tmpPlayer.Player.AdvWorld.Quests;
            Show(quests.RunningQuests, quests.SolvedQuests);

            tmpPlayer.ObjectMgrReference.AdvWorldRef.GUIScreenPause = true;
        }

        private void Show(BunkerQuest[] _runningQuests, BunkerQuest[] _solvedQuests)
        {
            bool wasviewingsolvedquests = false;
            // The flag is true when the list shows the previous running array, including when both
            // are still null. On a refresh that case lists the solved quests, and any other case
            // lists the running quests.
            if (mShowingQuests == mRunningQuests)
            {
                wasviewingsolvedquests = true;
            }
            // The comparison above needs the old array reference, so it must run before these
            // assignments.
            mRunningQuests = _runningQuests;
            mSolvedQuests = _solvedQuests;
            
            if (IsVisible)
            {
                if (!wasviewingsolvedquests)
                {
                    UpdateQuestList(mRunningQuests, COLOR_ACTIVE);
                }
                else
                {
                    UpdateQuestList(mSolvedQuests, COLOR_SOLVED);
                }
                
                // An open window is refreshed in place, so no widgets are created twice.
                return;
            }

            // create window
            mWindow = new Window(192, 144, 640, 480);
            // The window is 640×480 at (192, 144), and each child rectangle below fits in that
            // size; for example, the list spans x 40 to 280 and y 40 to 416.
            mWindow.Visible = true;
            mWindowCaption = mWindow.Text;
            mGui.Add(mWindow);

            // create widgets
            mQuestList = new ListBox(40, 40, 240, 376);
            mWindow.AddChild(mQuestList);

            // Name, progress and description are stacked in the right column at y 32, 64 and 104.
            mQuestName = new Label(296, 32, 320, 32);
            mWindow.AddChild(mQuestName);

            mQuestProgress = new Label(296, 64, 320, 32);
            mWindow.AddChild(mQuestProgress);

            mQuestDescription = new StaticImage(296, 104, 320, 312);
            // The description bitmap is rendered at this widget's own width and height in
            // QuestList_ChangeSelection.
            mQuestDescription.ScaleMode = StaticImage.Scale.ScaleToFit;
            mWindow.AddChild(mQuestDescription);

            mActiveQuestsButton = new Button(40, 424, 128, 32);
            mActiveQuestsButton.Text = mContext.TexidMgr.GetTextForToken("TXT_UI_BUTTON_QUEST_ACTIVE");
            mWindow.AddChild(mActiveQuestsButton);

            mSolvedQuestsButton = new Button(176, 424, 128, 32);
            mSolvedQuestsButton.Text = mContext.TexidMgr.GetTextForToken("TXT_UI_BUTTON_QUEST_SOLVED");
            mWindow.AddChild(mSolvedQuestsButton);

            mCloseQuestsButton = new Button(408, 424, 192, 32);
            mCloseQuestsButton.Text = mContext.TexidMgr.GetTextForToken("TXT_UI_BUTTON_CLOSE");
            mWindow.AddChild(mCloseQuestsButton);

            // Placed at the window's top right: x is the width minus 68, so with width 640 it
            // starts at 572.
            Button closeButton = new Button((int)(mWindow.Width - 68), 0, 68, 32);
            closeButton.Text = " X";
            closeButton.Activated += new ActivatedHandler(CloseButtonClicked);
            mWindow.AddChild(closeButton);

            // This fills the first list by calling ButtonClicked directly with the active-quests
            // button, before any handler is attached.
            ButtonClicked(new ActivatedEventData(mActiveQuestsButton, EventKey.Enter));

            // Handlers are attached only after the first fill; Hide detaches these four.
            mQuestList.ItemSelected += new SelectionChangedHandler(QuestList_ChangeSelection);
            mActiveQuestsButton.Activated += new ActivatedHandler(ButtonClicked);
            mSolvedQuestsButton.Activated += new ActivatedHandler(ButtonClicked);
            mCloseQuestsButton.Activated += new ActivatedHandler(CloseButtonClicked);
        }
        
        public void Hide()
        {
            if (mActiveQuestsButton != null)
            {
                // Each detach is guarded, because Hide can run before Show ever built the widgets.
                mActiveQuestsButton.Activated -= ButtonClicked;
            }
            if (mSolvedQuestsButton != null)
            {
                mSolvedQuestsButton.Activated -= ButtonClicked;
            }
            if (mCloseQuestsButton != null)
            {
                mCloseQuestsButton.Activated -= CloseButtonClicked;
            }
            if (mQuestList != null)
            {
                mQuestList.ItemSelected -= QuestList_ChangeSelection;
            }

            if(mWindow != null)
            {
                mGui.Remove(mWindow);
            }
            // With the arrays cleared, the next Show starts from null references.
            mWindow = null;
            mRunningQuests = null;
            mSolvedQuests = null;
            mShowingQuests = null;

            // Interaction and pause are restored only when the visual still refers to a figure.
            if (mVisual == null || mVisual.ReferenceObject == null)
            {
                return;
            }
            AdvObjectFigur tmpPlayer = mVisual.ReferenceObject as AdvObjectFigur;
            if (tmpPlayer == null)
            {
                return;
            }
            tmpPlayer.InteractionsAllowed = true;
            tmpPlayer.ObjectMgrReference.AdvWorldRef.GUIScreenPause = false;
        }

        private void ResetAllWidgets()
        {
            // Clears the previous selection's display before the new one is shown.
            mQuestDescription.Image = null;
            mQuestName.Text = string.Empty;
            mQuestProgress.Text = string.Empty;
        }

        private void ButtonClicked(ActivatedEventData _args)
        {
            // The two buttons are told apart by reference, so HandleInputEvent can reuse this
            // method with a made-up event for either button.
            if (_args.Self == mActiveQuestsButton)
            {
                UpdateQuestList(mRunningQuests, COLOR_ACTIVE);
            }
            else if (_args.Self == mSolvedQuestsButton)
            {
                UpdateQuestList(mSolvedQuests, COLOR_SOLVED);
            }
        }

        private void CloseButtonClicked(ActivatedEventData _args)
        {
            if (IsVisible)
            {
                Hide();
            }
        }

        private void UpdateQuestList(BunkerQuest[] _quests, string _color)
        {
            // Recorded even when the list box does not exist yet.
            mShowingQuests = _quests;
            if (mQuestList == null)
            {
                return;
            }

            mQuestList.RemoveAllItems();

            if (_quests != null)
            {
                IBitmapFont font = mContext.TextMgr.GetFont(TextManager.FontType.Display16);
                string lineText;
                ListBoxItem tmpItem;

                foreach (BunkerQuest bq in _quests)
                {
                    // A quest is listed only if it is not hidden and its engine accepts it for the
                    // active player.
                    if (!bq.Hidden && bq.Engine.CheckQuestForActivePlayer(bq))
                    {
                        lineText = mContext.TexidMgr.GetTextForToken(bq.NameLocaID);

                        tmpItem = new ListBoxItem();

                        // Without a colour the item text is just the localized name; either way
                        // the quest goes into Tag.
                        if (!string.IsNullOrEmpty(_color))
                        {
                            tmpItem.Text = _color + lineText;
                            tmpItem.Tag = bq;
                        }
                        else
                        {
                            tmpItem.Text = lineText;
                            tmpItem.Tag = bq;
                        }

                        if (font != null)
                        {
                            tmpItem.Font = font;
                        }

                        mQuestList.AddItem(tmpItem);
                    }
                }
            }

            // The first item is selected after each fill, and an empty list gets -1.
            if (mQuestList.Items.Count > 0)
            {
                mQuestList.SelectedIndex = 0;
            }
            else
            {
                mQuestList.SelectedIndex = -1;
            }
            // The display is refreshed by a direct call; the handler reads SelectedIndex, not the
            // 0 in the event data.
            QuestList_ChangeSelection(new SelectionChangedEventData(mQuestList, 0));
        }

        private void QuestList_ChangeSelection(SelectionChangedEventData _args)
        {
            ResetAllWidgets();
            // An index past the end returns with the widgets cleared; if SelectedItem is null,
            // they also stay cleared.
            if (mQuestList.SelectedIndex >= ((ListBox)_args.Self).Items.Count)
            {
                return;
            }

            BunkerQuest quest = null;

            if (mQuestList.SelectedItem != null)
            {
                quest = mQuestList.SelectedItem.Tag as BunkerQuest;
            }

            if (quest != null)
            {
                mQuestName.Text = mContext.TexidMgr.GetTextForToken(quest.NameLocaID);
                mQuestProgress.Text = string.Empty;
                // Progress shows only for quests with a positive target, and the count is capped
                // at it. Count 7 with Amount 5 shows 5 / 5 in the solved colour; Count 3 shows 3 /
                // 5 in the active colour.
                if (quest.Amount > 0)
                {
                    int numdone = quest.Count;
                    string color = COLOR_ACTIVE;
                    if (numdone >= quest.Amount)
                    {
                        numdone = quest.Amount;
                        color = COLOR_SOLVED;
                    }
                    mQuestProgress.Text = color + numdone.ToString() + " / " + quest.Amount.ToString();
                }

                IBitmapFont font = mContext.TextMgr.GetFont(TextManager.FontType.Display16);

                string tmpQuestText = mContext.TexidMgr.GetTextForToken(quest.LocaID);
                // The description text is rendered to a bitmap sized to the description widget,
                // left aligned in white.
                IDrawableBitmap2D localbit = font.CreateMultiLineTextBitmap(tmpQuestText, (int)mQuestDescription.Width, (int)mQuestDescription.Height, ColorHDR.White, FontAlign.eLeft);

                mQuestDescription.Image = localbit;
            }
        }

        private void ChangeSelectedQuest(int _delta)
        {
            ListBox tmpList = mQuestList;
            if (tmpList == null)
            {
                return;
            }

            // Clamps the moved index into 0 to count−1. With 4 items, index 0 and delta −1 gives
            // 0, index 3 and delta +1 stays 3, and a stored −1 with delta +1 gives 0.
            int index = tmpList.SelectedIndex;
            int count = tmpList.Items.Count;
            if (count == 0)
            {
                return;
            }

            if (index >= count)
            {
                index = count - 1;
            }

            int nextindex = index + _delta;
            if (nextindex < 0)
            {
                nextindex = 0;
            }

            index = nextindex;
            if (index >= count)
            {
                index = count - 1;
            }
            mQuestList.SelectedIndex = index;

            QuestList_ChangeSelection(new SelectionChangedEventData(mQuestList, 0));
        }

        public bool HandleInputEvent(InputAction _action, InputSubAction _subaction, EventBase _event)
        {
            switch (_action)
            {
                // Leaving the state or pressing the quest-log action closes the window and
                // consumes the input.
                case InputAction.LeaveCurrentState:
                case InputAction.QuestLog:
                    Hide();
                    return true;

                // Movement acts only on the Inactive sub-action, but every movement event is
                // consumed: forward moves the selection up and backward moves it down.
                case InputAction.MoveForward:
                    if (_subaction == InputSubAction.Inactive)
                    {
                        ChangeSelectedQuest(-1);
                    }
                    return true;

                case InputAction.MoveBackward:
                    if (_subaction == InputSubAction.Inactive)
                    {
                        ChangeSelectedQuest(1);
                    }
                    return true;

                // Turning left or right switches between the active and solved lists, again only
                // on Inactive.
                case InputAction.TurnLeft:
                    if (_subaction == InputSubAction.Inactive)
                    {
                        ButtonClicked(new ActivatedEventData(mActiveQuestsButton, EventKey.Enter));
                    }
                    return true;

                case InputAction.TurnRight:
                    if (_subaction == InputSubAction.Inactive)
                    {
                        ButtonClicked(new ActivatedEventData(mSolvedQuestsButton, EventKey.Enter));
                    }
                    return true;

                // Strafe events are consumed except the Inactive one, which breaks out and is
                // reported unhandled.
                case InputAction.StrafeLeft:
                case InputAction.StrafeRight:
                    if (_subaction != InputSubAction.Inactive)
                    {
                        return true;
                    }
                    break;

                // These actions are consumed here with no effect.
                case InputAction.Activate:
                case InputAction.Combine:
                case InputAction.UsePrimaryWeapon:
                case InputAction.UseSecondaryWeapon:
                case InputAction.Inventory:
                    return true;
            }
            // Any other action is reported as unhandled.
            return false;
        }

        public void Toggle()
        {
            if (IsVisible)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }
    } // class
} // namespace

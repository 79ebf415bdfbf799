/*
 * Builds and runs a modal load-or-save dialog. Show lays out an 800 by 600 window centred on the
 * renderer's virtual screen, with an action button, two close buttons, a save-game list and a text
 * preview, then fills the list and hands the window to the GUI manager as modal. Selecting a list
 * entry renders that save's room name and time into a bitmap shown in the preview. The action
 * button raises SaveGame or LoadGame with the chosen slot and leaves the actual loading or saving
 * to the subscribers. Visibility is tracked only through mWindow, so Hide must run before Show can
 * open a new dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Phase.NET.Base;
using Phase.NET.GUI;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.LoadSave;
using ObneZa.main;

namespace ObneZa.Storyengine
{
	public class LoadSaveGUI
	{
		private BasicSystem mBasicSys;
		private LoadSaveManager mLoadSaveMgr;

		GUIManager mGui;
		Window mWindow;
		ListBox mSaveGameList;
		StaticImage mTextImage;
		/// <summary>
		/// Set once per Show; it decides the action button's caption, whether a new-slot entry
		/// heads the list, whether slot 0 saves are listed, and which event the action button
		/// raises.
		/// </summary>
		bool mSaveDlg;
		/// <summary>
		/// Preview text; UpdateText renders it into mTextImage, and an empty value clears the
		/// image.
		/// </summary>
		private string Text { get; set; }
		/// <summary>
		/// Both events carry only the slot number; nothing in this class loads or saves a game
		/// itself.
		/// </summary>
		public event EventHandler<LoadSaveEventArgs> LoadGame;
		public event EventHandler<LoadSaveEventArgs> SaveGame;

    // -----------------------------------------------------------------------

		public bool IsVisible { get { return (mWindow != null); } }

    // -----------------------------------------------------------------------

		public LoadSaveGUI(BasicSystem _basicSys, GUIManager _guiMgr)
		{
			mBasicSys = _basicSys;
			mLoadSaveMgr = _basicSys.LoadSaveMgr;
			mGui = _guiMgr;
			mWindow = null;
			mSaveGameList = null;
			mTextImage = null;
			mSaveDlg = false;
		}

    // -----------------------------------------------------------------------

		public void Show(bool _saveDlg)
		{
			// A second Show while the dialog is open is logged and ignored, keeping the current
			// window and its mode.
			if (IsVisible)
			{
				BLLog.DefaultLogsys.LogError("Stacking info windows not supported. Ignoring new window.");
				return;
			}

			mSaveDlg = _saveDlg;

			int width = 800;
			int height = 600;
			// Centres the window; e.g. a virtual width of 1024 gives x = (1024 - 800) / 2 = 112.
			int x = (int)(mGui.Renderer.VirtualWidth - width) / 2;
			int y = (int)(mGui.Renderer.VirtualHeight - height) / 2;
			mWindow = new Window(x, y, width, height);

			// create load button
			width = 150;
			height = 32;
			// If the window reports the 800 by 600 passed in, the buttons sit at y = 600 - 32 - 24
			// = 544, the action button at x = 650 / 3 = 216 and the close button at x = 650 * 2 /
			// 3 = 433, splitting the free width into thirds.
			Button button = new Button((int)(mWindow.Width - width) / 3, (int)(mWindow.Height - height - 24), width, height);

			if (_saveDlg)
				button.Text = mBasicSys.TexidMgr.GetTextForToken("TXT_UI_BUTTON_SAVE");
			else
				button.Text = mBasicSys.TexidMgr.GetTextForToken("TXT_UI_BUTTON_LOAD");

			button.Activated += loadsaveButton_Activated;
			mWindow.AddChild(button);

			// create cancel button
			button = new Button((int)(mWindow.Width - width) * 2 / 3, (int)(mWindow.Height - height - 24), width, height);
			button.Text = mBasicSys.TexidMgr.GetTextForToken("TXT_UI_BUTTON_CLOSE");
			button.Activated += closeButton_Activated;
			mWindow.AddChild(button);

			// create cancel button
			button = new Button((int)(mWindow.Width - 68), 0, 68, 32);
			button.Text = " X";
			button.Activated += closeButton_Activated;
			mWindow.AddChild(button);

			// create list view
			Rectangle2D<float> rcList = mWindow.Area;
			rcList.X = 40;
			rcList.Width = 260;
			rcList.Y = 40;
			// The list and the preview share y = 40 and lose 128 pixels of height (472 in a
			// 600-high window), which keeps them clear of the bottom buttons.
			rcList.Height -= 128;
			mSaveGameList = new ListBox(rcList);
			mSaveGameList.ItemSelected += mSaveGameList_ItemSelected;
			mWindow.AddChild(mSaveGameList);

			// create text view
			Rectangle2D<float> rcText = mWindow.Area;
			rcText.X = 320;
			// The preview starts at x = 320, right of the list that ends at 300, and its width
			// shrinks by 360, e.g. 800 - 360 = 440, so it ends at 760.
			rcText.Width -= 360;
			rcText.Y = 40;
			rcText.Height -= 128;
			mTextImage = new StaticImage(rcText);
			mTextImage.ScaleMode = StaticImage.Scale.ScaleToFit;
			mWindow.AddChild(mTextImage);

			// set text
			Text = string.Empty;
			// Clears any preview left over from an earlier dialog before the list is filled.
			UpdateText();

			// update list
			UpdateSavegameList();

			mGui.ShowModal(mWindow);
		}

    // -----------------------------------------------------------------------

		private void UpdateText()
		{
			IBitmapFont font = mBasicSys.TextMgr.GetFont(TextManager.FontType.Display16);
			// Without the font, or once Hide has cleared mTextImage, the preview is left as it is.
			if ((font != null) && (mTextImage != null))
			{
				if (string.IsNullOrEmpty(Text) == true)
				{
					mTextImage.Image = null;
					return;
				}

				string txt = Text;

				// The whole text is wrapped into one bitmap sized to the preview, so every text
				// change builds a new image.
				IDrawableBitmap2D imageText = font.CreateMultiLineTextBitmap(txt, (int)mTextImage.Width, (int)mTextImage.Height, ColorHDR.White, FontAlign.Left);
				mTextImage.Image = imageText;
			}
		}

    // -----------------------------------------------------------------------

		private void UpdateSavegameList()
		{
			mSaveGameList.ClearItems();

			List<SaveGameInfo> savegamelist = mLoadSaveMgr.GenerateSavegameList();
			savegamelist.Sort(new SaveGameInfo.Sorter());

			// Only used by the extra first entry of the save dialog.
			int nextfreeslot = mLoadSaveMgr.GetNextFreeSlot();

			IBitmapFont font = mBasicSys.TextMgr.GetFont(TextManager.FontType.Display16);

			// In save mode the list starts with a placeholder entry whose SaveGameInfo carries
			// only the next free slot, so choosing it saves into a new slot.
			if (mSaveDlg == true)
			{
				ListBoxItem item = new ListBoxItem();
				item.Text = "- - - N E U - - -";
				SaveGameInfo info = new SaveGameInfo();
				info.SaveGameSlot = nextfreeslot;
				item.Tag = info;
				if (font != null)
					item.Font = font;
				mSaveGameList.AddItem(item);
			}

			foreach (SaveGameInfo savegame in savegamelist)
			{
				// Slot 0 saves are shown for loading but are not offered as save targets.
				if ((mSaveDlg == true) && (savegame.SaveGameSlot == 0))
					continue;

				ListBoxItem newitem = new ListBoxItem();
				newitem.Text = savegame.SaveGameSlot.ToString() + ") " + savegame.TimeAndDate;
				newitem.Tag = savegame;
				if (font != null)
					newitem.Font = font;
				mSaveGameList.AddItem(newitem);
			}

			// Selects the first entry and calls the selection handler directly, so the preview
			// matches it as soon as the dialog opens; with no item selected the handler finds no
			// SaveGameInfo and clears the preview.
			mSaveGameList.SelectedIndex = 0;
			mSaveGameList_ItemSelected(null);
		}

    // -----------------------------------------------------------------------

		void loadsaveButton_Activated(ActivatedEventData _args)
		{
			if (mSaveGameList.SelectedItem == null) return;
			SaveGameInfo info = mSaveGameList.SelectedItem.Tag as SaveGameInfo;
			// Entries without a SaveGameInfo tag, or with a negative slot, are ignored and the
			// button stays hooked up.
			if ((info == null) || (info.SaveGameSlot < 0))
				return;
			// Only after these checks pass does the button unhook itself, so one dialog raises at
			// most one load or save; the window stays open until Hide is called.
			Button button = _args.Self as Button;
			if (button != null)
				button.Activated -= loadsaveButton_Activated; // make sure just one event can be fired
			int slot = info.SaveGameSlot;
			if (mSaveDlg == true)
			{
				if (SaveGame != null)
					SaveGame(this, new LoadSaveEventArgs(slot));
			}
			else
			{
				if (LoadGame != null)
					LoadGame(this, new LoadSaveEventArgs(slot));
			}
		}

    // -----------------------------------------------------------------------

		void closeButton_Activated(ActivatedEventData _args)
		{
			Button button = _args.Self as Button;
			if (button != null)
				button.Activated -= closeButton_Activated; // make sure just one event can be fired

			Hide();
		}

    // -----------------------------------------------------------------------
  
		void mSaveGameList_ItemSelected(SelectionChangedEventData _args)
		{
			// Reads the current selection instead of the event data, so it also works when
			// UpdateSavegameList calls it with null.
			ListBoxItem item = mSaveGameList.SelectedItem;
			SaveGameInfo info = null;
			if (item != null)
				info = item.Tag as SaveGameInfo;

			if (info == null)
			{
				Text = string.Empty;
				UpdateText();
				return;
			}

			// Each label token's text is followed directly by its value on the same line, with a
			// blank line between the room and the date.
			StringBuilder sb = new StringBuilder();
			sb.Append(mBasicSys.TexidMgr.GetTextForToken("TXT_UI_ROOM_NAME"));
			sb.AppendLine(info.RoomName);
			sb.AppendLine();
			sb.Append(mBasicSys.TexidMgr.GetTextForToken("TXT_UI_DATE_TIME"));
			sb.AppendLine(info.TimeAndDate);

			Text = sb.ToString();
			UpdateText();
		}

    // -----------------------------------------------------------------------

		public void Hide()
		{
			// Can be called when nothing is shown; it then only resets the fields.
			if (mWindow != null)
			{
				mGui.Remove(mWindow);
			}
			// Clearing mWindow makes IsVisible false, so Show can build a new dialog.
			mWindow = null;
			mSaveGameList = null;
			mTextImage = null;
		}
	}
}

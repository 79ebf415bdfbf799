using Phase.NET.GfxBase;
using Phase.NET.GUI;
using Phase.NET.GUI.Helper;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.Visual;
using Rect = Phase.NET.Modules.Rectangle2D<float>;

///\file StoryplayerGUI.cs

namespace ObneZa.Storyengine
{
	///\brief gui for the storyplayer
	///\ingroup aiengine
	public class StoryplayerGUI
	{
		///\brief constructor
		public StoryplayerGUI(Storyplayer _player, VisualManagerContext _context, GUIManager _guiMgr)
		{
			mPlayer = _player;
			mContext = _context;
			mGui = _guiMgr;
			mWindow = null;
			mCurrentText = string.Empty;
			mTalkText = null;
			mCharName = null;
			mLeftPicture = null;
			mRightPicture = null;
			mButtonSkip = null;
			mGfxAlign = eStoryAlign.None;
		}

		///\brief show the storyplayer window and get all fields etc.
		public void Show(AdvWorld _world)
		{
			// A second Show while open keeps the first world and creates no second window or text
			// bitmap.
			if (IsVisible)
			{
				return;
			}
			mWorld = _world;

			AdvObjectFigur player = mWorld.ActualPlayer.Figur;

			if (player != null)
			{
				if (player.Player != null)
				{
					if (player.Player.AdvWorld != null)
					{
						player.ToggleQuestLog(false);
						player.ToggleInventory(false);
						player.ToggleUMap(false);
						player.ToggleJournal(false);
						// The interaction and pause flags are only set when the figure has a
						// world; Hide resets both whenever a figure exists.
						player.InteractionsAllowed = false; //turns off all floors (as well as avoiding this player getting controlled during story)
						player.ObjectMgrReference.AdvWorldRef.GUIScreenPause = true;
					}
				}
			}

			//change to modal like in quest log so we can have a "something is going on here" effect
			mWindow = new Window(128, 128, 768, 400);
			mWindow.Image = Context.ResMan.GetBitmap2D("RES_GUI_WIN_STORYPLAYER");
			mGui.ShowModal(mWindow);

			mLeftPicture = new StaticImage(40, 40, 96, 96);
			mWindow.AddChild(mLeftPicture);
			mRightPicture = new StaticImage(728, 40, -96, 96);
			mWindow.AddChild(mRightPicture);
			mCharName = new Label(144, 64, 480, 32);
			mCharName.Align = FontAlign.CenterMiddle;
			mCharName.Text = string.Empty;
			mWindow.AddChild(mCharName);
			mTalkText = new StaticImage(40, 160, 688, 176);
			mWindow.AddChild(mTalkText);
			// Right-aligned with a 40 margin: 768 - 128 - 40 = 600, mirroring the close button at
			// x 40.
			mButtonSkip = new Button(mWindow.Width - 128 - 40, 344, 128, 32);
			mButtonSkip.Text = Context.TexidMgr.GetTextForToken("TXT_UI_STORYPLR_SKIP");
			mWindow.AddChild(mButtonSkip);

			// 768 - 68 = 700, so this button sits flush in the top-right corner.
			Button button = new Button((int)(mWindow.Width - 68), 0, 68, 32);
			button.Text = " X";
			button.Activated += OnEndButton;
			mWindow.AddChild(button);

			Button buttonClose = new Button(40, 344, 128, 32);
			buttonClose.Text = Context.TexidMgr.GetTextForToken("TXT_UI_BUTTON_CLOSE");
			buttonClose.Activated += OnEndButton;
			mWindow.AddChild(buttonClose);

			mButtonSkip.Activated += OnContinueButton;

			// Sized from mTalkText (688 x 176), so it must follow that control's creation; Hide
			// disposes it.
			mTextBitmap = mContext.GfxSys.CreateDrawableBitmap((int)mTalkText.Width, (int)mTalkText.Height);

			mGfxAlign = eStoryAlign.None;
			// Runs after mWindow is set, so the branch that clears the controls is taken.
			ClearFields();
		}

		///\brief hides the window
		public void Hide()
		{
			if (mWindow != null)
			{
				mButtonSkip.Activated -= OnContinueButton;
				mTalkText.Image = null;
				// Dispose before dropping the references; mWindow being set implies Show created
				// this bitmap.
				mTextBitmap.Dispose();
				mTextBitmap = null;
				mGui.Remove(mWindow);
			}
			mWindow = null;
			mCurrentText = string.Empty;
			mTalkText = null;
			mCharName = null;
			mLeftPicture = null;
			mRightPicture = null;
			mButtonSkip = null;
			mGfxAlign = eStoryAlign.None;

			if (mWorld != null)
			{
				if (mWorld.ActualPlayer != null)
				{
					AdvObjectFigur player = mWorld.ActualPlayer.Figur;

					if (player != null)
					{
						player.InteractionsAllowed = true; //turns interactions of this player back on
						player.ObjectMgrReference.AdvWorldRef.GUIScreenPause = false;
					}
				}
				mWorld = null;
			}
		}

		///\brief skip to next sentence
		public void Update(Sentence _sentence, bool _updateTextOnly)
		{
			// Only stores the text; UpdateTalkText renders it. Requires the window to be shown,
			// since the controls are null otherwise.
			mTalkText.Text = _sentence.GetTextPart();
			if (_updateTextOnly)
			{
				return;
			}
			mCharName.Text = _sentence.CharName;

			mGfxAlign = _sentence.GfxAlign;
			// Both sides are cleared first, so Center and None show no picture and a previous side
			// never lingers.
			mLeftPicture.Image = null;
			mRightPicture.Image = null;
			switch (mGfxAlign)
			{
				case eStoryAlign.Left:
					mLeftPicture.Image = mContext.ResMan.GetBitmap2D(_sentence.GfxName);
					break;
				case eStoryAlign.Right:
					mRightPicture.Image = mContext.ResMan.GetBitmap2D(_sentence.GfxName);
					break;
				case eStoryAlign.Center:
					break;
				default:
					break;
			}

		}

		///\brief update only the text
		public void UpdateTalkText()
		{
			if (mTalkText == null)
			{
				return;
			}
			string text = mTalkText.Text;
			// Redraws only when the text differs from the last rendered one, so repeated calls
			// with unchanged text draw nothing.
			if (text != mCurrentText)
			{
				mCurrentText = text;
				IBitmapFont font = mTalkText.Font;
				text = font.SplitLines(text, mTextBitmap.Area.Size);
				mTextBitmap.Clear();
				mTextBitmap.PrintEx(font, mTextBitmap.Area, text, FontAlign.LeftTop);
				mTalkText.Image = mTextBitmap;
			}
		}

		///\brief clear the fields without closing the window
		public void ClearFields()
		{
			// Resetting this forces the next UpdateTalkText to redraw, even for the same text.
			mCurrentText = string.Empty;
			if (mWindow != null)
			{
				mTalkText.Image = null;
				mCharName.Text = string.Empty;
				mLeftPicture.Image = null;
				mRightPicture.Image = null;
				mGfxAlign = eStoryAlign.None;
			}
		}

		///\brief returns if the window is visible
		public bool IsVisible
		{
			get
			{
				return (mWindow != null);
			}
		}

		///\brief context getter
		public VisualManagerContext Context
		{
			get
			{
				return mContext;
			}
		}

		///\brief try to continue
		private void OnContinueButton(ActivatedEventData _args)
		{
			mPlayer.OnContinueButton();
		}

		///\brief close the window
		private void OnEndButton(ActivatedEventData _args)
		{
			mPlayer.OnEndButton();
		}

		///\brief reference to context
		private VisualManagerContext mContext;
		///\brief the gui manager
		private GUIManager mGui;
		///\brief the window
		private Window mWindow;
		///\brief current text
		private string mCurrentText;
		///\brief the world we are assigned to
		private AdvWorld mWorld;

		///\brief the story text
		private StaticImage mTalkText;
		///\brief name of the character
		private Label mCharName;
		///\brief pretty picture left
		private StaticImage mLeftPicture;
		///\brief pretty picture right
		private StaticImage mRightPicture;
		///\brief the skip/continue button
		private Button mButtonSkip;
		///\brief for story text
		private IDrawableBitmap2D mTextBitmap;
		///\brief gfx alignment
		private eStoryAlign mGfxAlign;

		///\brief reference to the owner
		private Storyplayer mPlayer;
	}
}

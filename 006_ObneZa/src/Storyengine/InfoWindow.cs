/*
 * Shows one modal info window holding a text token rendered as a bitmap, and freezes the owning
 * figure's world while the window is open. Show builds the window, closes the figure's journal,
 * quest log, inventory and map panels, blocks interactions and sets the world's GUI screen pause;
 * Hide removes the window and lifts the block and the pause. Visibility is tracked only through
 * mWindow, so Show, Hide and Toggle all key off that one field.
 */
namespace ObneZa.Storyengine
{
	using ObneZa.AdvObjects;
	using ObneZa.AdvSys;
	using Phase.NET;
	using Phase.NET.Base;
	using Phase.NET.GUI;
	using Phase.NET.Modules;
	using Phase.NET.GfxBase;
	using ObneZa.libfunc;
	using ObneZa.Visual;
	using ObneZa.Visual2D;

	/// <summary>
	/// wrapper construct for the info window GUIscreen; Now requires a reference to itself and a VisualManagerContext for rendering.
	/// </summary>
	public class InfoWindowGUI
	{
		VisualManagerContext mContext;
		GUIManager mGui;
		VisualTypeObjectInfoWindow2D mVisual;
		Window mWindow;
		StaticImage mTextImage;

		/// <summary>
		/// text token to display on the screen. The resolved text is drawn as a bitmap using a bitmap font.
		/// </summary>
		public string Text { get; set; }

		/// <summary>
		/// True from a completed Show until Hide, which nulls mWindow.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return mWindow != null;
			}
		}

		public InfoWindowGUI(VisualManagerContext _context, VisualTypeObjectInfoWindow2D _visual)
		{
			mContext = _context;
			mGui = _context.GuiManager;
			mVisual = _visual;

			mWindow = null;
			mTextImage = null;
		}

		/// <summary>
		/// Shows the window if there isn't one visible already.
		/// Shows as modal window.
		/// </summary>
		public void Show()
		{
			if (IsVisible)
			{
				BLLog.DefaultLogsys.LogError("Stacking info windows not supported. Ignoring new window.");
				return;
			}
			// A window is only built for a figure that has a player in a world; otherwise Show
			// returns before changing any state, so IsVisible stays false.
			AdvObjectFigur ctrl = mVisual.ReferenceObject as AdvObjectFigur;

			if (ctrl == null || ctrl.Player == null || ctrl.Player.AdvWorld == null)
				return;

			ctrl.ToggleJournal(false);
			ctrl.ToggleQuestLog(false);
			ctrl.ToggleInventory(false);
			ctrl.ToggleUMap(false);
			ctrl.InteractionsAllowed = false;
			ctrl.ObjectMgrReference.AdvWorldRef.GUIScreenPause = true;

			int w = 480;
			int h = 280;

			// Centres the 480x280 window in virtual coordinates; with a virtual width of 1024 the
			// left edge is (1024 - 480) / 2 = 272.
			mWindow = new Window((int)(mGui.Renderer.VirtualWidth - w) / 2, (int)(mGui.Renderer.VirtualHeight - h) / 2, w, h);

			w = 150;
			h = 32;
			// The close button is centred and sits 24 above the bottom edge: x = (480 - 150) / 2 =
			// 165, y = 280 - 32 - 24 = 224.
			Button btn = new Button((int)(mWindow.Width - w) / 2, (int)(mWindow.Height - h - 24), w, h);
			btn.Text = mContext.TexidMgr.GetTextForToken("TXT_UI_BUTTON_CLOSE");
			btn.Activated += new ActivatedHandler(closeButton_Activated);
			mWindow.AddChild(btn);

			btn = new Button((int)(mWindow.Width - 68), 0, 68, 32);
			btn.Text = " X";
			btn.Activated += new ActivatedHandler(closeButton_Activated);
			mWindow.AddChild(btn);

			// The text area is inset 40 on the left, top and right, and 88 at the bottom to clear
			// the button, giving 400 wide and 280 - 128 = 152 high.
			Rectangle2D<float> r = mWindow.Area;
			r.X = 40;
			r.Width -= 80;
			r.Y = 40;
			r.Height -= (40 + 88);


			mTextImage = new StaticImage(r);
			mTextImage.ScaleMode = StaticImage.Scale.DontScale;

			mWindow.AddChild(mTextImage);
			// mTextImage exists only from here on, so this is the one point where Text is
			// rendered; setting Text while the window is open does not redraw it.
			UpdateText();
			mGui.ShowModal(mWindow);
		}

		private void UpdateText()
		{
			IBitmapFont font = mContext.TextMgr.GetFont(TextManager.FontType.Display20);
			if (font == null || mTextImage == null)
				return;

			if (string.IsNullOrEmpty(Text))
			{
				mTextImage.Image = null;
				return;
			}
			string txt = mContext.TexidMgr.GetTextForToken(Text);
			IDrawableBitmap2D img = font.CreateMultiLineTextBitmap(txt, (int)mTextImage.Width, (int)mTextImage.Height, ColorHDR.White, 0);
			mTextImage.Image = img;
		}
		private void closeButton_Activated(ActivatedEventData _args)
		{
			Button btn = _args.Self as Button;
			if (btn != null)
			{
			  // Detaches the handler only from the button that fired, then Hide drops the whole
			  // window.
			  btn.Activated -= closeButton_Activated;
			}
			Hide();
		}

		public void Hide()
		{
			if (mWindow != null)
			{
				mGui.Remove(mWindow);
			}
			mWindow = null;

			mTextImage = null;

			// The window references are already cleared, so without a figure the window is still
			// closed, but the interaction block and the pause stay as they were.
			if (mVisual == null || mVisual.ReferenceObject == null) return;
			AdvObjectFigur ctrl = mVisual.ReferenceObject as AdvObjectFigur;

			if (ctrl == null) return;
			ctrl.InteractionsAllowed = true;
			ctrl.ObjectMgrReference.AdvWorldRef.GUIScreenPause = false;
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

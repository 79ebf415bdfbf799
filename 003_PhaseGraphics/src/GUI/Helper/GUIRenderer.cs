/*
 * Draws each kind of GUI widget onto one drawable bitmap. It uses either sprite pieces cut from a
 * shared GUI bitmap or plain rectangles, circles and text. Most draw methods first return when the
 * widget is hidden, take a rectangle from the widget's absolute area, and draw only when the
 * target's BeginDraw returns true. DrawWindow and DrawButton first call the widget's OnDrawWidget
 * and skip their own drawing when it returns true. Window and button pieces are placed against the
 * widget's corners and edges, so the frame stretches with the widget's size.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace Phase.NET.GUI.Helper
{
	/// <summary>
	/// Renderer that takes every window and button piece from one GUI bitmap and paints onto one
	/// target; both are fixed by the constructor.
	/// </summary>
	public class GUIRenderer : Renderer
	{
		/// <summary>
		/// Target that every draw call goes to; it is exposed read-only through RenderTarget.
		/// </summary>
		IDrawableBitmap2D mRenderTarget;
		public IDrawableBitmap2D RenderTarget
		{
			get { return mRenderTarget; }
		}

		/// <summary>
		/// Source bitmap that the static rectangles below are cut from; DrawWindow and DrawButton
		/// pass it as the sprite source.
		/// </summary>
		IBitmap2D mGuiGfx;

		/// <summary>
		/// Left cap, middle and right cap of the button frame in the GUI bitmap; DrawButton
		/// stretches all three to the button height but only the middle to its width.
		/// </summary>
		static Rectangle2D<float> BUTTON2_L = new Rectangle2D<float>(3, 218, 30, 32);
		static Rectangle2D<float> BUTTON2_M = new Rectangle2D<float>(33, 219, 73, 30);
		static Rectangle2D<float> BUTTON2_R = new Rectangle2D<float>(106, 218, 30, 32);

		/// <summary>
		/// WINDOW1_BACK is the fill source; WINDOW1_BORDER is never drawn, and DrawWindow reads its
		/// X, Y, Width and Height as insets from the window's left, top, right and bottom edges.
		/// </summary>
		static Rectangle2D<float> WINDOW1_BACK	= new Rectangle2D<float>(33, 223, 73, 22);
		static Rectangle2D<float> WINDOW1_BORDER	= new Rectangle2D<float>(13, 6, 11, 8);

		/// <summary>
		/// Edge strips: LR is stretched down the left and right sides, TB across the top and
		/// bottom.
		/// </summary>
		static Rectangle2D<float> WINDOW1_LR		= new Rectangle2D<float>(15, 69, 12, 32);
		static Rectangle2D<float> WINDOW1_TB		= new Rectangle2D<float>(99, 10, 32, 11);

		/// <summary>
		/// Corner pieces and the extra pieces beside them; DrawWindow shifts each extra piece by
		/// its X or Y difference from its corner in the bitmap, so the pieces keep the layout they
		/// have in the source.
		/// </summary>
		static Rectangle2D<float> WINDOW1_TLC		= new Rectangle2D<float>(2, 4, 34, 36);
		static Rectangle2D<float> WINDOW1_TLL		= new Rectangle2D<float>(15, 40, 12, 28);
		static Rectangle2D<float> WINDOW1_TTL		= new Rectangle2D<float>(36, 6, 62, 24);
		static Rectangle2D<float> WINDOW1_TRC		= new Rectangle2D<float>(221, 46, 34, 36);
		static Rectangle2D<float> WINDOW1_TRR		= new Rectangle2D<float>(232, 82, 12, 28);
		static Rectangle2D<float> WINDOW1_TTR		= new Rectangle2D<float>(160, 48, 61, 24);

		static Rectangle2D<float> WINDOW1_BLC		= new Rectangle2D<float>(3, 129, 34, 36);
		static Rectangle2D<float> WINDOW1_BLL		= new Rectangle2D<float>(15, 102, 12, 27);
		static Rectangle2D<float> WINDOW1_BBL		= new Rectangle2D<float>(37, 140, 60, 24);
		static Rectangle2D<float> WINDOW1_BRC		= new Rectangle2D<float>(221, 162, 34, 36);
		static Rectangle2D<float> WINDOW1_BRR		= new Rectangle2D<float>(232, 135, 12, 27);
		static Rectangle2D<float> WINDOW1_BBR		= new Rectangle2D<float>(160, 173, 61, 24);

		/// <summary>
		/// Title and bottom backgrounds, both centered horizontally on the window.
		/// </summary>
		static Rectangle2D<float> WINDOW1_TC = new Rectangle2D<float>(132, 4, 96, 22);
		static Rectangle2D<float> WINDOW1_BC = new Rectangle2D<float>(123, 77, 96, 19);

		/// <summary>
		/// Stores the target and source bitmaps as given; neither is checked for null here.
		/// </summary>
		public GUIRenderer(IDrawableBitmap2D _renderTarget, IBitmap2D _guiGfx)
		{
			mRenderTarget = _renderTarget;
			mGuiGfx = _guiGfx;
		}

		internal void DrawTemplate(Template _template)
		{

		}

		public override void DrawWindow(Window _window)
		{
			if(!_window.Visible)return;
			Rectangle2D<float> r = _window.AbsoluteArea;

			// A true result means the window drew itself, so the default frame is skipped.
			if(_window.OnDrawWidget(r))return;

			if(RenderTarget.BeginDraw())
			{
				// The background is the window rectangle shrunk by the border insets and
				// recentred; e.g. with BORDER X + Width = 13 + 11 = 24, a 300 wide window gets a
				// 276 wide fill moved 12 to the right.
				Rectangle2D<float> s = WINDOW1_BACK;
				Rectangle2D<float> d = r;
				d.Width  -= WINDOW1_BORDER.X + WINDOW1_BORDER.Width;
				d.X += (r.Width - d.Width) / 2;
				d.Height -= WINDOW1_BORDER.Y + WINDOW1_BORDER.Height;
				d.Y += (r.Height - d.Height) / 2;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.Gray);

				// draw top line
				s = d = WINDOW1_TB;
				// The top strip starts after the top-left corner, sits BORDER.Y down, and spans
				// the gap between both top corners: 300 - 34 - 34 = 232 for a 300 wide window.
				d.Position = r.Position;
				d.X += WINDOW1_TLC.Width;
				d.Y += WINDOW1_BORDER.Y;
				d.Width = r.Width;
				d.Width -= WINDOW1_TLC.Width + WINDOW1_TRC.Width;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);
				
				// draw bottom line
				s = d = WINDOW1_TB;
				d.Position = r.Position;
				// The bottom strip sits just above the bottom inset and is one pixel right of, and
				// one pixel shorter than, the gap between the bottom corners, matching the
				// one-pixel shift of the bottom-left corner.
				d.X += WINDOW1_BLC.Width + 1;
				d.Y += r.Height - WINDOW1_BORDER.Height - WINDOW1_TB.Height;
				d.Width = r.Width;
				d.Width -= WINDOW1_BLC.Width + WINDOW1_BRC.Width + 1;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);
				
				// draw left line
				s = d = WINDOW1_LR;
				d.Position = r.Position;
				// The left strip is inset by BORDER.X and fills the height between the top-left
				// and bottom-left corners.
				d.X += WINDOW1_BORDER.X;
				d.Y += WINDOW1_TLC.Height;
				d.Height = r.Height;
				d.Height -= WINDOW1_TLC.Height + WINDOW1_BLC.Height;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

				// draw right line
				s = d = WINDOW1_LR;
				d.Position = r.Position;
				// The right strip's right side lines up with the right inset, and it fills the
				// height between the right-hand corners.
				d.X += r.Width - WINDOW1_BORDER.Width - WINDOW1_LR.Width;
				d.Y += WINDOW1_TRC.Height;
				d.Height = r.Height;
				d.Height -= WINDOW1_TRC.Height + WINDOW1_BRC.Height;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

				// draw top left corner
				s = d = WINDOW1_TLC;
				// Corners keep their source size; only their position changes.
				d.Position = r.Position;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

				s = d = WINDOW1_TLL;
				d.Position = r.Position;
				// The piece under the top-left corner keeps its horizontal offset from the corner
				// as it is in the bitmap.
				d.X += WINDOW1_TLL.X - WINDOW1_TLC.X;
				d.Y += WINDOW1_TLC.Height;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

				s = d = WINDOW1_TTL;
				d.Position = r.Position;
				// The piece right of the top-left corner keeps its vertical offset from the corner
				// as it is in the bitmap.
				d.X += WINDOW1_TLC.Width;
				d.Y += WINDOW1_TTL.Y - WINDOW1_TLC.Y;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

				// draw top right corner
				s = d = WINDOW1_TRC;
				d.Position = r.Position;
				// The top-right corner sits flush with the window's right edge.
				d.X += r.Width - WINDOW1_TRC.Width;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

				s = d = WINDOW1_TRR;
				d.Position = r.Position;
				d.X += r.Width - WINDOW1_TRC.Width;
				d.X += WINDOW1_TRR.X - WINDOW1_TRC.X;
				d.Y += WINDOW1_TRC.Height;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);
				
				s = d = WINDOW1_TTR;
				d.Position = r.Position;
				d.X += r.Width - WINDOW1_TRC.Width;
				// The piece left of the top-right corner is moved left by its own width so that it
				// ends where the corner begins.
				d.X -= WINDOW1_TTR.Width;
				d.Y += WINDOW1_TTR.Y - WINDOW1_TRC.Y;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

				// draw bottom left corner
				s = d = WINDOW1_BLC;
				d.Position = r.Position;
				// The bottom-left corner sits flush with the bottom, one pixel in from the left.
				d.X += 1;
				d.Y += r.Height - WINDOW1_BLC.Height;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

				s = d = WINDOW1_BLL;
				d.Position = r.Position;
				d.Y += r.Height - WINDOW1_BLC.Height;
				d.X += WINDOW1_BLL.X - WINDOW1_BLC.X + 1;
				// Subtracting its own height puts this piece directly above the bottom-left
				// corner.
				d.Y -= WINDOW1_BLL.Height;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

				s = d = WINDOW1_BBL;
				d.Position = r.Position;
				d.Y += r.Height - WINDOW1_BLC.Height;
				// This piece starts right after the bottom-left corner, with the same one-pixel
				// shift.
				d.X += WINDOW1_BLC.Width + 1;
				d.Y += WINDOW1_BBL.Y - WINDOW1_BLC.Y;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

				// draw bottom right corner
				s = d = WINDOW1_BRC;
				d.Position = r.Position;
				// The vertical offset uses BLC.Height; both bottom corners are 36 high, so the two
				// bottom corners line up.
				d.X += r.Width - WINDOW1_BRC.Width;
				d.Y += r.Height - WINDOW1_BLC.Height;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

				s = d = WINDOW1_BRR;
				d.Position = r.Position;
				d.X += r.Width - WINDOW1_BRC.Width;
				d.Y += r.Height - WINDOW1_BLC.Height;
				d.X += WINDOW1_BRR.X - WINDOW1_BRC.X;
				// Subtracting its own height puts this piece directly above the bottom-right
				// corner.
				d.Y -= WINDOW1_BRR.Height;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

				s = d = WINDOW1_BBR;
				d.Position = r.Position;
				d.X += r.Width - WINDOW1_BRC.Width;
				d.Y += r.Height - WINDOW1_BLC.Height;
				// Moved left by its own width, this piece ends where the bottom-right corner
				// begins.
				d.X -= WINDOW1_BBR.Width;
				d.Y += WINDOW1_BBR.Y - WINDOW1_BRC.Y;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

				// draw title background
				s = d = WINDOW1_TC;
				d.Position = r.Position;
				// Centered: (window width - 96) / 2, e.g. 102 for a 300 wide window.
				d.X += (r.Width - WINDOW1_TC.Width) / 2;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

				// draw bottom background
				s = d = WINDOW1_BC;
				d.Position = r.Position;
				d.X += (r.Width - WINDOW1_TC.Width) / 2;
				// The bottom background sits above the bottom inset, lowered by 5 pixels; it is
				// centered with TC's width, which equals BC's width.
				d.Y += r.Height - WINDOW1_BORDER.Height - WINDOW1_BC.Height + 5;
				RenderTarget.DrawSprite(mGuiGfx, s, d, ColorHDR.White);

			}
		}

		public override void DrawArea(Area _area)
		{

		}

		public override void DrawPanel(Panel _panel)
		{
			if(!_panel.Visible) return;
			Rectangle2D<float> r = _panel.AbsoluteArea;

			if(RenderTarget.BeginDraw())
			{
				RenderTarget.DrawRectangle(r, new ColorHDR(0.85f, 0.65f, 0.3f, 0.8f));
			}
		}

		public override void DrawButton(Button _button)
		{
			if(!_button.Visible) return;
			Rectangle2D<float> r = _button.AbsoluteArea;
			
			if(_button.OnDrawWidget(r)) return;
			
			if(RenderTarget.BeginDraw())
			{
				ColorHDR colorSpr;
				ColorHDR colorFont;
				// Frame and text share one color: white when focused or hovered, light gray when
				// only enabled, gray when disabled, each with the button's alpha.
				if(_button.Enabled)
				{
					if(_button.HasFocus || _button.HasMouse)
					{
						colorSpr  = new ColorHDR(ColorHDR.White, _button.Alpha);
						colorFont = new ColorHDR(ColorHDR.White, _button.Alpha);
					}
					else
					{
						colorSpr  = new ColorHDR(ColorHDR.LightGray, _button.Alpha);
						colorFont = new ColorHDR(ColorHDR.LightGray, _button.Alpha);
					}
				}
				else
				{
					colorSpr  = new ColorHDR(ColorHDR.Gray, _button.Alpha);
					colorFont = new ColorHDR(ColorHDR.Gray, _button.Alpha);
				}

				// button
				Rectangle2D<float> s, d;
				
					// draw left
				s = d = BUTTON2_L;
				// The left cap keeps its source width and is stretched to the full button height.
				d.Position = r.Position;
				d.Height = r.Height;
				RenderTarget.DrawSprite(mGuiGfx, s, d, colorSpr);

					// draw middle
				s = d = BUTTON2_M;
				d.Position = r.Position;
				// The middle is inset one pixel top and bottom and fills the width between the
				// caps; e.g. a 200 wide button gets a middle 200 - 30 - 30 = 140 wide, starting 30
				// in.
				d.Y += 1;
				d.X += BUTTON2_L.Width;
				d.Height = r.Height - 2;
				d.Width = r.Width - BUTTON2_L.Width - BUTTON2_R.Width;
				RenderTarget.DrawSprite(mGuiGfx, s, d, colorSpr);

					// draw right
				s = d = BUTTON2_R;
				d.Position = r.Position;
				// The right cap's right side lines up with the button's right edge, e.g. 170 in
				// for a 200 wide button.
				d.X += (r.Width - BUTTON2_R.Width);
				d.Height = r.Height;
				RenderTarget.DrawSprite(mGuiGfx, s, d, colorSpr);

				// The text is centered over the whole button rectangle, caps included.
				RenderTarget.PrintEx(_button.Font, r, _button.Text, colorFont, FontAlign.Center);
			}
		}

		public override void DrawImageButton(ImageButton _button)
		{
			if(!_button.Visible) return;
			// The sprite is drawn into the rectangle that AspectScale.Scale returns for the
			// image's area and the widget's area, not into the widget's area itself.
			Rectangle2D<float> r = AspectScale.Scale(_button.NormalGfx.Area, _button.AbsoluteArea);
			
			if(RenderTarget.BeginDraw())
			{
				if(_button.Enabled)
				{
					if(_button.HasFocus || _button.HasMouse)
					{
						RenderTarget.DrawSprite(_button.NormalGfx, r, new ColorHDR(ColorHDR.White, _button.Alpha));
					}
					else
					{
						RenderTarget.DrawSprite(_button.NormalGfx, r, new ColorHDR(ColorHDR.White, _button.Alpha));
						// When not highlighted, a black overlay at a tenth of the alpha darkens
						// the image; when disabled the overlay uses a fifth, so a disabled button
						// is darker still.
						RenderTarget.DrawFilledRectangle(r, new ColorHDR(ColorHDR.Black, _button.Alpha / 10));
					}
				}
				else
				{
					RenderTarget.DrawSprite(_button.NormalGfx, r, new ColorHDR(ColorHDR.White, _button.Alpha));
					RenderTarget.DrawFilledRectangle(r, new ColorHDR(ColorHDR.Black, _button.Alpha / 5));
				}
			}
		}

		public override void DrawRadioButton(RadioButton _radioButton)
		{
			if(!_radioButton.Visible) return;
			Rectangle2D<float> r = _radioButton.AbsoluteArea;

			if(RenderTarget.BeginDraw())
			{
				if(_radioButton.Enabled)
				{
					if(_radioButton.HasFocus || _radioButton.HasMouse)
					{
						RenderTarget.DrawFilledRectangle(r, ColorHDR.LightGray);
					}
					else
					{
						RenderTarget.DrawFilledRectangle(r, ColorHDR.Gray);
					}
				}
				else
				{
					RenderTarget.DrawFilledRectangle(r, ColorHDR.Black);
				}
				
				// The indicator circle has radius 5 and is centered 8 in from the left and halfway
				// down.
				Circle2D<float> c = new Circle2D<float>(r.X + 8, r.Y + r.Height / 2, 5);
				if(_radioButton.Checked)
				{
					RenderTarget.DrawFilledCircle(c,  ColorHDR.White);
				}
				else
				{
					RenderTarget.DrawCircle(c, ColorHDR.White);
				}

				Rectangle2D<float> n = r;
				// The text starts 16 to the right of the indicator; clamping between 0 and the
				// width keeps a narrow widget from getting a negative text width.
				n.Width = ClampedValue<float>.Clamp(n.Width - 16, 0, n.Width);
				n.X += 16;

				RenderTarget.PrintEx(_radioButton.Font, n, _radioButton.Text, ColorHDR.White, FontAlign.LeftCenter);
			}
		}
		public override void DrawCheckBox(CheckBox _checkBox)
		{
			if(!_checkBox.Visible) return;
			Rectangle2D<float> r = _checkBox.AbsoluteArea;

			if(RenderTarget.BeginDraw())
			{
				// The 8x8 box sits 4 in from the left and is vertically centered, e.g. a 20 high
				// widget puts it 6 down; its size is clamped so it is no larger than the widget.
				Rectangle2D<float> c = r;
				c.X += 4;
				c.Y += (c.Height - 8) / 2;
				c.Width = ClampedValue<float>.Clamp(8, 0, c.Width);
				c.Height = ClampedValue<float>.Clamp(8, 0, c.Height);
				if(_checkBox.Checked)
				{
					RenderTarget.DrawFilledRectangle(c,  new ColorHDR(0.85f, 0.65f, 0.3f, 0.8f));
				}
				else
				{
					RenderTarget.DrawRectangle(c, new ColorHDR(0.85f, 0.65f, 0.3f, 0.8f));
				}				

				Rectangle2D<float> n = r;
				n.Width = ClampedValue<float>.Clamp(n.Width - 16, 0, n.Width);
				n.X += 16;

				// Text is white when focused or hovered, light gray otherwise; the Enabled flag is
				// not used here.
				RenderTarget.PrintEx(_checkBox.Font, n, _checkBox.Text, _checkBox.HasFocus || _checkBox.HasMouse ? ColorHDR.White : ColorHDR.LightGray, FontAlign.LeftCenter);
			}
		}

		/// <summary>
		/// Space taken off each end of the track; DrawScrollBar shortens the track by twice this
		/// value.
		/// </summary>
		public override int ScrollBarWidth
		{
			get { return 15; }
		}
		/// <summary>
		/// Length of the handle along the track.
		/// </summary>
		public override int ScrollBarHandleWidth
		{
			get { return 3; }
		}
		public override void DrawScrollBar(ScrollBar _scrollBar)
		{
			if(!_scrollBar.Visible) return;
			Rectangle2D<float> r = _scrollBar.AbsoluteArea;
			// p is how far the handle can travel, the track length minus the handle length; for a
			// type not in the switch it stays at the handle length.
			float p = ScrollBarHandleWidth;
			switch(_scrollBar.ScrollBarType)
			{
				case ScrollBarType.Horizontal:
				case ScrollBarType.Slider:
					// e.g. a 200 wide bar gives a track starting 15 in and 170 wide, so p = 167.
					r.X     += ScrollBarWidth;
					r.Width -= 2 * ScrollBarWidth;	
					p = r.Width - ScrollBarHandleWidth;
					break;

				case ScrollBarType.Vertical:
					r.Y      += ScrollBarWidth;
					r.Height -= 2 * ScrollBarWidth;
					p = r.Height - ScrollBarHandleWidth;
					break;
			}

			if(RenderTarget.BeginDraw())
			{
				if(_scrollBar.HasFocus || _scrollBar.HasMouse)
				{
					RenderTarget.DrawFilledRectangle(r, new ColorHDR(0.85f, 0.65f, 0.3f, 0.8f));
				}
				else
				{
					RenderTarget.DrawFilledRectangle(r, new ColorHDR(0.85f, 0.65f, 0.3f, 0.3f));
				}

				float sp;
				// The handle offset is p times the fraction of the range used; with Min 0, Max
				// 100, Value 50 and p 167 it is 83.5. The division is done in float because p is a
				// float. When Min equals Max the division is skipped and the handle rests at the
				// start.
				int d = _scrollBar.Max - _scrollBar.Min;
				if(d != 0)
				{
					sp = p * (_scrollBar.Value - _scrollBar.Min) / d;
				}
				else
				{
					sp = 0;
				}
				switch(_scrollBar.ScrollBarType)
				{
					case ScrollBarType.Horizontal:
					case ScrollBarType.Slider:
						// The handle is redrawn over the track at the offset with the handle
						// width, in the highlighted track color.
						r.X += sp;
						r.Width = ScrollBarHandleWidth;
						RenderTarget.DrawFilledRectangle(r, new ColorHDR(0.85f, 0.65f, 0.3f, 0.8f));
						break;
					
					case ScrollBarType.Vertical:
						r.Y += sp;
						r.Height = ScrollBarHandleWidth;
						RenderTarget.DrawFilledRectangle(r, new ColorHDR(0.85f, 0.65f, 0.3f, 0.8f));
						break;
				}
			}
		}
		public override void DrawScrollBarButton(ScrollBarButton _scrollBarButton)
		{
			if(!_scrollBarButton.Visible) return;
			Rectangle2D<float> r = _scrollBarButton.AbsoluteArea;

			if(RenderTarget.BeginDraw())
			{
				// Brighter fill when focused or hovered, darker otherwise.
				if(_scrollBarButton.HasFocus || _scrollBarButton.HasMouse)
				{
					RenderTarget.DrawFilledRectangle(r, new ColorHDR(0.85f, 0.65f, 0.3f));
				}
				else
				{
					RenderTarget.DrawFilledRectangle(r, new ColorHDR(0.75f, 0.5f, 0.2f));
				}
			}
		}
		
		public override void DrawListBox(ListBox _listBox)
		{
			if(!_listBox.Visible) return;
			Rectangle2D<float> rect = _listBox.ClientArea.AbsoluteArea;
			
			if(RenderTarget.BeginDraw())
			{
				rect = _listBox.AbsoluteArea;
				// The first fill covers the list box minus the scroll bar's width; the client area
				// is then filled on its own.
				rect.Width -= _listBox.ScrollBar.Width;

				RenderTarget.DrawFilledRectangle(rect, ColorHDR.Transparent);	

				rect = _listBox.ClientArea.AbsoluteArea;
				RenderTarget.DrawFilledRectangle(rect, ColorHDR.Transparent);
			}
		}
		public override void DrawListBoxItem(ListBoxItem _listBoxItem)
		{
			if(!_listBoxItem.Visible) return;
			Rectangle2D<float> r = _listBoxItem.AbsoluteArea;
			// Only rows whose index lies in the shown window are drawn, e.g. FirstShown 5 and
			// ShowCount 4 draw indexes 5 to 8.
			int idx = _listBoxItem.Container.Items.IndexOf(_listBoxItem);
			if(idx < _listBoxItem.Container.FirstShown)return;
			if(idx >= _listBoxItem.Container.FirstShown + _listBoxItem.Container.ShowCount)return;
			if(RenderTarget.BeginDraw())
			{
				// Outline first, then a fill one pixel inside it, then the content rectangle one
				// more pixel inside that.
				RenderTarget.DrawRectangle(r, ColorHDR.Transparent);
				r.X += 1;
				r.Y += 1;
				r.Width -= 2;
				r.Height -= 2;
				if(idx == _listBoxItem.Container.SelectedIndex)
				{
					RenderTarget.DrawFilledRectangle(r, ColorHDR.Transparent);
				}
				else
				{
					RenderTarget.DrawFilledRectangle(r, ColorHDR.Transparent);
				}
				r.X += 1;
				r.Y += 1;
				r.Width -= 2;
				r.Height -= 2;

				// calc cliped text
				string ltxt = _listBoxItem.Text;
				IBitmapFont font = _listBoxItem.Font;
				// The text is wrapped to the row width with room for only one font line, and only
				// what comes before the first newline is kept; a newline at position 0 leaves the
				// text unchanged.
				Position2D<float> szy = r.Size;
				szy.Y = font.FontHeight;
				
				ltxt = font.SplitLines(ltxt, szy);
				int firstLn = ltxt.IndexOf('\n');
				if(firstLn > 0)
				{
					ltxt = ltxt.Substring(0, firstLn);
				}

				if(_listBoxItem.GfxIcon != null)
				{
					// The icon is drawn as a square as tall as the row, and the text area then
					// starts the row height plus 4 further right.
					RenderTarget.DrawSprite(_listBoxItem.GfxIcon, new Rectangle2D<float>(r.X, r.Y, r.Height, r.Height));
					r.X += r.Height + 4;
					r.Width -= r.Height + 4;
				}
							
				// The selected row is white, other rows light gray, and a disabled item dark gray.
				if(_listBoxItem.Enabled)
				{
					if(idx == _listBoxItem.Container.SelectedIndex)
					{
						RenderTarget.PrintEx(font, r, ltxt, ColorHDR.White, FontAlign.LeftCenter);
					}
					else
					{
						RenderTarget.PrintEx(font, r, ltxt, ColorHDR.LightGray, FontAlign.LeftCenter);
					}
				}
				else
				{
					RenderTarget.PrintEx(font, r, ltxt, ColorHDR.DarkGray, FontAlign.LeftCenter);
				}
			}
		}

		public override void DrawLabel(Label _label)
		{
			if(!_label.Visible) return;
			Rectangle2D<float> r = _label.AbsoluteArea;
			string ltxt = _label.Text;
			
			if(_label.WordWrap)
			{
				// With word wrap on, line breaks are inserted to fit the label's size before
				// printing with its own alignment.
				ltxt = _label.Font.SplitLines(ltxt, _label.Size);
			}
			RenderTarget.PrintEx(_label.Font, r, ltxt, ColorHDR.White, _label.Align);
		}

		public override void DrawStaticImage(StaticImage _image)
		{
			if(!_image.Visible) return;
			if(_image.Image == null) return;
			Rectangle2D<float> r = _image.AbsoluteArea;
			
			// DontScale keeps the image's own size at the widget's position; otherwise the
			// rectangle comes from AspectScale.Scale, as for image buttons.
			if(_image.ScaleMode == StaticImage.Scale.DontScale)
			{
				r.Size = _image.Image.Area.Size;
			}
			else
			{
				r = AspectScale.Scale(_image.Image.Area, _image.AbsoluteArea);
			}
			RenderTarget.DrawSprite(_image.Image, r, new ColorHDR(1, 1, 1, _image.Alpha));
		}
	}
}

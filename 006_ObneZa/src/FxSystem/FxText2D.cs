/*
 * Implements a 2D effect that renders text into its bitmap, using either a localized text token or
 * direct text. The setters mark the text dirty, and _Render rebuilds the bitmap only when it is
 * dirty and is called for this effect's own render layer. A rebuild resolves the token, disposes
 * the old bitmap and loads the base bitmap. If a base bitmap exists, it is copied into a drawable
 * bitmap and the text is drawn at TextRect.Position; otherwise the text bitmap itself becomes the
 * bitmap. _OnIsDone disposes whatever bitmap is left.
 */
using System;
using Phase.NET.Modules;

namespace ObneZa.FxSystem
{
    [Serializable]
    public class FxText2D :
        FxBitmap2D
    {
        /// <summary>
        /// If a bitmap token is given, print text to this rectangle on the bitmap.
        /// </summary>
        [System.ComponentModel.Description("If a bitmap token is given, print text to this rectangle on the bitmap.")]
        public Rectangle2D<float> TextRect
        {
            get;
            set;
        }

        /// <summary>
        /// Starts true, so the first render on the right layer builds the bitmap.
        /// </summary>
        private bool mTextDirty = true;
        private String mTextToken;
        /// <summary>
        /// Overwritten by the token lookup during a rebuild whenever TextToken is non-empty, so a
        /// token takes priority over direct text.
        /// </summary>
        private String mText;
        private ObneZa.libfunc.TextManager.FontType mFont;

        [System.ComponentModel.Description("Text token")]
        public String TextToken
        {
            get
            {
                return mTextToken;
            }
            set
            {
                if (mTextToken != value)
                {
                    mTextDirty = true;
                }
                mTextToken = value;
            }
        }

        [System.ComponentModel.Description("Direct text, only use if text is not to be localized")]
        public String Text
        {
            get
            {
                return mText;
            }
            set
            {
                if (mText != value)
                {
                    mTextDirty = true;
                }
                mText = value;
            }
        }

        /// <summary>
        /// The setter does not mark the text dirty, so a font change alone is picked up at the next
        /// rebuild triggered by a text or token change.
        /// </summary>
        public ObneZa.libfunc.TextManager.FontType Font
        {
            get
            {
                return mFont;
            }
            set
            {
                mFont = value;
            }
        }

        public FxText2D()
        {
            this.RegisterAnimatableValues();
        }

        private void RegisterAnimatableValues()
        {
        }

        public override void _Process(float _timedelta)
        {
            base._Process(_timedelta);
        }

        protected override void _Render(Phase.NET.GfxBase.IGfxSys _gfx, ObneZa.Defines.RenderLayer _layer)
        {
            // On any other layer the call returns at once, and a pending rebuild waits until a
            // matching layer is rendered.
            if (_layer != this.RenderLayer)
            {
                return;
            }

            if (mTextDirty)
            {
                if(!String.IsNullOrEmpty(mTextToken))
                {
                    mText = this.Director.TexId.GetTextForToken(mTextToken);
                }
                
                // With no text, the bitmap is released, the dirty flag is cleared and the method
                // returns without calling the base render, so nothing is drawn.
                if(String.IsNullOrEmpty(mText))
                {
                    if (this.Bitmap != null)
                    {
                        this.Bitmap.Dispose();
                    }
                    Bitmap = null;
                    mTextDirty = false;
                    return;
                }

                if (this.Bitmap != null)
                {
                    this.Bitmap.Dispose();
                    this.Bitmap = null;
                }

                ObneZa.libfunc.TextManager textMan = this.Director.Context.TextMgr;

                Phase.NET.GfxBase.IBitmapFont font = textMan.GetFont(mFont);
                // When no font is found the dirty flag stays set, so every later render retries.
                // The old bitmap has already been released, so nothing is drawn meanwhile.
                if (font == null)
                {
                    return;
                }

                // The wrap width defaults to the screen width. It is replaced by TextRect.Width
                // only when a base bitmap was loaded and that width is greater than 0.
                Single screenwidth = this.Director.Context.GfxSys.Screen.Width;
                this.LoadBitmap();

                // copy current bitmap, if there is one
                if (this.Bitmap != null)
                {
                    // The loaded bitmap is copied into a new drawable bitmap of the same size so
                    // the text can be drawn onto it.
                    Phase.NET.GfxBase.IDrawableBitmap2D newBitmap = this.Director.Context.GfxSys.CreateDrawableBitmap((int)this.Bitmap.Width, (int)this.Bitmap.Height);
                    newBitmap.DrawSprite(this.Bitmap, 0f, 0f);
                    this.Bitmap = newBitmap;

                    if (this.TextRect.Width > 0)
                    {
                        screenwidth = this.TextRect.Width;
                    }
                }

                Phase.NET.GfxBase.IBitmap2D textBitmap = font.CreateMultiLineTextBitmap(mText, (int)screenwidth, 200, new ColorHDR(this.Color.Value, 1f), Phase.NET.GfxBase.FontAlign.Left);
                if (this.Bitmap != null && this.Bitmap is Phase.NET.GfxBase.IDrawableBitmap2D)
                {
                    (this.Bitmap as Phase.NET.GfxBase.IDrawableBitmap2D).DrawSprite(textBitmap, this.TextRect.Position);
                    // Once the text is drawn onto the base bitmap, the text bitmap is no longer
                    // needed and is disposed; on the other branch it is kept as the effect's
                    // bitmap.
                    textBitmap.Dispose();
                }
                else
                {
                    this.Bitmap = textBitmap;
                }

                mTextDirty = false;
            }

           

            base._Render(_gfx, _layer);

        }

        /// <summary>
        /// Releases the generated bitmap when the effect finishes, after the base cleanup has run.
        /// </summary>
        protected override void _OnIsDone()
        {
            base._OnIsDone();
            if (this.Bitmap != null)
            {
                this.Bitmap.Dispose();
            }
            this.Bitmap = null;
        }
    }
}

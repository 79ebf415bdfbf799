using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Drawing;

namespace TELNEREX.Core
{
    /// <summary>
    /// BitmapFont class
    /// </summary>
    public class BitmapFont : Phase.NET.GfxBase.IBitmapFont, IDisposable
    {
        #region Member

        /// <summary>
        /// The font comes from an XML description read by LoadFont, and LoadBitmaps then loads one
        /// texture per page. mChars maps each character to its glyph. mKerning maps a first
        /// character to the amounts for each character that follows it.
        /// </summary>
        private GfxSys mGfx;
        private FontInfo mInfo;
        private FontGraphics mGraphics;
        private Bitmap2D[] mBitmaps;
        private Dictionary<char, FontChar> mChars;
        private Dictionary<char, Dictionary<char, FontKerning>> mKerning;

        #endregion

        #region Properties

        /// <summary>
        /// Null until LoadBitmaps has run. _index is a page id, and an id outside the loaded pages
        /// throws IndexOutOfRangeException.
        /// </summary>
        public Bitmap2D this[int _index]
        {
            get
            {
                if (mBitmaps != null)
                {
                    return mBitmaps[_index];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// This is the base value (line top to glyph baseline), not LineHeight; every line advance
        /// in this class uses it. Both properties throw NullReferenceException until a "common"
        /// element has been read.
        /// </summary>
        public int FontHeight
        {
            get { return mGraphics.Base; }
        }

        public int LineHeight
        {
            get
            {
                return mGraphics.LineHeight;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Nothing is usable until LoadFont and then LoadBitmaps have run. That order is required
        /// because LoadBitmaps reads the page list that LoadFont fills.
        /// </summary>
        public BitmapFont(GfxSys _gfx)
        {
            mGfx = _gfx;
            mInfo = null;
            mGraphics = null;
            mBitmaps = null;
            mChars = null;
            mKerning = null;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Only children of a top-level "font" element are read, each either on its own or grouped
        /// under its plural element. "common" must precede any "page", since ReadPage writes into
        /// mGraphics. Glyphs and kerning are reset on every call, while info and common keep
        /// earlier values unless the file replaces them. A non-numeric value or a repeated char id
        /// throws and leaves the font partly loaded.
        /// </summary>
        public void LoadFont(string _fileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(_fileName);

            //Create new dict.
            mChars = new Dictionary<char, FontChar>();
            mKerning = new Dictionary<char,Dictionary<char,FontKerning>>();

            //Read font
            foreach (XmlNode node in doc.ChildNodes)
            {
                if (node.Name == "font")
                {
                    foreach (XmlNode font in node.ChildNodes)
                    {
                        switch (font.Name)
                        {
                            case "info":
                                ReadInfo(font);
                                break;
                            case "common":
                                ReadCommon(font);
                                break;
                            case "page":
                                ReadPage(font);
                                break;
                            case "pages":
                                foreach (XmlNode node2 in font.ChildNodes)
                                {
                                    ReadPage(node2);
                                }
                                break;
                            case "char":
                                ReadChar(font);
                                break;
                            case "chars":
                                foreach (XmlNode node2 in font.ChildNodes)
                                {
                                    ReadChar(node2);
                                }
                                break;
                            case "kerning":
                                ReadKerning(font);
                                break;
                            case "kernings":
                                foreach (XmlNode node2 in font.ChildNodes)
                                {
                                    ReadKerning(node2);
                                }
                                break;
                        }
                    }
                }
            }
        }

        public void LoadBitmaps(string _path)
        {
            // Without a "common" element nothing is loaded and mBitmaps stays null, so drawing any
            // known glyph later throws.
            if (mGraphics != null && mGraphics.PageList != null)
            {
                mBitmaps = new Bitmap2D[mGraphics.Pages];

                int i = 0;
                // The i-th page name goes to mBitmaps[i], so a glyph's Page value indexes mBitmaps
                // directly. More names than Pages throws IndexOutOfRangeException.
                foreach (string fontname in mGraphics.PageList)
                {
                    mBitmaps[i++] = new Bitmap2D(mGfx, Path.Combine(_path, fontname));
                }
            }
        }

        /// <summary>
        /// In these convenience overloads the text color doubles as the reset color for "#*#", and
        /// the outline is black unless one is given.
        /// </summary>
        internal void Print(Phase.NET.Modules.Position2D<int> _pos, string _str, Phase.NET.Modules.ColorHDR _color)
        {
            this.Print(_pos.X, _pos.Y, _str, _color, _color, Phase.NET.Modules.ColorHDR.Black);
        }

        internal void Print(Phase.NET.Modules.Position2D<float> _pos, string _str, Phase.NET.Modules.ColorHDR _color, Phase.NET.Modules.ColorHDR _outline)
        {
            this.Print(_pos.X, _pos.Y, _str, _color, _color, _outline);
        }

        internal void Print(float _x, float _y, string _str, Phase.NET.Modules.ColorHDR _color)
        {
            this.Print(_x, _y, _str, _color, _color, Phase.NET.Modules.ColorHDR.Black);
        }

        /// <summary>
        /// Draws like Print, with the same color codes, newline and glyph rules. In addition it
        /// narrows each glyph around its center by a factor taken from _widthProgress and the
        /// glyph's position in the string.
        /// </summary>
        internal Phase.NET.Modules.ColorHDR PrintFx(float _x, float _y, string _str, Phase.NET.Modules.ColorHDR _color, Phase.NET.Modules.ColorHDR _defaultColor, Phase.NET.Modules.ColorHDR _outline, float _widthProgress)
        {
            // Get the string area in pixels.
            Phase.NET.Modules.Position2D<float> _areaSize = this.GetStringArea(_str);

            // Create a new point (for drawing).
            Point l_point = new Point((int)_x, (int)_y);

            // --- SetupColor ---
            Phase.NET.Modules.ColorHDR resultColor = _color;

            // for loop chars.
            for (int i = 0; i < _str.Length; i++)
            {
                char c = (char)_str[i];

                // If we got a color code.
                if (c == '#')
                {
                    // --- Standardcolorcodes? ---
                    if (i + 2 < _str.Length && _str[i + 2] == '#')
                    {
                        c = _str[i + 1];
                        switch (c)
                        {
                            case 'g': // Green
                                {
                                    resultColor = Phase.NET.Modules.ColorHDR.Green;
                                    resultColor.A = _color.A;
                                }
                                break;
                            case 'b': // Blue
                                {
                                    resultColor = Phase.NET.Modules.ColorHDR.Blue;
                                    resultColor.A = _color.A;
                                }
                                break;
                            case 'y': // Yellow
                                {
                                    resultColor = Phase.NET.Modules.ColorHDR.Yellow;
                                    resultColor.A = _color.A;
                                }
                                break;
                            case 'r': // Red
                                {
                                    resultColor = Phase.NET.Modules.ColorHDR.Red;
                                    resultColor.A = _color.A;
                                }
                                break;
                            case 'w': // White
                                {
                                   resultColor = Phase.NET.Modules.ColorHDR.White;
                                   resultColor.A = _color.A;
                                }
                                break;
                            case 'k': // Black
                                {
                                    resultColor = Phase.NET.Modules.ColorHDR.Black;
                                    resultColor.A = _color.A;
                                }
                                break;
                            case 'x': // Keep current color
                                break;
                            case '*': // Reset
                                {
                                    resultColor = _defaultColor;
                                }
                                break;
                        }

                        // Skip color code.
                        i += 2;
                        continue;
                    }
                    // --- Hex Colorcode? ---
                    else if (i + 7 < _str.Length && _str[i + 7] == '#')
                    {
                        //set up _color with hex code parameters.
                        try
                        {
                            //Set up colors

                            resultColor.R = Convert.ToInt32(_str.Substring(i + 1, 2), 16) / 255f;
                            resultColor.G = Convert.ToInt32(_str.Substring(i + 3, 2), 16) / 255f;
                            resultColor.B = Convert.ToInt32(_str.Substring(i + 5, 2), 16) / 255f;
                        }
                        catch
                        {
                            //ignore
                        }

                        // Skip color code.
                        i += 7;

                        continue;
                    }
                }

                // If character is new line.
                if (c == '\n')
                {
                    // Reset X to left and increment Y by font height.
                    l_point.X = (int)_x;
                    l_point.Y = l_point.Y + this.FontHeight;
                    continue;
                }

                // Character in dictonary?
                if (mChars.ContainsKey(c))
                {
                    // Get the char.
                    FontChar fontChar = mChars[c];

                    // Get the font bitmap.
                    Bitmap2D bitmap = mBitmaps[fontChar.Page];

                    // Source area.
                    Phase.NET.Modules.Rectangle2D<float> srcRect = new Phase.NET.Modules.Rectangle2D<float>(
                        (float)fontChar.XPos,
                        (float)fontChar.YPos,
                        (float)fontChar.Width,
                        (float)fontChar.Height);

                    // Calculate the width to see at FX.
                    float widthProgress = _widthProgress / ((l_point.X - _x + 1) / _areaSize.X);
                    // The factor is _widthProgress divided by how far along the string the pen is,
                    // clamped to 0..1; the +1 keeps the divisor above zero for the first glyph.
                    // With a 100-pixel string, a glyph at pen offset 49 sits at 0.5, so
                    // _widthProgress 0.25 draws it at half width, while glyphs at or left of a
                    // quarter are already full width. The shrunk glyph is centered in its cell: a
                    // 10-pixel glyph at 0.5 is drawn 5 wide, shifted right by 2.5.
                    widthProgress = Math.Max(Math.Min(1, widthProgress), 0);

                    // Destination area.
                    Phase.NET.Modules.Rectangle2D<float> dstRect = new Phase.NET.Modules.Rectangle2D<float>(
                        l_point.X + fontChar.XOffset + ((fontChar.Width - fontChar.Width * widthProgress) / 2),
                        l_point.Y + fontChar.YOffset,
                        fontChar.Width * widthProgress,
                        fontChar.Height);

                    int channel = fontChar.Channel;

                    // Channel copy.
                    if (mInfo.Outline)
                    {
                        channel = 4;
                    }

                    // Draw font char to bitmap.
                    this.mGfx.DrawFont(bitmap, srcRect, dstRect, resultColor, channel, _outline);

                    // Increment X character width.
                    l_point.X = l_point.X + fontChar.XAdvance;

                }
            }

            // The color in effect after the last code is returned, so a caller printing line by
            // line can carry it on.
            return resultColor;
        }

        /// <summary>
        /// Draws _str from (_x, _y) with inline color codes. "#c#" with c in g, b, y, r, w or k
        /// switches to that named color but keeps _color's alpha. "#x#" keeps the current color,
        /// "#*#" restores _defaultColor including its alpha, and any other letter is skipped with
        /// no change. "#RRGGBB#" replaces only red, green and blue. A '#' that starts neither form
        /// is drawn as an ordinary character. Characters missing from the font are skipped without
        /// advancing.
        /// </summary>
        internal Phase.NET.Modules.ColorHDR Print(float _x, float _y, string _str, Phase.NET.Modules.ColorHDR _color, Phase.NET.Modules.ColorHDR _defaultColor, Phase.NET.Modules.ColorHDR _outline)
        {
            // Create a new point (for drawing).
            Point l_point = new Point((int)_x, (int)_y);

            Phase.NET.Modules.ColorHDR resultColor = _color;

            // for loop chars.
            for (int i = 0; i < _str.Length; i++)
            {
                char c = (char)_str[i];

                // If we got a color code.
                if (c == '#')
                {
                    // --- Standardcolorcodes? ---
                    if (i + 2 < _str.Length && _str[i + 2] == '#')
                    { 
                        c = _str[i + 1];
                        switch (c)
                        {
                            case 'g': // Green
                                resultColor = Phase.NET.Modules.ColorHDR.Green;
                                resultColor.A = _color.A;
                                break;
                            case 'b': // Blue
                                resultColor = Phase.NET.Modules.ColorHDR.Blue;
                                resultColor.A = _color.A;
                                break;
                            case 'y': // Yellow
                                resultColor = Phase.NET.Modules.ColorHDR.Yellow;
                                resultColor.A = _color.A;
                                break;
                            case 'r': // Red
                                resultColor = Phase.NET.Modules.ColorHDR.Red;
                                resultColor.A = _color.A;
                                break;
                            case 'w': // White
                                resultColor =  Phase.NET.Modules.ColorHDR.White;
                                resultColor.A = _color.A;
                                break;
                            case 'k': // Black
                                resultColor = Phase.NET.Modules.ColorHDR.Black;
                                resultColor.A = _color.A;
                                break;
                            case 'x': // Keep current color
                                break;
                            case '*': // Reset
                                resultColor = _defaultColor;
                                break;
                        }

                        // Skip color code.
                        i += 2;
                        continue;
                    }
                    // --- Hex Colorcode? ---
                    else if (i + 7 < _str.Length && _str[i + 7] == '#')
                    {
                        //set up _color with hex code parameters.
                        try
                        {
                            // Set up colors.
                            resultColor.R = Convert.ToInt32(_str.Substring(i + 1, 2), 16) / 255f;
                            // If a pair is not valid hex, Convert throws. Channels parsed before
                            // it keep their new values, the rest keep the old ones, and the eight
                            // characters are still skipped.
                            resultColor.G = Convert.ToInt32(_str.Substring(i + 3, 2), 16) / 255f;
                            resultColor.B = Convert.ToInt32(_str.Substring(i + 5, 2), 16) / 255f;
                        }
                        catch
                        {
                            //ignore
                        }

                        // Skip color code.
                        i += 7;

                        continue;
                    }
                }

                // If character is new line.
                if (c == '\n')
                {
                    // Reset X to left and increment Y by font height.
                    l_point.X = (int)_x;
                    // A newline returns to the truncated start x and moves down by FontHeight (the
                    // base), not LineHeight.
                    l_point.Y = l_point.Y + this.FontHeight;
                    continue;
                }

                // Character in dictonary?
                if (mChars.ContainsKey(c))
                {
                    // Get the char.
                    FontChar fontChar = mChars[c];

                    // Get the font bitmap.
                    Bitmap2D bitmap = mBitmaps[fontChar.Page];

                    // Source area.
                    Phase.NET.Modules.Rectangle2D<float> srcRect = new Phase.NET.Modules.Rectangle2D<float>(
                        (float)fontChar.XPos,
                        (float)fontChar.YPos,
                        (float)fontChar.Width,
                        (float)fontChar.Height);

                    // Destination area.
                    Phase.NET.Modules.Rectangle2D<float> dstRect = new Phase.NET.Modules.Rectangle2D<float>(
                        (float)(l_point.X + fontChar.XOffset),
                        (float)(l_point.Y + fontChar.YOffset),
                        (float)fontChar.Width, 
                        (float)fontChar.Height);

                    // With an outlined font every glyph uses channel 4, the value ReadChar also
                    // gives to chnl 15 and any unlisted channel. mInfo is null without an "info"
                    // element, so this line throws in that case.
                    int channel = fontChar.Channel;

                    // Channel copy.
                    if (mInfo.Outline)
                    {
                        channel = 4;
                    }

                    // Draw font char to bitmap.
                    this.mGfx.DrawFont(bitmap, srcRect, dstRect, resultColor, channel, _outline);

                    // Increment X character width.
                    l_point.X = l_point.X + fontChar.XAdvance;
                }
            }

            return resultColor;
        }

        /// <summary>
        /// The shorter overloads pass a black outline and no _widthProgress, which selects plain
        /// Print for every line.
        /// </summary>
        internal void PrintEx(Phase.NET.Modules.Rectangle2D<float> _pos, string _str, Phase.NET.Modules.ColorHDR _color, Phase.NET.GfxBase.FontAlign _align)
        {
            this.PrintEx(_pos.X, _pos.Y, _pos.Width, _pos.Height, _str, _color, _align, Phase.NET.Modules.ColorHDR.Black);
        }

        internal void PrintEx(Phase.NET.Modules.Rectangle2D<float> _pos, string _str, Phase.NET.Modules.ColorHDR _color, Phase.NET.GfxBase.FontAlign _align, Phase.NET.Modules.ColorHDR _outline)
        {
            this.PrintEx(_pos.X, _pos.Y, _pos.Width, _pos.Height, _str, _color, _align, _outline);
        }

        internal void PrintEx(float _x, float _y, float _w, float _h, string _str, Phase.NET.Modules.ColorHDR _color, Phase.NET.GfxBase.FontAlign _align)
        {
            this.PrintEx(_x, _y, _w, _h, _str, _color, _align, Phase.NET.Modules.ColorHDR.Black);
        }

        /// <summary>
        /// PrintEx.
        /// </summary>
        /// <param name="_x">The x coordinate.</param>
        /// <param name="_y">The y coordinate.</param>
        /// <param name="_w">The max width.</param>
        /// <param name="_h">The max height.</param>
        /// <param name="_str">The font text.</param>
        /// <param name="_color">The foreground colorcode.</param>
        /// <param name="_align">The font alignment type.</param>
        /// <param name="_outline">The outline color.</param>
        internal void PrintEx(float _x, float _y, float _w, float _h, string _str, Phase.NET.Modules.ColorHDR _color, Phase.NET.GfxBase.FontAlign _align, Phase.NET.Modules.ColorHDR _outline)
        {
            this.PrintEx(_x, _y, _w, _h, _str, _color, _align, _outline, null);
        }

        /// <summary>
        /// PrintEx.
        /// </summary>
        /// <param name="_x">The x coordinate.</param>
        /// <param name="_y">The y coordinate.</param>
        /// <param name="_w">The max width.</param>
        /// <param name="_h">The max height.</param>
        /// <param name="_str">The font text.</param>
        /// <param name="_color">The foreground colorcode.</param>
        /// <param name="_align">The font alignment type.</param>
        /// <param name="_outline">The outline color.</param>
        /// <param name="_widthProgress">The width to see the text.</param>
        internal void PrintEx(float _x, float _y, float _w, float _h, string _str, Phase.NET.Modules.ColorHDR _color, Phase.NET.GfxBase.FontAlign _align, Phase.NET.Modules.ColorHDR _outline, float? _widthProgress)
        {
            // Get the string area in pixels.
            Phase.NET.Modules.Position2D<float> size = this.GetStringArea(_str);

            // Calculate the axis vars.
            float l_x = _x;
            float l_y = _y;

            // Get the color.
            Phase.NET.Modules.ColorHDR resultColor = _color;

            // Align y.
            switch (_align)
            {
                // Vertical alignment uses the height of the whole text, so the block as a whole is
                // centered or bottom-aligned, and top alignments keep _y. With _h 100 and a
                // 40-pixel text, middle alignment starts 30 pixels down. Nothing is clipped: _w
                // and _h only steer alignment, and larger text overhangs the box.
                case Phase.NET.GfxBase.FontAlign.Center:
                case Phase.NET.GfxBase.FontAlign.MiddleLeft:
                case Phase.NET.GfxBase.FontAlign.MiddleRight:
                    l_y = _y + (_h - size.Y) / 2;
                    break;

                case Phase.NET.GfxBase.FontAlign.BottomCenter:
                case Phase.NET.GfxBase.FontAlign.BottomLeft:
                case Phase.NET.GfxBase.FontAlign.BottomRight:
                    l_y = _y + _h - size.Y;
                    break;

                default:
                    break;
            }

            // Split the string into lines.
            string[] lines = _str.Split(new char[] { '\n' });

            // Write each line.
            foreach (string line in lines)
            {
                // Empty line, only increment text position.
                if (string.IsNullOrEmpty(line))
                {
                    // An empty line still takes one FontHeight, so blank lines keep their space.
                    l_y += this.FontHeight;
                    continue;
                }

                // Get new line's size.
                size = this.GetStringArea(line);

                // Align x.
                switch (_align)
                {
                    // Horizontal alignment is per line and measured without color codes; left
                    // alignments keep _x. The color returned by each line becomes the next line's
                    // starting color, while _color stays the reset color for "#*#".
                    case Phase.NET.GfxBase.FontAlign.Center:
                    case Phase.NET.GfxBase.FontAlign.TopCenter:
                    case Phase.NET.GfxBase.FontAlign.BottomCenter:
                        l_x = _x + (_w - size.X) / 2;
                        break;

                    case Phase.NET.GfxBase.FontAlign.TopRight:
                    case Phase.NET.GfxBase.FontAlign.MiddleRight:
                    case Phase.NET.GfxBase.FontAlign.BottomRight:
                        l_x = _x + _w - size.X;
                        break;

                    default:
                        break;
                }

                // Use internally Print or PrintFx?
                if (!_widthProgress.HasValue)
                {
                    // Use default print function.
                    resultColor = this.Print(l_x, l_y, line, resultColor, _color, _outline);
                }
                else
                {
                    // Use FX print function (ver see).
                    resultColor = this.PrintFx(l_x, l_y, line, resultColor, _color, _outline, _widthProgress.Value);
                }

                // Increment text position.
                l_y += this.FontHeight;
            }
        }

        /// <summary>
        /// Returns the size of the string in pixel.
        /// </summary>
        public Phase.NET.Modules.Position2D<float> GetStringArea(string _str)
        {
            FontChar fontChar = null;

            Phase.NET.Modules.Position2D<float> l_size = new Phase.NET.Modules.Position2D<float>();
            int l_curWidth = 0;
            // Width is the largest per-line sum of XAdvance, ignoring color codes. Height is
            // FontHeight per line plus LineHeight minus Base once. With Base 20 and LineHeight 26,
            // two lines give 46, and an empty string gives width 0 and height 26.
            l_size.Y = this.FontHeight;

            // Iterate chars.
            for (int i = 0; i < _str.Length; i++)
            {
                char c = (char)_str[i];

                if (c == '#') // Got color code
                {
                    if (i + 2 < _str.Length && _str[i + 2] == '#')
                    {
                        // Skip color code.
                        i += 2;
                        continue;
                    }
                    else if (i + 7 < _str.Length && _str[i + 7] == '#')
                    {
                        // Skip color code.
                        i += 7;
                        continue;
                    }
                }

                // '\n' ends a line but falls through, so if the font has a glyph for it, its
                // XAdvance starts the next line's width.
                if (c == '\n')
                {
                    if (l_curWidth > l_size.X)
                    {
                        l_size.X = l_curWidth;
                    }

                    l_size.Y += this.FontHeight;
                    l_curWidth = 0;
                }

                // Has char?
                if (mChars.ContainsKey(c))
                {
                    // Get the char.
                    fontChar = mChars[c];

                    // Increment width.
                    l_curWidth += fontChar.XAdvance;
                }
            }

            // Calculate the last char's free space.
            if (fontChar != null && fontChar.Width > fontChar.XAdvance)
            {
                // Only the last known glyph of the whole string counts here, and its overhang
                // (Width beyond XAdvance) is added to the final line only.
                l_curWidth += fontChar.Width - fontChar.XAdvance;
            }

            // Make last compare width <-> correct width.
            if (l_curWidth > l_size.X)
            {
                l_size.X = l_curWidth;
            }

            // Add the size to bottom of font.
            l_size.Y = l_size.Y + (mGraphics.LineHeight - mGraphics.Base);

            return l_size;
        }

        /// <summary>
        /// Split a text rows.
        /// </summary>
        public string SplitLines(string _text, Phase.NET.Modules.Position2D<float> _areaSize)
        {
            // A (0, 0) area means no limit and returns the text unchanged. This test must come
            // before the next one, which would reject a zero area.
            if (_areaSize.X == 0 && _areaSize.Y == 0)
            {
                return _text;
            }

            // Invalid data.
            if (_text == null || _text == string.Empty ||
                _areaSize.Y < this.FontHeight || _areaSize.X < this.GetStringArea("I").X)
            {
                // Null or empty text, or an area less than one FontHeight tall or narrower than
                // the letter "I", gives an empty string.
                return string.Empty;
            }

            // The parsed text with lines.
            string l_resultText = string.Empty;

            // Converts tabulator to four spaces.
            string l_text = _text.Replace("\t", "    ");

            // Index values.
            int mStart = 0;
            // Wraps at spaces and hard newlines, and tabs count as four spaces. Leading spaces of
            // each line are dropped and trailing ones trimmed. Lines stop once the next one would
            // pass _areaSize.Y, and the rest of the text is dropped: with FontHeight 20 and a
            // height of 50, two lines are kept.
            int l_i = 0;
            int l_count = l_text.Length;

            // Goto non space char.
            while (l_i < l_count && l_text[l_i] == ' ')
            {
                l_i++;
            }

            // The line width.
            Phase.NET.Modules.Position2D<float> l_lineWidth = new Phase.NET.Modules.Position2D<float>();

            // Move each character to draw.
            while (l_i < l_count && l_lineWidth.Y <= _areaSize.Y)
            {
                string l_subString, l_nonOverflowString = string.Empty;
                // Index where the last fitting piece ends; the next line starts here.
                int l_overflowPos = l_i;

                // Add words while the line fits.
                while (l_lineWidth.X <= _areaSize.X)
                {
                    // Move e word.
                    while (l_i < l_count && l_text[l_i] != ' ' && l_text[l_i] != '\n')
                    {
                        l_i++;
                    }

                    // Get new sub string.
                    l_subString = l_text.Substring(mStart, l_i - mStart);

                    // Calculate the area width.
                    l_lineWidth.X = GetStringArea(l_subString).X;

                    // Line now with empty spaces overflowing?
                    if (l_lineWidth.X > _areaSize.X || l_i >= l_count || l_text[l_i] == '\n')
                    {
                        // Still not overflowing?
                        if (l_lineWidth.X <= _areaSize.X)
                        {
                            l_nonOverflowString = l_subString;
                            l_overflowPos = l_i;
                        }

                        // Continue with last string?
                        if (l_nonOverflowString == string.Empty)
                        {
                            // Remove last spaces.
                            while (l_i > mStart)
                            {
                                // No word has fitted yet, so the first word alone is too wide.
                                // Stepping back one character at a time until the piece fits
                                // splits that word mid-way.
                                l_i--;

                                // Get new sub string.
                                l_subString = l_text.Substring(mStart, l_i - mStart);
                                l_lineWidth.X = GetStringArea(l_subString).X;

                                // Line is not overflowing longer?
                                if (l_lineWidth.X <= _areaSize.X)
                                {
                                    break;
                                }
                            }

                            // Place values to non overflow result.
                            l_nonOverflowString = l_subString;
                            l_overflowPos = l_i;
                        }

                        // Assign next line for Y position.
                        l_lineWidth.Y += this.FontHeight;

                        // Reset X position.
                        l_lineWidth.X = 0;

                        // Stop adding text if we're outside the max height.
                        if (l_lineWidth.Y <= _areaSize.Y)
                        {
                            // Increment result by non overflowing.
                            l_resultText += l_nonOverflowString.TrimEnd(new char[] { ' ' });

                            // A newline is appended only when text remains and one more line still
                            // fits.
                            if (l_overflowPos < l_count && l_lineWidth.Y + this.FontHeight <= _areaSize.Y)
                            {
                                // Append new line.
                                l_resultText += '\n';

                                // Set position to the next starting index.
                                l_i = mStart = l_overflowPos;

                                // Remove next new line char.
                                if (l_text[l_i] == '\n')
                                {
                                    l_i++;
                                }

                                // Use non space chars.
                                while (l_i < l_count && l_text[l_i] == ' ')
                                {
                                    l_i++;
                                }

                                // Increment text index.
                                mStart = l_i;
                            }
                        }

                        break;
                    }

                    // Set current results.
                    l_nonOverflowString = l_subString;
                    l_overflowPos = l_i;

                    // Iterate to next char.
                    l_i++;
                }
            }

            return l_resultText;
        }

        #region Parser

        /// <summary>
        /// Missing attributes keep the defaults set below, and unknown ones are ignored. Numeric
        /// flags count as true when non-zero, and a non-numeric value throws FormatException. Each
        /// "info" element replaces mInfo, so the last one wins.
        /// </summary>
        private void ReadInfo(XmlNode _node)
        {
            // Set default values.
            string face = string.Empty;
            int size = 0;
            bool bold = false;
            bool italic = false;
            string charset = string.Empty;
            bool unicode = false;
            bool outline = false;

            // Get attributes.
            foreach (XmlAttribute att in _node.Attributes)
            {
                // Distinguish attribute.
                switch (att.Name)
                {
                    case "face":      // This is the name of the true type font.
                        face = att.Value;
                        break;

                    case "size":      // The size of the true type font.
                        size = int.Parse(att.Value);
                        break;

                    case "bold":      // The font is bold.
                        bold = int.Parse(att.Value) != 0;
                        break;

                    case "italic":    // The font is italic.
                        italic = int.Parse(att.Value) != 0;
                        break;

                    case "charset":   // The name of the OEM charset used (when not unicode).
                        charset = att.Value;
                        break;

                    case "unicode":   // Set to 1 if it is the unicode charset.
                        unicode = int.Parse(att.Value) != 0;
                        break;

                    case "outline":
                        outline = int.Parse(att.Value) != 0;
                        break;
                }
            }

            // Create font info.
            mInfo = new FontInfo(face, size, bold, italic, charset, unicode, outline);
        }

        /// <summary>
        /// Same parsing rules as ReadInfo; the last "common" element replaces mGraphics.
        /// </summary>
        private void ReadCommon(XmlNode _node)
        {
            // Set default values.
            int lineHeight = 0;
            int baseHeight = 0;
            int scaleW = 0;
            int scaleH = 0;
            int pages = 0;
            bool packed = false;

            // Get attributes.
            foreach (XmlAttribute att in _node.Attributes)
            {
                // Distinguish attribute.
                switch (att.Name)
                {
                    case "lineHeight": // This is the distance in pixels between each line of text.
                        lineHeight = int.Parse(att.Value);
                        break;

                    case "base":       // The number of pixels from the absolute top of the line to the base of the characters.
                        baseHeight = int.Parse(att.Value);
                        break;

                    case "scaleW":     // The width of the texture, normally used to scale the x pos of the character image.
                        scaleW = int.Parse(att.Value);
                        break;

                    case "scaleH":     // The height of the texture, normally used to scale the y pos of the character image.
                        scaleH = int.Parse(att.Value);
                        break;

                    case "pages":      // The number of texture pages included in the font.
                        pages = int.Parse(att.Value);
                        break;

                    case "packed":     // Set to 1 if the monochrome characters have been packed into each of the texture channels. In this case alphaChnl describes what is stored in each channel.
                        packed = int.Parse(att.Value) != 0;
                        break;
                }
            }

            // Create font graphics.
            mGraphics = new FontGraphics(lineHeight, baseHeight, scaleW, scaleH, pages, packed);
        }

        /// <summary>
        /// "id" must come before "file" in the element's attribute order; otherwise the file name
        /// is stored under the previous id value, 0.
        /// </summary>
        private void ReadPage(XmlNode _node)
        {
            // Set default values.
            int id = 0;

            // Get attributes.
            foreach (XmlAttribute att in _node.Attributes)
            {
                // Distinguish attribute.
                switch (att.Name)
                {
                    case "id":   // The page id.
                        id = int.Parse(att.Value);
                        break;

                    case "file": // The texture file name.
                        mGraphics.PageList[id] = att.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// A second glyph with the same id makes Dictionary.Add throw ArgumentException, and a
        /// glyph without an id is stored under '\0'.
        /// </summary>
        private void ReadChar(XmlNode _node)
        {
            // Set default values.
            char c = '\0';
            int x = 0;
            int y = 0;
            int w = 0;
            int h = 0;
            int xOffset = 0;
            int yOffset = 0;
            int xAdvance = 0;
            int page = 0;
            int channel = 0;

            // Get attributes.
            foreach (XmlAttribute att in _node.Attributes)
            {
                // Distinguish attribute.
                switch (att.Name)
                {
                    // The int is cast to char, so ids above 0xFFFF lose their upper bits in the
                    // default unchecked context, e.g. 0x1F600 becomes 0xF600.
                    case "id":         // The character id.
                        c = (char)int.Parse(att.Value);
                        break;

                    case "x":          // The left position of the character image in the texture.
                        x = int.Parse(att.Value);
                        break;

                    case "y":          // The upper position of the character image in the texture.
                        y = int.Parse(att.Value);
                        break;

                    case "width":      // The width of the character image in the texture.
                        w = int.Parse(att.Value);
                        break;

                    case "height":     // The height of the character image in the texture.
                        h = int.Parse(att.Value);
                        break;

                    case "xoffset":    // How much the current position should be offset when copying the image from the texture to the screen.
                        xOffset = int.Parse(att.Value);
                        break;

                    case "yoffset":    // How much the current position should be offset when copying the image from the texture to the screen.
                        yOffset = int.Parse(att.Value);
                        break;

                    case "xadvance":   // How much the current position should be advanced after drawing the character.
                        xAdvance = int.Parse(att.Value);
                        break;

                    case "page":       // The texture page where the character image is found.
                        page = int.Parse(att.Value);
                        break;

                    case "chnl":       // The texture channel where the character image is found (1 = blue, 2 = green, 4 = red, 8 = alpha, 15 = all channels).
                        // chnl 0 or 8 gives 0, 4 gives 1, 2 gives 2, 1 gives 3, and anything else,
                        // such as 15, gives 4.
                        switch (int.Parse(att.Value))
                        {
                            case 0:
                            case 8:
                                channel = 0;
                                break;
                            case 4:
                                channel = 1;
                                break;
                            case 2:
                                channel = 2;
                                break;
                            case 1:
                                channel = 3;
                                break;
                            default:
                                channel = 4;
                                break;
                        }
                        break;
                }
            }

            // Create new char.
            FontChar fontChar = new FontChar(x, y, w, h, xOffset, yOffset, xAdvance, page, channel);

            // Add new char to list.
            mChars.Add(c, fontChar);
        }

        /// <summary>
        /// A repeated first/second pair overwrites the earlier amount instead of throwing.
        /// </summary>
        private void ReadKerning(XmlNode _node)
        {
            // Set default values.
            char first = '\0';
            char second = '\0';
            int amount = 0;

            // Get attributes.
            foreach (XmlAttribute att in _node.Attributes)
            {
                // Distinguish attribute.
                switch (att.Name)
                {
                    case "first":   // The first character id.
                        first = (char)int.Parse(att.Value);
                        break;

                    case "second":  // The second character id.
                        second = (char)int.Parse(att.Value);
                        break;

                    case "amount":  // How much the x position should be adjusted when drawing the second character immediately following the first.
                        amount = int.Parse(att.Value);
                        break;
                }
            }

            // Add new kerning value.
            Dictionary<char, FontKerning> kernDict = null;

            // Try to add kerning to character.
            if (!this.mKerning.TryGetValue(first, out kernDict))
            {
                kernDict = new Dictionary<char, FontKerning>();
                this.mKerning.Add(first, kernDict);
            }

            // Insert kerning char.
            kernDict[second] = new FontKerning(amount);
        }
        #endregion
        #region Phasegraphics Dependencies--nobody should use them ;)
        /// <summary>
        /// The width is the smaller of _width and the widest unwrapped line, so a short text gets a
        /// narrow bitmap. SplitLines then wraps the text to that width and to _height.
        /// </summary>
        public Phase.NET.GfxBase.IDrawableBitmap2D CreateMultiLineTextBitmap(string _text, int _width, int _height, Phase.NET.Modules.ColorHDR _color, Phase.NET.GfxBase.FontAlign _align)
        {
            //split string in pieces, cause xna font doesnt support multilines
            float textWidth = 0;
            string[] stringPieces = _text.Split(new char[] { '\n' });
            foreach (string text in stringPieces)
            {
                textWidth = Math.Max(GetStringArea(text).X, textWidth);
            }
            float destWidth = Math.Min((float)_width, textWidth);
            Phase.NET.Modules.Position2D<float> l_areasize = new Phase.NET.Modules.Position2D<float>(destWidth, (float)_height);
            string splittedText = this.SplitLines(_text, l_areasize);
            //Get my new Height
                 string[] lineOverflow = splittedText.Split(new char[] { '\n' });
                 int fromLines = lineOverflow.Length;
                 // The last line takes one LineHeight and every other line takes FontHeight: three
                 // lines with FontHeight 20 and LineHeight 26 give 66. Both sizes are raised to at
                 // least 1 before the bitmap is created.
                 int destHeight = (fromLines - 1) * this.FontHeight + LineHeight;
                 if (destWidth < 1)
                                    {
                                        destWidth = 1;
                                    }
                                    if (destHeight < 1)
                                    {
                                        destHeight = 1;
                                    }
            Phase.NET.GfxBase.IDrawableBitmap2D Returnbitmap = mGfx.CreateDrawableBitmap((int)destWidth, (int)destHeight);
                                    // All four channels are zero, so the bitmap starts fully
                                    // transparent.
                                    Returnbitmap.Clear(new Phase.NET.Modules.ColorHDR(0f, 0f, 0f, 0f));
                                    this.PrintEx(new Phase.NET.Modules.Rectangle2D<float>(0, 0, destWidth, (float)destHeight), splittedText, _color, _align);
                                   
            return Returnbitmap;
        }
#endregion


        /// <summary>
        /// mBitmaps and the dictionaries are left untouched, so the font stays usable after
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            //DONT DISPOSE THIS 
        }
        #endregion
    }
}

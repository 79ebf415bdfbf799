/*
 * Immutable description of a font: face name, size, bold and italic flags, charset name, and
 * unicode and outline flags. The parameterless constructor uses empty strings, so Face and Charset
 * are never null in that case. The other constructor stores its arguments unchecked, including
 * null strings.
 */
namespace TELNEREX.Core
{
  internal class FontInfo
  {
    // Information about the font itself.
    private string mFace;
    private int mSize;
    private bool mBold;
    private bool mItalic;
    private string mCharset;
    private bool mUnicode;
    private bool mOutline;

    public string Face
    {
      get
      {
        return this.mFace;
      }
    }

    public int Size
    {
      get
      {
        return this.mSize;
      }
    }

    public bool Bold
    {
      get
      {
        return this.mBold;
      }
    }

    public bool Italic
    {
      get
      {
        return this.mItalic;
      }
    }

    public string Charset
    {
      get
      {
        return this.mCharset;
      }
    }

    public bool Unicode
    {
      get
      {
        return this.mUnicode;
      }
    }

    public bool Outline
    {
      get
      {
        return this.mOutline;
      }
    }

    public FontInfo()
    {
      this.mFace = string.Empty;
      this.mSize = 0;
      this.mBold = false;
      this.mItalic = false;
      this.mCharset = string.Empty;
      this.mUnicode = false;
      this.mOutline = false;
    }

    public FontInfo(string _face, int _size, bool _bold, bool _italic, string _charset, bool _unicode, bool _outline)
    {
      this.mFace = _face;
      this.mSize = _size;
      this.mBold = _bold;
      this.mItalic = _italic;
      this.mCharset = _charset;
      this.mUnicode = _unicode;
      this.mOutline = _outline;
    }
  }
}

/*
 * Immutable record of font-wide layout values: line height, base, width, height, page count and a
 * packed flag, plus one name slot per page. The value constructor allocates PageList with Pages
 * entries, all null until set. The parameterless constructor leaves PageList null.
 */
namespace TELNEREX.Core
{
  internal class FontGraphics
  {
    // Information about the font graphics.
    private int mLineHeight;
    private int mBase;
    private int mWidth;
    private int mHeight;
    private int mPages;
    private bool mPacked;
    private string[] mPageList;

    public int LineHeight
    {
      get
      {
        return this.mLineHeight;
      }
    }

    public int Base
    {
      get
      {
        return this.mBase;
      }
    }

    public int Width
    {
      get
      {
        return this.mWidth;
      }
    }

    public int Height
    {
      get
      {
        return this.mHeight;
      }
    }

    public int Pages
    {
      get
      {
        return this.mPages;
      }
    }

    public bool Packed
    {
      get
      {
        return this.mPacked;
      }
    }

    /// <summary>
    /// Returns the array itself, so callers fill or change page names in place.
    /// </summary>
    public string[] PageList
    {
      get
      {
        return this.mPageList;
      }
    }

    public FontGraphics()
    {
      this.mLineHeight = 0;
      this.mBase = 0;
      this.mWidth = 0;
      this.mHeight = 0;
      this.mPages = 0;
      this.mPacked = false;
      this.mPageList = null;
    }

    public FontGraphics(int _lineHeight, int _base, int _width, int _height, int _pages, bool _packed)
    {
      this.mLineHeight = _lineHeight;
      this.mBase = _base;
      this.mWidth = _width;
      this.mHeight = _height;
      this.mPages = _pages;
      this.mPacked = _packed;
      // A negative page count throws OverflowException here; zero gives an empty array.
      this.mPageList = new string[this.mPages];
    }
  }
}

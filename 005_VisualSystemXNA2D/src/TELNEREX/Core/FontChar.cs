/*
 * Immutable record of nine integers describing one font character: a source position and size,
 * drawing offsets, the horizontal advance to the next character, and the page and channel it sits
 * on. Values are fixed by a constructor and only read afterwards. The parameterless constructor
 * yields an all-zero entry, so its width, height and advance are all zero.
 */
namespace TELNEREX.Core
{
  internal class FontChar
  {
    private int mXPos;
    private int mYPos;
    private int mWidth;
    private int mHeight;
    private int mXOffset;
    private int mYOffset;
    private int mXAdvance;
    private int mPage;
    private int mChannel;

    public int XPos
    {
      get
      {
        return this.mXPos;
      }
    }

    public int YPos
    {
      get
      {
        return this.mYPos;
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

    public int XOffset
    {
      get
      {
        return this.mXOffset;
      }
    }

    public int YOffset
    {
      get
      {
        return this.mYOffset;
      }
    }

    public int XAdvance
    {
      get
      {
        return this.mXAdvance;
      }
    }

    public int Page
    {
      get
      {
        return this.mPage;
      }
    }

    public int Channel
    {
      get
      {
        return this.mChannel;
      }
    }

    public FontChar()
    {
      this.mXPos = 0;
      this.mYPos = 0;
      this.mWidth = 0;
      this.mHeight = 0;
      this.mXOffset = 0;
      this.mYOffset = 0;
      this.mXAdvance = 0;
      this.mPage = 0;
      this.mChannel = 0;
    }

    /// <summary>
    /// Arguments are stored unchecked, so negative or zero sizes pass through as given.
    /// </summary>
    public FontChar(int _xPos, int _yPos, int _width, int _height, int _xOffset, int _yOffset, int _xAdvance, int _page, int _channel)
    {
      this.mXPos = _xPos;
      this.mYPos = _yPos;
      this.mWidth = _width;
      this.mHeight = _height;
      this.mXOffset = _xOffset;
      this.mYOffset = _yOffset;
      this.mXAdvance = _xAdvance;
      this.mPage = _page;
      this.mChannel = _channel;
    }
  }
}

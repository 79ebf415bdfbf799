/*
 * Wraps one integer kerning amount, zero by default and fixed after construction.
 */
namespace TELNEREX.Core
{
  internal class FontKerning
  {
    // Information about font character kerning.
    private int mAmount;

    public int Amount
    {
      get
      {
        return this.mAmount;
      }
    }

    public FontKerning()
    {
      this.mAmount = 0;
    }

    public FontKerning(int _amount)
    {
      this.mAmount = _amount;
    }
  }
}

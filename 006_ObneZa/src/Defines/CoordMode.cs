namespace ObneZa.Defines
{
  /// <summary>
  /// How a screen position is given: relative to the screen size (0..1) or absolute in pixels
  /// </summary>
  public enum CoordMode
  {
    /// <summary>
    /// First member, value 0, so a default CoordMode is Relative.
    /// </summary>
    Relative,
    Absolute
  }
}

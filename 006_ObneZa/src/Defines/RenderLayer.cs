namespace ObneZa.Defines
{
  /// <summary>
  /// The layers the effects are rendered in: Page1 is drawn before the GUI, Page2 after it.
  /// </summary>
  public enum RenderLayer
  {
    Page1,
    Page2,
    /// <summary>
    /// These share values with Page1 and Page2, so a switch cannot list both names of one value.
    /// </summary>
    UnderGUI = Page1,
    OnTopOfGUI = Page2
  }
}

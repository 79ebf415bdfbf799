namespace Phase.NET.GUI.Helper
{
    /// <summary>
    /// Base for the data a renderer keeps next to a widget.
    /// </summary>
    public abstract class RenderDataBase
    {
    }
}

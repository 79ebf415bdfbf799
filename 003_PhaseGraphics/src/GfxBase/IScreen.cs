namespace Phase.NET.GfxBase
{
    /// <summary>
    /// The drawable surface shown on the screen.
    /// </summary>
    public interface IScreen : IDrawableBitmap2D
    {
    }
}

namespace Phase.NET.GfxBase
{
    /// <summary>
    /// An object without graphics that only groups its children.
    /// </summary>
    public interface IVirtualObject : IObjectBase
    {
    }
}

namespace Phase.NET.GfxBase
{
    /// <summary>
    /// A text object that writes its text char by char.
    /// </summary>
    public interface ITextWriterObject : ITextObject
    {
    }
}

namespace Phase.NET.GfxBase
{
    /// <summary>
    /// A collision between two objects.
    /// </summary>
    public abstract class ICollision
    {
        /// <summary>
        /// Object1 and Object2 are the two parties of one collision; nothing here fixes which of
        /// them comes first.
        /// </summary>
        public abstract IObjectBase Object1 { get; }

        public abstract IObjectBase Object2 { get; }
    }
}

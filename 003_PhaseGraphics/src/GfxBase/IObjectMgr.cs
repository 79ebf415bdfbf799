namespace Phase.NET.GfxBase
{
    /// <summary>
    /// Base for the manager of the objects of the world.
    /// </summary>
    public abstract class IObjectMgr
    {
        public abstract IGfxSys GfxSys { get; }

        public abstract IObjectBase[] AllObjects { get; }

        public abstract void Add( IObjectBase _obj );

        public abstract void Remove( IObjectBase _obj );

        public abstract void Clear();

        public abstract void Process( double _deltaTime );

        public abstract void Render();

        /// <summary>
        /// Each entry names one colliding pair through ICollision.Object1 and ICollision.Object2.
        /// </summary>
        public abstract ICollision[] CalculateCollisionList();

        public abstract void SetDefaultFont( IBitmapFont _font );
    }
}

using Phase.NET.GfxBase;

namespace Phase.NET.Affectors
{
    /// <summary>
    /// affector trigger event handler.
    /// </summary>
    /// <param name="_obj">The _obj.</param>
    public delegate void AffectorEvent(IObjectBase _obj);
}

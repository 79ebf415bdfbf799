using Phase.NET.Modules;

namespace ObneZa.Input
{
    /// <summary>
    /// Looks at an input event mapped to an action before it is handled; returns true to consume it.
    /// </summary>
    public delegate bool PreviewEvent(InputAction _action, InputSubAction _subAction, EventBase _eve);
}

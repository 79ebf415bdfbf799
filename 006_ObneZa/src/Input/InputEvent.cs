using Phase.NET.Modules;

namespace ObneZa.Input
{
    /// <summary>
    /// Handles an input event mapped to an action.
    /// </summary>
    public delegate void InputEvent(InputAction _action, InputSubAction _subAction, EventBase _eve);
}

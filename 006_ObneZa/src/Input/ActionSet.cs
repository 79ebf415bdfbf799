/*
 * Bundles an event, an input action, a sub-action and an optional handler into one read-only set;
 * every constructor ends in the four-argument one.
 */
using Phase.NET.GfxBase ;
using Phase.NET.Modules ;


namespace ObneZa.Input
{
    public class ActionSet //all this class does is pack stuff together
    {
        public readonly EventBase eve;
        public readonly InputAction action;
        public readonly InputSubAction subAction;
        public readonly InputEvent eventHandler;
		
		/// <summary>
		/// Copies the four references; the objects they point to are shared with the source set.
		/// </summary>
		public ActionSet ( ActionSet _temp ) : this( _temp.eve , _temp.action, _temp.subAction, _temp.eventHandler)
		{ }

		/// <summary>
		/// Without a handler argument the handler is null.
		/// </summary>
		public ActionSet(EventBase _eve, InputAction _action, InputSubAction _subAction) : this( _eve, _action, _subAction, null  ) 
		{}

		public ActionSet(EventBase _eve, InputAction _action, InputSubAction _subAction, InputEvent _eventHandler)
		{
			eve = _eve;
            action = _action;
            subAction = _subAction;
            eventHandler = _eventHandler;
		}
    }
}

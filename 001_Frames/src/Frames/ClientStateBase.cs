/*
 * Defines the abstract base class for every client state that a ClientStateManager drives. It
 * gives states a manager reference typed as ClientStateManager. Subclasses must supply setup,
 * teardown, event and input handling, per-frame processing and rendering.
 */
using ObneZa.Input;
using Phase.NET.Modules;


namespace GameClient.Frames
{
	public abstract class ClientStateBase : Phase.NET.Modules.StateMgr< ClientState, ClientStateBase >.StateBase
	{
		public ClientStateManager StateMgr
		{
			get
			{
				// The cast cannot fail for states built through this constructor, because it
				// accepts only a ClientStateManager.
				return (ClientStateManager)base.StateMgr;
			}
		}
		public ClientStateBase(ClientStateManager _mgr) : base(_mgr) { ; }
		public abstract void Init();
		public abstract void Shutdown();
        public abstract bool HandleEvent(EventBase _event);
		public virtual bool PreviewInputEvent(InputAction _action, InputSubAction _subaction, EventBase _event)
		{
			return false;
		}
		public abstract void Process(double _frameTime);
		public abstract void Render();
		public abstract void HandleInputEvent(InputAction _action, InputSubAction _subaction, EventBase _event);
	};
}

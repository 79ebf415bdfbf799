/*
 * Builds a minimal manager and state over an enum. The first registered state becomes current,
 * SwitchState updates State, StateID and the state's own StateID, switching to an unregistered id
 * keeps the current state, and GetState returns null for it.
 */
using Phase.NET.Modules;
using Xunit;

namespace Game.Tests.PhaseNET {
	public class StateMgrTests {
		enum Id { First, Second, Unknown }
		class Mgr : StateMgr<Id, St> { }
		class St : StateMgr<Id, St>.StateBase {
			public St (Mgr _mgr) : base (_mgr) { }
		}

		[Fact]
		public void RegistersAndSwitchesOnlyToKnownStates () {
			var mgr = new Mgr ();
			var first = new St (mgr);
			var second = new St (mgr);
			mgr.RegisterState (Id.First, first);
			mgr.RegisterState (Id.Second, second);
			Assert.Same (first, mgr.State);
			mgr.SwitchState (Id.Second);
			Assert.Equal (Id.Second, mgr.StateID);
			Assert.Same (second, mgr.State);
			Assert.Equal (Id.Second, second.StateID);
			mgr.SwitchState (Id.Unknown);
			Assert.Same (second, mgr.State);
			Assert.Null (mgr.GetState (Id.Unknown));
			Assert.Same (first, mgr.GetState (Id.First));
		}
	}
}

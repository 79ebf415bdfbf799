/*
 * Stands in for an interface T in tests: Object hands out a transparent proxy whose every call
 * reaches Invoke, which appends the method name and arguments to Calls, asks the optional handler
 * for a result and returns it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Game.Tests {
	/// <summary>Records the calls made on an interface and answers them through a handler.</summary>
	public class Fake<T> : RealProxy where T : class {
		public readonly List<KeyValuePair<string, object[]>> Calls = new List<KeyValuePair<string, object[]>> ();
		private readonly Func<string, object[], object> mHandler;

		public Fake (Func<string, object[], object> _handler = null) : base (typeof (T)) {
			this.mHandler = _handler;
		}

		public T Object { get { return (T)this.GetTransparentProxy (); } }

		public override IMessage Invoke (IMessage _msg) {
			var call = (IMethodCallMessage)_msg;
			this.Calls.Add (new KeyValuePair<string, object[]> (call.MethodName, call.Args));
			var type = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
			object result = this.mHandler != null ? this.mHandler (call.MethodName, call.Args) : null;
			// For a value-type return, a null from the handler (or no handler at all) becomes the
			// type's default, e.g. 0 or false.
			if (result == null && type.IsValueType && type != typeof (void)) { result = Activator.CreateInstance (type); }
			return new ReturnMessage (result, null, 0, call.LogicalCallContext, call);
		}
	}
}

// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.DeviceLostException): the stand-in device is never lost, so nothing throws it.
using System;

namespace Microsoft.Xna.Framework.Graphics {
	public sealed class DeviceLostException : Exception {
		public DeviceLostException() : base("The graphics device was lost.") {
		}
	}
}

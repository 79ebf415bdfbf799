// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.DeviceType): only the device type the callers ask for, numbered as in XNA.
namespace Microsoft.Xna.Framework.Graphics {
	public enum DeviceType {
		Hardware = 1
	}
}

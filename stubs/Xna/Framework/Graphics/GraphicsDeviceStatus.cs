// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.GraphicsDeviceStatus): the stand-in device is always Normal.
namespace Microsoft.Xna.Framework.Graphics {
	public enum GraphicsDeviceStatus {
		Normal = 0,
		Lost = 1,
		NotReset = 2
	}
}

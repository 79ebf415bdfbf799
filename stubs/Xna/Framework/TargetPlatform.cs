// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.TargetPlatform): only the platform the callers name.
namespace Microsoft.Xna.Framework {
	public enum TargetPlatform {
		Windows = 1
	}
}

// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.PlayerIndex): the four pad slots, numbered as in XNA.
namespace Microsoft.Xna.Framework {
	public enum PlayerIndex {
		One = 0,
		Two = 1,
		Three = 2,
		Four = 3
	}
}

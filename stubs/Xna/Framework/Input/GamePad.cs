// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Input.GamePad): there is no pad; every player's state says not connected, all released.
namespace Microsoft.Xna.Framework.Input {
	public static class GamePad {
		public static GamePadState GetState(PlayerIndex _playerIndex) {
			return new GamePadState();
		}
	}
}

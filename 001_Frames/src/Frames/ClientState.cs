/*
 * Lists the client states; frames pass one to StateMgr.SwitchState to change states.
 */
using Phase.NET.Modules;
using ObneZa.Input;

namespace GameClient.Frames {
	public enum ClientState {
		None,
		Intro,
		Menu,
		LoadGame,
		Game,
		Test,
		Outro,
		Quit
	}
}

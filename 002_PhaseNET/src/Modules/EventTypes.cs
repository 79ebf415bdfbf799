/*
 * Input event kinds that widgets switch on. The last three names are aliases that share the values
 * of KeyUp, KeyDown and MouseDown.
 */
namespace Phase.NET.Modules {
	public enum EventTypes {
		None = 0,
		KeyASCII,
		KeyDown,
		KeyUp,
		MouseMove,
		MouseDown,
		MouseUp,
		MouseDoubleClick,
		MouseWheel,
		PadButtonDown,
		PadButtonUp,
		PadConnected,
		PadDisconnected,
		PadDirectionChanged,
		PadLeftTriggerChanged,
		PadRightTriggerChanged,
		PadLeftStick,
		PadRightStick,
		// Older spellings used by the callers
		Key = KeyUp,
		KEY = KeyDown,
		MOUSE = MouseDown,
	}
}

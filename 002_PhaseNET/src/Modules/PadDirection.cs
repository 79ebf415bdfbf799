/*
 * Eight directions clockwise from Up, with None as zero.
 */
namespace Phase.NET.Modules {
	public enum PadDirection {
		None = 0,
		Up,
		UpRight,
		Right,
		DownRight,
		Down,
		DownLeft,
		Left,
		UpLeft,
	}
}

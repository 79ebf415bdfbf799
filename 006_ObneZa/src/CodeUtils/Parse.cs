using System;

namespace CodeUtils
{
	/// <summary>
	/// Parsing helpers for text read from xml and ini files
	/// </summary>
	public static class Parse
	{
		/// <summary>
		/// Parses the name (or number) of a member of the enum T, ignoring case
		/// </summary>
		public static T Enum<T>(string _txt) where T : struct
		{
			// Trims and ignores case, so " visualnpc " gives VisualNPC. A null input throws, and
			// an unknown name throws ArgumentException.
			return (T)System.Enum.Parse(typeof(T), _txt.Trim(), true);
		}
	}
}

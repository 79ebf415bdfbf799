/*
 * Writes an INI text with comments, quotes and a blank line, reads it and checks the values.
 * Groups come back in file order, and a quoted number is unquoted and parsed. A trailing comment
 * is cut but the space before it stays. The default comes back when a value does not parse or the
 * group is missing. Write(null) writes to the file it was read from: changed values, new keys and
 * a new group survive a fresh read, keys keep their insertion order and untouched groups stay.
 */
using System.IO;
using Phase.NET.Modules;
using Xunit;

namespace Game.Tests.PhaseNET {
	public class IniFileTests {
		[Fact]
		public void ReadsSetsWritesAndReadsBack () {
			var path = Path.GetTempFileName ();
			File.WriteAllText (path, "# settings\n[VIDEO] # screen\nwidth = \"800\"\nname = hello # a comment\n\n[SOUND]\nvolume = 7\n");
			var ini = new IniFile (path);
			ini.Read ();
			Assert.Equal (new[] { "VIDEO", "SOUND" }, ini.GetGroupNames ());
			Assert.Equal (800, ini.GetValue ("VIDEO", "width", 0));
			Assert.Equal ("hello ", ini.GetValue ("VIDEO", "name"));
			Assert.Equal (5, ini.GetValue ("VIDEO", "name", 5));
			Assert.Equal ("none", ini.GetValue ("NOPE", "x", "none"));

			ini.SetValue ("SOUND", "volume", "3");
			ini.SetValue ("SOUND", "music", "on");
			ini.SetValue ("INPUT", "pad", "1");
			ini.Write (null);

			var back = new IniFile (path);
			back.Read ();
			Assert.Equal (3, back.GetValue ("SOUND", "volume", 0));
			Assert.Equal ("on", back.GetValue ("SOUND", "music"));
			Assert.Equal ("1", back.GetValue ("INPUT", "pad"));
			Assert.Equal (new[] { "volume", "music" }, back.GetGroupKeys ("SOUND"));
			Assert.Equal (800, back.GetValue ("VIDEO", "width", 0));
			File.Delete (path);
		}

		[Fact]
		public void MissingFileThrows () {
			Assert.ThrowsAny<System.Exception> (() => new IniFile ("/nonexistent/x.ini").Read ());
		}
	}
}

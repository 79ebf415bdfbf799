/*
 * Checks the static default log system against a standard logfile in a fresh temp folder. Format
 * arguments are applied, a message with an empty argument array is written as is even with braces,
 * each line carries its level in brackets, and messages below the set Level are dropped. The
 * logfile and the level are static, so each test closes the file and restores Level in finally.
 * Two more tests cover LogHookEvent and the set-up and removal of Baselib's master timer.
 */
using System;
using System.IO;
using System.Threading;
using Phase.NET.Base;
using Xunit;

namespace Game.Tests.PhaseNET {
	public class BLLogTests {
		private static string TempLogfile () {
			// A GUID-named folder per test keeps runs apart, and a recursive Directory.Delete
			// later removes it along with the file.
			string dir = Path.Combine (Path.GetTempPath (), "bllogtests_" + Guid.NewGuid ().ToString ("N"));
			Directory.CreateDirectory (dir);
			return Path.Combine (dir, "logfile.txt");
		}

		[Fact]
		public void WritesToStandardLogfile () {
			string file = TempLogfile ();
			Baselib.Log_InitStandardLogfile (file);
			try {
				BLLog.Warning ("value {0} is odd", 42);
				// With an empty argument array the test expects {text} to be written literally
				// rather than read as a format item.
				BLLog.Error ("plain {text}", new object[0]);
				BLLog.DefaultLogsys.LogInfo ("info line");
			} finally {
				Baselib.Log_CloseStandardLogfile ();
			}
			string[] lines = File.ReadAllLines (file);
			Assert.Equal (3, lines.Length);
			Assert.Contains ("[Warning] value 42 is odd", lines[0]);
			Assert.Contains ("[Error] plain {text}", lines[1]);
			Assert.Contains ("[Info] info line", lines[2]);
			Directory.Delete (Path.GetDirectoryName (file), true);
		}

		[Fact]
		public void MessagesBelowTheLevelAreNotWritten () {
			string file = TempLogfile ();
			Baselib.Log_InitStandardLogfile (file);
			try {
				BLLog.DefaultLogsys.Level = BLLogLevel.Warning;
				BLLog.Debug ("debug line");
				BLLog.Info ("info line");
				BLLog.Warning ("warning line");
			} finally {
				// Restoring Debug keeps later tests on the shared default log from losing their
				// lines.
				BLLog.DefaultLogsys.Level = BLLogLevel.Debug;
				Baselib.Log_CloseStandardLogfile ();
			}
			string[] lines = File.ReadAllLines (file);
			Assert.Single (lines);
			Assert.Contains ("[Warning] warning line", lines[0]);
			Directory.Delete (Path.GetDirectoryName (file), true);
		}

		[Fact]
		public void LogHookEventGetsWrittenMessages () {
			BLLogLevel lvl = BLLogLevel.Debug;
			string text = null;
			// The hook receives the level and the already formatted text, here "engine down".
			LogHook hook = (_lvl, _log) => { lvl = _lvl; text = _log; };
			BLLog.DefaultLogsys.LogHookEvent += hook;
			try {
				BLLog.Critical ("{0} down", "engine");
			} finally {
				BLLog.DefaultLogsys.LogHookEvent -= hook;
			}
			Assert.Equal (BLLogLevel.Critical, lvl);
			Assert.Equal ("engine down", text);
		}

		[Fact]
		public void MasterTimerMeasuresTimeBetweenCalls () {
			// Time_InitStandard creates MasterTimer. The test expects GetTime to grow across a
			// sleep and a Baselib.Process call, and MasterTimer to be null again after
			// Time_RemoveStandard.
			Baselib.Time_InitStandard ();
			try {
				Thread.Sleep (20);
				Assert.True (Baselib.Time_GetUnfiltered () > 0);
				double before = Baselib.MasterTimer.GetTime ();
				Thread.Sleep (20);
				Baselib.Process ();
				Assert.True (Baselib.MasterTimer.GetTime () > before);
			} finally {
				Baselib.Time_RemoveStandard ();
			}
			Assert.Null (Baselib.MasterTimer);
		}
	}
}

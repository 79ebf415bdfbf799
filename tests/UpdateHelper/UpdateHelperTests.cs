/*
 * Runs the UpdateHelper program against a throwaway launcher folder. Each listed file holds "old"
 * at the top and "new" under data/update, each side has a starter subfolder, and a shell script
 * stands as the new Starter.exe. The helper normally runs as its own mono process with the folder
 * as working directory. In the failure case its Main is instead invoked by reflection on an STA
 * thread, so the test can find, read and close the message box. The tests check the replaced
 * files, the swapped starter folder, the relaunch argument, the stupdate source and exit code 2
 * when an update file is missing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Game.Tests.UpdateHelper {
	public class UpdateHelperTests {
		static readonly string[] Listed = { "Starter.exe", "Plugin.Update.dll", "Plugin.Navigator.dll", "Plugin.Librarian.dll",
			"Plugin.SOLLETIXGameClient.dll", "StarterSharedCode.dll", "rsync.exe", "cygz.dll", "cygwin1.dll", "cygminires.dll",
			"cygintl-3.dll", "cygiconv-2.dll", "cygcrypto-0.9.8.dll" };

		static string LauncherFolder (bool _complete) {
			var dir = Path.Combine (Path.GetTempPath (), "uh" + Guid.NewGuid ().ToString ("N"));
			Directory.CreateDirectory (Path.Combine (dir, "data/update/starter"));
			Directory.CreateDirectory (Path.Combine (dir, "data/starter"));
			foreach (var name in Listed) {
				File.WriteAllText (Path.Combine (dir, name), "old");
				// With _complete false, rsync.exe gets no new copy, which is the missing-file
				// case.
				if (_complete || name != "rsync.exe") {
					File.WriteAllText (Path.Combine (dir, "data/update", name), "new");
				}
			}
			// the new launcher: a script that notes how it was started
			File.WriteAllText (Path.Combine (dir, "data/update/Starter.exe"), "#!/bin/sh\necho \"$@\" > started.txt\n");
			// The script needs the execute bit to be started as a program, and WaitForExit ensures
			// chmod has finished before the helper runs.
			Process.Start ("chmod", "+x " + Path.Combine (dir, "data/update/Starter.exe")).WaitForExit ();
			File.WriteAllText (Path.Combine (dir, "data/update/starter/new.txt"), "n");
			File.WriteAllText (Path.Combine (dir, "data/starter/old.txt"), "o");
			return dir;
		}

		// runs UpdateHelper.exe in its own process from the launcher folder; returns its exit code
		static int RunHelper (string _dir) {
			var psi = new ProcessStartInfo ("mono", "\"" + Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "UpdateHelper.exe") + "\"");
			psi.WorkingDirectory = _dir;
			psi.UseShellExecute = false;
			var proc = Process.Start (psi);
			bool exited = proc.WaitForExit (30000);
			if (!exited) { proc.Kill (); }	// a message box waits for a click
			Assert.True (exited);
			return proc.ExitCode;
		}

		[Fact]
		public void ReplacesListedFilesAndStartsTheLauncher () {
			var dir = LauncherFolder (true);
			// Exit code 0, after which data/starter holds the new starter folder's file and the
			// old one is gone.
			Assert.Equal (0, RunHelper (dir));
			Assert.Equal ("new", File.ReadAllText (Path.Combine (dir, "cygz.dll")));
			Assert.True (File.Exists (Path.Combine (dir, "data/starter/new.txt")));
			Assert.False (File.Exists (Path.Combine (dir, "data/starter/old.txt")));
			// The script may still be starting after the helper has exited, so the test polls up
			// to 50 times at 100 ms for started.txt.
			for (int i = 0; i < 50 && !File.Exists (Path.Combine (dir, "started.txt")); i++) { Thread.Sleep (100); }
			// The script echoes its arguments into the file, so it holds the relaunch argument.
			Assert.Equal ("/forceupdate", File.ReadAllText (Path.Combine (dir, "started.txt")).Trim ());
		}

		[Fact]
		public void WithoutDataUpdateTheFilesComeFromStupdate () {
			var dir = LauncherFolder (true);
			// Moving data/update to stupdate leaves the helper only that folder as its source.
			Directory.Move (Path.Combine (dir, "data/update"), Path.Combine (dir, "stupdate"));
			Assert.Equal (0, RunHelper (dir));
			Assert.Equal ("new", File.ReadAllText (Path.Combine (dir, "cygz.dll")));
		}

		[Fact]
		public void MissingUpdateFileShowsMessageAndReturns2 () {
			var dir = LauncherFolder (false);
			// Main is a non-public static method invoked with no arguments, so the message box
			// opens in this process where Application.OpenForms can see it.
			var main = Assembly.LoadFrom (Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "UpdateHelper.exe"))
				.GetType ("UpdateHelper.Program").GetMethod ("Main", BindingFlags.Static | BindingFlags.NonPublic);
			var oldDir = Environment.CurrentDirectory;
			// The helper works on the current directory, so it is pointed at the test folder and
			// restored in finally.
			Environment.CurrentDirectory = dir;
			object result = null;
			string message = null;
			var runner = new Thread (() => result = main.Invoke (null, null));
			// The thread is set to STA before Start, as Windows Forms dialogs expect.
			runner.SetApartmentState (ApartmentState.STA);
			try {
				runner.Start ();
				// The test polls for up to 20 s. Whenever a message box is open, its text is read
				// and it is closed through Invoke on its own thread, which lets Main return.
				for (int i = 0; i < 200 && runner.IsAlive; i++) {
					Thread.Sleep (100);
					var box = Application.OpenForms.Cast<Form> ().FirstOrDefault (f => f.GetType ().DeclaringType == typeof (MessageBox));	// not a game window an earlier test left
					if (box != null) {
						box.Invoke ((MethodInvoker)(() => { message = DrawnText (box); box.Close (); }));
					}
				}
				Assert.True (runner.Join (5000));
			} finally {
				Environment.CurrentDirectory = oldDir;
			}
			Assert.Equal (2, result);
			Assert.Contains ("rsync.exe", message);
			// On failure the listed files keep their old content.
			Assert.Equal ("old", File.ReadAllText (Path.Combine (dir, "cygz.dll")));
		}

		// Mono's message box draws its text: read it from the form's own string fields
		static string DrawnText (Form _box) {
			// Every non-public string field is appended with a "|" separator; the assertion only
			// needs rsync.exe to appear in one of them.
			var text = "";
			foreach (var field in _box.GetType ().GetFields (BindingFlags.Instance | BindingFlags.NonPublic)) {
				if (field.FieldType == typeof (string)) { text += field.GetValue (_box) + "|"; }
			}
			return text;
		}
	}
}

/*
 * Entry point. It fixes the culture to invariant so number parsing and formatting do not depend on
 * the machine's locale, fills the version header, and sets the working directory to the
 * executable's folder so relative paths such as the log file resolve there. It returns
 * MainApp.Run's exit code.
 */
using System;
using System.Windows.Forms;
using Phase.NET.Common;
using System.IO;
using GameClient.Modules;
using System.Globalization;

namespace GameClient
{
    public static class Program
    {
        public static int Main(string[] args)
        {
			Application.CurrentCulture = CultureInfo.InvariantCulture;
			CMVersionHeader iVersion = new CMVersionHeader();
			//Set your application name here:
			iVersion.Title = "Ghostmachine Armada Stories";
			iVersion.Language = CMVersionHeader.VERSION_LANGUAGE.VERSION_LANGUAGE_ENGLISH;
			iVersion.Type = CMVersionHeader.VERSION_RELEASETYPE.VERSION_RELEASETYPE_ALPHA;
			iVersion.Number = 1;
			iVersion.Patchlevel = 0;
			iVersion.Date = "2011";
			Directory.SetCurrentDirectory( AppDomain.CurrentDomain.BaseDirectory );

			MainApp iMainApp = new MainApp( args, iVersion );
			return iMainApp.Run();
		}
    }
}

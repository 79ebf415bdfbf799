/*
 * Replaces a fixed set of program files in the working directory with copies from an update
 * folder, then relaunches Starter.exe. Main waits until Starter.exe can be opened for writing and
 * picks the update folder. It checks that every listed file exists there before deleting any, then
 * deletes and copies each one. Last, it swaps the data/starter tree for the update's starter
 * subfolder using copyDirectory and starts Starter.exe with /forceupdate. Exit code 0 means
 * success; 2 means Starter.exe stayed locked or an update file was missing.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using System.IO;

/**
 *  UpdateHelper.exe
 *  
 *  This tool overwrites the imported program files in the startup directory.
 *  
 *  On failure errorlevels are returned:
 *      2  Datei existiert nicht in Upate Ordner
 *      2  Programmstart nicht beendet
 *    
 *      
 * 
 * **/
namespace UpdateHelper
{
    class Program
    {

        /// <summary>
        /// Every name here must be present in the update folder, or Main stops before touching the
        /// installed copies.
        /// </summary>
        static string[] fileList = {
                                    "Starter.exe"
                                  , "Plugin.Update.dll"
                                  , "Plugin.Navigator.dll"
                                  , "Plugin.Librarian.dll"
                                  , "Plugin.SOLLETIXGameClient.dll"
                                  , "StarterSharedCode.dll"
                                  , "rsync.exe"
                                  , "cygz.dll"
                                  , "cygwin1.dll"
                                  , "cygminires.dll"
                                  , "cygintl-3.dll"
                                  , "cygiconv-2.dll"
                                  , "cygcrypto-0.9.8.dll"};

        /// <summary>
        /// Both paths are relative, so they resolve against the process's current directory.
        /// </summary>
        static string mStarterData = "data/starter/";
        static string mSelfUpdateDir = "data/update/";

        /// <summary>
        /// Recursively copies src into dst, creating dst when needed and overwriting files that
        /// already exist.
        /// </summary>
        public static void copyDirectory(string src, string dst)
        {
            // dst must be non-empty, because its last character is indexed. The trailing separator
            // lets names be joined by plain concatenation below.
            if (dst[dst.Length - 1] != System.IO.Path.DirectorySeparatorChar)
            {
                dst += System.IO.Path.DirectorySeparatorChar;
            }
            if (!System.IO.Directory.Exists(dst))
            {
                System.IO.Directory.CreateDirectory(dst);
            }

            String[] fileList = System.IO.Directory.GetFileSystemEntries(src);

            foreach (String file in fileList)
            {
                // Subdirectories recurse into a same-named folder under dst; everything else is
                // copied file by file.
                if (System.IO.Directory.Exists(file))
                {
                    copyDirectory(file, dst + System.IO.Path.GetFileName(file));
                }
                else
                {
                    System.IO.File.Copy(file, dst + System.IO.Path.GetFileName(file), true);
                }
            }
        }



        /// <summary>
        /// Check all new files and overwrite the current one
        /// </summary>
        [STAThread]
        static int Main()
        {
            // Gives the launching process a second to exit before its files are touched.
            Thread.Sleep(1000);

            if (File.Exists("Starter.exe"))
            {
                FileStream fs = null;
                int retry = 10;
                // The pre-decrement allows nine attempts, one second apart. Only when all nine
                // fail does the loop end with retry at 0.
                while ((--retry) > 0)
                {                    
                    try
                    {
                         // Opening for write succeeds only once no other process holds the file
                         // locked against writing.
                         fs = File.OpenWrite("Starter.exe");
                    }
                    catch(Exception e) {
                        Thread.Sleep(1000);
                        continue;
                    }
                    if (fs != null)
                    {
                        fs.Close();
                        break;
                    }
                }
                if (retry == 0) return 2;
            }


            if (!Directory.Exists(mSelfUpdateDir))
            {
                // Fallback folder, used when data/update/ is absent.
                mSelfUpdateDir = "stupdate/";
            }


            foreach (string fileName in fileList)
            {
                if (!File.Exists(mSelfUpdateDir + fileName))
                {
                    MessageBox.Show("Datei " + mSelfUpdateDir + fileName + " wurde nicht gefunden. \nUpdate nicht möglich.");
                    return 2;
                }
            }

            // Reached only after the check above, so a missing update file never leaves the
            // installation half replaced.
            foreach (string fileName in fileList)
            {
                if(File.Exists ("./" + fileName))
                    File.Delete("./" + fileName);

                string dir = Path.GetDirectoryName("./" + fileName);
                if (!String.IsNullOrEmpty(dir))
                {
                    if (!Directory.Exists (dir)) 
                        Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                }
                
                File.Copy(mSelfUpdateDir + fileName, "./" + fileName);
            }

            
            if (Directory.Exists(mStarterData))
            {
                // Any old starter data is removed recursively before the fresh copy, so files
                // absent from the update do not survive.
                Directory.Delete(mStarterData, true);
            }
            if (Directory.Exists(mSelfUpdateDir + "starter"))
            {
                try
                {
                    copyDirectory(mSelfUpdateDir + "starter", mStarterData);
                }
                catch (Exception e)
                {
                    // A copy failure is only shown to the user, and Starter.exe is still launched.
                    MessageBox.Show("Fehler beim Kopieren von Daten: " + e.Message);
                }
            }
            ProcessStartInfo p = new ProcessStartInfo();
            p.FileName = "Starter.exe";
            // The relaunched Starter.exe receives /forceupdate as its argument.
            p.Arguments = "/forceupdate";
            Process.Start(p);
            return 0;
        }
    }
}

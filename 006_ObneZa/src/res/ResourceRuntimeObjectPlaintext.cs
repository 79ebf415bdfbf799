using System;
using System.IO;
using Phase.NET;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;

/// ************************************************************************************************************************
/// Wanderers Amazing Ignorant Quest
/// 
/// *********** ResourceRuntimeObjectPlaintext.cs
///  
/// Resource object loading a plain text file
/// 
/// Version <1.0.53>
/// ************************************************************************************************************************

namespace ObneZa.res
{
	/// <summary>
	/// Loading a plain text file
	/// </summary>
	public class ResourceRuntimeObjectPlaintext : ResourceRuntimeObject
	{
		/// <summary>
		/// The text this object handles (can be big ! Use with caution !)
		/// </summary>
		private string mPlainText;
		
		/// <summary>
		/// Construcor
		/// </summary>
		/// <param name="_token"></param>
		/// <param name="_filename"></param>
		public ResourceRuntimeObjectPlaintext(string _token, string _filename)
			: base(_token, _filename)
		{
			mResourceType = ResourceType.Plaintext;
			mPlainText = null;
		}

		/// <summary>
		/// Query text
		/// </summary>
		/// <param name="_resmgr"></param>
		/// <returns></returns>
		public string GetPlainText(ResourceManager _resmgr)
		{
			// Loads on demand. After a failed read the text stays null, so this returns null and
			// every later call tries the file again.
			Load(_resmgr);
			return mPlainText;
		}

		/// <summary>
		/// Loads the file
		/// </summary>
		/// <param name="_resmgr"></param>
		public override void Load(ResourceManager _resmgr)
		{
			// Text already loaded ?
			if (mPlainText != null)
			{
				return;
			}
			
			// Load file
			try
			{
				StreamReader sr;
				sr = File.OpenText(_resmgr.ModifyPath(mFilename));
				mPlainText = sr.ReadToEnd();
				sr.Close();
			}
			catch
			{
				// A failed read is only logged. Loaded is still set below, and the text stays
				// null.
				BLLog.Warning("ResourceRuntimeObjectPlaintext.Load: Could not read. Filename: <" + mFilename + ">");
			}
			
			Loaded = true;
			return;
		}
		
		/// <summary>
		/// Unload
		/// </summary>
		/// <param name="_resmgr"></param>
		public override void UnLoad(ResourceManager _resmgr)
		{
			// Only the text is dropped. Loaded is not touched here, and the next GetPlainText
			// reads the file again.
			if (mPlainText == null)
			{
				return;
			}
			// unload
			mPlainText = null;
		}
	}
}

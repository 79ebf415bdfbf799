/*
 * Reads a resource file's raw bytes on the first request and keeps them in memory until UnLoad
 * drops them.
 */
namespace ObneZa.res
{
	using System.IO;
	
	
	using Phase.NET;
	using Phase.NET.Base;
	using Phase.NET.GfxBase;
	
	
	public class ResourceRuntimeObjectBinary : ResourceRuntimeObject
	{
		private byte[]		mBinary;
	    
		public ResourceRuntimeObjectBinary(string _token, string _filename)
			: base(_token, _filename)
		{
			mResourceType = ResourceType.Binary;
			mBinary = null;
		}
		
		
		public byte[] GetBinary(ResourceManager _resmgr)
		{
			Load(_resmgr);
			return mBinary;
		}
		
		/// <summary>
		/// A read failure only logs a warning. Loaded is still set true while mBinary stays null,
		/// so GetBinary returns null and the next call tries the read again.
		/// </summary>
		public override void Load(ResourceManager _resmgr)
		{
			if (mBinary != null)
			{//already loaded
				return;
			}
			
			try
			{
				mBinary = File.ReadAllBytes(_resmgr.ModifyPath(mFilename));
			}
			catch
			{
				BLLog.Warning("ResourceRuntimeObjectPlaintext.Load: Could not read. Filename: <" + mFilename + ">", new object[0]);
			}
			
			Loaded = true;
		}
		
		
		/// <summary>
		/// Drops the cached bytes, so a later GetBinary reads the file again.
		/// </summary>
		public override void UnLoad(ResourceManager _resmgr)
		{
			if (mBinary == null)
			{	//not loaded
				return;
			}
			
			mBinary = null;
		}
	}
}

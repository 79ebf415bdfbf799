using System.IO;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using ObneZa.libfunc;

namespace ObneZa.res
{
	/// <summary>
	/// The resource manager of the game: the register of ResourceManager plus typed access
	/// to bitmaps, fonts and the files of the registered resources.
	/// </summary>
	public class UnifiedGameResourceManager : ResourceManager
	{
		/// <summary>
		/// Constructor, link to gfx and log
		/// </summary>
		/// <param name="_gfxsys">Handle to gfx system</param>
		/// <param name="_texid_reference">Handle to text-id manager object</param>
		/// <param name="_mainlog">Main logging file</param>
		public UnifiedGameResourceManager(IGfxSys _gfxsys, TextIDManager _texid_reference, BLLog _mainlog)
			: base(_gfxsys, _texid_reference, _mainlog)
		{
		}

		/// <summary>
		/// Returns the bitmap registered under _token, loading it if needed; null if there is none.
		/// </summary>
		public IBitmap2D GetBitmap2D(string _token)
		{
			// The as-cast also gives null when the registered object is of another class, so a
			// missing token and a wrong class both end in null.
			ResourceRuntimeObjectBitmap2D robj = CheckObject(_token, ResourceType.Bitmap2D) as ResourceRuntimeObjectBitmap2D;
			if (robj == null)
			{
				return null;
			}
			return robj.GetBitmap2D(this);
		}

		/// <summary>
		/// Returns the bitmap font registered under _token, loading it if needed; null if there is none.
		/// </summary>
		public IBitmapFont GetBitmapFont(string _token)
		{
			ResourceRuntimeObjectBitmapFont robj = CheckObject(_token, ResourceType.BitmapFont) as ResourceRuntimeObjectBitmapFont;
			if (robj == null)
			{
				return null;
			}
			return robj.GetBitmapFont(this);
		}

		/// <summary>
		/// Returns the file path registered for _token (relative to the main directory, c.f. ModifyPath)
		/// without loading the resource; null if the token is not registered.
		/// </summary>
		public string GetResourceFilepath(string _token)
		{
			ResourceRuntimeObject robj;
			// The null test comes first, so a null token takes the logged warning path instead of
			// being passed to TryGetValue as a key.
			if (_token == null || !mResourceRegister.TryGetValue(_token, out robj))
			{
				MainLog.LogWarning("GetResourceFilepath: Object for token not found: >>" + _token + "<<");
				return null;
			}
			// Only the register is read. The resource itself is not loaded.
			return robj.Filename;
		}

		/// <summary>
		/// Returns the name of the file registered for _token, without its directory; null if the token is not registered.
		/// </summary>
		public string GetResourceFilename(string _token)
		{
			string path = GetResourceFilepath(_token);
			if (path == null)
			{
				return null;
			}
			// Only the last path segment is kept; for example "gfx/fonts/main.png" gives
			// "main.png".
			return Path.GetFileName(path);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Xml;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using ObneZa.libfunc;

/// ****************************************************************************************************
/// Wanderers Amazing Ignorant Quest
///
/// *********** ResourceManager.cs
/// 
/// Version <1.0.53>
/// 
/// Provides access to game-specific data through a register and keywords.
/// Also holds the path to the fonts.
/// 
/// ****************************************************************************************************

namespace ObneZa.res
{
	/// <summary>
	/// Is root of the resource-management system.
	/// Provides access to the register of all needed game resources, which are 
	/// marked with keywords. Therefore, the exact filenames must not be known
	/// to the development process and are changeable during runtime.
	/// Holds also the path to the fonts to be used.
	/// </summary>
	public class ResourceManager
	{
		#region **************** variables
		
		/// <summary>
		/// Holds all register objects
		/// </summary>
		protected Dictionary<string, ResourceRuntimeObject> mResourceRegister;
		
		/// <summary>
		/// Main log file
		/// </summary>
		private BLLog mMainLogFile;
		
		/// <summary>
		/// Path to font-files
		/// </summary>
		private string mFontPath;

		/// <summary>
		/// Path to files
		/// </summary>
		private string mMainDirectory;
		
		/// <summary>
		/// Link to graphics system
		/// </summary>
		private IGfxSys mGfxSys;
		
		/// <summary>
		/// Link to text-id manager
		/// </summary>
		private TextIDManager mTexid;
		
		#endregion

		#region **************** query methods
		/// <summary>
		/// Tells the actual resource register
		/// </summary>
		public Dictionary<string, ResourceRuntimeObject> ResourceRegister
		{
			get { return mResourceRegister; }
		}

		/// <summary>
		/// Tells main logfile
		/// </summary>
		public BLLog MainLog
		{
			get { return mMainLogFile; }
		}

		/// <summary>
		/// Tells the current font path
		/// </summary>
		public string FontPath
		{
			get { return mFontPath; }
		}

		/// <summary>
		/// Tells the current working path
		/// </summary>
		public string MainDirectory
		{
			get { return mMainDirectory; }
		}

		/// <summary>
		/// Tells currently used gfx system
		/// </summary>
		public IGfxSys GfxSys
		{
			get { return mGfxSys; }
			set { mGfxSys = value; }
		}

		/// <summary>
		/// Tells currently used text-id manager
		/// </summary>
		public ObneZa.libfunc.TextIDManager Texid
		{
			get { return mTexid; }
			set { mTexid = value; }
		}

		#endregion

		#region **************** manipulation methods

		/// <summary>
		/// Constructor, link to gfx and log
		/// </summary>
		/// <param name="_gfxsys">Handle to gfx system</param>
		/// <param name="_texid_reference">Handle to text-id manager object</param>
		/// <param name="_mainlog">Main logging file</param>
		public ResourceManager(IGfxSys _gfxsys, TextIDManager _texid_reference, BLLog _mainlog)
		{
			this.mFontPath = "not-set";
			this.mMainDirectory = "not-set";
			this.mMainLogFile = _mainlog;
			this.mGfxSys = _gfxsys;
			this.mTexid = _texid_reference;
			this.mResourceRegister = new Dictionary<string, ResourceRuntimeObject>();
		}
		
		/// <summary>
		/// Starts up, builds register from index file
		/// </summary>
		/// <param name="_maindir">Main directory of the resource files</param>
		/// <param name="_fontpath">Font path</param>
		/// <param name="_resindexfile">File in register.xml format</param>
		public virtual void StartUp(string _maindir, string _fontpath, string _resindexfile)
		{
			/// Info
			mMainLogFile.LogInfo("****************************************");
			// The index file path is opened as given. It is not combined with _maindir.
			mMainLogFile.LogInfo("Starting up Resource Manager.");
			
			/// Append filenames
			this.mFontPath = _fontpath;
			// Set before loading the register, because resource loads combine their filenames with
			// this directory.
			this.mMainDirectory = _maindir;
			
			/// Load register
			LoadRegisterXML(_resindexfile);

			mMainLogFile.LogInfo("Finished.");
			mMainLogFile.LogInfo("****************************************");
		}

		/// <summary>
		/// Gets the fontpath
		/// </summary>
		/// <returns></returns>
		public string GetFontPath()
		{
			return mFontPath;
		}

		/// <summary>
		/// Tells if passed data fulfill requirements for being GZipped
		/// </summary>
		/// <param name="_data"></param>
		/// <returns></returns>
		public static bool IsDataCompressed(byte[] _data)
		{
			// Only the marker written by CompressBytes counts. An uncompressed file that happens
			// to start with four 0xFF bytes would be read as gzip.
			if (_data == null)
				return false;
			if (_data.Length < 4)
				return false;
			
			return
				(_data[0] == 255) &&
				(_data[1] == 255) &&
				(_data[2] == 255) &&
				(_data[3] == 255);
		}
		
		/// <summary>
		/// Returns a stream reader object that can handle gzip compressed binary networkstreams or normal memory streams, if gzip flag not set.
		/// </summary>
		/// <param name="_data"></param>
		/// <returns></returns>
		public static Stream GetStreamReader(byte[] _data)
		{
			if (IsDataCompressed(_data))
			{
				MemoryStream ms = new MemoryStream(_data);
				// The size in bytes 4 to 7 is skipped unread. GZipStream finds the end of the data
				// by itself.
				ms.Position = 8; // skip over identifier and data size (8 bytes, c.f. CompressBytes)
				return new GZipStream(ms, CompressionMode.Decompress);
			}
			else
				return new MemoryStream(_data);
		}
		
		/// <summary>
		/// Compresses data with gzip, add identifier at start
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static byte[] CompressBytes(byte[] data)
		{
			MemoryStream ms = new MemoryStream();
			// leaveOpen is true so ms can still be read after the gzip stream closes. Closing
			// writes the final gzip block, so it must come before the copy-out.
			using (GZipStream stream = new GZipStream(ms, CompressionMode.Compress, true))
			{
				stream.Write(data, 0, data.Length);
				stream.Close();
			}

			ms.Position = 0L;

			byte[] compressed = new byte[ms.Length];
			ms.Read(compressed, 0, compressed.Length);

			// mark with "0xffffffff" followed by the 4 byte data size,
			// so compressed and uncompressed streams can be told apart
			byte[] gzipped = new byte[compressed.Length + 8];
			Buffer.BlockCopy(compressed, 0, gzipped, 8, compressed.Length);
			
			byte z = 0xff;
			gzipped[0] = gzipped[1] = gzipped[2] = gzipped[3] = z;

			Buffer.BlockCopy(BitConverter.GetBytes(data.Length), 0, gzipped, 4, 4);

			return gzipped;
		}
		
		/// <summary>
		/// Modifies filename to fit in resourcefilepath
		/// </summary>
		/// <param name="_filename"></param>
		/// <returns></returns>
		public string ModifyPath(string _filename)
		{
			if (_filename == null)
			{
				_filename = "";
			}

			// Null counts as empty and yields the main directory itself. A rooted _filename is
			// returned unchanged. Before StartUp the base is "not-set", so paths resolve under
			// that relative folder. For example, "data" plus "gfx/a.png" gives "data/gfx/a.png".
			string result = Path.Combine(mMainDirectory, _filename);

			return result;
		}

		/// <summary>
		/// Shuts down and releases memory
		/// </summary>
		public virtual void ShutDown()
		{
			// Destroy register
			if (mResourceRegister != null)
			{
				// Entries are only removed here. UnLoad is not called on them.
				mResourceRegister.Clear();
			}
		}

		/// <summary>
		/// Appends object to list of registered resources
		/// </summary>
		/// <param name="_obj"></param>
		public void RegisterResObject(ResourceRuntimeObject _obj)
		{
			// Does token already exist ?
			if (this.CheckTokenRegistered(_obj.Token))
			{
				// Tokens are unique keys. During LoadRegisterXML a duplicate aborts parsing, and
				// the entries already added stay registered.
				throw new Exception("Resource Token exists: >>" + _obj.Token + "<<");
			}
			// Add
			mResourceRegister.Add(_obj.Token, _obj);
		}

		/// <summary>
		/// Checks if token is in register
		/// </summary>
		/// <param name="_token"></param>
		/// <returns></returns>
		public bool CheckTokenRegistered(string _token)
		{
			// A null token makes the dictionary throw ArgumentNullException.
			if (mResourceRegister.ContainsKey(_token))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns resource object
		/// </summary>
		/// <param name="_token"></param>
		/// <returns></returns>
		public ResourceRuntimeObject GetObject(string _token)
		{
			ResourceRuntimeObject obj;
			if (!mResourceRegister.TryGetValue(_token, out obj))
			{
				mMainLogFile.LogWarning("GetObject: Object for token not found: >>" + _token + "<<");
				return null;
			}
			// Loading is lazy on first access. It relies on the subclass Load setting Loaded, or
			// the load repeats on every call.
			if (!obj.Loaded)
			{
				obj.Load(this);
			}
			return obj;
		}

		/// <summary>
		/// Checks if resource tokenized by name is in register and of given type,
		/// if not prints a warning and returns null.
		/// </summary>
		/// <param name="_token"></param>
		/// <param name="_type">Required type, Filename accepts any type</param>
		/// <returns>Satisfying object</returns>
		public ResourceRuntimeObject CheckObject(string _token, ResourceType _type)
		{
			// Get object
			ResourceRuntimeObject robj;
			robj = GetObject(_token);
			if (robj == null)
			{
				return null;
			}
			
			// Filename works as a wildcard and accepts any stored type.
			if (_type == ResourceType.Filename)
			{
				// Any type
				return robj;
			}
			
			// Check type
			if (robj.ResourceType != _type)
			{
				// The logged type is the CLR class of the object, not its ResourceType value.
				mMainLogFile.LogWarning("CheckObject: Object of wrong type ! >>" + _token + "<< (" + robj.GetType() + ") should be type " + _type);
				return null;
			}
			
			return robj;
		}

		/// <summary>
		/// Loads resource-list from given register file name using XML-Serialization.
		/// Handles compressed and uncompressed files.
		/// </summary>
		/// <param name="_filename"></param>
		public static List<ResourceBasicObject> BuildResourceObjectListFromXMLFile(string _filename)
		{
			List<ResourceBasicObject> reslist = new List<ResourceBasicObject>();

			byte[] _data = System.IO.File.ReadAllBytes(_filename);

			// load first part
			Stream sr = GetStreamReader(_data);
            XmlReaderSettings rs = new System.Xml.XmlReaderSettings();
            XmlReader reader = XmlReader.Create(sr, rs);
			// The serializer type must match the one used in SaveResourceObjectListToXMLFile, or
			// Deserialize throws.
			System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(reslist.GetType());
			reslist = (List<ResourceBasicObject>)x.Deserialize(reader);
			reader.Close();
			
			return reslist;
		}
		
		/// <summary>
		/// This saves a resource object list to an XML file, using XML-Serialisation.
		/// </summary>
		/// <param name="_reslist"></param>
		/// <param name="_filename"></param>
		/// <param name="_compress"></param>
		public static void SaveResourceObjectListToXMLFile(string _filename, List<ResourceBasicObject> _reslist, bool _compress)
		{
			XmlWriterSettings ws = new XmlWriterSettings();
			// Entitized newlines keep line breaks inside values intact across a save and load.
			ws.NewLineHandling = NewLineHandling.Entitize;
			ws.OmitXmlDeclaration = true;
			ws.Indent = true;
            MemoryStream sr = new MemoryStream();
			XmlWriter writer = XmlWriter.Create(sr, ws);
			System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(_reslist.GetType());
			try
			{
			    x.Serialize(writer, _reslist);
				// Closing the writer flushes buffered XML into sr. ToArray before this would miss
				// data.
				writer.Close();
				
				// Compress
				byte[] data = sr.ToArray();
				if (_compress == true)
				{
					data = CompressBytes(data);
				}
	            System.IO.File.WriteAllBytes(_filename, data);
	        }
			catch { throw; }
			
		}

		/// <summary>
		/// Loads new resource-list from given register file name
		/// </summary>
		/// <param name="_resindexfile"></param>
		public void LoadRegisterXML(string _resindexfile)
		{
			mMainLogFile.LogInfo("Parsing index.");
			
			// Build object list
			List<ResourceBasicObject> reslist = BuildResourceObjectListFromXMLFile(_resindexfile);
			if (reslist == null)
			{
				mMainLogFile.LogError("LoadRegisterXML: Can not load register file ! <" + _resindexfile + ">");
				return;
			}

			// Register all objects
			foreach (ResourceBasicObject bo in reslist)
			{
				// Description node
				switch (bo.ResourceType.ResourceKeyword)
				{
					case "bitmap2d":
						ResourceRuntimeObjectBitmap2D r000 = new ResourceRuntimeObjectBitmap2D(bo.ResourceToken, bo.RealFilename);
						RegisterResObject(r000);
					break;
					
					case "bitmapfont":
						ResourceRuntimeObjectBitmapFont r001 = new ResourceRuntimeObjectBitmapFont(bo.ResourceToken, bo.RealFilename);
						RegisterResObject(r001);
					break;
					
					case "textresource":
						ResourceRuntimeObjectTextResource r002 = new ResourceRuntimeObjectTextResource(bo.ResourceToken, bo.RealFilename);
						RegisterResObject(r002);
					break;
					
					case "xml":
						ResourceRuntimeObjectXML r003 = new ResourceRuntimeObjectXML(bo.ResourceToken, bo.RealFilename);
						RegisterResObject(r003);
					break;
					
					case "plaintext":
						ResourceRuntimeObjectPlaintext r004 = new ResourceRuntimeObjectPlaintext(bo.ResourceToken, bo.RealFilename);
						RegisterResObject(r004);
					break;
					
					case "binary":
						ResourceRuntimeObjectBinary r005 = new ResourceRuntimeObjectBinary(bo.ResourceToken, bo.RealFilename);
						RegisterResObject(r005);
					break;
					
					case "ogrescene":
						ResourceRuntimeObjectOgreScene r006 = new ResourceRuntimeObjectOgreScene(bo.ResourceToken, bo.RealFilename);
						RegisterResObject(r006);
					break;
					
					case "advobjlist":
						ResourceRuntimeObjectAdvObjectList r007 = new ResourceRuntimeObjectAdvObjectList(bo.ResourceToken, bo.RealFilename);
						RegisterResObject(r007);
					break;
					
					case "ogre3dmodel":
						ResourceRuntimeObjectOgre3DModel r008 = new ResourceRuntimeObjectOgre3DModel(bo.ResourceToken, bo.RealFilename);
						RegisterResObject(r008);
					break;
					
					case "ogrematerial":
						ResourceRuntimeObjectOgreMaterial r009 = new ResourceRuntimeObjectOgreMaterial(bo.ResourceToken, bo.RealFilename);
						RegisterResObject(r009);
					break;
					
					case "ogretexture":
						ResourceRuntimeObjectOgreTexture r010 = new ResourceRuntimeObjectOgreTexture(bo.ResourceToken, bo.RealFilename);
						RegisterResObject(r010);
					break;
					
					case "ogreshader":
						ResourceRuntimeObjectOgreShader r011 = new ResourceRuntimeObjectOgreShader(bo.ResourceToken, bo.RealFilename);
						RegisterResObject(r011);
					break;

					case "ogrefont":
						ResourceRuntimeObjectOgreFont r012 = new ResourceRuntimeObjectOgreFont(bo.ResourceToken, bo.RealFilename);
						RegisterResObject(r012);
					break;
					
					case "ogrefontdefinition":
						ResourceRuntimeObjectOgreFontDefinition r013 = new ResourceRuntimeObjectOgreFontDefinition(bo.ResourceToken, bo.RealFilename);
						RegisterResObject(r013);
					break;

					default:
						MainLog.LogWarning("ResourceManager.LoadRegisterXML: Unknown resource type parsed: <" + bo.ResourceType.ResourceTitle + ">");
					break;
				}
			}
			
			mMainLogFile.LogInfo("Parsing finished.");
		}

		/// <summary>
		/// Load data of all registered entries
		/// </summary>
		public void LoadAllRegisteredData()
		{
			// Load is called even on entries already loaded. Each subclass decides whether to
			// skip.
			foreach (KeyValuePair<string, ResourceRuntimeObject> kvp in mResourceRegister)
			{
				ResourceRuntimeObject robj = kvp.Value;
				robj.Load(this);
			}
		}

		/// <summary>
		/// Checks if all necessary files are there,
		/// produces a log if _log is not null.
		/// </summary>
		/// <param name="_log"></param>
		public List<string> ReportMissingFiles(BLLog _log)
		{
			List<string> result = new List<string>();
			
			int count = 0;
			if (_log != null) { _log.LogInfo("----------------------------------------"); }
			if (_log != null) { _log.LogInfo("Missing files:"); }
			foreach (KeyValuePair<string, ResourceRuntimeObject> kvp in mResourceRegister)
			{
				ResourceRuntimeObject robj = kvp.Value;
				// This checks the stored filename as is, relative to the current working
				// directory.
				string chkfile = robj.Filename;
				
				// Does file really not exist ?
				bool exists = File.Exists(chkfile);
				if (exists == false)
				{
					result.Add(robj.Token);
					if (_log != null)
					{
						_log.LogInfo(count + " Token: <" + robj.Token + "> Type: <" + robj.ResourceType + "> Filename: <" + robj.Filename + ">");
						// The counter only advances while logging, so the logged "Missing" total
						// is 0 when _log is null. The returned list still holds every missing
						// token.
						count++;
					}
				}
			}
			
			if (_log != null)
			{
				_log.LogInfo("Total: " + mResourceRegister.Count + " Missing: " + count);
				_log.LogInfo("----------------------------------------");
			}
			
			return result;
		}

		/// <summary>
		/// Dumps actual register into log
		/// </summary>
		/// <param name="_log"></param>
		public void DumpRegisterToLog(BLLog _log)
		{
			int count = 0;
			_log.LogInfo("----------------------------------------");
			_log.LogInfo("Resource register:");
			foreach (KeyValuePair<string, ResourceRuntimeObject> kvp in mResourceRegister)
			{
				ResourceRuntimeObject robj = kvp.Value;
				_log.LogInfo(count + " Token: <" + robj.Token + "> Type: <" + robj.ResourceType + "> Filename: <" + robj.Filename + ">");
				count++;
			}
			_log.LogInfo("Total: " + count);
			_log.LogInfo("----------------------------------------");
		}

		#endregion
	}
}

#region USING

using System.Xml;

using Phase.NET.Base;

#endregion

namespace ObneZa.res
{
	//*************************************************************************
	public class ResourceRuntimeObjectOgreScene : ResourceRuntimeObject
	{
		//***********************************************************************
		#region VARIABLES

		private XmlDocument mSceneDoc;

		#endregion

		//***********************************************************************
		#region INIT

		//---------------------------------------------------------------------------
		/// <summary>
		/// ctor
		/// </summary>
		public ResourceRuntimeObjectOgreScene(string _token, string _filename)
			: base(_token, _filename)
		{
			// No document is read here; the file is opened only on the first Load or GetScene.
			mResourceType = ResourceType.OgreScene;
			mSceneDoc = null;
		}

		//---------------------------------------------------------------------------
		public XmlDocument GetScene(ResourceManager _resmgr)
		{
			// Loads on first use; later calls return the document already held in memory.
			Load(_resmgr);
			return (mSceneDoc);
		}

		//---------------------------------------------------------------------------
		/// <summary>
		/// Loads the contents of the resource file into a RuntimeResource for later access from memory.
		/// </summary>
		/// <param name="_resmgr">Resource manager used to resolve the file path.</param>
		public override void Load(ResourceManager _resmgr)
		{
			// Any held document, even one left empty by a failed read, stops a second load.
			if (mSceneDoc != null) return;

			mSceneDoc = new XmlDocument();
			// With no resolver, external references in the scene file, such as DTDs or entities,
			// are not fetched.
			mSceneDoc.XmlResolver = null;

			try
			{
				mSceneDoc.Load(_resmgr.ModifyPath(mFilename));
			}
			catch
			{
				// On failure the new XmlDocument is kept, so GetScene returns it without loaded
				// content and no later call retries.
				BLLog.Warning("ResourceRuntimeObjectXML.Load: Could not create XmlDocument. Filename: <" + mFilename + ">");
			}

			// Set whether or not the file could be read.
			Loaded = true;
		}

		#endregion

		//***********************************************************************
		#region FREE

		//---------------------------------------------------------------
		/// <summary>
		/// Frees memory -it does not affect the original on HDD Data...
		/// </summary>
		/// <param name="_resmgr">Resource manager.</param>
		public override void UnLoad(ResourceManager _resmgr)
		{
			if (mSceneDoc == null) return;

			// Dropping the document makes the next GetScene read the file again.
			mSceneDoc = null;
		}

		#endregion
	}
}

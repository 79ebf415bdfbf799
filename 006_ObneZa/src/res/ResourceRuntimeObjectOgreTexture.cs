using Phase.NET.Base;

///\file ResourceRuntimeObjectOgreTexture.cs

namespace ObneZa.res
{
	///\brief a resource object for texture files
	///\ingroup resourceframework
	public class ResourceRuntimeObjectOgreTexture : ResourceRuntimeObject
	{
		///\brief Constructor
		public ResourceRuntimeObjectOgreTexture(string _token, string _filename)
			: base(_token, _filename)
		{
			mResourceType = ResourceType.OgreTexture;
		}

		///\brief load (not required for texture files)
		public override void Load(ResourceManager _resmgr)
		{
			// The texture file is not read here, so the object is marked loaded without any work.
			Loaded = true;

			return;
		}

		///\brief unload method (an empty method)
		public override void UnLoad(ResourceManager _resmgr)
		{
			return;
		}
	}
}

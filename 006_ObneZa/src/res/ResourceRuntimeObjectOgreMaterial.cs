/*
 * Resource entry for an Ogre material. Load only marks it loaded without reading the file, and
 * UnLoad does nothing.
 */
using System;

namespace ObneZa.res
{
    public class ResourceRuntimeObjectOgreMaterial : ResourceRuntimeObject
    {
        public ResourceRuntimeObjectOgreMaterial(String _token, String _filename) : 
            base(_token, _filename)
        {
            mResourceType = ResourceType.OgreMaterial;
        }


        public override void Load(ResourceManager _resmgr)
        {
            Loaded = true;
        }

        public override void UnLoad(ResourceManager _resmgr)
        {
        }
    }
}

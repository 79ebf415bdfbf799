/*
 * Resource entry of type OgreFont. Load marks it loaded without reading the file, and UnLoad does
 * nothing, so Loaded stays set after an unload.
 */
using ObneZa.AdvSys;
using ObneZa.AdvType;

namespace ObneZa.res
{
    public class ResourceRuntimeObjectOgreFont : ResourceRuntimeObject
    {
        // ****************************************************************

        public ResourceRuntimeObjectOgreFont(string _token, string _filename) : base(_token, _filename)
        {
            mResourceType = ResourceType.OgreFont;
        }

        // ****************************************************************

        public override void Load(ResourceManager _resmgr)
        {
            // No data is read here; the token and filename given to the constructor only go to the
            // base.
            Loaded = true;
        }

        public override void UnLoad(ResourceManager _resmgr)
        {
        }

        // ****************************************************************

    } // class
} // namespace

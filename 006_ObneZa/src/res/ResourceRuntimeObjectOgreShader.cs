/*
 * Resource entry for an OGRE shader, tagged with ResourceType.OgreShader. Load only marks it as
 * loaded and reads nothing from its file name. UnLoad does nothing, so Loaded keeps its value
 * after unloading.
 */
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using ObneZa.AdvSys;
using ObneZa.res;

namespace ObneZa.res
{
    /// <summary>
    /// stellt einen OGRE-shader als Ressource dar
    /// </summary>
    // ************************************************************ 
    public class ResourceRuntimeObjectOgreShader : ResourceRuntimeObject
    // ************************************************************ 
    {

        // ------------------------------------------------------------------------
        public ResourceRuntimeObjectOgreShader(string _token, string _filename)
            : base(_token, _filename)
        // ------------------------------------------------------------------------
        {
            mResourceType = ResourceType.OgreShader;
        }

        // ------------------------------------------------------------------------
        public override void Load(ResourceManager _resmgr)
        // ------------------------------------------------------------------------
        {
             
            // No shader data is read or stored; the resource only counts as loaded for whoever
            // checks Loaded.
            this.Loaded = true;
        }

        // ------------------------------------------------------------------------
        public override void UnLoad(ResourceManager _resmgr)
        // ------------------------------------------------------------------------
        {
        }
  
    }
}

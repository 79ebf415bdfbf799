/*
 * Resource entry typed as binary whose Load only flags it as loaded without reading its file, and
 * whose UnLoad leaves everything, including Loaded, as it was.
 */
namespace ObneZa.res
{
    public class ResourceRuntimeObjectAdvObjectList : ResourceRuntimeObject
    {
        public ResourceRuntimeObjectAdvObjectList(string _token, string _filename)
            : base(_token, _filename)
        {
            mResourceType = ResourceType.Binary;
        }


        #region ResourceRuntimeObject Members

        public override void Load(ResourceManager _resmgr)
        {
            Loaded = true;
        }

        public override void UnLoad(ResourceManager _resmgr)
        {

        }

        #endregion
    }
}

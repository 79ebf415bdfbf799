/*
 * Resource entry of type Ogre3DModel whose nested Mesh class has no members. Get3DModel calls Load
 * and returns the mMesh field. Load sets Loaded to true while mMesh is null and creates nothing,
 * and UnLoad does nothing.
 */
namespace ObneZa.res
{
    using System.Runtime.CompilerServices;

    public class ResourceRuntimeObjectOgre3DModel : ResourceRuntimeObject
    {
        private Mesh mMesh;

        public ResourceRuntimeObjectOgre3DModel(string _token, string _filename) : base(_token, _filename)
        {
            this.mResourceType = ObneZa.res.ResourceType.Ogre3DModel;
            this.mMesh = null;
        }

        public Mesh Get3DModel(ResourceManager _resmgr)
        {
            this.Load(_resmgr);
            return this.mMesh;
        }

        public override void Load(ResourceManager _resmgr)
        {
            if (this.mMesh == null)
            {
                this.Loaded = true;
            }
        }

        public override void UnLoad(ResourceManager _resmgr)
        {
        }

        public class Mesh
        {
        }
    }
}

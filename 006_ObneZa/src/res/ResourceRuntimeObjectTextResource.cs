/*
 * Loads a list of text ID objects from an XML file on first use and keeps it until UnLoad. Load
 * does nothing while a list is held. A failed load logs a warning, leaves the list null and still
 * sets Loaded, so each later Load tries the file again.
 */
namespace ObneZa.res
{
    using System;
    using System.Collections.Generic;
    using Phase.NET.Base;
    using Phase.NET.Modules;
    using ObneZa.libfunc;

    public class ResourceRuntimeObjectTextResource : ResourceRuntimeObject
    {
        private List<TextIDBaseObject> mTextResource;

        public ResourceRuntimeObjectTextResource(String _token,
                                                 String _filename)
            : base(_token, _filename)
        {
            mResourceType = ResourceType.TextResource;

            mTextResource = null;

        }



        public List<TextIDBaseObject> GetTextResource(ResourceManager _resmgr)
        {
            // May return null when the XML file could not be read.
            Load(_resmgr);

            return mTextResource;
        }

        public override void Load(ResourceManager _resmgr)
        {
            if (mTextResource != null)
            {
                //the resource is already loaded, ignore
                return;
            }

            // The stored filename is passed through the resource manager's ModifyPath before the
            // text loader reads it.
            mTextResource = _resmgr.Texid.LoadTextIDBaseListFromXMLFile(_resmgr.ModifyPath(mFilename));
            if (mTextResource == null)
            {
                BLLog.Warning("ResourceRuntimeObjectTextResource.Load: Could not load TextID XML. Filename: <"+ mFilename + ">");
            }

            Loaded = true;
        }

        public override void UnLoad(ResourceManager _resmgr)
        {
            if (mTextResource == null)
            {
                //the resource is not loaded, ignore
                return;
            }

            // Clearing and dropping the list makes the next Load read the file again; Loaded is
            // not reset here.
            mTextResource.Clear();
            mTextResource = null;
        }
    }
}

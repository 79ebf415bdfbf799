/*
 * Wraps an XML resource file that is parsed on first request. GetXMLDocument calls Load, which
 * reads the file through the resource manager's path mapping and stream helper into an
 * XmlDocument. Later calls return the same document until UnLoad drops it.
 */
using System.IO;

using Phase.NET.Base;

using System.Xml;

namespace ObneZa.res
{
	public class ResourceRuntimeObjectXML : ResourceRuntimeObject
	{
        private XmlDocument mXmlDoc;

        public ResourceRuntimeObjectXML(string _token, string _filename)
            : base(_token, _filename)
		{
            mResourceType = ResourceType.XML;
            mXmlDoc = null;
        }

        public XmlDocument GetXMLDocument(ResourceManager _resmgr)
        {
            Load(_resmgr);
            return mXmlDoc;
        }

        public override void Load(ResourceManager _resmgr)
        {
            // A document already present, even one that failed to parse, is kept, so Load does not
            // retry.
            if (mXmlDoc != null) return;

            mXmlDoc = new XmlDocument();
            // Setting no resolver stops the document from fetching external resources such as DTDs
            // or entities.
            mXmlDoc.XmlResolver = null;
            try
            {
                byte[] lBuffer = File.ReadAllBytes(_resmgr.ModifyPath(mFilename));
                Stream lStream = ResourceManager.GetStreamReader(lBuffer);
                mXmlDoc.Load(lStream);
            }
            catch
            {
                // A read or parse failure is only logged. The empty document stays and Loaded is
                // still set, so callers get a document with no content instead of an exception.
                BLLog.Warning("ResourceRuntimeObjectXML.Load: Could not create XmlDocument. Filename: <" + mFilename + ">");
            }

            Loaded = true;
        }

        public override void UnLoad(ResourceManager _resmgr)
        {
            if (mXmlDoc == null) return;

            mXmlDoc = null;
        }
    }
}

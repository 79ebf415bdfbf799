using Phase.NET.Base;
using Phase.NET.Modules;

namespace ObneZa.libfunc
{
    /// <summary>
    /// Base class whose virtual XML_ReadData reads nothing from the node unless overridden.
    /// </summary>
    public class LevelObject
    {
        public LevelObject()
        {
        }

        public virtual void XML_ReadData(System.Xml.XmlNode _node)
        {
        }
    }
}

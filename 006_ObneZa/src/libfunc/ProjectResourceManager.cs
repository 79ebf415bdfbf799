/*
 * Holds project resource entries by token and saves them to or loads them from XML. Saving copies
 * the dictionary values into a ProjectResourceManagerData list and serializes it. The serializer
 * is told about the file and database content types, so derived entries round-trip. Loading clears
 * the current content, deserializes the list and re-keys each entry by its mToken.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Phase.NET.Base;

namespace ObneZa.libfunc
{
    // +------------------------------------------------------------------------
    [Serializable()]
    // ************************************************************ 
    public class ProjectResourceManager
    // ************************************************************ 
    {

        /// <summary>
        /// Keyed by each entry's mToken; keys are unique, so adding an existing token throws.
        /// </summary>
        public Dictionary<string, ProjectResourceContentBase> mContentList;
        // ---------------------------------------------------------------------

        // ------------------------------------------------------------------------
        public ProjectResourceManager()
        // ------------------------------------------------------------------------
        {
            mContentList = new Dictionary<string,ProjectResourceContentBase>();
        }

        // ------------------------------------------------------------------------
        public void ClearContent()
        // ------------------------------------------------------------------------
        {
            mContentList.Clear();
        }

        // ------------------------------------------------------------------------
        public void SaveToXML(string _filename)
        // ------------------------------------------------------------------------
        {
            ProjectResourceManagerData _data = CreateDataObject();

            XmlWriterSettings _settings = new XmlWriterSettings();
            // Entitizing newlines keeps line breaks inside text values intact when the file is
            // read back.
            _settings.NewLineHandling = NewLineHandling.Entitize;
            _settings.OmitXmlDeclaration = true;
            _settings.Indent = true;
            XmlWriter _xmlWriter = XmlWriter.Create(_filename, _settings);
            
            // The extra types let XmlSerializer write ProjectResourceContentFile and
            // ProjectResourceContentDatabase entries held in a list typed as the base class.
            XmlSerializer _serializer = new XmlSerializer(_data.GetType(), GetXMLSerializationTypes());
            try
            {
                _serializer.Serialize(_xmlWriter, _data);
            }
            catch
            {
                // Any serialization error is replaced by one exception naming the file; the inner
                // error is not kept.
                throw new Exception("Serialization failed ! (" + _filename + ")");
            }
            _xmlWriter.Close();
        }

        // ------------------------------------------------------------------------
        public void LoadFromXML(string _filename)
        // ------------------------------------------------------------------------
        {

            ProjectResourceManagerData _data;

            // Loading replaces the current content instead of merging with it, so clearing must
            // happen before the entries are added.
            ClearContent();

           
            XmlReaderSettings _settings = new XmlReaderSettings();

            XmlReader _xmlReader = XmlReader.Create(_filename, _settings);

            XmlSerializer _serializer = new XmlSerializer(typeof(ProjectResourceManagerData), GetXMLSerializationTypes());
            _data = (ProjectResourceManagerData)_serializer.Deserialize(_xmlReader);
            _xmlReader.Close();            

            // The entries are keyed by mToken; a file with two entries sharing a token throws
            // ArgumentException partway through, leaving only the earlier entries loaded.
            this.RelocateFromDataObject(_data);
        }

        // ---------------------------------------------------------------------
        public ProjectResourceManagerData CreateDataObject()
        // ---------------------------------------------------------------------
        {
            ProjectResourceManagerData _data = new ProjectResourceManagerData();
            this.WriteDataObject(_data);
            return _data;
        }

        // ---------------------------------------------------------------------
        public void WriteDataObject(ProjectResourceManagerData _dataobj)
        // ---------------------------------------------------------------------
        {
            // A null target throws; the message is the same generic one used in the other data
            // routines.
            if (_dataobj == null)
            {
                throw new Exception("Wrong parameter type");
            }
            ProjectResourceManagerData _data = _dataobj;

            // Entries are appended to whatever the target list already holds, so a reused data
            // object would collect duplicates. Dictionary order decides the order in the file.
            foreach (ProjectResourceContentBase _content in mContentList.Values)
            {
                _data.mContentList.Add(_content);
            }          
        }

        // ------------------------------------------------------------------------
        public void RelocateFromDataObject(ProjectResourceManagerData _dataobj)
        // ------------------------------------------------------------------------
        {
            if (_dataobj == null)
            {
                throw new Exception("Wrong parameter type");
            }

            ProjectResourceManagerData _data = _dataobj;
            foreach (ProjectResourceContentBase _content in _data.mContentList)
            {
                mContentList.Add(_content.mToken, _content);
            }
        }

        // ---------------------------------------------------------------------
        public System.Type[] GetXMLSerializationTypes()
        // ---------------------------------------------------------------------
        {
            // The same list is used for both saving and loading, so new content subclasses must be
            // added here to be readable and writable.
            Type[] _typelist = 
            {
                typeof(ProjectResourceManagerData),     // ROOT NODE
 
                typeof(ProjectResourceContentBase),
                    typeof(ProjectResourceContentFile),
                    typeof(ProjectResourceContentDatabase)
            };

            return _typelist;

        }


        // ------------------------------------------------------------------------
        public void AddResourceFile(string _token, string _title, string _resourcelocation)
        // ------------------------------------------------------------------------
        {
            ProjectResourceContentFile _contentfile = new ProjectResourceContentFile(_token, _title, _resourcelocation);
            // A token that is already present makes Dictionary.Add throw ArgumentException.
            mContentList.Add(_contentfile.mToken, _contentfile);
        }

        // ------------------------------------------------------------------------
        public ProjectResourceContentFile GetResourceFile(string _token)
        // ------------------------------------------------------------------------
        {
            ProjectResourceContentBase _file;
            // An unknown token leaves _file null, and the cast returns null. A token that holds a
            // non-file entry, such as database content, makes the cast throw InvalidCastException.
            this.mContentList.TryGetValue(_token, out _file);
            return (ProjectResourceContentFile)_file;
        }

    }

    // +------------------------------------------------------------------------
    [Serializable()]
    // ************************************************************ 
    public class ProjectResourceManagerData
    // ************************************************************ 
    {
        /// <summary>
        /// XmlSerializer does not serialize Dictionary types, so the content is stored in the XML
        /// as this list.
        /// </summary>
        public List<ProjectResourceContentBase> mContentList;
        // ---------------------------------------------------------------------

        // ------------------------------------------------------------------------
        public ProjectResourceManagerData()
        // ------------------------------------------------------------------------
        {
            mContentList = new List<ProjectResourceContentBase>();
        }
    }


}

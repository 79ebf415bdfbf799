/*
 * Holds the editable set of combine definitions and reads and writes it as XML. Each Item names
 * one definition: a use action identified by a token, or a combine of two numeric IDs, plus an
 * ordered list of CombineResult objects. Items are looked up by Name with a linear scan, and
 * CreateCombine refuses a name already present. Serialize writes the whole list with
 * XmlSerializer, which hands each Item to its own WriteXml. Deserialize reads it back through
 * ReadXml, which must consume elements in exactly the order WriteXml produced them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.IO;

namespace ObneZa.combineengine
{
  public class CombineList
  {
    // -----------------------------------------------------------------------

    public class Item : IXmlSerializable
    {
      // ---------------------------------------------------------------------

      public string Name; // name for identification. This will be used in the IDE.

      public CombineActionType Action; // Type of combine
      public string UseToken; // ID with which the Combine Use-Action will be identified  (optional, if no default set )
      public int CombineID1; // ID 1 with which the Combine Action/Use will be identified (optional, if no default set )
      public int CombineID2; // ID 2 with which the Combine Action/Use will be identified (optional, if no default set )

      /// <summary>
      /// Order matters: CombineManager runs the results in list order, and MoveUpResult and
      /// MoveDownResult reorder them.
      /// </summary>
      public List<CombineResult> ResultList; // List with results

      // ---------------------------------------------------------------------
      // Construction

      public Item()
      {
        ResultList = new List<CombineResult>();
      }

      // ---------------------------------------------------------------------
      // List of results

      public override string ToString()
      {
        return Name;
      }

      public void AddResult(CombineResult _result)
      {
        ResultList.Add(_result);
      }

      public void RemoveResult(CombineResult _result)
      {
        ResultList.Remove(_result);
      }

      public void MoveUpResult(CombineResult _result)
      {
        // IndexOf finds the first occurrence; a result not in the list is ignored, as is moving
        // the first one up.
        int pos = ResultList.IndexOf(_result);
        if (pos < 0) return;

        int newpos = pos - 1;
        if (newpos < 0) return; // nothing to do

        Swap(pos, newpos);
      }

      public void MoveDownResult(CombineResult _result)
      {
        int pos = ResultList.IndexOf(_result);
        if (pos < 0) return;

        // Moving the last result down does nothing; e.g. with 3 results, index 2 would become 3,
        // which is not below Count.
        int newpos = pos + 1;
        if (newpos >= ResultList.Count) return; // nothing to do

        Swap(pos, newpos);
      }

      private void Swap(int _pos1, int _pos2)
      {
        CombineResult temp = ResultList[_pos1];
        ResultList[_pos1] = ResultList[_pos2];
        ResultList[_pos2] = temp;
      }

      // ---------------------------------------------------------------------
      // Serialization implementation for IXmlSerializable

      public XmlSchema GetSchema()
      {
        return null;
      }

      /// <summary>
      /// Expects the same element sequence WriteXml writes: Name, ActionType, UseToken, ID1, ID2,
      /// then ResultList; a missing or reordered element makes ReadElementString throw, and a
      /// non-numeric ID makes int.Parse throw.
      /// </summary>
      public void ReadXml(XmlReader reader)
      {
        // Steps past the Item's own start element, which XmlSerializer wrote around WriteXml's
        // content.
        reader.ReadStartElement();
        Name = reader.ReadElementString("Name");
        Action = CodeUtils.Parse.Enum<CombineActionType>(reader.ReadElementString("ActionType"));
        UseToken = reader.ReadElementString("UseToken");
        CombineID1 = int.Parse(reader.ReadElementString("ID1"));
        CombineID2 = int.Parse(reader.ReadElementString("ID2"));

        // The count attribute is read while the reader still sits on the ResultList start tag, and
        // it alone decides how many results are read.
        int count = int.Parse(reader.GetAttribute("count"));
        reader.ReadStartElement("ResultList");
        ResultList.Clear();

        for (int i = 0; i < count; i++)
        {
          // Each result element carries its type's name, XmlSerializer's default root name, so the
          // element name prefixed with this namespace selects the CombineResult subclass; only
          // types in that namespace that Type.GetType can reach are found.
          Type t = Type.GetType("ObneZa.combineengine." + reader.Name);
          XmlSerializer serializer = new XmlSerializer(t);
          CombineResult obj = (CombineResult)serializer.Deserialize(reader);
          ResultList.Add(obj);
        }
        // With zero results the writer emits an empty ResultList element, which ReadStartElement
        // already consumed; only a non-empty list leaves an end tag to read here.
        if ((reader.LocalName == "ResultList") && (reader.NodeType == XmlNodeType.EndElement))
          reader.ReadEndElement();

        // Closes the Item element.
        reader.ReadEndElement();
      }

      /// <summary>
      /// Writes only the inner content; XmlSerializer supplies the surrounding Item element.
      /// </summary>
      public void WriteXml(XmlWriter writer)
      {
        writer.WriteElementString("Name", Name);
        writer.WriteElementString("ActionType", Action.ToString());
        writer.WriteElementString("UseToken", UseToken);
        writer.WriteElementString("ID1", CombineID1.ToString());
        writer.WriteElementString("ID2", CombineID2.ToString());

        writer.WriteStartElement("ResultList");
        // The count tells ReadXml how many result elements follow.
        writer.WriteAttributeString("count", ResultList.Count.ToString());
        foreach (CombineResult result in ResultList)
        {
          // One serializer per runtime type, so each subclass writes its own fields under its own
          // element name.
          XmlSerializer serializer = new XmlSerializer(result.GetType());
          serializer.Serialize(writer, result);
        }
        writer.WriteEndElement();
      }
    }

    // -----------------------------------------------------------------------

    public List<Item> Combines { get { return mCombines; } }

    // -----------------------------------------------------------------------

    private List<Item> mCombines;

    // -----------------------------------------------------------------------
    // Construction
    
    public CombineList()
    {
      mCombines = new List<Item>();
    }

    // -----------------------------------------------------------------------
    // Operations on act list

    public Item CreateCombine(string _name)
    {
      // A duplicate name is refused with null, which keeps names unique for GetCombine, since that
      // returns only the first match.
      Item action = GetCombine(_name);
      if (action != null)
        return null;

      action = new Item();
      action.Name = _name;
      mCombines.Add(action);

      return action;
    }

    public Item GetCombine(string _name)
    {
      foreach (Item act in mCombines)
      {
        if (act.Name == _name)
          return act;
      }

      return null;
    }

    public void DeleteCombine(string _name)
    {
      Item action = GetCombine(_name);
      // An unknown name gives null, which the overload below ignores.
      DeleteCombine(action);
    }

    public void DeleteCombine(Item _item)
    {
      if (_item == null) return;
      mCombines.Remove(_item);
    }

    // -----------------------------------------------------------------------
    // Serialization

    public bool Serialize(string _filename)
    {
      XmlWriterSettings settings = new XmlWriterSettings();
      // Entitize writes line breaks inside text as character references, so they survive being
      // read back.
      settings.NewLineHandling = NewLineHandling.Entitize;
      settings.OmitXmlDeclaration = true;
      settings.Indent = true;

      // The writer is created outside the try, so a file that cannot be opened throws to the
      // caller instead of returning false.
      XmlWriter xmlwriter = XmlWriter.Create(_filename, settings);

      XmlSerializer serializer = new XmlSerializer(typeof(List<Item>));
      try
      {
        // Only errors during serialization turn into false; the finally closes the writer in
        // either case.
        serializer.Serialize(xmlwriter, Combines);
      }
      catch
      {
        return false;
      }
      finally
      {
        xmlwriter.Close();
      }

      return true;
    }

    // -----------------------------------------------------------------------

    public bool Deserialize(string _filename)
    {
      XmlReaderSettings settings = new XmlReaderSettings();
      settings.IgnoreWhitespace = true;
      settings.IgnoreComments = true;
      XmlReader xmlreader = XmlReader.Create(_filename, settings);

      XmlSerializer serializer = new XmlSerializer(typeof(List<Item>));
      try
      {
        // mCombines is replaced only after a complete read, so on failure the previous list stays;
        // exceptions thrown inside ReadXml also arrive at this catch.
        mCombines = (List<Item>)serializer.Deserialize(xmlreader);
      }
      catch (Exception)
      {
        return false;
      }
      finally
      {
        xmlreader.Close();
      }

      return true;
    }
  }
}

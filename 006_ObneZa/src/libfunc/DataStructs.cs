/*
 * Plain data holders for text entries and project resources, each with a copy constructor and a
 * virtual CopyMe. TextIDDatabaseObject extends the tag/text pair with an access count, a status
 * and an export field. It overrides CopyMe, so copying through a base reference keeps the derived
 * type and its extra fields. ObjectComparer orders text entries by tag.
 */
using System;
using System.Collections.Generic;

namespace ObneZa.libfunc
{
  // -----------------------------------------------------------------------
  // Represent a text ID and all included strings
  public class TextIDBaseObject
  {
    public string mTag;
    public string mText;

    public TextIDBaseObject()
    {
      mTag = "";
      mText = "";
    }
    public TextIDBaseObject(string _tag, string _text)
    {
      mTag = _tag;
      mText = _text;
    }
    public TextIDBaseObject(TextIDBaseObject _obj)
    {
      mTag = _obj.mTag;
      mText = _obj.mText;
    }
    /// <summary>
    /// Copies the field values; strings are immutable, so original and copy can change
    /// independently.
    /// </summary>
    public virtual TextIDBaseObject CopyMe()
    {
      TextIDBaseObject obj = new TextIDBaseObject(this);
      return obj;
    }


    // ---------------------------------------------------------------------
    // Comparer for sorting lists

    public class ObjectComparer : IComparer<TextIDBaseObject>
    {
      public int Compare(TextIDBaseObject x, TextIDBaseObject y)
      {
        // Culture-sensitive comparison of mTag; a null tag sorts before any non-null one, equal
        // tags give 0, and a null entry throws NullReferenceException.
        return string.Compare(x.mTag, y.mTag);
      }
    }
  }

  // -----------------------------------------------------------------------
  // Represent a text ID and all included strings

  public class TextIDDatabaseObject : TextIDBaseObject
  {
   
    public int mAccessCount;
    public string mStatus;
    public string mExportField;

    public TextIDDatabaseObject()
      : base ()
    {
      mAccessCount = 0;
      mStatus = "";
      // New entries start with access count 0, an empty status and the export field "yes".
      mExportField = "yes";
    }
    /// <summary>
    /// The parameter order puts status before access count, unlike the field order.
    /// </summary>
    public TextIDDatabaseObject(string _tag, string _text, string _status, int _access, string _export)
      : base (_tag, _text)
    {
      mStatus = _status;
      mAccessCount = _access;
      mExportField = _export;
    }
    public TextIDDatabaseObject(TextIDDatabaseObject _obj)
      : base (_obj)
    {
      mAccessCount = _obj.mAccessCount;
      mStatus = _obj.mStatus;
      mExportField = _obj.mExportField;
    }
    public override TextIDBaseObject CopyMe()
    {
      TextIDDatabaseObject obj = new TextIDDatabaseObject(this);
      return obj;
    }
  }

  // -----------------------------------------------------------------------

  [Serializable]
  public class ProjectResourceContentBase
  {
    public string mTitleText;
    public string mToken;

    public ProjectResourceContentBase()
    {
      // "not-set" marks a token and title that were never given.
      mToken = "not-set";
      mTitleText = "not-set";
    }
    public ProjectResourceContentBase(string _token, string _title)
    {
      mToken = _token;
      mTitleText = _title;
    }
    public ProjectResourceContentBase(ProjectResourceContentBase _obj)
    {
      mToken = _obj.mToken;
      mTitleText = _obj.mTitleText;
    }
    public virtual ProjectResourceContentBase CopyMe()
    {
      ProjectResourceContentBase obj = new ProjectResourceContentBase(this);
      return obj;
    }
  }

}

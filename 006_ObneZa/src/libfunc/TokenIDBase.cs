using Phase.NET;
using System;

namespace ObneZa.libfunc
{
  /// <summary>
  /// This is just a Token-ID base object.
  /// </summary>
  [Serializable]
  public class TokenIDBase
  {
    public const int ILLEGAL_ID = -1;
    public const string ILLEGAL_TOKEN = "not-set";
    public const int MAXIMUM_ID = 999999;
    public string mToken;
    public int mID;

    /// <summary>
    /// This is one shared, mutable instance. ChangeID on it affects every user of STRAY.
    /// </summary>
    public static TokenIDBase STRAY = new TokenIDBase(-1, "Stray objects");

    /// <summary>
    /// The defaults equal ILLEGAL_TOKEN and ILLEGAL_ID.
    /// </summary>
    public TokenIDBase()
    {
      this.mToken = "not-set";
      this.mID = -1;
    }

    public TokenIDBase(int _id, string _token)
    {
      this.mToken = _token;
      this.mID = _id;
    }

    public TokenIDBase(TokenIDBase _obj)
    {
      this.mID = _obj.mID;
      this.mToken = _obj.mToken;
    }

    /// <summary>
    /// Clone self, works like the copy constructor but returns a new object.
    /// </summary>
    /// <returns></returns>
    public virtual TokenIDBase CopyMe()
    {
      return new TokenIDBase(this);
    }

    /// <summary>
    /// This function will replace the ID of an object and leave everything else alone.
    /// Should only used with caution in the case where you really know what you are doing.
    /// </summary>
    /// <param name="_newid"></param>
    public void ChangeID(int _newid)
    {
      this.mID = _newid;
    }

    /// <summary>
    /// An unset object prints "not-set", and a null token makes this return null.
    /// </summary>
    public override string ToString()
    {
      return this.mToken;
    }
  }
}

/*
 * A serializable record pairing an object token with a seen count. It offers constructors for
 * empty, token-only, counted and copied instances. CopyMe builds its copy through the copy
 * constructor.
 */
using System;

namespace ObneZa.AdvSys
{
  [Serializable]
  public class SeenObjectBase
  {
    /// <summary>
    /// The count starts at 0 in every constructor except the counted one and the copy constructor.
    /// </summary>
    public int mSeenCount;
    public string mSeenObjectToken;

    public SeenObjectBase()
    {
      this.mSeenCount = 0;
      this.mSeenObjectToken = (string) null;
    }

    public SeenObjectBase(string _token)
    {
      this.mSeenCount = 0;
      this.mSeenObjectToken = _token;
    }

    public SeenObjectBase(int count, string _token)
    {
      this.mSeenCount = count;
      this.mSeenObjectToken = _token;
    }

    /// <summary>
    /// Dereferences _obj, so a null argument throws NullReferenceException.
    /// </summary>
    public SeenObjectBase(SeenObjectBase _obj)
    {
      this.mSeenCount = _obj.mSeenCount;
      this.mSeenObjectToken = _obj.mSeenObjectToken;
    }

    /// <summary>
    /// Clone self, works like the copy constructor but returns a new object.
    /// </summary>
    /// <returns></returns>
    public virtual SeenObjectBase CopyMe()
    {
      return new SeenObjectBase(this);
    }
  }
}

using ObneZa.Enty;

namespace ObneZa.AdvSys
  {
  /// <summary>
  /// Tack ObjectBase: derived base class for the manageable entity class to store world related dynamic object data.
  /// Adds a token identifier for world manager internal use to store the objects entity type,
  /// and abstracts the copy constructor to a function to allow proper polymorphic calling during entity manager object cloning.
  /// </summary>
  public class Tacked_ObjectBase : EntyBase
    {
    /// <summary>
    /// Every constructor sets Base, the clone constructor included; the source's value is never
    /// copied.
    /// </summary>
    public Tacked_Manager.TackerType mTackerType;

    /// <summary>
    /// ObjectBase constructor: creates a new base object instance.
    /// </summary>
    public Tacked_ObjectBase() : base()
      {
      this.mTackerType = Tacked_Manager.TackerType.Base;
      }

    /// <summary>
    /// ObjectBase constructor: creates a new base object instance.
    /// </summary>
    /// <param name="_unique_id">the unique id for this instance</param>
    public Tacked_ObjectBase(ulong _unique_id)
      : base(_unique_id)
      {
      this.mTackerType = Tacked_Manager.TackerType.Base;
      }

    /// <summary>
    /// ObjectBase constructor: creates a new base object instance as a clone from an existing source instance.
    /// </summary>
    /// <param name="_obj">the source instance to clone from</param>
    public Tacked_ObjectBase(Tacked_ObjectBase _obj)
      : base(_obj)
      {
      this.mTackerType = Tacked_Manager.TackerType.Base;
      }

    /// <summary>
    /// ObjectBase general method to clone a entity instance.
    /// </summary>
    /// <returns>the cloned object</returns>
    public virtual Tacked_ObjectBase CopyMe()
      {
      // Builds a Tacked_ObjectBase even for derived instances, so a derived class must override
      // CopyMe to keep its type.
      return new Tacked_ObjectBase(this);
      }

    }
  }

namespace ObneZa.Enty
  {
  /// <summary>
  /// dynamic world object: base class of dynamic entities in the world. a unique id is the minimum requirement.
  /// </summary>
  public class EntyBase
    {

    public enum EntyDataAccess { EntyPublic, EntyPrivate }
    
    /// <summary>
    /// 0 marks an entity that has no assigned id.
    /// </summary>
    public const ulong UniqueIDInvalidValue = 0;
    protected EntyDataAccess mEntyDataAccessValue;
    protected ulong mUniqueID;
    
    public EntyDataAccess EntyDataAccessValue
      {
      get { return mEntyDataAccessValue; }
      set { mEntyDataAccessValue = value; }
      }
    public ulong UniqueID
      {
      get { return mUniqueID; }
      set { mUniqueID = value; }
      }

    /// <summary>
    /// entity constructor: create a new instance of #EntyBase#
    /// </summary>
    public EntyBase()
      {
      // A new entity has no id until one is assigned and is public by default.
      this.mUniqueID = UniqueIDInvalidValue;
      this.mEntyDataAccessValue = EntyDataAccess.EntyPublic;
      }

    /// <summary>
    /// entity constructor: create a new instance of #EntyBase#
    /// </summary>
    /// <param name="_unique_id">the unique id for this specific instance</param>
    public EntyBase(ulong _unique_id)
      {
      this.mUniqueID = _unique_id;
      this.mEntyDataAccessValue = EntyDataAccess.EntyPublic;
      }

    /// <summary>
    /// entity constructor: create a new instance of #EntyBase#
    /// </summary>
    /// <param name="_unique_id">the unique id for this specific instance</param>
    /// <param name="_access">selects private or public access rights to the instance.</param>
    public EntyBase(ulong _unique_id, EntyDataAccess _access)
      {
      this.mUniqueID = _unique_id;
      this.mEntyDataAccessValue = _access;
      }

    /// <summary>
    /// entity constructor: create a new instance of #EntyBase# as a clone from an existing instance
    /// </summary>
    /// <param name="_obj">the instance to clone details off</param>
    public EntyBase(EntyBase _obj)
      {
      // A clone never inherits the source's id, so two instances cannot share one through copying;
      // the caller assigns a new id. Only the access setting is copied.
      this.mUniqueID = UniqueIDInvalidValue;
      this.mEntyDataAccessValue = _obj.EntyDataAccessValue;
      }

    }
  }

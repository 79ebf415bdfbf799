/*
 * Ordered list of named, typed properties under a numeric id. AddProperty appends without checking
 * for duplicate names, so a name can appear twice.
 */
using System.Collections.Generic;

namespace Phase.NET.Modules {
  public class PropertySet {
    private ushort mId;
    private List<KeyValuePair<string, PropertyType>> mProperties;
    public ushort Id { get { return this.mId; } }
    /// <summary>
    /// Callers get a read-only wrapper over the live list, which shows later additions. Changes can
    /// only come through AddProperty.
    /// </summary>
    public IList<KeyValuePair<string, PropertyType>> Properties { get { return this.mProperties.AsReadOnly(); } }
    public PropertySet(ushort _id) {
      this.mId = _id;
      this.mProperties = new List<KeyValuePair<string, PropertyType>>();
    }
    public void AddProperty(string _name, PropertyType _type) {
      this.mProperties.Add(new KeyValuePair<string, PropertyType>(_name, _type));
    }
  }
}

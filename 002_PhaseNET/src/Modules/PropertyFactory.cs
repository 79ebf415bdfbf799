/*
 * Registry of property sets by numeric id. Define adds or replaces the set for an id, and GetSet
 * returns null for an unknown id.
 */
using System.Collections.Generic;

namespace Phase.NET.Modules {
  public class PropertyFactory {
    private Dictionary<ushort, PropertySet> mSets = new Dictionary<ushort, PropertySet>();
    public void Define(ushort _id, PropertySet _set) {
      this.mSets[_id] = _set;
    }
    public PropertySet GetSet(ushort _id) {
      PropertySet set;
      return this.mSets.TryGetValue(_id, out set) ? set : null;
    }
  }
}

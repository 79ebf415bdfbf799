/*
 * Builds message definitions for a PropertyFactory from an INI file. Each group whose name
 * contains NETMSG_TYPE_ followed by digits becomes a PropertySet keyed by those digits. Every key
 * in such a group, except one named type, becomes a property whose type comes from the first word
 * of its value. Groups that do not match the pattern are ignored.
 */
using System;
using System.Text.RegularExpressions;
using Phase.NET.Base;

namespace Phase.NET.Modules {
  public static class NetMessageParser {

    public static void InitFactory(PropertyFactory _factory, string _filename) {
      IniFile ini = new IniFile(_filename);
      ini.Read();
      // The pattern is not anchored, so X_NETMSG_TYPE_3 also matches, with id 3.
      var groupReg = new Regex(@"NETMSG_TYPE_(?<id>\d+)");
      var groupNames = ini.GetGroupNames();
      foreach(var groupName in groupNames) {
        var match = groupReg.Match(groupName);
        if(match.Success) {
          var tempId = match.Result("${id}");
          ushort netmsgid;

          // An id that does not fit in a ushort, such as 70000, falls back to 0.
          try { netmsgid = UInt16.Parse(tempId); } catch(Exception) { netmsgid = 0; }
          PropertySet set = new PropertySet(netmsgid);
          var groupKeys = ini.GetGroupKeys(groupName);

          foreach(var groupKey in groupKeys) {
            // Skipped in any letter case, for example Type or TYPE.
            if(groupKey.ToLower() == "type") { continue; }
            var typeName = ini.GetValue(groupName, groupKey);
            PropertyType value = PropertyType.None;
            var temp = typeName.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // Only the first space-separated word counts, so "UNSHORT 4" gives UNShort. A word not
            // listed leaves None, and the key is dropped.
            switch(temp[0]) {
              case "MEMBLOCK": value = PropertyType.Memblock; break;
              case "STRING": value = PropertyType.String; break;
              case "WSTRING": value = PropertyType.WString; break;
              case "UNBYTE": value = PropertyType.UNByte; break;
              case "SIBYTE": value = PropertyType.SIByte; break;
              case "UNSHORT": value = PropertyType.UNShort; break;
              case "SISHORT": value = PropertyType.SIShort; break;
              case "UNLONG": value = PropertyType.UNLong; break;
              case "SILONG": value = PropertyType.SILong; break;
              case "UINT64": value = PropertyType.UNInt64; break;
              case "SIINT64": value = PropertyType.SIInt64; break;
              case "SIFLOAT": value = PropertyType.SIFloat; break;
              case "SIDOUBLE": value = PropertyType.SIDouble; break;
              case "LBOOL": value = PropertyType.LBool; break;
            }
            if(value != PropertyType.None) {
              set.AddProperty(groupKey, value);
            }
          }
          // The set is defined even when no property was added to it.
          _factory.Define(netmsgid, set);
        }
      }
    }
  }
}

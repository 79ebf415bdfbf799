/*
 * Loads an INI-style text file into a linked list of line records that keeps comments, blank lines
 * and order, then indexes those records by group and key. Read fills the list and calls ParseLines
 * to rebuild the index. GetValue, GetGroupKeys and GetGroupNames read the index, SetValue updates
 * list and index together, and Write prints the list back out. The index and the list hold the
 * same IniLine objects, so changing a value through the index changes what Write emits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Phase.NET.Base;
namespace Phase.NET.Modules {
  public class IniFile {
    private string mFilename;
    /// <summary>
    /// Every line of the file in order; Write emits exactly this list.
    /// </summary>
    private LinkedList<IniLine> mLines;
    /// <summary>
    /// Maps each group name to its lines. Value lines that come before any header fall under the
    /// empty name.
    /// </summary>
    private Dictionary<string, IniGroup> mGroups;
    public IniFile(string _filename) {
      this.mFilename = _filename;
      this.mLines = new LinkedList<IniLine>();
      this.mGroups = new Dictionary<string, IniGroup>();
    }
    public void Read() {
      if(!System.IO.File.Exists(this.mFilename)) {
        throw new Exception("Ini file does not exist: " + this.mFilename);
      }
      // The patterns are tried in order: header, value, then comment text. A line that matches the
      // header pattern is therefore always read as a header.
      var rg_group = new Regex(@"^\s*\[(?<group>[_\d\w]+)\]\s*(?<comment>#.+)?");
      // For size = "10" # px, the key is size, the value is 10 and the comment is # px; the quotes
      // are optional and not kept. Without quotes, spaces before the # stay in the value: size =
      // 10 # px gives the value "10 ".
      var rg_value = new Regex(@"^\s*(?<key>\S+)\s*=\s*""?(?<value>[^#""\f\n\r\v]+)""?\s*(?<comment>#.+)?");
      var rg_justtext = new Regex(@"^\s*(?<comment>#.+)?");
      var rg_justwhitespace = new Regex(@"^\s*$");
      // Reads as ASCII. The old list is cleared only after the file has opened, so a failed open
      // leaves it intact.
      using(System.IO.TextReader reader = new System.IO.StreamReader(this.mFilename, Encoding.ASCII)) {
        this.mLines.Clear();
        Match match;
        string group;
        string key, value;
        IniLine line;
        string comment;
        while(true) {
          var nextln = reader.ReadLine();
          if(null == nextln) { break; }
          match = rg_group.Match(nextln);
          if(match.Success) {
            group = match.Result("${group}");
            // An absent comment group yields an empty string rather than null, and Write tests for
            // that.
            comment = match.Result("${comment}");
            line = new IniLine();
            line.Type = LineType.GroupDefinition;
            // A header line keeps the group name in Value; Key holds a fixed marker.
            line.Key = "Group";
            line.Value = group;
            line.Comment = comment;
            this.mLines.AddLast(line);
            continue;
          }
          match = rg_value.Match(nextln);
          if(match.Success) {
            key = match.Result("${key}");
            value = match.Result("${value}");
            comment = match.Result("${comment}");
            line = new IniLine();
            line.Type = LineType.ValueDefinition;
            line.Key = key;
            line.Value = value;
            line.Comment = comment;
            this.mLines.AddLast(line);
            continue;
          }
          match = rg_justtext.Match(nextln);
          if(match.Success) {
            comment = match.Result("${comment}");
            line = new IniLine();
            line.Type = LineType.JustText;
            line.Key = string.Empty;
            line.Value = string.Empty;
            line.Comment = comment;
            this.mLines.AddLast(line);
            continue;
          }
          match = rg_justwhitespace.Match(nextln);
          if(match.Success) {
            line = new IniLine();
            line.Type = LineType.JustText;
            line.Key = string.Empty;
            line.Value = string.Empty;
            line.Comment = string.Empty;
            this.mLines.AddLast(line);
            continue;
          }
          System.Console.WriteLine("PARSE ERROR: " + nextln);
        }
        reader.Close();
      }
      // Rebuilds the group index from the new list.
      ParseLines();
    }
    /// <summary>
    /// Walks the list once, tracking the name of the most recent header. Each value line goes into
    /// that group's Values, where a repeated key keeps the last line, and into its Sequence, where
    /// every occurrence stays. A header that appears twice reuses its group, so the two sections
    /// merge.
    /// </summary>
    internal void ParseLines() {
      this.mGroups.Clear();
      IniGroup group;
      string groupName = string.Empty;
      foreach(var line in this.mLines) {
        if(line.Type == LineType.ValueDefinition) {
          if(!this.mGroups.TryGetValue(groupName, out group)) {
            group = new IniGroup();
            group.Values = new Dictionary<string, IniLine>();
            group.Sequence = new List<IniLine>();
            this.mGroups.Add(groupName, group);
          }                    
          group.Values[line.Key] = line;
          group.Sequence.Add(line);          
        } else if(line.Type == LineType.GroupDefinition) {
          groupName = line.Value;
          // A header creates its group even when no value follows, so empty groups still appear in
          // GetGroupNames.
          if(!this.mGroups.TryGetValue(groupName, out group)) {
            group = new IniGroup();
            group.Values = new Dictionary<string, IniLine>();
            group.Sequence = new List<IniLine>();
            this.mGroups.Add(groupName, group);
          }
        }
      }
    }
		/// <summary>
		/// A null name writes back to the file that was read. The target is overwritten, in ASCII.
		/// </summary>
		public void Write (string _filename) {
			string filename = _filename;
			if (filename == null) { filename = this.mFilename; }
			using (System.IO.TextWriter writer = new System.IO.StreamWriter (filename, false, Encoding.ASCII)) {
				foreach(var line in this.mLines) {
					switch (line.Type) {
						// Lines added by SetValue have a null Comment, which is not equal to
						// string.Empty, so they take the else branch; a null argument formats as
						// nothing.
						case LineType.JustText: if(line.Comment == string.Empty) { writer.WriteLine (); } else { 
								writer.WriteLine ("{0}", line.Comment);
							} break;
						case LineType.GroupDefinition: if(line.Comment == string.Empty) {
								writer.WriteLine ("[{0}]", line.Value);
							} else {
								writer.WriteLine ("[{0}] {1}", line.Value, line.Comment);
							} break;
						case LineType.ValueDefinition: if(line.Comment == string.Empty) {
								// Values are always written in quotes, and Read strips the quotes
								// again.
								writer.WriteLine ("{0} = \"{1}\"", line.Key, line.Value);
							} else {
								writer.WriteLine ("{0} = \"{1}\" {2}", line.Key, line.Value, line.Comment);
							} break;
					}
				}
				writer.Close ();
			}
		}
    public string GetValue(string _group, string _key) {
      return GetValue(_group, _key, null);
    }
    /// <summary>
    /// Returns the default when the group or the key is missing. When a key repeats, the last one
    /// in the file is used.
    /// </summary>
    public string GetValue(string _group, string _key, string _default) {
      IniGroup group;
      if(!this.mGroups.TryGetValue(_group, out group)) { return _default; }
      IniLine line;
      if(!group.Values.TryGetValue(_key, out line)) { return _default; }
      return line.Value;
    }
    /// <summary>
    /// Also returns the default when the text does not parse as an Int32, for example abc or
    /// 99999999999.
    /// </summary>
    public int GetValue(string _group, string _key, int _default) {
      IniGroup group;
      if(!this.mGroups.TryGetValue(_group, out group)) { return _default; }
      IniLine line;
      if(!group.Values.TryGetValue(_key, out line)) { return _default; }
      int value;
      if(!Int32.TryParse(line.Value, out value)) { return _default; }
      return value;
    }
    public string[] GetGroupNames() {
      string[] names = new string[this.mGroups.Keys.Count];
      this.mGroups.Keys.CopyTo(names, 0);
      return names;
    }
    /// <summary>
    /// Returns keys in file order with duplicates included, or null for an unknown group.
    /// </summary>
    public string[] GetGroupKeys(string _group) {
      IniGroup group;
      if(!this.mGroups.TryGetValue(_group, out group)) { return null; }
      string[] keys = new string[group.Sequence.Count];
      var lines = group.Sequence.ToArray();
      int idx = 0;
      foreach(var line in lines) { keys[idx++] = line.Key; }
      return keys;
    }
    /// <summary>
    /// A new group is appended at the end of the list as a blank line followed by a header. A new
    /// key goes right after the group's last value line, or right after its header if it has no
    /// values. An existing key only has its Value replaced and keeps its comment and position.
    /// </summary>
    public void SetValue(string _group, string _key, string _value) {
      IniGroup group;
      IniLine line;
      LinkedListNode<IniLine> lastGroupLine = null;
      if(!this.mGroups.TryGetValue(_group, out group)) {
        group = new IniGroup();
        group.Values = new Dictionary<string, IniLine>();
        group.Sequence = new List<IniLine>();
        this.mGroups.Add(_group, group);
        line = new IniLine();
        line.Type = LineType.JustText;
        lastGroupLine = this.mLines.AddLast(line);
        line = new IniLine();
        line.Type = LineType.GroupDefinition;
        line.Key = "Group";
        line.Value = _group;
        lastGroupLine = this.mLines.AddLast(line);
      }
      if(!group.Values.TryGetValue(_key, out line)) {
        if(null == lastGroupLine) {
          if(group.Sequence.Count > 0) {
            // Find compares by reference, since IniLine does not override Equals, so this locates
            // the node that holds this exact line.
            lastGroupLine = this.mLines.Find(group.Sequence[group.Sequence.Count - 1]);
          } else {
            // The group has no values yet, so scan from the start for its header and insert right
            // after it.
            lastGroupLine = this.mLines.First;
            while(null != lastGroupLine) {
              if(lastGroupLine.Value.Type == LineType.GroupDefinition && lastGroupLine.Value.Value == _group) {
                break;
              }              
              lastGroupLine = lastGroupLine.Next;
            }
          }
        }
        if(null == lastGroupLine) { throw new Exception("Inifile line list corrupt"); }
        line = new IniLine();
        line.Type = LineType.ValueDefinition;
        line.Key = _key;
        line.Value = _value;
        group.Values.Add(_key, line);
        group.Sequence.Add(line);
        this.mLines.AddAfter(lastGroupLine, line);
      } else {
        line.Value = _value;
      }
    }
    /// <summary>
    /// Sequence keeps every value line of the group in file order; Values maps each key to its last
    /// line.
    /// </summary>
    internal class IniGroup {
      public List<IniLine> Sequence;
      public Dictionary<string, IniLine> Values;
    }
    internal class IniLine {
      public LineType Type;
      public string Key;
      public string Value;
      public string Comment;
    }
    internal enum LineType {
      JustText,
      GroupDefinition,
      ValueDefinition
    }
  }
}

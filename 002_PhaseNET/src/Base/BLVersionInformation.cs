/*
 * Immutable version record. Every field is set once in the constructor, and GetProgramVersion is
 * the only reader. It joins the name, numbers, build code, state and territory into one display
 * string.
 */
using System;
namespace Phase.NET.Base {
  /// <summary>
  /// Version of a program: numbers, name, development state, territory and build code.
  /// </summary>
  public class BLVersionInformation {
    /// <summary>
    /// Each enum has one named member, and GetProgramVersion prints the name through ToString.
    /// </summary>
    public enum DevelopmentState {
      Beta
    }
    public enum Territory {
      Universal
    }
    private readonly int mMajor;
    private readonly int mMinor;
    private readonly int mBuild;
    private readonly string mProgramName;
    private readonly DevelopmentState mState;
    private readonly Territory mTerritory;
    private readonly string mBuildCode;
    public BLVersionInformation(int _major, int _minor, int _build, string _programname, DevelopmentState _state, Territory _territory, string _buildcode) {
      this.mMajor = _major;
      this.mMinor = _minor;
      this.mBuild = _build;
      this.mProgramName = _programname;
      this.mState = _state;
      this.mTerritory = _territory;
      this.mBuildCode = _buildcode;
    }
    /// <summary>
    /// e.g. "Adventure System 1.42.9H (Beta, Universal)"
    /// </summary>
    public string GetProgramVersion() {
      // The build code follows the build number with no separator: 1, 42, 9 and "H" give
      // "1.42.9H".
      return string.Format("{0} {1}.{2}.{3}{4} ({5}, {6})", this.mProgramName, this.mMajor, this.mMinor, this.mBuild, this.mBuildCode, this.mState, this.mTerritory);
    }
  }
}

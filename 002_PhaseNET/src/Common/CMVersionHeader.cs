/*
 * Mutable version header for a program: title, language, release type, number, patch level and
 * date. Each is a plain get/set property with no validation and no defaults beyond the field
 * defaults.
 */
namespace Phase.NET.Common {
  public class CMVersionHeader {
    public enum VERSION_LANGUAGE {
      VERSION_LANGUAGE_ENGLISH,
      VERSION_LANGUAGE_GERMAN
    }
    /// <summary>
    /// Both enums start at zero, so a new header reads as English and Alpha until set.
    /// </summary>
    public enum VERSION_RELEASETYPE {
      VERSION_RELEASETYPE_ALPHA,
      VERSION_RELEASETYPE_BETA,
      VERSION_RELEASETYPE_RELEASE
    }
    private string mTitle;
    private VERSION_LANGUAGE mLanguage;
    private VERSION_RELEASETYPE mType;
    private int mNumber;
    private int mPatchlevel;
    /// <summary>
    /// The date is kept as free text; nothing here parses or checks it.
    /// </summary>
    private string mDate;
    public string Title {
      get { return this.mTitle; }
      set { this.mTitle = value; }
    }
    public VERSION_LANGUAGE Language {
      get { return this.mLanguage; }
      set { this.mLanguage = value; }
    }
    public VERSION_RELEASETYPE Type {
      get { return this.mType; }
      set { this.mType = value; }
    }
    public int Number {
      get { return this.mNumber; }
      set { this.mNumber = value; }
    }
    public int Patchlevel {
      get { return this.mPatchlevel; }
      set { this.mPatchlevel = value; }
    }
    public string Date {
      get { return this.mDate; }
      set { this.mDate = value; }
    }
  }
}

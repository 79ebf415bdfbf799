/*
 * Defines a serializable resource-content type that adds no fields of its own: each constructor
 * forwards to the base class, and cloning goes through the copy constructor.
 */
using System;

namespace ObneZa.libfunc
{
    [Serializable]
    public class ProjectResourceContentDatabase : ProjectResourceContentBase 
    {
        #region Constructors
            #region Empty
                public ProjectResourceContentDatabase() : base() { }
            #endregion

            #region With Token
                public ProjectResourceContentDatabase(string _token, string _title) : base(_token, _title) { }
            #endregion

            #region Copy Constructor
                public ProjectResourceContentDatabase(ProjectResourceContentDatabase _obj) : base(_obj) { }
            #endregion
        #endregion // END - Constructors

        #region CopyMe
            /// <summary>
            /// Returns a new instance built by the copy constructor, so the copy keeps this derived
            /// type even when called through a base reference.
            /// </summary>
            public override ProjectResourceContentBase CopyMe() {
                return (new ProjectResourceContentDatabase(this));
            }
        #endregion
    }
}

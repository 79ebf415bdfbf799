/*
 * Holds a named list of object token strings. The copy constructor and CopyMe build a new list
 * with the same tokens.
 */
using System;
using System.Collections.Generic;

namespace ObneZa.AdvSys
{
    public class AdvObjectList
    {
        public String mListName;
        public List<String> mAdvObjectTokenList; 

        public AdvObjectList()
        {
            mListName = "not-set";
            mAdvObjectTokenList = new List<String>(); 
        }

        public AdvObjectList(AdvObjectList _obj)
        {
            mListName = _obj.mListName;
            // Creates a separate list, so adding or removing tokens on the copy leaves the source
            // list as it was.
            mAdvObjectTokenList = new List<String>(_obj.mAdvObjectTokenList); 
        }

        public virtual AdvObjectList CopyMe()
        {
            return new AdvObjectList(this); 
        }

        public override String ToString()
        {
            return mListName;
        }
    }
}

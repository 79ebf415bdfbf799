/*
 * Holds a list of blueprint objects together with a token, a selection mode and a count, and
 * offers three pickers: the first entry, an entry by index from Zufall.Next, or an entry weighted
 * by its mPriority. None of the methods shown read the mode or count; they are only stored.
 */
using System;
using System.Collections.Generic;

using static Phase.NET.Base.Baselib;

namespace ObneZa.misc
{
    [Serializable]
    public class DropList
    {
        /// <summary>
        /// A public field, so entries can also be changed directly as well as through Add and
        /// Remove.
        /// </summary>
        public System.Collections.Generic.List<BlueprintObject> mDropList;
        
        private string mToken;
        public string Token { get { return mToken; } set { mToken = value; } }

        public enum DropSelection
        {
            Nothing = 0,
            CountFreeRandom = 1,
            CountPriorityRandom = 2,
            WholeList = 3,
            External = 4
        }

        private DropSelection mDropSelectionValue;
        public DropSelection DropSelectionValue { get { return mDropSelectionValue; } set { mDropSelectionValue = value; } }

        private int mDropCount;
        public int DropCount { get { return mDropCount; } set { mDropCount = value; } }

        public DropList()
        {
            mDropList = new System.Collections.Generic.List<BlueprintObject>();
            mToken = "not-set";
            mDropSelectionValue = DropSelection.WholeList;
            mDropCount = 0;
        }

        /// <summary>
        /// Clearing also sets the mode to Nothing, unlike the constructor's default of WholeList.
        /// </summary>
        public void ClearList()
        {
            mDropList.Clear();
            mDropSelectionValue = DropSelection.Nothing;
        }

        public void Add( BlueprintObject _obj )
        {
            mDropList.Add( _obj );
        }

        public BlueprintObject GetFirstObject()
        {
            // Throws ArgumentOutOfRangeException on an empty list.
            return mDropList[ 0 ];
        }

        public BlueprintObject GetRandomObject()
        {
            return mDropList[ Zufall.Next( 0, this.mDropList.Count ) ];
        }

        /// <summary>
        /// Sums all priorities, draws a value with that sum as the bound, then subtracts each
        /// priority until the value falls below one. Example: priorities 2, 5, 3 (sum 10) with draw
        /// 6 give 6≥2 → 4, then 4&lt;5, so the second entry is returned.
        /// </summary>
        public BlueprintObject GetPriorityRandomObject()
        {
            int droplistsum = 0;
            foreach ( BlueprintObject bpo in mDropList )
            {
                droplistsum += bpo.mPriority;
            }
            int randomvalue = Phase.NET.Base.Baselib.Zufall.Next( 0, droplistsum );
            foreach ( BlueprintObject bpo in mDropList )
            {
                if ( randomvalue >= bpo.mPriority )
                    randomvalue -= bpo.mPriority;
                else
                {
                    return bpo;
                }
            }
            // Reached only when the loop passes every entry without returning; an entry is then
            // picked the same way as in GetRandomObject.
            Phase.NET.Base.BLLog.Warning(
                "DropList.GetPriorityRandomObject: Fallback entered ! (Random object generated instead)" );
            return mDropList[ Zufall.Next( 0, this.mDropList.Count ) ];
		}
		
		public void Remove(BlueprintObject _bluePrint)
		{
			mDropList.Remove(_bluePrint);
		}
        /// <summary>
        /// Returns the token.
        /// </summary>
        public override string ToString()
        {
            return this.mToken;
        }
    }
}

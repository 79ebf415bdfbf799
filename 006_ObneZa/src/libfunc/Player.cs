using System;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;

/// <summary>
/// this class declares the players in the game 
/// </summary>
/// 
namespace ObneZa.libfunc
{
    /// <summary>
    /// base class for all possible players - holding all common data and functions, needed by low-level algos - like bonuscalc
    /// </summary>
    public class Player
    {
        public enum PlayerType
        {
            /// <summary>
            /// Invalid is 0, the enum's default value, so an unassigned PlayerType also reads as
            /// Invalid.
            /// </summary>
            Invalid     = 0,
            Human       = 1,
            ComputerAI  = 2,
            Network     = 3,
            Script      = 4
        }

        // ------------------
        private Int32 mPlayerID;                           // id of the player to be used in map level objects for seperation
        private Boolean mInventoryDirty;                   // update necessity flag (for player updates in templates...)
        // ------------------

        protected PlayerType mPlayerType;

    #region properties

        /// <summary>
        /// Read-only: the id is fixed by the constructor, and -1 marks a player built without one.
        /// </summary>
        public Int32 PlayerID{get { return mPlayerID; } }						
    /** 
     * indicates if the inventory should be updated
     * Version: @1.0
     */ 
    public Boolean InventoryDirty 
    {
      // Both constructors start this false; nothing in this class raises it, so callers set and
      // clear it.
      get { return mInventoryDirty; }
      set { mInventoryDirty = value; }
    }

    #endregion
    
        /// <summary>
    /// default constructor
    /// </summary>
        public Player()
        {
            mPlayerType = PlayerType.Invalid;
            mInventoryDirty = false;
            mPlayerID = -1; 
        }

    /// <summary>
    /// constructor with setup
    /// </summary>
    /// <param name="_id">id of the player</param>
    /// <param name="_playertype">type of the player</param>
        public Player(Int32 _id, PlayerType _playertype) 
    {
            mPlayerType = _playertype;
           mInventoryDirty = false;
           mPlayerID = _id; 
    }
    }
}

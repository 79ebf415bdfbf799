using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ObneZa.AdvSys;
using ObneZa.libfunc;

namespace ObneZa.LoadSave
{
    /// <summary>
    /// The info file of a save game: what the LoadSaveManager needs to restore the world and what the load/save dialog shows.
    /// </summary>
    public class SaveGameInfo
    {
        /// <summary>
        /// Orders save games by their slot number
        /// </summary>
        public class Sorter : IComparer<SaveGameInfo>
        {
            /// <summary>
            /// Ascending by slot, so the quick save (slot 0) comes first when present.
            /// </summary>
            public int Compare(SaveGameInfo _a, SaveGameInfo _b)
            {
                return _a.SaveGameSlot.CompareTo(_b.SaveGameSlot);
            }
        }

        /// <summary>
        /// The slot of the save game; taken from the file name, so not stored in the file
        /// </summary>
        [XmlIgnore]
        public int SaveGameSlot;

        /// <summary>
        /// TimeAndDate is text already formatted when saving; nothing here parses it.
        /// </summary>
        public string TimeAndDate;
        public string RoomName;
        public double MasterTimer;
        public double ReferenceTimer;
        public TokenPosition WorldPosition;
        public ulong UniqueIDCounter;
        public string PlayerReference;
        public List<string> PlayerTokens;
        public List<SeenObjectBase> SeenObjectsList;

        public SaveGameInfo()
        {
            // -1 means no slot yet. The slot is set from the file name after deserializing,
            // because the XML does not hold it.
            SaveGameSlot = -1;
            TimeAndDate = string.Empty;
            RoomName = string.Empty;
            PlayerTokens = new List<string>();
            SeenObjectsList = new List<SeenObjectBase>();
        }
    }
}

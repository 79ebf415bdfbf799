/*
 * Saves and loads game state in numbered slots, each stored as four XML files named from
 * "save_NNNN" inside an episode folder under the user's personal folder. Init must succeed and
 * AssignWorld must link a world before saving or loading; otherwise both return false. Slot 0 is
 * reserved for quick save and load, and ordinary slots run from 1 to 9999. Saving writes timers,
 * player, seen objects, room name and figure tokens to the info file, plus journals, objects and
 * quests. Loading reads them back, rebuilds the figure list with journals, and restores the
 * timers.
 */
using System;
using System.Collections.Generic;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using CodeUtils;
using ObneZa.Journal;
using ObneZa.main;
using Phase.NET.Base;

namespace ObneZa.LoadSave
{
    public class LoadSaveManager
    {
        /// <summary>
        /// The maximum value of a save game slot. This value has to be the same accross platforms.
        /// </summary>
        private const int MAX_SLOT = 9999;

        /// <summary>
        /// The reserved slot for quick saves. This value has to be the same accross platforms.
        /// </summary>
        private const int QUICK_SLOT = 0;

        private AdvWorld mWorld;

        private string mEpisodeFolder;

        /// <summary>
        /// Only DoLoadGame sets this, from the saved player reference; it stays null until a game
        /// has been loaded.
        /// </summary>
        private string mFigurToken;

        /// <summary>
        /// Gets the episode folder.
        /// </summary>
        public string EpisodeFolder
        {
            get { return mEpisodeFolder; }
        }

        public string FigurToken 
        {
            get { return mFigurToken; } 
        }

        private BasicSystem mBasicSystem;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadSaveManager" /> class.
        /// </summary>
        /// <param name="_basicSystem">The basic system.</param>
        public LoadSaveManager(BasicSystem _basicSystem)
        {
            mBasicSystem = _basicSystem;
            mWorld = null;
            mEpisodeFolder = null;
        }

        /// <summary>
        /// Assigns the world.
        /// </summary>
        /// <param name="_world">The world.</param>
        public void AssignWorld(AdvWorld _world)
        {
            mWorld = _world;
            // The world receives a back-reference to this manager.
            mWorld.LoadSaveMgr = this;
        }

        /// <summary>
        /// Initializes the specified _directory.
        /// </summary>
        /// <param name="_directory">The _directory.</param>
        /// <param name="_episode">The _episode.</param>
        /// <returns></returns>
        public bool Init(string _directory, string _episode)
        {
            // The folder is the personal folder, then _directory, then _episode, and it is created
            // if missing.
            string tTmp = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string tTmp1 = System.IO.Path.Combine(tTmp, _directory);
            string tTmp2 = System.IO.Path.Combine(tTmp1, _episode);

            try
            {
                if (!System.IO.Directory.Exists(tTmp2))
                {
                    System.IO.Directory.CreateDirectory(tTmp2);
                }
            }
            catch
            {
                // On failure the previous episode folder is kept, which is null if no earlier Init
                // succeeded.
                return false;
            }

            mEpisodeFolder = tTmp2;

            return true;
        }

        /// <summary>
        /// Loads the game.
        /// </summary>
        /// <param name="_slot">The _slot.</param>
        /// <returns></returns>
        public bool LoadGame(int _slot)
        {
            // Ordinary loads and saves reject slot 0, which only QuickLoad and QuickSave use.
            if (!IsSlotValid(_slot, false)) 
            {
                return false;
            }

            return DoLoadGame(_slot);
        }

        /// <summary>
        /// Saves the game.
        /// </summary>
        /// <param name="_slot">The _slot.</param>
        /// <returns></returns>
        public bool SaveGame(int _slot)
        {
            if (!IsSlotValid(_slot, false)) 
            {
                return false;
            }

            return DoSaveGame(_slot);
        }

        /// <summary>
        /// Quicks the load.
        /// </summary>
        /// <returns></returns>
        public bool QuickLoad()
        {
            if (!IsSlotValid(QUICK_SLOT, true)) 
            {
                return false;
            }

            return DoLoadGame(QUICK_SLOT);
        }

        /// <summary>
        /// Quicks the save.
        /// </summary>
        /// <returns></returns>
        public bool QuickSave()
        {
            if (!IsSlotValid(QUICK_SLOT, true)) 
            {
                return false;
            }

            return DoSaveGame(QUICK_SLOT);
        }

        /// <summary>
        /// Slots the exists.
        /// </summary>
        /// <param name="_slot">The _slot.</param>
        /// <returns></returns>
        public bool SlotExists(int _slot)
        {
            // Slot 0 is checked with the quick rule, so this also tells whether a quick save
            // exists.
            if (!IsSlotValid(_slot, _slot == QUICK_SLOT)) 
            {
                return false;
            }

            string tInfoName;
            string tObjectsName;
            string tQuestsName;
            string tJournalName;

            CreateSaveNames(_slot, out tInfoName, out tObjectsName, out tQuestsName, out tJournalName);

            // A slot counts as present only if all four files exist; any one missing makes it
            // free.
            if (!System.IO.File.Exists(tInfoName)) 
            {
                return false;
            }
            
            if (!System.IO.File.Exists(tObjectsName)) 
            {
                return false;
            }
            
            if (!System.IO.File.Exists(tQuestsName)) 
            {
                return false;
            }

            if (!System.IO.File.Exists(tJournalName))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the next free slot.
        /// </summary>
        /// <returns></returns>
        public int GetNextFreeSlot()
        {
            // Scans upward from slot 1 and returns the first slot missing any of its files; -1
            // means all 9999 are taken.
            for (int i = QUICK_SLOT + 1; i <= MAX_SLOT; i++)
            {
                if (!SlotExists(i)) 
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Generates the savegame info list.
        /// </summary>
        /// <returns></returns>
        public List<SaveGameInfo> GenerateSavegameList()
        {
            List<SaveGameInfo> tList = new List<SaveGameInfo>();

            // Only info files are listed. A file is skipped without error if its slot is invalid
            // or its XML fails to deserialize.
            string tSearchPattern = "save_*_info.xml";

            string[] tFiles = System.IO.Directory.GetFiles(mEpisodeFolder, tSearchPattern);

            SaveGameInfo tNextInfo;
            int tSlot;

            foreach (string tFilename in tFiles)
            {
                tSlot = GetSlotNumber(tFilename);
                if (tSlot >= 0 && IsSlotValid(tSlot, tSlot == QUICK_SLOT) && XmlUtils.Deserialize<SaveGameInfo>(tFilename, out tNextInfo)) 
                {
                    // The slot is taken from the file name, not from the stored info.
                    tNextInfo.SaveGameSlot = tSlot;
                    tList.Add(tNextInfo);
                }
            }

            return tList;
        }

        /// <summary>
        /// Gets the slot number.
        /// </summary>
        /// <param name="_filename">The _filename.</param>
        /// <returns></returns>
        private int GetSlotNumber(string _filename)
        {
            int tSlot = -1;

            string tName = System.IO.Path.GetFileName(_filename);

            if (!tName.StartsWith("save_")) 
            {
                return -1;
            }

            // Names matching the search pattern are at least fourteen characters long, so reading
            // the four characters after "save_" stays in range. "save_0012_info.xml" gives 12.
            // "save_12_info.xml" reads "12_i", which fails to parse and yields -1.
            string tStr = tName.Substring(5, 4);
            if (!int.TryParse(tStr, out tSlot))
            {
                return -1;
            }

            return tSlot;
        }

        /// <summary>
        /// Determines whether [is slot valid] [the specified _slot].
        /// </summary>
        /// <param name="_slot">The _slot.</param>
        /// <param name="_quickSlot">If set to <c>true</c> [_quick slot].</param>
        /// <returns>
        /// 	<c>true</c> if [is slot valid] [the specified _slot]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsSlotValid(int _slot, bool _quickSlot)
        {
            // Quick mode accepts only slot 0; otherwise slots 1 to 9999 are valid, and negative
            // slots fail in both modes.
            if (_slot < 0)
            {
                return false;
            }

            if (_quickSlot) 
            {
                if (_slot != QUICK_SLOT) 
                {
                    return false;
                }
            }
            else
            {
                if (_slot < QUICK_SLOT + 1)
                {
                    return false;
                }

                if (_slot > MAX_SLOT) 
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the save names.
        /// </summary>
        /// <param name="_slot">The _slot.</param>
        /// <param name="_info">The _info.</param>
        /// <param name="_objects">The _objects.</param>
        /// <param name="_quests">The _quests.</param>
        private void CreateSaveNames(int _slot, out string _info, out string _objects, out string _quests, out string _journal)
        {
            // D4 pads to four digits, so slot 7 becomes "save_0007". MAX_SLOT 9999 keeps every
            // slot at exactly four digits, which GetSlotNumber relies on.
            string tSaveNameBase = string.Format("save_{0:D4}", _slot);

            string tFullNameBase = System.IO.Path.Combine(mEpisodeFolder, tSaveNameBase);

            _info = tFullNameBase + "_info.xml";
            _objects = tFullNameBase + "_objects.xml";
            _quests = tFullNameBase + "_quests.xml";
            _journal = tFullNameBase + "_journal.xml";
        }

        /// <summary>
        /// Does the load game.
        /// </summary>
        /// <param name="_slot">The _slot.</param>
        /// <returns></returns>
        private bool DoLoadGame(int _slot)
        {
            if (mEpisodeFolder == null || mWorld == null) 
            {
                return false;
            }

            string tInfoName;
            string tObjectsName;
            string tQuestsName;
            string tJournalName;

            CreateSaveNames(_slot, out tInfoName, out tObjectsName, out tQuestsName, out tJournalName);

            SaveGameInfo tInfo;
            // Info and journals are read before the world is changed, so a failure in either
            // leaves the current game untouched. From the quests onward, the world is overwritten.
            if (!XmlUtils.Deserialize<SaveGameInfo>(tInfoName, out tInfo)) 
            {
                return false;
            }
            tInfo.SaveGameSlot = _slot;

            List<JournalMgr> tJournalList;
            if (!XmlUtils.Deserialize<List<JournalMgr>>(tJournalName, out tJournalList)) 
            {
                return false;
            }

            mWorld.Quests.LoadQuests(tQuestsName);

            var tContext = new ObneZa.AdvSys.AdvSystemContext(
                mWorld.AdvSystem,
                mWorld.AdvObjectMgr,
                mWorld.AdvObjectTemplateMgr,
                Baselib.MasterTimer);

            mWorld.AdvObjectMgr.RemoveList();
            // Objects are loaded before the figure list is rebuilt, because figures are looked up
            // in the object manager by token.
            mWorld.AdvObjectMgr.LoadFromXML(tContext, tObjectsName);

            mWorld.mFiguren.Clear();
            AdvObjectFigur tNextFigur;
            // Figures are re-added in saved token order. Each takes the first journal whose
            // FigurToken matches, and a figure with no match is assigned no journal here.
            foreach (string tToken in tInfo.PlayerTokens)
            {
                tNextFigur = (AdvObjectFigur)mWorld.AdvObjectMgr.GetAdvObject(tToken);
                mWorld.mFiguren.Add(tNextFigur);
                foreach (JournalMgr tMgr in tJournalList)
                {
                    if (tMgr.FigurToken == tToken)
                    {
                        tNextFigur.Journal = tMgr;
                        break;
                    }
                }
            }

            // The unique ID counter continues from its saved value.
            mWorld.AdvSystem.mUniqueIDCounter = tInfo.UniqueIDCounter;
            mFigurToken = tInfo.PlayerReference;

            // Both timers go through Start, Reset and then Advance by their saved reading.
            Baselib.MasterTimer.Start();
            Baselib.MasterTimer.Reset();
            Baselib.MasterTimer.Advance(tInfo.MasterTimer);

            mWorld.TimerReference.Start();
            mWorld.TimerReference.Reset();
            mWorld.TimerReference.Advance(tInfo.ReferenceTimer);

            mWorld.SeenObjectList = mWorld.SeenObject_CopyList(tInfo.SeenObjectsList);

            return true;
        }

        /// <summary>
        /// Does the save game.
        /// </summary>
        /// <param name="_slot">The _slot.</param>
        /// <returns></returns>
        private bool DoSaveGame(int _slot)
        {
            if (mEpisodeFolder == null || mWorld == null) 
            {
                return false;
            }

            string tInfoName;
            string tObjectsName;
            string tQuestsName;
            string tJournalName;

            CreateSaveNames(_slot, out tInfoName, out tObjectsName, out tQuestsName, out tJournalName);

            // The master timer is stopped so the time stored below and the objects written later
            // refer to the same moment; it is started again after the quests are saved.
            Baselib.MasterTimer.Stop();
            // The timestamp uses the general date-time pattern of the de-DE culture, whatever the
            // user's culture is.
            System.Globalization.CultureInfo tCulInfo = System.Globalization.CultureInfo.GetCultureInfoByIetfLanguageTag("de-DE");
            System.Globalization.DateTimeFormatInfo tDtInfo = tCulInfo.DateTimeFormat;

            SaveGameInfo tSaveInfo = new SaveGameInfo();

            tSaveInfo.TimeAndDate = DateTime.Now.ToString(tDtInfo);
            tSaveInfo.MasterTimer = Baselib.MasterTimer.GetTime();
            tSaveInfo.ReferenceTimer = mWorld.TimerReference.GetTime();
            tSaveInfo.WorldPosition = mWorld.ActualPlayer.WorldPosition;
            tSaveInfo.UniqueIDCounter = mWorld.AdvSystem.mUniqueIDCounter;
            tSaveInfo.PlayerReference = mWorld.ActualPlayer.Figur.Token;
            tSaveInfo.SeenObjectsList = mWorld.SeenObject_CopyList(mWorld.SeenObjectList);

            // The room is looked up by the player's position token; if that object is not a room,
            // the saved room name stays empty.
            AdvObjectRoom tTmpRoom = mWorld.AdvObjectMgr.GetAdvObject(mWorld.ActualPlayer.WorldPosition.PositionToken) as AdvObjectRoom;

            string tRoomName = string.Empty;

            if (tTmpRoom != null)
            {
                tRoomName = mBasicSystem.TexidMgr.GetTextForToken(tTmpRoom.GetShortDescription());
            }

            tSaveInfo.RoomName = tRoomName;

            tSaveInfo.PlayerTokens = new List<string>();

            List<JournalMgr> tJournalList = new List<JournalMgr>();
            foreach (AdvObjectFigur tNextFigur in mWorld.mFiguren)
            {
                tSaveInfo.PlayerTokens.Add(tNextFigur.Token);
                // Each journal is stamped with its figure's token so DoLoadGame can match journals
                // back to their figures.
                tNextFigur.Journal.FigurToken = tNextFigur.Token;
                tJournalList.Add(tNextFigur.Journal);

            }

            // Info and journals are written first, then objects and quests.
            if (!XmlUtils.Serialize<SaveGameInfo>(tInfoName, tSaveInfo)) 
            {
                return false;
            }

            if (!XmlUtils.Serialize<List<JournalMgr>>(tJournalName, tJournalList))
            {
                return false;
            }

            ObneZa.AdvSys.AdvSystemContext tContext = new ObneZa.AdvSys.AdvSystemContext(
                mWorld.AdvSystem,
                mWorld.AdvObjectMgr,
                mWorld.AdvObjectTemplateMgr,
                Baselib.MasterTimer);

            mWorld.AdvObjectMgr.SaveToXML(tContext, tObjectsName);

            mWorld.Quests.SaveQuests(tQuestsName);

            Baselib.MasterTimer.Start();


            return true;
        }
    }
}

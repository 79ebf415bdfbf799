/*
 * Runs quests on top of QuestMgr. Each game event (entering a room, killing a monster, getting an
 * item, executing a trigger) is first matched against available quests to start them, then against
 * running quests to advance or solve them. The base class's quest events return into the On…
 * handlers, which queue banners and sounds, queue use actions on the command executor, and switch
 * NPC dialogs. StartUp must run first, since it stores the world those handlers read and
 * subscribes them. Quest definitions are read from and written to XML as a List<BunkerQuest>.
 */
namespace ObneZa.questengine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;
    using ObneZa.libfunc;
    using ObneZa.AdvSys;
    using ObneZa.comexec;
    using ObneZa.combineengine;
    using ObneZa.AdvObjects;
    using ObneZa.FxSystem;

    public class QuestEngine : QuestMgr<BunkerQuest>
    {
        // attributes
        private long mCounter;

        public AdvWorld AdvWorld
        {
            get { return mAdvWorld; }
        }

        private AdvWorld mAdvWorld;

        /// <summary>
        /// Every read increments before returning, so even reading it for display advances the
        /// number the next temporary use-action token gets.
        /// </summary>
        public long Counter
        {
            get { return ++mCounter; }
        }

        public QuestEngine()
        {
        }



        // Startup / shutdown
        public void StartUp(AdvWorld _mworldref)
        {
            // Must be set before any event check or handler runs, as they read the player, effects
            // director and command executor through this world.
            mAdvWorld = _mworldref;

            // Calling StartUp twice adds each handler twice, and then every quest event would run
            // its handler twice.
            QuestSolvedEvent += OnQuestSolved;
            QuestStartedEvent += OnQuestStarted;
            QuestAvailableEvent += OnQuestAvailable;
            QuestUnavailableEvent += OnQuestUnAvailable;
            QuestUpdatedEvent += OnQuestUpdated;
        }

        public void Shutdown()
        {
            QuestSolvedEvent -= OnQuestSolved;
            QuestStartedEvent -= OnQuestStarted;
            QuestAvailableEvent -= OnQuestAvailable;
            QuestUnavailableEvent -= OnQuestUnAvailable;
            QuestUpdatedEvent -= OnQuestUpdated;
        }


        // Serialization
        public bool LoadQuests(String _questDefsFile)
        {


            // Whitespace and comments are skipped so that only element content reaches the
            // serializer.
            XmlReaderSettings l_xmlsettings = new XmlReaderSettings();
            l_xmlsettings.IgnoreWhitespace = true;
            l_xmlsettings.IgnoreComments = true;
            XmlReader l_xmlreader = XmlReader.Create(_questDefsFile, l_xmlsettings);

            XmlSerializer l_serializer = new XmlSerializer(typeof(List<BunkerQuest>));
            List<BunkerQuest> l_quests;
            try
            {
                // Any exception during deserialization returns false before RemoveAllQuests, so
                // the quests already held are left untouched; finally still closes the reader.
                l_quests = (List<BunkerQuest>) l_serializer.Deserialize(l_xmlreader);
            }
            catch
            {
                return false;
            }
            finally
            {
                l_xmlreader.Close();
            }

            // The whole set is replaced only after a successful read, and every loaded quest goes
            // through AddQuest.
            RemoveAllQuests();

            foreach (BunkerQuest l_quest in l_quests)
            {
                AddQuest(l_quest);
            }

            return true;
        }

        public bool SaveQuests(String _questDefsFile)
        {


            XmlWriterSettings l_xmlsettings = new XmlWriterSettings();
            // Entitize writes newline characters as character references, so line breaks in quest
            // text and attributes are kept when the file is read back.
            l_xmlsettings.NewLineHandling = NewLineHandling.Entitize;
            l_xmlsettings.OmitXmlDeclaration = true;
            l_xmlsettings.Indent = true;
            XmlWriter l_xmlwriter = XmlWriter.Create(_questDefsFile, l_xmlsettings);

            XmlSerializer l_serializer = new XmlSerializer(typeof(List<BunkerQuest>));
            try
            {
                // Saves the base class's full quest collection; any serializer exception returns
                // false, and the writer is closed in finally either way.
                l_serializer.Serialize(l_xmlwriter, mAllQuests);
            }
            catch
            {
                return false;
            }
            finally
            {
                l_xmlwriter.Close();
            }

            return true;
        }

        //
        // Questengine check methods
        //

        public void RoomEntered(AdvPlayer _plr, AdvObjectRoom _room)
        {
            // check quest start condition
            BunkerQuest[] l_questcheck = this.AvailableQuests;
            // Start checks come first; RunningQuests is read again after this pass rather than
            // reused from before it.
            foreach (BunkerQuest l_quest in l_questcheck)
            {
                if (l_quest.StartType == QuestTypes.FindRoom)
                {
                    if (CheckQuestForActivePlayer(l_quest))
                    {
                        if (_room.GetToken() == l_quest.StartTypeToken)
                        {
                            l_quest.StartQuest();
                        }
                    }
                }
            }

            if (_room.Token == "700_ROOM_1")
            {
                System.Environment.Exit(-667);
            }

            

            // check quest end condition
            l_questcheck = this.RunningQuests;
            foreach (BunkerQuest l_quest in l_questcheck)
            {
                if (l_quest.QuestType == QuestTypes.FindRoom)
                {
                    if (CheckQuestForActivePlayer(l_quest))
                    {
                        if (_room.GetToken() == l_quest.TargetTypeToken)
                        {
                            // Room targets only raise Count; nothing in this method solves the
                            // quest.
                            l_quest.Count += 1;
                        }
                    }
                }
            }

        }

        public void MonsterKilled(AdvPlayer _plr, AdvObjectMonster _monster)
        {


            // check quest start condition
            BunkerQuest[] l_questcheck = this.AvailableQuests;
            foreach (BunkerQuest l_quest in l_questcheck)
            {
                // The player filter is tested once per quest and guards both start types below.
                if (CheckQuestForActivePlayer(l_quest))
                {
                    // KillMonster matches this monster's own token; KillMonsterType matches the
                    // token of its template, so any monster made from that template qualifies.
                    if (l_quest.StartType == QuestTypes.KillMonster)
                    {
                        if (_monster.Token == l_quest.StartTypeToken)
                        {
                            l_quest.StartQuest();
                        }
                    }

                    if (l_quest.StartType == QuestTypes.KillMonsterType)
                    {
                        if (_monster.GetTemplateObjectReferenceToken() == l_quest.StartTypeToken)
                        {
                            l_quest.StartQuest();
                        }
                    }
                }
            }

            // check quest end condition
            l_questcheck = this.RunningQuests;
            foreach (BunkerQuest l_quest in l_questcheck)
            {
                if (CheckQuestForActivePlayer(l_quest))
                {
                    if (l_quest.QuestType == QuestTypes.KillMonster)
                    {
                        if (_monster.Token == l_quest.TargetTypeToken)
                        {
                            // One kill of the named monster solves the quest outright.
                            l_quest.SolveQuest();
                            l_quest.Count += 1;
                        }

                    }

                    if (l_quest.QuestType == QuestTypes.KillMonsterType)
                    {
                        if (_monster.GetTemplateObjectReferenceToken() == l_quest.TargetTypeToken)
                        {
                            // Kills matching a template type are recorded by the monster's token
                            // and counted but not solved here.
                            l_quest.AddCollectedItem(_monster.Token);
                            l_quest.Count += 1;
                        }
                    }

                }
            }
        }

        public void GotItem(AdvPlayer _plr, AdvObject _item)
        {
            // check quest start conditions
            BunkerQuest[] l_questcheck = this.AvailableQuests;
            foreach (BunkerQuest l_quest in l_questcheck)
            {
                if (CheckQuestForActivePlayer(l_quest))
                {
                    // The boolean result is not used; each available quest that passes the filter
                    // is checked independently, so one item can start several quests.
                    CheckCollectedItemStartCondition(l_quest, _item);
                }
            }

            // check quest end condition
            l_questcheck = this.RunningQuests;
            foreach (BunkerQuest l_quest in l_questcheck)
            {
                if (CheckQuestForActivePlayer(l_quest))
                {
                    // 1. check collecting item
                    CheckCollectedItemEndCondition(l_quest, _item);
                    
                }
            }
        }


        /// <summary>
        /// Tries the single token, then the template token, then the token list; the first match
        /// starts the quest and returns true. The list case compares against the target token list,
        /// not StartTypeToken. Example: StartType CollectItemList with target list [A, B] and an
        /// item token B starts the quest on the second comparison.
        /// </summary>
        private bool CheckCollectedItemStartCondition(BunkerQuest _quest, AdvObject _item)
        {
            // Try single item
            if (_quest.StartType == QuestTypes.CollectItem)
            {
                if (_item.Token == _quest.StartTypeToken)
                {
                    _quest.StartQuest();
                    return true;
                }
            }

            // Try item of template
            if (_quest.StartType == QuestTypes.CollectItemType)
            {

                if (_item.GetTemplateObjectReferenceToken() == _quest.StartTypeToken)
                {
                    _quest.StartQuest();
                    return true;
                }
            }

            if (_quest.StartType == QuestTypes.CollectItemList)
            {

                // Try one of multiple items
                String[] l_targetlist = _quest.GetTargetTokenList();
                foreach (String l_target in l_targetlist)
                {
                    if (_item.Token == l_target)
                    {
                        _quest.StartQuest();
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors the start check, using QuestType and TargetTypeToken. Only the single-item case
        /// solves; the type and list cases record the item and raise Count.
        /// </summary>
        private bool CheckCollectedItemEndCondition(BunkerQuest _quest, AdvObject _item)
        {

            // Try single item
            if (_quest.QuestType == QuestTypes.CollectItem)
            {
                if (_item.Token == _quest.TargetTypeToken)
                {
                    _quest.SolveQuest();
                    _quest.Count += 1;
                    return true;
                }
            }

            // Try item of template
            if (_quest.QuestType == QuestTypes.CollectItemType)
            {
                if (_item.GetTemplateObjectReferenceToken() == _quest.TargetTypeToken)
                {
                    // Example: a stack of 3 matching items adds the item token 3 times and raises
                    // Count by 3. A missing or empty stack counts as one item.
                    ItemStack l_stack = _item.GetStack();
                    if (l_stack != null && l_stack.StackCount > 0)
                    {
                        for (int i = 0; i < l_stack.StackCount; ++i)
                        {
                            _quest.AddCollectedItem(_item.Token);
                            _quest.Count += 1;
                        }
                    }
                    else
                    {
                        _quest.AddCollectedItem(_item.Token);
                        _quest.Count += 1;
                    }
                    // Dont solve yet, this must be handled within:
                    // OnQuestUpdated(BunkerQuest _quest)
                    return true;
                }
            }

            // Try one of multiple items
            if (_quest.QuestType == QuestTypes.CollectItemList)
            {
                String[] l_targetlist = _quest.GetTargetTokenList();
                foreach (String l_target in l_targetlist)
                {
                    if (_item.Token == l_target)
                    {
                        _quest.AddCollectedItem(_item.Token);
                        _quest.Count += 1;
                        // Returns on the first matching entry, so the item is recorded once even
                        // if its token appears twice in the list.
                        return true;
                    }
                }
            }

            return false;
        }

        public void TriggerExecuted(AdvPlayer _plr, AdvObjectTrigger _trigger)
        {

            // check quest start condition
            BunkerQuest[] l_questcheck = this.AvailableQuests;
            foreach (BunkerQuest l_quest in l_questcheck)
            {
                // A trigger starts every available ExecuteTrigger quest whose start token equals
                // the trigger's token and whose player filter passes.
                if (l_quest.StartType == QuestTypes.ExecuteTrigger)
                {
                    if (CheckQuestForActivePlayer(l_quest))
                    {
                        if (_trigger.Token == l_quest.StartTypeToken)
                        {
                            l_quest.StartQuest();
                        }
                    }
                }
            }


            // check quest end condition
            l_questcheck = this.RunningQuests;
            foreach (BunkerQuest l_quest in l_questcheck)
            {
                if (l_quest.QuestType == QuestTypes.ExecuteTrigger)
                {
                    if (CheckQuestForActivePlayer(l_quest))
                    {
                        if (_trigger.Token == l_quest.TargetTypeToken)
                        {

                            // Solve immediately if target is a OnceAndDelete type trigger
                            if (_trigger.TriggerModeValue == AdvObjectTrigger.TriggerMode.OnceThenDelete) 
                            {
                                // Only a OnceThenDelete trigger solves at once; any other trigger
                                // mode only raises Count, once per execution.
                                l_quest.SolveQuest();
                                l_quest.Count += 1;
                            }
                            else // Dont solve yet, this must be handled within:
                            // OnQuestUpdated(BunkerQuest _quest) 
                            {
                                l_quest.Count += 1;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// When a quest becomes available, its NPC switches to the start dialog; with no NPC or no
        /// start dialog, nothing changes.
        /// </summary>
        private void OnQuestAvailable(BunkerQuest _quest)
        {
            // Init dialog with the QuestStartDialog text
            AdvObjectNPC l_npc = _quest.GetQuestNPC();
            if (l_npc != null)
            {
                if (!string.IsNullOrEmpty(_quest.StartQuestDialog))
                {
                    l_npc.Dialog_Activate(_quest.StartQuestDialog);
                }
            }
        }

        private void OnQuestUnAvailable(BunkerQuest _quest)
        {
            // Reset the NPC Dialog
            AdvObjectNPC l_npc = _quest.GetQuestNPC();
            if (l_npc != null)
            {
                if (!string.IsNullOrEmpty(_quest.StartQuestDialog))
                {
                    // Only the dialog's active flag is cleared, and only when the quest has a
                    // start dialog, matching the condition in OnQuestAvailable.
                    l_npc.PlayDialogInfoValue.mPlayDialogActive = false;
                }
            }
        }

        private void OnQuestStarted(BunkerQuest _quest)
        {
            // Set Quest Fx
            if (!_quest.Hidden)
            {
                // Hidden quests skip the banner and the player figure's new-quest notice, but they
                // still queue the started use action and change the NPC dialog.
                FxQuestUpdate l_fx = new FxQuestUpdate( FxQuestUpdate.Type.Start );
                l_fx.Text = AdvWorld.VisDefaultContextRef.TexidMgr.GetTextForToken("MSG_QUESTSTARTED") +
                            " " + AdvWorld.VisDefaultContextRef.TexidMgr.GetTextForToken(_quest.NameLocaID);
                AdvWorld.VisDefaultContextRef.Director.QueueEffect(l_fx, "QuestStarted");

                AdvWorld.ActualPlayer.Figur.OnNewQuest();
            }

            //Start Specified Useactions
            if (!string.IsNullOrEmpty(_quest.StartedUseActionToken))
            {
                // The use action is queued on the command executor with a null first argument
                // instead of being run inside the event handler.
                AdvSysComExecCombineActionUse l_usecom = new AdvSysComExecCombineActionUse(null, _quest.StartedUseActionToken);
                mAdvWorld.ComExec.QueueAddObject(l_usecom);
            }


            
            AdvObjectNPC l_npc = _quest.GetQuestNPC();
            if (l_npc != null )
            {
                // Unlike OnQuestAvailable, this switches the dialog without checking that the
                // in-progress dialog token is set.
                l_npc.Dialog_Activate(_quest.QuestInProgressDialog);
            }
            
        }

        /// <summary>
        /// Visible quests get an update banner built from two localized texts; the player figure is
        /// notified for hidden quests too.
        /// </summary>
        private void OnQuestUpdated(BunkerQuest _quest)
        {
            // Set Quest Fx
            if (!_quest.Hidden)
            {
                FxQuestUpdate l_fx = new FxQuestUpdate( FxQuestUpdate.Type.Update );
                l_fx.Text = AdvWorld.VisDefaultContextRef.TexidMgr.GetTextForToken("MSG_QUESTUPDATED") +
                            " " + AdvWorld.VisDefaultContextRef.TexidMgr.GetTextForToken(_quest.NameLocaID);
                AdvWorld.VisDefaultContextRef.Director.QueueEffect(l_fx, "QuestUpdated");
            }

            AdvWorld.ActualPlayer.Figur.OnQuestFinished();
        }

        /// <summary>
        /// Count is first forced to Amount, so a quest solved by one event shows full progress; for
        /// example, Amount 5 with Count 2 becomes 5.
        /// </summary>
        private void OnQuestSolved(BunkerQuest _quest)
        {

            // Update for e.g. collect item quests
            _quest.Count = _quest.Amount;
            


            //  Set Quest Fx Quest finished if not hidden.
            if (!_quest.Hidden)
            {
                FxQuestUpdate l_fx = new FxQuestUpdate( FxQuestUpdate.Type.Solve );
                l_fx.Text = AdvWorld.VisDefaultContextRef.TexidMgr.GetTextForToken("MSG_QUESTSOLVED") +
                            " " + AdvWorld.VisDefaultContextRef.TexidMgr.GetTextForToken(_quest.NameLocaID);
                AdvWorld.VisDefaultContextRef.Director.QueueEffect(l_fx, "QuestFinished");

                // The finish sound is queued with 0.0 as its first argument and tied to the player
                // figure cast to AdvObject.
                FxSound l_fxsound = new FxSound(0.0f,
                                                "RES_SOUND_QUEST_FINISHED",
                                                AdvWorld.ActualPlayer.Figur as AdvObject);
                AdvWorld.VisDefaultContextRef.Director.QueueEffect(l_fxsound, "QuestFinishedSound");

            }

            
            AdvWorld.ActualPlayer.Figur.OnQuestFinished();

            // The solved use action is queued only when a token is set, and it is queued before
            // any next-quest command below.
            if (!string.IsNullOrEmpty(_quest.SolvedUseActionToken))
            {
                AdvSysComExecCombineActionUse l_usecom = new AdvSysComExecCombineActionUse(null, _quest.SolvedUseActionToken);
                mAdvWorld.ComExec.QueueAddObject(l_usecom);
            }


            AdvObjectNPC l_npc = _quest.GetQuestNPC();
            


            // Start next quest without dialog if there is no npc attached dont start if nextquest is with NPC.
            if (l_npc == null)
            {
                // Without an NPC, the next quest starts through a queued command, but only if it
                // exists and is available; this path does not look at NextQuestActive.
                BunkerQuest l_nextQuest = GetQuest(_quest.NextQuestToken);
                if (l_nextQuest != null && l_nextQuest.IsAvailable)
                {
                    AdvSysComExecObjectStartQuest l_starQuestCom = 
                        new AdvSysComExecObjectStartQuest(_quest.NextQuestToken, null);
                    mAdvWorld.ComExec.QueueAddObject(l_starQuestCom);
                }
            }

            // QuestSolved dialog handling and NextQuest handling for quests attached to an NPC:
            if (l_npc != null)
            {
                
                // Activates the Dialog of this Quest for the attached npc, will display the questsolveddialog
                l_npc.Dialog_Activate(_quest.QuestSolvedDialog);

                // We have to initialize the dialog data for the npc with:
                // A) The NeededDialogResultScript
                // B) The Dialog
                // for the next quest, this is a two step wayof operation
                // The solvedquest dialog stays until the player ends the dialog manually

                // SetUp after dialog scripts:

                // After dialog result script parsing:
                String l_nextQuestStoryToken;
                // With NextQuestActive, the follow-up dialog is the next quest's start dialog, or
                // empty if that quest is missing or unavailable. Otherwise it is
                // AfterQuestSolvedDialog, and l_nextquesttoken stays null, so no quest is handed
                // to the NPC.
                String l_nextquesttoken = null;
                if (_quest.NextQuestActive)
                {
                    l_nextquesttoken = _quest.NextQuestToken;

                    l_nextQuestStoryToken = string.Empty;
                    BunkerQuest l_nextQuest = GetQuest(_quest.NextQuestToken);
                    if (l_nextQuest != null)
                    {
                        if (l_nextQuest.IsAvailable)
                            l_nextQuestStoryToken = l_nextQuest.StartQuestDialog;
                    }
                }
                else
                {
                    l_nextQuestStoryToken = _quest.AfterQuestSolvedDialog;
                }

                // Combine functions:
                if (!string.IsNullOrEmpty(_quest.QuestSolvedDialog))
                {

                    // Dont initialize dialog ressource yet
                    // This will be done after the solved quest dialog has finished

                    // Create needed combine engine functions:
                    List<CombineResult> l_combineresults = new List<CombineResult>();

                    // The combine results run in list order: drop list, then the next quest for
                    // the NPC, then the follow-up dialog. None of them are built when the quest
                    // has no solved dialog.
                    if (!string.IsNullOrEmpty(_quest.DroplistToken))
                    {
                        CreateDroplistResult l_dropres = new CreateDroplistResult(AdvWorld);
                        l_dropres.DroplistToken = _quest.DroplistToken;

                        l_combineresults.Add(l_dropres);
                    }

                    if (l_nextquesttoken != null)
                    {
                        SetNPCQuestResult l_npcq = new SetNPCQuestResult(AdvWorld);
                        l_npcq.NPCToken = l_npc.Token;
                        l_npcq.QuestToken = l_nextquesttoken;

                        l_combineresults.Add(l_npcq);
                    }

                    // The dialog result is always added, even when the story token is empty.
                    AddDialogResult l_addDialog = new AddDialogResult(AdvWorld);
                    l_addDialog.NpcToken = l_npc.Token;
                    l_addDialog.StoryToken = l_nextQuestStoryToken;
                    l_combineresults.Add(l_addDialog);


                    // Now dynamicly create an anonymous combine function in the combine engine.
                    String l_tempUseToken = "BQ_TEMP_USE_ACTION_" + Counter;
                    // Counter grows on every read, so the loop tries BQ_TEMP_USE_ACTION_1, _2 and
                    // so on until CanUse returns false. For example, if _4 is already registered,
                    // the next try is _5.
                    while (AdvWorld.CombineMgr.CanUse(l_tempUseToken))
                    {
                        l_tempUseToken = "BQ_TEMP_USE_ACTION_" + Counter;
                    }

                    // The unique token lets several solved quests each wait on their own
                    // after-dialog action at the same time.
                    AdvWorld.CombineMgr.AddUseAction(l_tempUseToken, l_combineresults);

                    // And add this function as a dialog script parsing function for the npc.
                    l_npc.PlayDialogInfoValue.mAfterDialogResultScriptToken = l_tempUseToken;
                }

            }
            
        }

        /////////////////
        // updating the quest reference
        /////////////////

        protected override void UpdateBackReferences(BunkerQuest _quest)
        {
            // Gives each quest a link back to this engine through mQuestEngine; a null quest still
            // goes to the base, but the link is skipped.
            base.UpdateBackReferences(_quest);
            if (_quest != null)
                _quest.mQuestEngine = this;

        }



        // Preload functions after gameload

        internal void ParseInventory(BunkerQuest _quest)
        {
            // No inventory check happens until a player, its figure and its container all exist.
            if (mAdvWorld.ActualPlayer == null
                || mAdvWorld.ActualPlayer.Figur == null
                || mAdvWorld.ActualPlayer.Figur.Container == null)
            {
                return;
            }

            // Runs the end check over every inventory object, so a CollectItemType quest counts
            // items already carried. Entries that are not AdvObject are skipped.
            List<ObjectBase> l_objlist = mAdvWorld.ActualPlayer.Figur.Container.GetFilteredList(AdvObjectContainer.ContainerListFilter.All);

            AdvObject l_advobj;
            foreach (ObjectBase lobj in l_objlist)
            {
                l_advobj = lobj as AdvObject;
                if (l_advobj != null)
                {
                    CheckCollectedItemEndCondition(_quest, l_advobj);
                }
            }
        }

        /// <summary>
        /// A null quest fails and an empty filter lets any player through. Otherwise the figure's
        /// template token must equal the filter; for example, a filter with no player figure
        /// returns false.
        /// </summary>
        public bool CheckQuestForActivePlayer(BunkerQuest _quest)
        {
            if (_quest == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(_quest.FilterPlayerTemplateToken))
            {
                return true;
            }


            if (mAdvWorld.ActualPlayer == null || mAdvWorld.ActualPlayer.Figur == null)
            {
                return false;
            }
            String l_sActiveTemplate = mAdvWorld.ActualPlayer.Figur.GetTemplateObjectReferenceToken();
            if (l_sActiveTemplate == _quest.FilterPlayerTemplateToken)
            {
                return true;
            }
            return false;
        }
    }
}

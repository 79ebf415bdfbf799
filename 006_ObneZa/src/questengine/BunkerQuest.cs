/// \file BunkerQuest.cs
/// \date 2008/05/26
/// \brief Quests for the Bunker environment.
/// \ingroup QuestEngine

using System;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using CodeUtils;
using ObneZa.AdvObjects;
using ObneZa.libfunc;


namespace ObneZa.questengine
{
	/// <summary>
	/// A Task of a QuestNotebook
	/// </summary>
	/// <ingroup>QuestEngine</ingroup>
	public class BunkerQuest : Quest, IXmlSerializable
	{
		#region Nested Enums

		/// <summary>
		/// Bunker Quest States
		/// </summary>
		private enum BQState
		{
			/// <summary> no yet made available </summary>
			None = 0,
			/// <summary> available </summary>
			Available = 1,
			/// <summary> quest has been started </summary>
			Started = 2,
			/// <summary> quest has been solved </summary>
			Solved = 3,
		}

		#endregion


		#region Fields

		/// <summary> quest state </summary>
		private BQState mState;

		/// <summary> Quest trigger type </summary>
		private QuestTypes mStartType;
		/// <summary> Quest action type </summary>
		private QuestTypes mQuestType;
		/// <summary> Quest token to trigger token  </summary>
		private string mStartTypeToken;
		/// <summary> Quest token to action token  </summary>
		private string mTargetTypeToken;

		/// <summary> amount of actions needed </summary>
		private int mAmount;
		/// <summary> actual amount of actions </summary>
		private int mCount;
		/// <summary> last actual amount of actions </summary>
		private int mLastCount;

		/// <summary>token of the UseAction that should be done in order to terminate this quest </summary>
		private string mSolvedUseActionToken;

		/// <summary>id that is used for quest-name translation </summary>
		private string mNameLocaID;
		/// <summary>id that is used for quest-description translation (same as AdvObject.LocaID)</summary>
		private string mLocaID;

		/// <summary> Bitfield to note which items/monsters have already been checked (so no items/monsters get added twice)</summary>
		/// <remarks>
		///  Can contain item tokens (for collectitem quests) as well as UniqueIDs (for killquest and killquesttype quests),
		/// UniqueIDs of monsters as well as nr. of killed monsters of a certain type.
		/// use how for collectsth quests, not for killsth quests
		/// </remarks>
		private string mCollectedItems;

		/// <summary>Whether the quest is hidden in the questbook or not.</summary>
		private bool mHidden;

		/// <summary>
		/// Reference to the QuestEngine in which this Quest exists.
		/// </summary>
		internal QuestEngine mQuestEngine;

		/// <summary>If this field is set, this quest can only be started, if the player template of the
		/// inventory of the player figure match with this type (is the specified player from spaceblasters).</summary>
		private string mFilterPlayerTemplateToken;

		/// <summary>When set, the quest is allowed to start and will be displayed in the LTQuestBookScreen.</summary>
		private int mSectionID;

		/// <summary>Dialog of the Quest condition start NPC that will be opened when this quest is started.</summary>
		private string mStartQuestDialog;

		/// <summary>Dialog of the Quest-condition-fulfilling NPC that will be opened when the mission is started but not yet completed.</summary>
		private string mQuestInProgressDialog;

		/// <summary>Dialog of the Quest-End-NPC that will be opened when this quest is completed.</summary>
		private string mQuestSolvedDialog;

		/// <summary>This Dialog will be opened after the EndNPC's Dialog event was ended.</summary>
		private string mAfterQuestSolvedDialog;

		/// <summary>This field will be saved with the quest and used elsewhere to determine the next quest of this quest.</summary>
		private string mNextQuestToken;

		/// <summary>If set, this quest will be the follow up Quest of NextQuestToken immediately after NextQuestToken is solved.</summary>
		private bool mNextQuestActive;

		/// <summary>token of the NPC that shows this quest, and then gets tapped to start the quest. </summary>
		private string mNPCToken;

		/// <summary> token of the UseAction that triggers this quest. </summary>
		private string mStartedUseActionToken;

		///<summary>
		/// Token of the DropList that contains the items that the player gets handed when the quest is completed.
		///</summary>
		private string mDroplistToken;

		#endregion

		#region Properties

		/// <summary> Access to the quest-engine in which this quest exists</summary>
		public QuestEngine Engine
		{
			get { return mQuestEngine; }
		}

		/// <summary>
		/// Quest trigger type
		/// </summary>
		public QuestTypes StartType
		{
			get { return mStartType; }
			set { mStartType = value; }
		}

		/// <summary>
		/// Quest action type
		/// </summary>
		public QuestTypes QuestType
		{
			get { return mQuestType; }
			set { mQuestType = value; }
		}

		/// <summary>
		/// Quest token for trigger object
		/// </summary>
		public string StartTypeToken
		{
			get { return mStartTypeToken; }
			set { mStartTypeToken = value; }
		}

		/// <summary>
		/// Quest token for action object
		/// </summary>
		public string TargetTypeToken
		{
			get { return mTargetTypeToken; }
			set { mTargetTypeToken = value; }
		}

		/// <summary>
		/// Amount of actions needed
		/// </summary>
		public int Amount
		{
			get { return mAmount; }
			set { mAmount = value; }
		}

		/// <summary> Actual amount of actions. </summary>
		public int Count
		{
			get { return mCount; }
			set { mCount = value; }
		}

		/// <summary>
		/// token of the UseAction that should be done in order to terminate this quest 
		/// the UseAction is done when doing the ActionForSolving in the QuestNotebook (each Quest got an own ActionForSolving button in the QuestNotebook)
		/// </summary>
		public string SolvedUseActionToken
		{
			get { return mSolvedUseActionToken; }
			set { mSolvedUseActionToken = value; }
		}

		/// <summary>
		/// id that is used for quest-name translation
		/// </summary>
		public string NameLocaID
		{
			get { return mNameLocaID; }
			set { mNameLocaID = value; }
		}

		/// <summary> id that is used for quest-description translation (same as AdvObject.LocaID) </summary>
		public string LocaID
		{
			get { return mLocaID; }
			set { mLocaID = value; }
		}

		/// <summary>
		/// Whether the quest is hidden in the questbook or not.
		/// </summary>
		public bool Hidden
		{
			get { return mHidden; }
			set { mHidden = value; }
		}

		/// <summary>Quests can only be accessed if one of the players has the right template to access this quest.
		/// The template token of every player in the game is saved in field AdvObjectFigur.SelectedPlayerTemplateToken.</summary>
		public string FilterPlayerTemplateToken
		{
			get { return mFilterPlayerTemplateToken; }
			set { mFilterPlayerTemplateToken = value; }
		}

		///<summary>When set, the quest is allowed to start and will be displayed in the LTQuestBookScreen.</summary>
		///<remarks>sofern gesetzt und gewollt, kann diese Quest von
		///   LTQuestBookScreen::ShowSections()
		///  und von
		///   LTQuestBookScreen::StartSection()
		///  angezeigt bzw. gestartet werden
		/// </remarks>
		public int SectionID
		{
			get { return mSectionID; }
			set { mSectionID = value; }
		}

		/// <summary>Dialog of the Quest condition start NPC that will be opened when this quest is started.
		/// A start dialog appears when an NPC appears with the quest</summary>
		public string StartQuestDialog
		{
			get { return mStartQuestDialog; }
			set { mStartQuestDialog = value; }
		}

		/// <summary>Dialog of the Quest-condition-fulfilling NPC that will be opened when the mission is started but not yet completed.
		/// A mission start dialog appears when the player taps on the NPC before he has completed the quest
		/// (can differ from MissionStartNPC, being the character that starts the dialog)</summary>
		public string QuestInProgressDialog
		{
			get { return mQuestInProgressDialog; }
			set { mQuestInProgressDialog = value; }
		}

		/// <summary>Dialog of the Quest-End-NPC that will be opened when this quest is completed.
		/// A mission completion dialog appears when the player taps on the NPC after he has completed the quest</summary>
		public string QuestSolvedDialog
		{
			get { return mQuestSolvedDialog; }
			set { mQuestSolvedDialog = value; }
		}

		/// <summary>This Dialog will be opened after the EndNPC's Dialog event was ended.</summary>
		/// <remarks>
		/// A quest completion dialog
		/// appears after the end if the mission end dialog - this way additional text can be added for the NPC.
		/// (if SolvedUseActionToken is not empty, doing the SolvedUseAction and then this dialog is started
		/// if SolvedUseActionToken is empty, the end-NPC-quest-completed dialog disappears - otherwise the player would have to use the quest
		/// log every time to do the useaction to close the quest)
		/// </remarks>
		public string AfterQuestSolvedDialog
		{
			get { return mAfterQuestSolvedDialog; }
			set { mAfterQuestSolvedDialog = value; }
		}

		///<summary> This field will be saved with the quest and used elsewhere to determine the next quest of this quest </summary>
		public string NextQuestToken
		{
			get { return mNextQuestToken; }
			set { mNextQuestToken = value; }
		}

		/// <summary>If set, this quest will be the follow up Quest of NextQuestToken immediately after NextQuestToken is solved.</summary>
		public bool NextQuestActive
		{
			get { return mNextQuestActive; }
			set { mNextQuestActive = value; }
		}

		/// <summary> token of the NPC that shows this quest, and then can be tapped to start this quest </summary>
		public string NPCToken
		{
			get { return mNPCToken; }
			set { mNPCToken = value; }
		}

		/// <summary> token of the UseAction that triggers this quest when doing the action. </summary>
		public string StartedUseActionToken
		{
			get { return mStartedUseActionToken; }
			set { mStartedUseActionToken = value; }
		}

		///<summary>
		/// Token of the DropList that contains the items that the player gets handed when the quest is completed.
		///</summary>
		public string DroplistToken
		{
			get { return mDroplistToken; }
			set { mDroplistToken = value; }
		}


		/// <summary>returns if this BunkerQuest is available</summary>
		public bool IsAvailable
		{
			// True only in the Available state. Once a quest is started or solved this returns
			// false, unlike CheckAvailable.
			get { return (mState == BQState.Available); }
		}

		#endregion

		#region Constructors

		/// <summary> Default Constructor</summary>
		public BunkerQuest()
		{
			// fields
			mState = BQState.None;
			mStartType = QuestTypes.Unknown;
			mQuestType = QuestTypes.Unknown;
			mStartTypeToken = "";
			mTargetTypeToken = "";
			// Amount defaults to 1, so a single action solves the quest unless the data says
			// otherwise. With Amount 0, a Count of 0 already satisfies CheckSolved.
			mAmount = 1;
			mCount = 0;
			mLastCount = 0;
			mSolvedUseActionToken = "";
			mLocaID = "not-set";
			mCollectedItems = "";
			mHidden = false;
			mFilterPlayerTemplateToken = "";
			mSectionID = 0;
			// NPCToken starts null while the other tokens start empty; GetQuestNPC treats null and
			// empty the same. NameLocaID, the dialog fields and NextQuestToken stay null until
			// they are set or read.
			mNPCToken = null;
			mStartedUseActionToken = "";
			mDroplistToken = "";
		}

		#endregion

		#region Methods

		/// <summary>
		/// <see cref="System.Object.ToString"/>
		/// </summary>
		public override string ToString()
		{
			// Debug format, e.g. "q1 | FindRoom (room_a)  =>  KillMonster (m1)".
			return (this.Name + " | " + this.mStartType + " (" + this.mStartTypeToken + ")  =>  " + this.mQuestType + " (" + this.mTargetTypeToken + ")");
		}

		/// <summary>Makes the quest available and can be started (via observer processing of quest conditions)</summary>
		public void MakeAvailable()
		{
			// Only None can become Available. Calls on an available, started or solved quest
			// change nothing and skip Process.
			if (mState != BQState.None)
			{
				return;
			}
			mState = BQState.Available;
			Process();
		}

		/// <summary>Makes the quest unavailable again.</summary>
		public void MakeUnavailable()
		{
			// Only an Available quest can be withdrawn; once started it stays started.
			if (mState != BQState.Available)
			{
				return;
			}
			mState = BQState.None;
			Process();
		}

		/// <summary>
		/// Starts the quest.
		/// </summary>
		public void StartQuest()
		{
			// The quest must be Available first, so StartQuest on a None quest does nothing.
			if (mState != BQState.Available)
			{
				return;
			}

			// A room is entered once, so FindRoom quests always need exactly one action, whatever
			// Amount the data holds.
			if (mQuestType == QuestTypes.FindRoom)
			{
				mAmount = 1;
			}

			// The state is Started before Process runs and before the inventory check in
			// PostProcessStartQuest.
			mState = BQState.Started;
			Process();

			PostProcessStartQuest();
		}

		/// <summary>
		/// Solves the quest.
		/// </summary>
		public void SolveQuest()
		{
			// Only a started quest is solved here. CheckSolved can also set Solved from the
			// counters.
			if (mState != BQState.Started)
			{
				return;
			}
			mState = BQState.Solved;
			Process();
		}

		/// <summary> 
		/// Process method called by QuestEngine.  Overrides from base Quest class.
		/// </summary>
		internal override void Process()
		{
			// calls Process() from base "Quest" Class 
			base.Process();
		}

		/// <summary> Check to see whether this task is now available to be run.  For a BunkerQuest, there are no conditions for whether it becomes available. </summary>
		/// <returns> returns <c>true</c> if the quest can be made available</returns>
		protected override bool CheckAvailable()
		{
			// True for Available, Started and Solved. Only MakeUnavailable, from Available, brings
			// it back to false.
			return (mState != BQState.None);
		}

		/// <summary> 
		/// Checks to see whether this task has been started. 
		/// </summary>
		/// <returns>returns <c>true</c> if the quest has been started</returns>
		protected override bool CheckStarted()
		{
			return (mState == BQState.Started);
		}

		/// <summary> 
		/// Checks to update the task. 
		/// </summary>
		/// <returns>returns <c>true</c> if the actual amount of actions has changed since the last check</returns>
		protected override bool CheckUpdated()
		{
			// This has a side effect: each change is reported once. Example: Count goes from 2 to
			// 3, the first call returns true and the next call returns false until Count changes
			// again.
			if (mLastCount != mCount)
			{
				mLastCount = mCount;
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary> 
		/// Checks to see whether this task is solved.
		/// </summary>
		/// <returns>returns <c>true</c> if the quest is solved
		///	Count >= Amount solves the quest </returns>
		protected override bool CheckSolved()
		{
			// Reaching Amount sets Solved from any state. Example: Amount 3 and Count 3 give
			// Solved; Amount 0 is met at Count 0.
			if (mCount >= mAmount)
			{
				mState = BQState.Solved;
			}
			return (mState == BQState.Solved);
		}

		/// <summary>
		/// Get array of target token
		/// </summary>
		/// <returns>Array of target tokens</returns>
		public string[] GetTargetTokenList()
		{
			// TargetTypeToken is a '+'-joined list with empty parts dropped. "a++b" gives {a, b}
			// and "" gives an empty array.
			string[] list = mTargetTypeToken.Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);
			return list;
		}

		///<summary>
		/// Add token of an collected item (already checked)
		///</summary>
		///<param name="_itemToken"></param>
		public void AddCollectedItem(string _itemToken)
		{
			// The first token is stored without a separator, so the string never starts with '+'.
			// Later ones are appended as "+token", e.g. "key" then "key+card". There is no
			// duplicate check, and a token containing '+' comes back as two entries from
			// GetCollectedTokenList.
			if (string.IsNullOrEmpty(mCollectedItems))
			{
				mCollectedItems = _itemToken;
				return;
			}

			mCollectedItems = mCollectedItems + "+" + _itemToken;
		}

		/// <summary>
		/// Get array of collected items
		/// </summary>
		/// <returns></returns>
		public string[] GetCollectedTokenList()
		{
			string[] list = mCollectedItems.Split(new char[] { '+' }, StringSplitOptions.RemoveEmptyEntries);
			return list;
		}

		/// <summary>
		/// Called after the Quest was started.
		/// For item collecting quests the quest engine checks the inventory for items that are already carried.
		/// </summary>
		private void PostProcessStartQuest()
		{
			// Only collect quests check the current inventory, so items already carried when the
			// quest starts can count toward it. Without an engine the check is skipped.
			switch (mQuestType)
			{
				case QuestTypes.CollectItem:
				case QuestTypes.CollectItemType:
				case QuestTypes.CollectItemList:
					if (mQuestEngine != null)
					{
						mQuestEngine.ParseInventory(this);
					}
					break;
				default:
					break;
			}
		}

		///<summary>
		/// returns the questnpc that is given in the field mNPCToken.
		///</summary>
		/// <returns>
		/// the NPC who starts the quest
		/// returns null, if no AdvObject with this quest exists
		///</returns>
		public AdvObjectNPC GetQuestNPC()
		{
			// A null or empty token means no NPC and no lookup. Otherwise mQuestEngine must be
			// set. A found object that is not an AdvObjectNPC also yields null.
			if (String.IsNullOrEmpty(mNPCToken))
			{
				return null;
			}
			AdvObject advobj = mQuestEngine.AdvWorld.AdvObjectMgr.GetAdvObject(this.mNPCToken);
			AdvObjectNPC npc = advobj as AdvObjectNPC;

			return npc;
		}

		#endregion /methods

		#region IXmlSerializable basic implementation

		/// <summary>
		/// Required override.  Not used for serialization.
		/// </summary>
		/// <returns> null </returns>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Calls XmlReader to read in data from Xml and populates fields with values.
		/// </summary>
		/// <param name="reader">XmlReader</param>
		public void ReadXml(XmlReader reader)
		{
			// Consumes the wrapper element that the serializer writes around WriteXml's output.
			reader.ReadStartElement();

			// The required elements must appear in exactly this order. ReadElementString checks
			// each name and throws when a different element comes next.
			this.Name = reader.ReadElementString("QuestName");
			// The base Quest state is restored as well, so both state fields match what was saved.
			base.mState = Parse.Enum<QuestState>(reader.ReadElementString("BaseState"));
			this.Description = reader.ReadElementString("Description");

			mState = Parse.Enum<BQState>(reader.ReadElementString("State"));

			mStartType = Parse.Enum<QuestTypes>(reader.ReadElementString("StartType"));
			mQuestType = Parse.Enum<QuestTypes>(reader.ReadElementString("QuestType"));

			mStartTypeToken = reader.ReadElementString("StartTypeToken");
			mTargetTypeToken = reader.ReadElementString("TargetTypeToken");


			// int.Parse throws on an empty or non-numeric value.
			mAmount = int.Parse(reader.ReadElementString("Amount"));
			mCount = int.Parse(reader.ReadElementString("Count"));
			// Setting mLastCount to the loaded Count keeps CheckUpdated from reporting the load
			// itself as progress.
			mLastCount = mCount;

			mSolvedUseActionToken = reader.ReadElementString("ActionToken");

			mNameLocaID = reader.ReadElementString("NameLocaID");
			mLocaID = reader.ReadElementString("LocaID");

			// Boolean.Parse accepts the "True"/"False" text that bool.ToString writes.
			mHidden = Boolean.Parse(reader.ReadElementString("Hidden"));

			// The remaining elements are optional. Each is read only if it is the next element, so
			// data without it still loads and the field keeps its constructor value. Present
			// elements must still follow this order, because a passed check is not revisited.
			if (reader.Name == "FilterPlayerTemplateToken")
			{
				mFilterPlayerTemplateToken = reader.ReadElementString("FilterPlayerTemplateToken");
			}
			if (reader.Name == "SectionID")
			{
				mSectionID = int.Parse(reader.ReadElementString("SectionID"));
			}
			if (reader.Name == "StartQuestDialog")
			{
				mStartQuestDialog = reader.ReadElementString("StartQuestDialog");
			}
			if (reader.Name == "QuestInProgressDialog")
			{
				mQuestInProgressDialog = reader.ReadElementString("QuestInProgressDialog");
			}
			if (reader.Name == "QuestSolvedDialog")
			{
				mQuestSolvedDialog = reader.ReadElementString("QuestSolvedDialog");
			}
			if (reader.Name == "AfterQuestSolvedDialog")
			{
				mAfterQuestSolvedDialog = reader.ReadElementString("AfterQuestSolvedDialog");
			}
			if (reader.Name == "NextQuestToken")
			{
				mNextQuestToken = reader.ReadElementString("NextQuestToken");
			}
			if (reader.Name == "NextQuestActive")
			{
				mNextQuestActive = Boolean.Parse(reader.ReadElementString("NextQuestActive"));
			}

			if (reader.Name == "QuestNPC")
			{
				mNPCToken = reader.ReadElementString("QuestNPC");
			}

			if (reader.Name == "StartActionToken")
			{
				mStartedUseActionToken = reader.ReadElementString("StartActionToken");
			}

			if (reader.Name == "DroplistToken")
			{
				mDroplistToken = reader.ReadElementString("DroplistToken");
			}

			// ReadEndElement fails if any child element is left unread before the end tag.
			reader.ReadEndElement();
		}

		/// <summary>
		/// Writes data to XmlWriter from Task fields
		/// </summary>
		/// <param name="writer">XmlWriter</param>
		public void WriteXml(XmlWriter writer)
		{
			// Only child elements are written here; the enclosing element belongs to the
			// serializer. The order must match the reads in ReadXml. A null field is written as an
			// empty element and reads back as an empty string.
			writer.WriteElementString("QuestName", this.Name);
			writer.WriteElementString("BaseState", base.mState.ToString());
			writer.WriteElementString("Description", this.Description);

			writer.WriteElementString("State", this.mState.ToString());
			writer.WriteElementString("StartType", this.mStartType.ToString());
			writer.WriteElementString("QuestType", this.mQuestType.ToString());
			writer.WriteElementString("StartTypeToken", this.mStartTypeToken);
			writer.WriteElementString("TargetTypeToken", this.mTargetTypeToken);
			writer.WriteElementString("Amount", this.mAmount.ToString());
			writer.WriteElementString("Count", this.mCount.ToString());
			writer.WriteElementString("ActionToken", this.mSolvedUseActionToken);
			writer.WriteElementString("NameLocaID", this.mNameLocaID);
			writer.WriteElementString("LocaID", this.mLocaID);
			writer.WriteElementString("Hidden", this.mHidden.ToString());
			writer.WriteElementString("FilterPlayerTemplateToken", this.mFilterPlayerTemplateToken);
			writer.WriteElementString("SectionID", this.mSectionID.ToString());
			writer.WriteElementString("StartQuestDialog", mStartQuestDialog);
			writer.WriteElementString("QuestInProgressDialog", mQuestInProgressDialog);
			writer.WriteElementString("QuestSolvedDialog", mQuestSolvedDialog);
			writer.WriteElementString("AfterQuestSolvedDialog", mAfterQuestSolvedDialog);
			writer.WriteElementString("NextQuestToken", mNextQuestToken);
			writer.WriteElementString("NextQuestActive", mNextQuestActive.ToString());
			writer.WriteElementString("QuestNPC", mNPCToken);
			writer.WriteElementString("StartActionToken", mStartedUseActionToken);
			writer.WriteElementString("DroplistToken", mDroplistToken);
		}
		#endregion
	}
}

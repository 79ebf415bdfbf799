/*
 * Represents an AI-controlled NPC that holds dialog and quest state in an NPCObject and a token
 * naming its visual info object. The dialog methods keep the active flag and script name in
 * PlayDialogInfoValue, while the quest methods keep theirs in mNPCData, and the methods that
 * change state end by calling Update. UpdateQuestDialogs ties the NPC to its quest in the world
 * and, when that quest is available, activates its start dialog. Saving and loading build new
 * NPCObject instances through its constructor when moving data to and from AdvObjectNPCData.
 */
using System;
using CodeUtils;
using Phase.NET.Base;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.questengine;
namespace ObneZa.AdvObjects
{
	//---------------------------------------------------------

	public class AdvObjectNPC : AdvObjectAIControlled
	{
		private const string mTokenBaseString = "NPC";

		/// <summary>
		/// Starts as "not-set", the same marker UpdateQuestDialogs treats as no token for quests.
		/// </summary>
		string mVisualInfoObjectToken;
		private NPCObject mNPCData;

		/// <summary>
		/// The mVisualInfoObjectToken is a link back to the current info object token that holds the
		/// visual aspect for the npc
		/// </summary>
		public string VisualInfoObjectToken
		{
			get { return mVisualInfoObjectToken; }
			set { mVisualInfoObjectToken = value; }
		}

		public NPCObject NPCData
		{
			get { return mNPCData; }
		}
		
		public AdvObjectNPC(ObjectBaseManager _objmgrref)
			: base(_objmgrref)
		{
			mObjectType = AdvObjectManager.AdvObjectType.NPC;
			mVisualInfoObjectToken = "not-set";
			mNPCData = new NPCObject();
		}

		public AdvObjectNPC(AdvObjectNPC _obj)
			: base(_obj)
		{
			mObjectType = AdvObjectManager.AdvObjectType.NPC;
			mNPCData = _obj.mNPCData.CopyMe();
			mVisualInfoObjectToken = _obj.mVisualInfoObjectToken;
		}

		public AdvObjectNPC(ObjectBaseManager _objmgrref, AdvObjectNPC _obj)
			: this(_obj)
		{
			mObjectMgrReference = _objmgrref;
		}

		public override ObjectBase CopyMe()
		{
			AdvObjectNPC retobj = new AdvObjectNPC(this);
			return retobj;
		}

		public override string GetDynTokenBase()
		{
			return mTokenBaseString;
		}

		public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
		{
			base.Init(_creator, _originator, _activateflag);
			// Re-applies template data after the base Init; here that only runs the base reset.
			ResetToTemplateData();
		}

		public override void ResetToTemplateData()
		{
			base.ResetToTemplateData();
		}

		//-------------------------------------------------

		public void Dialog_Activate(string _infotoken)
		{
			// The flag is set first and cleared again for a null or empty token, so an empty token
			// turns the dialog off while still storing the empty name.
			PlayDialogInfoValue.mPlayDialogActive = true;
			PlayDialogInfoValue.mDialogScriptResourceName = _infotoken;

			if (string.IsNullOrEmpty(_infotoken))
			{
				PlayDialogInfoValue.mPlayDialogActive = false;
			}
            // resetting this condition so whenever player initiates a dialog, the pointer-hand 
            //  changes back to a speech-bubble pointer to indicate new dialog
			mNPCData.mStoryplaySeen.ResetSeenBefore();
			Update();
		}

		public bool Dialog_CheckActive()
		{
			return PlayDialogInfoValue.mPlayDialogActive;
		}

		public string Dialog_GetToken()
		{
			return PlayDialogInfoValue.mDialogScriptResourceName;
		}

		public void Dialog_Seen()
		{
			mNPCData.mStoryplaySeen.Visited();
			Update();
		}

		public bool Dialog_CheckSeen()
		{
			return mNPCData.mStoryplaySeen.SeenBefore;
		}

		public void Quest_Activate(string _infotoken)
		{
			mNPCData.mQuestActive = true;
			mNPCData.mQuestToken = _infotoken;
			Update();
		}

		public bool Quest_CheckActive()
		{
			return mNPCData.mQuestActive;
		}

		public string Quest_GetToken()
		{
			return mNPCData.mQuestToken;
		}

		/// <summary>
		/// Only an exact token match clears the active quest, but Update runs either way.
		/// </summary>
		public void Quest_Started(String _infotoken)
		{
			if (_infotoken == mNPCData.mQuestToken)
			{
				mNPCData.mQuestActive = false;
			}
			Update();
		}

		//-------------------------------------------------
		public override void CreateVisuals()
		{
			base.CreateVisuals();	// any visual info stuff in here
			mVisualsCreated = true;
		}

		protected override void DestroyVisuals(bool _onlyUpdate)
		{
			base.DestroyVisuals(_onlyUpdate);		// any visual info stuff in here
			mVisualsCreated = false;
		}

		public override void RenderVisuals()
		{
			base.RenderVisuals();		// any visual info stuff in here
		}

		//------------------------------
		//-------- Object Save/Load Interface

		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			AdvObjectNPCData newdataobj = new AdvObjectNPCData();
			WriteDataObject(_advsyscontext, newdataobj);
			return newdataobj;
		}

		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			// Unlike the load path, the type check comes before the base write, so a wrong object
			// is rejected untouched.
			if (!(_dataobj is AdvObjectNPCData))
			{
				throw new Exception("Wrong parameter type");
			}
			AdvObjectNPCData writeobj = (AdvObjectNPCData)_dataobj;
			// A new NPCObject is built from the live one; RelocateFromDataObject does the same in
			// reverse.
			writeobj.mNPCData = new NPCObject(mNPCData);
			writeobj.mVisualInfoObjectToken = mVisualInfoObjectToken;
			base.WriteDataObject(_advsyscontext, _dataobj);
		}

		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			base.RelocateFromDataObject(_advsyscontext, _dataobj);
			if (!(_dataobj is AdvObjectNPCData))
			{
				throw new Exception("Wrong parameter type");
			}
			AdvObjectNPCData readobj = (AdvObjectNPCData)_dataobj;
			mNPCData = new NPCObject(readobj.mNPCData);
			mVisualInfoObjectToken = readobj.mVisualInfoObjectToken;
		}

		public void UpdateQuestDialogs(AdvWorld _worldref)
		{
			// Skips tokens that are empty or still the "not-set" marker, and nothing happens if
			// the world has no such quest.
			if (!string.IsNullOrEmpty(mNPCData.mQuestToken) && mNPCData.mQuestToken != "not-set")
			{
				BunkerQuest myquest = _worldref.Quests.GetQuest(mNPCData.mQuestToken);
				if (myquest != null)
				{
					// Links the quest back to this NPC's token even when the quest is not yet
					// available.
					myquest.NPCToken = Token;
					// Only an available quest with a start dialog activates it, which also resets
					// the seen flag through Dialog_Activate.
					if (myquest.IsAvailable == true && !string.IsNullOrEmpty(myquest.StartQuestDialog))
					{
						Dialog_Activate(myquest.StartQuestDialog);
					}
				}
			}
		}
	}

	//----------------------------

	[Serializable]
	public class AdvObjectNPCData : AdvObjectAIControlledData
	{
		public NPCObject mNPCData;
		public string mVisualInfoObjectToken;

		public AdvObjectNPCData()
		{
			// The defaults match those of the manager-only AdvObjectNPC constructor.
			mNPCData = new NPCObject();
			mVisualInfoObjectToken = "not-set";
		}

		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
		{
			return new AdvObjectNPC(_mObjectMgrReference);
		}
	}
}

using System;
using System.Xml.Serialization;
using Phase.NET.Modules;
using Phase.NET.Base;
using ObneZa.AdvSys;
using ObneZa.Visual;
using ObneZa.FxSystem;
using ObneZa.misc;
using ObneZa.libfunc;
using ObneZa.effect;
using ObneZa.comexec;

namespace ObneZa.AdvObjects{
	/// <summary>
	/// Trigger, for scripted actions.
	/// </summary>
	public class AdvObjectTrigger : AdvObject{

		/// <summary>
		/// Once deactivates after firing, and OnceThenDelete also removes the trigger. Continous
		/// fires again whenever TriggerControl's flag allows.
		/// </summary>
		public enum TriggerMode{
			Once,
			OnceThenDelete,
			Continous
		}

		/// <summary>
		/// Only an activation matching mTriggerActivation reaches ActivateTrigger. GetItem,
		/// GetItemType and SeeItem also compare against mTriggerActivationToken.
		/// </summary>
		public enum TriggerActivation{
			VisualCollision,
			EnterSameRoom,
			GetItem,
			GetItemType,
			SeeItem
		}
		
		/// <summary>
		/// Base for the tokens of dynamically created triggers, returned by GetDynTokenBase.
		/// </summary>
		private const string mTokenBaseString = "TRIGGER"; // for dynamically created triggers
		
		private string mVisObjToken; // on that obj is the trigger...
		
		protected bool mTriggerActive;
		protected string mExecuteToken;
		protected TriggerMode mTriggerMode;
		protected TriggerControl mTriggerControl;
		
		protected TriggerActivation mTriggerActivation;
		protected string mTriggerActivationToken; 
		
		/// <summary>
		/// Used with builder.
		/// </summary>
		public string VisualObjectToken { get { return mVisObjToken; } set { mVisObjToken = value; } }
		
		/// <summary>
		/// Is the trigger active.
		/// </summary>
		public bool TriggerActive { get { return mTriggerActive; } set { mTriggerActive = value; } }
		
		/// <summary>
		/// Token of the script to execute.
		/// </summary>
		public string ExecuteToken { get { return mExecuteToken; } set { mExecuteToken = value; } }

		/// <summary>
		/// Type of the trigger ( once, once and delete, continous? )
		/// </summary>
		public TriggerMode TriggerModeValue { get { return mTriggerMode; } set { mTriggerMode = value; } }

		/// <summary>
		/// Trigger control.
		/// </summary>
		public TriggerControl TriggerControl { get { return mTriggerControl; } set { mTriggerControl = value; } }
		

		/// <summary>
		/// Mode of activation.
		/// </summary>
		public TriggerActivation TriggerActivationValue { get { return mTriggerActivation; } set { mTriggerActivation = value; } }

		/// <summary>
		/// Token for trigger check.
		/// </summary>
		public string TriggerActivationToken { get { return mTriggerActivationToken; } set { mTriggerActivationToken = value; } }


//-------------------------------------------------------------------------------------------------	
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public AdvObjectTrigger(ObjectBaseManager _objmgrref)
			:base(_objmgrref){
			
			// (in adv_base)
			// sets objecttype, randomcounter etc...
			
			mObjectType = AdvObjectManager.AdvObjectType.Trigger;
			mVisObjToken = "not-set";
			mTriggerActive = false;
			mTriggerMode = TriggerMode.Once;
			mExecuteToken = "not-set";

			mTriggerActivation = TriggerActivation.VisualCollision;

			mTriggerControl = new TriggerControl(0);
		}
		
		/// <summary>
		/// static copy constructor
		/// </summary>
		public AdvObjectTrigger(AdvObjectTrigger _obj)
			:base(_obj){

			// (in adv_base)
			// copies randomcounter etc...
			
			mObjectType = AdvObjectManager.AdvObjectType.Trigger; // overwrite set inside copy constructor
			mVisObjToken = _obj.mVisObjToken;
			mTriggerActive = _obj.mTriggerActive;
			mTriggerMode = _obj.mTriggerMode;
			mExecuteToken = _obj.mExecuteToken;

			mTriggerControl = _obj.mTriggerControl.CopyMe();

			mTriggerActivation = _obj.mTriggerActivation;
			mTriggerActivationToken = _obj.mTriggerActivationToken;
		}

		/// <summary>
		/// full copy constructor
		/// </summary>
		public AdvObjectTrigger(ObjectBaseManager _objmgrref,
			AdvObjectTrigger _obj)
			:this(_obj){
			
			mObjectMgrReference = _objmgrref;
		}
		
		/// <summary>
		/// copy me ...
		/// </summary>
		public override ObjectBase CopyMe(){

			return new AdvObjectTrigger(this);
		}
		
		/// <summary>
		/// Initialize my class members override.
		/// </summary>
		public override void Init(AdvObject _creator, 
			AdvObject _originator,
			bool _activateflag){

			// (in adv_base)
			// sets creator, iconplug.
			
			base.Init(_creator, _originator, _activateflag);
		}



		/// <summary>
		/// Reset values on this object to those set in template object.
		/// </summary>
		public override void ResetToTemplateData(){
	
			base.ResetToTemplateData();

			// trigger has no icon, so nothing to set here.
		}



		/// <summary>
		/// Get token base for dynamic creation, if needed.
		/// </summary>
		public override string GetDynTokenBase(){
			return mTokenBaseString;
		}
		
		
		/// <summary>
		///  Called from timer every resolution.
		///  You can process things here ...
		///  (sound, visual, ...)
		/// </summary>
		public override void Process(int _actualtimer, double _frameTime){
			
			base.Process(_actualtimer, _frameTime);

			// Advances the control every tick; Continous firing depends on its Trigger flag.
			mTriggerControl.Process(_actualtimer);
		}

		/// <summary>
		/// Called when a collision or whatever will activtion happened.
		/// </summary>
		public void ActivateTrigger(AdvObject _obj){

			// An inactive trigger ignores every activation, Continous mode included.
			if(!mTriggerActive){
				return;
			}

			switch(mTriggerMode){
				case TriggerMode.Once:{
					ExecuteTrigger(_obj);

					// Cleared after firing, so later activations return early until TriggerActive
					// is set again.
					mTriggerActive = false;
					break;
				}
				case TriggerMode.OnceThenDelete:{
					ExecuteTrigger(_obj);

					mTriggerActive = false;

					// Visuals are removed first, then the trigger is marked for deletion with the
					// manager.
					DestroyVisuals();

					mObjectMgrReference.MarkObjectForDelete(this);
					break;
				}
				case TriggerMode.Continous:{
					// Fires only while Trigger reads false. SetTrigger raises the flag before
					// executing, blocking repeats until the control clears it.
					if(mTriggerControl.Trigger == false){
						mTriggerControl.SetTrigger();

						ExecuteTrigger(_obj);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Activate with trigger mode.
		/// </summary>
		public void ActivateTriggerByActivationMode(AdvObject _objthattriggers, AdvObjectTrigger.TriggerActivation _activation){

			// Activations of another kind are ignored before any token check.
			if(mTriggerActivation != _activation){
				return;
			}

			// check token if needed
			switch(_activation){
				case AdvObjectTrigger.TriggerActivation.GetItem:
				case AdvObjectTrigger.TriggerActivation.SeeItem:{
					// Item activations compare the object's own token; a mismatch does nothing.
					if(_objthattriggers.Token != mTriggerActivationToken){
						break;
					}

					ActivateTrigger(_objthattriggers);
					break;
				}
				case AdvObjectTrigger.TriggerActivation.GetItemType:{
					// Type activations compare the template's token, so objects without a template
					// never fire them.
					if(_objthattriggers.mTemplateObjectReference == null){
						break;
					}
					
					if(_objthattriggers.mTemplateObjectReference.Token != mTriggerActivationToken){
						break;
					}

					ActivateTrigger(_objthattriggers);
					break;
				}
				case AdvObjectTrigger.TriggerActivation.EnterSameRoom:
				case AdvObjectTrigger.TriggerActivation.VisualCollision:
				// Room entry, visual collision and unlisted kinds fire without any token check.
				default:{
					ActivateTrigger(_objthattriggers);
					break;
				}
			}
		}

		/// <summary>
		/// Execute the trigger.
		/// </summary>
		public void ExecuteTrigger(AdvObject _obj){
			
			// The triggering object is passed as the user of the script named by mExecuteToken.
			// The script is only queued, while the quest system is told right away.
			AdvSysComExecCombineActionUse execute = new AdvSysComExecCombineActionUse(_obj, mExecuteToken);
			
			mObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(execute);

			// tell quest system about it...
			mObjectMgrReference.AdvWorldRef.Quests.TriggerExecuted(mObjectMgrReference.AdvWorldRef.ActualPlayer, this);
		}


		
		/// <summary>
		/// Create visuals for this object.
		/// </summary>
		public override void CreateVisuals(){
			
			base.CreateVisuals();

			mVisualsCreated = true;
		}
		
		/// <summary>
		/// Destroy visuals for this object.
		/// </summary>
		protected override void DestroyVisuals(bool _onlyUpdate){
			
			base.DestroyVisuals(_onlyUpdate);
			
			mVisualsCreated = false;
		}

		
		/// <summary>
		/// Debugging output.
		/// </summary>
		public override void DEBUG_DumpObject(BLLog _parselog){
			
			base.DEBUG_DumpObject(_parselog);

		}
		
		/// <summary>
		/// Debugging referencecheck.
		/// </summary>
		public override void DEBUG_AddReferences(AdvReferenceList _reflist){
			
			base.DEBUG_AddReferences(_reflist);
			
		}


//-------------------------------------------------------------------------------------------------	
		
		/// <summary>
		/// Create the data object for this instance.
		/// </summary>
		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext){
			
			AdvObjectTriggerData newdata = new AdvObjectTriggerData();
			WriteDataObject(_advsyscontext, newdata); // calls base which copies members
			
			return newdata;
		}
		
		/// <summary>
		/// Write this object to a data object.
		/// </summary>
		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj){
			if((_dataobj is AdvObjectTriggerData) == false){
				throw new Exception("Wrong parameter type");
			}
			
			AdvObjectTriggerData destobj = (AdvObjectTriggerData)_dataobj;

			// write local data...
			destobj.mVisObjToken = mVisObjToken;
			destobj.mTriggerActive = mTriggerActive;
			destobj.mTriggerMode = mTriggerMode;
			destobj.mExecuteToken = mExecuteToken;

			destobj.mTriggerActivation = mTriggerActivation;
			destobj.mTriggerActivationToken = mTriggerActivationToken;

			// The control's state is saved through its own data object, with the timer passed
			// along.
			destobj.mTriggerControl = mTriggerControl.CreateDataObject(_advsyscontext.TimerReference);
			
			base.WriteDataObject(_advsyscontext, _dataobj);
		}

		/// <summary>
		/// Set members of this instance to values of the given data object.
		/// </summary>
		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj){
			
			base.RelocateFromDataObject(_advsyscontext, _dataobj);
			
			if((_dataobj is AdvObjectTriggerData) == false){
				throw new Exception("Wrong parameter type");
			}
			
			AdvObjectTriggerData obj = (AdvObjectTriggerData)_dataobj;
			
			// read local data...
			mVisObjToken = obj.mVisObjToken;
			mTriggerActive = obj.mTriggerActive;
			mTriggerMode = obj.mTriggerMode;
			mExecuteToken = obj.mExecuteToken;

			mTriggerActivation = obj.mTriggerActivation;
			mTriggerActivationToken = obj.mTriggerActivationToken;

			// A fresh control replaces the current one before its saved state is applied.
			mTriggerControl = new TriggerControl(0);
			mTriggerControl.RelocateFromDataObject(_advsyscontext.TimerReference, obj.mTriggerControl);
		}
	}
	
	
	
	//-------------------------------------------------------------------------------------------------------------
	
	/// <summary>
	/// AdvObjectTriggerData contains persistent data for an AdvObjectTrigger instance.
	/// </summary>
	[Serializable]
	public class AdvObjectTriggerData : AdvObjectData{
		
		// local variables...
		public string mVisObjToken;
		public bool mTriggerActive;
		public AdvObjectTrigger.TriggerMode mTriggerMode;
		public string mExecuteToken;

		public AdvObjectTrigger.TriggerActivation mTriggerActivation;
		public string mTriggerActivationToken;
		
		public TriggerControlData mTriggerControl;

		/// <summary>
		/// Constructor.
		/// </summary>
		public AdvObjectTriggerData(){

			// members are defined in AdvObjectData
			
			// local variables...
			mVisObjToken = "not-set";
			mTriggerActive = false ;
			mTriggerMode = AdvObjectTrigger.TriggerMode.Once;
			mExecuteToken = "not-set";

			mTriggerControl = new TriggerControlData();

			mTriggerActivation = AdvObjectTrigger.TriggerActivation.VisualCollision;
			mTriggerActivationToken = string.Empty;

		}

		/// <summary>
		/// Create the original object form the data object, so the it can be used again. 
		/// </summary>
		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference){
			// Only the manager-based constructor runs here; the saved fields come from
			// RelocateFromDataObject.
			return new AdvObjectTrigger(_mObjectMgrReference);
		}
	}
}

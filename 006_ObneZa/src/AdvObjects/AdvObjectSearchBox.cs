using System;
using System.Xml.Serialization;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.AdvSys;
using ObneZa.Visual;
using ObneZa.FxSystem;
using ObneZa.misc;
using ObneZa.libfunc;
using ObneZa.effect;
using ObneZa.comexec;
using ObneZa;

namespace ObneZa.AdvObjects{
	/// <summary>
	/// AdvObjectSearchBox.
	/// </summary>
	public class AdvObjectSearchBox : AdvObjectGame {
		
		/// <summary>
		/// Base for the tokens of dynamically created search boxes, returned by GetDynTokenBase.
		/// </summary>
		private const string mTokenBaseString = "SEARCHBOX"; // for dynamically created searchbox objects
		
		private SearchBox mSearchBox;
		
		private string mDroplistToken; // droplist we use to add searchbox stuff

		/// <summary>
		/// Searchbox.
		/// </summary>
		public SearchBox SearchBoxValue { get { return mSearchBox; } }

		/// <summary>
		/// Reference to droplist
		/// </summary>
		public string DroplistToken { get { return mDroplistToken; } set { mDroplistToken = value; } }

		//-------------------------------------------------------------------------------------------------
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public AdvObjectSearchBox(ObjectBaseManager _objmgrref)
			:base(_objmgrref){
			
			// (in adv_base)
			// sets objecttype, randomcounter etc...
			
			mObjectType = AdvObjectManager.AdvObjectType.SearchBox;

			mSearchBox = new SearchBox();

			mDroplistToken = "not-set";
		}
		
		/// <summary>
		/// static copy constructor
		/// </summary>
		public AdvObjectSearchBox(AdvObjectSearchBox _obj)
			:base(_obj){

			// (in adv_base)
			// copies randomcounter etc...
			
			mObjectType = AdvObjectManager.AdvObjectType.SearchBox; // overwrite set inside copy constructor

			mSearchBox = _obj.mSearchBox.CopyMe();
			mDroplistToken = _obj.mDroplistToken;
		}

		/// <summary>
		/// full copy constructor
		/// </summary>
		public AdvObjectSearchBox(ObjectBaseManager _objmgrref,
			AdvObjectSearchBox _obj)
			:this(_obj){
			
			// Copies everything through the static copy constructor, then swaps in the given
			// manager reference.
			mObjectMgrReference = _objmgrref;
		}
		
		/// <summary>
		/// copy me ...
		/// </summary>
		public override ObjectBase CopyMe(){

			return new AdvObjectSearchBox(this);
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

			// no icons here, nothing to do here
		}
		
		/// <summary>
		/// Get token base for dynamic creation, if needed.
		/// </summary>
		public override string GetDynTokenBase(){
			return mTokenBaseString;
		}
		
		/// <summary>
		/// Called at gametick resolution.
		/// </summary>
		public override void ProcessGameTick(int _actualtimer){

			// Nothing runs unless a search is in the Searching state, so an idle box ignores
			// ticks.
			if(mSearchBox.mSearchState == SearchBox.SearchState.Searching){
				mSearchBox.Process(_actualtimer);

				// On completion the order is: use the object if usable, report success or failure,
				// then queue the combine script.
				if(mSearchBox.CheckSearchFinished()){
					// Delete marking only follows an actual use, so an unusable box is never
					// marked for deletion here.
					if(IsUsable()){
						AdvObjectManager objmgr = (AdvObjectManager)mObjectMgrReference;
						objmgr.UseObject(this, _actualtimer);

						// test delete after use
						if(CheckDeleteAfterUse()){
							objmgr.MarkObjectForDelete(this);
						}
					}

					if(mSearchBox.SearchSuccesful){
						// The drop comes from the list named by mDroplistToken and lands at the
						// current player's feet, not at the box.
						AdvSysComExecObjectDropListItem execute = new 
							AdvSysComExecObjectDropListItem(mDroplistToken, this, mObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.GetFeetPosition());
						
						mObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(execute);

						mObjectMgrReference.AdvWorldRef.VisDefaultContextRef.EffectManager.PlaySimpleEffect(mObjectMgrReference.AdvWorldRef.ComExec, EffectManager.EffectSpecification.SearchboxEndedSuccess);

						PlayEffect("Searchbox_Success");
					}
					else{
						mObjectMgrReference.AdvWorldRef.VisDefaultContextRef.EffectManager.PlaySimpleEffect(mObjectMgrReference.AdvWorldRef.ComExec, EffectManager.EffectSpecification.SearchboxEndedFailure);

						PlayEffect("Searchbox_Fail");
					}

					// Queued for success and failure alike.
					if(mCombineResultScriptActive){
						AdvSysComExecCombineActionUse combine = new AdvSysComExecCombineActionUse(this, mCombineResultScriptToken);
						
						mObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(combine);
					}
				}
			}
		}
		public void StartSearch(){
			mSearchBox.StartSearch(ObjectMgrReference.AdvWorldRef.TimerReference.GetTimeMS());
		}
		public void StopSearch(){

			// The elapsed share is read before mSearchBox.StopSearch() so it reflects the running
			// search. A release below 8 percent, e.g. at 5 percent, counts as a tap and shows the
			// hold-button hint.
			if(mSearchBox.mSearchState == SearchBox.SearchState.Searching){
				int percentage = mSearchBox.GetElapsedPercentage();

				if(percentage < 8){
					ShowExplainSearchBoxHint();
				}
			}

			// Called whether or not a search was running.
			mSearchBox.StopSearch();
		}

		/// <summary>
		/// Show a little text
		/// </summary>
		public void ShowExplainSearchBoxHint(){

			FxText2D text = new FxText2D();
			text.Text = ObjectMgrReference.AdvWorldRef.VisDefaultContextRef.TexidMgr.GetTextForToken("TXTSYSTEM_SEARCHBOX_HINT");
			text.TimeOut = 1.0f;
			text.Font = TextManager.FontType.Display12;

			// The hint fades through the alpha animator and follows this object by its token. It
			// is anchored at the top and shifted on Y by the object's extent.
			text.AddAlphaAnimator(0.5f, 0.5f, 1.0f, 0.0f);

			Pos2DFollowObject followobj = new Pos2DFollowObject(0.0f, 0.0f, Token);
			followobj.Position = Origin.Top;
			followobj.Offset = new Position2D<float>(0.0f, (float)GetExtends().Y);

			text.AddValueAnimator("Position", followobj);
			
			PlayEffect(text, "SearchBoxHoldButtonHint");
		}

		/// <summary>
		/// Render visuals.
		/// </summary>
		public override void RenderVisuals(){
			
			base.RenderVisuals();
		}
		
		/// <summary>
		/// Create visuals for this object.
		/// </summary>
		public override void CreateVisuals(){
			
			// Guards against building visuals twice; a second call only logs a warning.
			if(mVisualsCreated){
				BLLog.Warning("AdvObjectSearchBox.CreateVisuals: already initialized. (>>" + Token + "<<)");
				return;
			}
			
			base.CreateVisuals();

			mVisualsCreated = true;
    }
		
		/// <summary>
		/// Destroy visuals for this object.
		/// </summary>
		protected override void DestroyVisuals(bool _onlyUpdate){

			base.DestroyVisuals(_onlyUpdate);
			
			// Cleared so that CreateVisuals can build the visuals again.
			mVisualsCreated = false;
			
		}
		
//-------------------------------------------------------------------------------------------------

		/// <summary>
		/// Called for every object before CollidesWith() occurs.
		/// </summary>
		public override void CollisionReset(){
		}

		/// <summary>
		/// Handle a true collison.
		/// </summary>
		public override void CollidesWith(AdvObject _obj){

			if(_obj == null){
				return;
			}

			AdvObjectManager.AdvObjectType objtype = _obj.ObjectType;

			switch(objtype){
				// Only figure collisions are handled; other object types fall through.
				case AdvObjectManager.AdvObjectType.Figur:{
					mSearchBox.CheckSearchFinished();
				
					break;
				}
			}
    }
    
		/// <summary>
		/// Called when there was a prev. collision and now not anymore.
		/// </summary>
		public override void CollisionEnd(AdvObject _obj){

			if(_obj == null){
				return;
			}

			AdvObjectManager.AdvObjectType objtype = _obj.ObjectType;

			switch(objtype){
				case AdvObjectManager.AdvObjectType.Figur:{
					break;
				}
			}
		}
		
//-------------------------------------------------------------------------------------------------	
		
		/// <summary>
		/// Create the data object for this instance.
		/// </summary>
		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext){
			
			AdvObjectSearchBoxData newdata = new AdvObjectSearchBoxData();
			WriteDataObject(_advsyscontext, newdata); // calls base which copies members
			
			return newdata;
		}
		
		/// <summary>
		/// Write this object to a data object.
		/// </summary>
		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj){
			if((_dataobj is AdvObjectSearchBoxData) == false){
				throw new Exception("Wrong parameter type");
			}
			
			AdvObjectSearchBoxData destobj = (AdvObjectSearchBoxData)_dataobj;

			// write local data...
			destobj.mDroplistToken = mDroplistToken;
			// The search state is saved through the SearchBox's own data object, with the timer
			// passed along.
			destobj.mSearchBox = mSearchBox.CreateDataObject(_advsyscontext.TimerReference);
			
			base.WriteDataObject(_advsyscontext, _dataobj);
		}

		/// <summary>
		/// Set members of this instance to values of the given data object.
		/// </summary>
		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj){
			
			base.RelocateFromDataObject(_advsyscontext, _dataobj);
			
			if((_dataobj is AdvObjectSearchBoxData) == false){
				throw new Exception("Wrong parameter type");
			}
			
			AdvObjectSearchBoxData obj = (AdvObjectSearchBoxData)_dataobj;
			
			// read local data...
			mDroplistToken = obj.mDroplistToken;
			// A fresh SearchBox replaces the current one before its saved state is applied.
			mSearchBox = new SearchBox();
			mSearchBox.RelocateFromDataObject(_advsyscontext.TimerReference, obj.mSearchBox);
		}
	}

	//-------------------------------------------------------------------------------------------------------------
	
	/// <summary>
	/// AdvObjectSearchBoxData contains persistent data for an AdvObjectSearchBox instance.
	/// </summary>
	[Serializable]
	public class AdvObjectSearchBoxData : AdvObjectGameData {
		
		// local variables...
		public SearchBoxData mSearchBox;
		public string mDroplistToken;
				
		/// <summary>
		/// Constructor.
		/// </summary>
		public AdvObjectSearchBoxData(){

			// members are defined in AdvObjectData
			
			// local variables...
			mSearchBox = new SearchBoxData();
			mDroplistToken = "not-set";
		}

		/// <summary>
		/// Create the original object form the data object, so the it can be used again. 
		/// </summary>
		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference){
			// Only the manager is set here; the saved fields come from RelocateFromDataObject.
			return new AdvObjectSearchBox(_mObjectMgrReference);
		}
	}
}

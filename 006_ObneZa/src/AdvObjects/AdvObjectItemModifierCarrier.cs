using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.Visual;
using ObneZa.AdvSys;
using ObneZa.FxSystem;
using ObneZa.misc;
using ObneZa.libfunc;
using CodeUtils;

namespace ObneZa.AdvObjects{
	/// <summary>
	/// AdvObjectItemModifierCarrier.
	/// </summary>
	public class AdvObjectItemModifierCarrier : AdvObjectItem{

		private const string mTokenBaseString = "MOD_CARRIER"; // for dynamically created carrier objects

		public AdvObjectModifier.DestinationType mDestinationType;
		public string mDestinationToken;
	
		//-------------------------------------------------------------------------------------------------
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public AdvObjectItemModifierCarrier(ObjectBaseManager _objmgrref)
			:base(_objmgrref){
			
			// (in adv_base)
			// sets objecttype, randomcounter etc...
			
			mObjectType = AdvObjectManager.AdvObjectType.ItemModCarrier;
			
			// Destination defaults until template or saved data sets them.
			mDestinationType = AdvObjectModifier.DestinationType.None;
			mDestinationToken = "not-set";
		}
		
		/// <summary>
		/// static copy constructor
		/// </summary>
		public AdvObjectItemModifierCarrier(AdvObjectItemModifierCarrier _obj)
			:base(_obj){

			// (in adv_base)
			// copies randomcounter etc...
			
			mObjectType = AdvObjectManager.AdvObjectType.ItemModCarrier; // overwrite set inside copy constructor

			mDestinationType = _obj.mDestinationType;
			mDestinationToken = _obj.mDestinationToken;
		}
		
		/// <summary>
		/// full copy constructor
		/// </summary>
		public AdvObjectItemModifierCarrier(ObjectBaseManager _objmgrref,
			AdvObjectItemModifierCarrier _obj)
			:this(_obj){
			
			mObjectMgrReference = _objmgrref;
		}
		
		/// <summary>
		/// copy me ...
		/// </summary>
		public override ObjectBase CopyMe(){
			return new AdvObjectItemModifierCarrier(this);
		}
		
		/// <summary>
		/// Get token base for dynamic creation, if needed.
		/// </summary>
		public override string GetDynTokenBase(){
			return mTokenBaseString;
		}
		
		/// <summary>
		/// Get change type as enum from text.
		/// </summary>
		public AdvObjectModLivingChange.ChangeValueMethod GetChangeTypeFromText(string _txt){
			return Parse.Enum<AdvObjectModLivingChange.ChangeValueMethod>(_txt);
		}
		
		/// <summary>
		/// Get lifetime type as enum from text.
		/// </summary>
		public AdvObjectModifier.LifetimeType GetLifetimeTypeFromText(string _txt){
			return Parse.Enum<AdvObjectModifier.LifetimeType>(_txt);
		}

		
		/// <summary>
		/// Initialize my class members override.
		/// </summary>
		public override void Init(AdvObject _creator, 
			AdvObject _originator,
			bool _activateflag){
						
			// Base Init always runs with activation off. The caller's flag is applied afterwards
			// by assigning mActive directly, so base Init never activates with that flag.
			base.Init(_creator, _originator, false);
			
			mActive = _activateflag;	// force this
			
			ResetToTemplateData();
		}
		
		/// <summary>
		/// Reset values on this object to those set in template object.
		/// </summary>
		public override void ResetToTemplateData(){
	
			base.ResetToTemplateData();
		}
		
		/// <summary>
		/// Use the object on figur.
		/// </summary>
		public override void UseObject(int _acutaltimems){

			// init the modifiers...
			AdvObject figur = (AdvObject)mContainerParent;
			
			// The carrier must sit in a figure's container. Without a parent nothing is applied,
			// and base UseObject is not called either.
			if(figur == null){
				BLLog.Warning("UseObject: Parent not set for carrier! : <"+Token+">");
				return;
			}
			
			// Loops over a snapshot of the contained objects, so the live container may change
			// during the loop without breaking enumeration.
			List<ObjectBase> modlist = new List<ObjectBase>(mContainer.ContainerList);
			
			// Every contained object must be an AdvObject, or the foreach cast throws
			// InvalidCastException.
			foreach(AdvObject item in modlist){
				
				// copy and add mod object to figur
				AdvObject newmodifier = (AdvObject)(AdvSystem.AdvSysMgr.CopyObject((AdvObjectManager)item.ObjectMgrReference, item, null)); // dont want a parent, should be removed if finished ...
				
				// A parentless copy is added to the figure, not the contained object itself. The
				// carrier keeps its originals and can apply them again on each use.
				figur.ContainerAdd(newmodifier);
				
				// Order per copy: added to the figure, activated, and then, for modifiers only,
				// started with the current time.
				newmodifier.Activate();
				
				// start the new modifier...
				if(newmodifier.CheckIsThisObjectAModifier()){
					AdvObjectModifier mymodifier = (AdvObjectModifier)newmodifier;
					
					mymodifier.InitModifier(_acutaltimems);
				}
			}
			
			// Base use runs only after every modifier copy has been applied.
			base.UseObject(_acutaltimems);
		}
		
		/// <summary>
		/// Checks if this object is an item.
		/// </summary>
		public override bool IsItem(){
			return true;
		}
		
		/// <summary>
		/// Create visuals for this object.
		/// </summary>
		public override void CreateVisuals(){
			
			base.CreateVisuals();
		}

		/// <summary>
		/// Destroy visuals for this object.
		/// </summary>
		protected override void DestroyVisuals(bool _onlyUpdate){
			
			base.DestroyVisuals(_onlyUpdate);
		}

//-------------------------------------------------------------------------------------------------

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
			
			// The carrier stores into AdvObjectItemLifeChangeData. WriteDataObject and
			// RelocateFromDataObject accept only that class, so saving and loading go through it.
			AdvObjectItemLifeChangeData newdata = new AdvObjectItemLifeChangeData();
			WriteDataObject(_advsyscontext, newdata); // calls base which copies members
			
			return newdata;
		}
		
		/// <summary>
		/// Write this object to a data object.
		/// </summary>
		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj){
			if((_dataobj is AdvObjectItemLifeChangeData) == false){
				throw new Exception("Wrong parameter type");
			}
			
			AdvObjectItemLifeChangeData destobj = (AdvObjectItemLifeChangeData)_dataobj;

			// write local data...
			destobj.mDestinationType = mDestinationType;
			destobj.mDestinationToken = mDestinationToken;
			
			base.WriteDataObject(_advsyscontext, _dataobj);
		}

		/// <summary>
		/// Set members of this instance to values of the given data object.
		/// </summary>
		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj){
			
			// Base data, including the container contents, is adopted before the type check and
			// the deactivation loop below.
			base.RelocateFromDataObject(_advsyscontext, _dataobj);
			
			if((_dataobj is AdvObjectItemLifeChangeData) == false){
				throw new Exception("Wrong parameter type");
			}
			
			AdvObjectItemLifeChangeData obj = (AdvObjectItemLifeChangeData)_dataobj;
			
			// read local data...
			mDestinationType = obj.mDestinationType;
			mDestinationToken = obj.mDestinationToken;
			
			// After loading, contained modifiers are deactivated. They act as sources for the
			// copies UseObject activates on the figure.
			foreach(AdvObject item in mContainer.ContainerList){
				
				if(item.CheckIsThisObjectAModifier()){
					item.DeActivate();
				}
			}
		}		
	}
}

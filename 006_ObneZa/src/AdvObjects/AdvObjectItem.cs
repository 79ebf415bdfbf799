using System;
using System.Xml.Serialization;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.Visual;
using ObneZa.AdvSys;
using ObneZa.FxSystem;
using ObneZa.misc;
using ObneZa.libfunc;

namespace ObneZa.AdvObjects{
	/// <summary>
	/// AdvObjectItem.
	/// </summary>
	public class AdvObjectItem : AdvObjectGame {

		private const string mTokenBaseString = "ITEMBASE"; // for dynamically created item objects
		
		public ItemStack mItemStack;
		public ItemIdentify mIdentify;
		public OnGroundBehavior mOngroundStatus;
		
		private Position3D<float> mOngroundIconPos; // position only for visual object !
		
		private VisualTypeObject mVisObjIcon;
		public string mIconResourceToken; // filename token to icon in inventory

		/// <summary>
		/// Allow drop sound.
		/// </summary>
		public bool mAllowDropSound;

		/// <summary>
		/// Ongroud Icon position.
		/// </summary>
		public Position3D<float> OngroundIconPos { get { return mOngroundIconPos; } set { mOngroundIconPos = value; } }

		/// <summary>
		/// visual icon object.
		/// </summary>
		public VisualTypeObject VisObjIcon { get { return mVisObjIcon; } }

//-------------------------------------------------------------------------------------------------	
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public AdvObjectItem(ObjectBaseManager _objmgrref)
			:base(_objmgrref){
			
			// (in adv_base)
			// sets objecttype, randomcounter etc...
			
			mObjectType = AdvObjectManager.AdvObjectType.Item;

			mItemStack = new ItemStack();

			mIdentify = new ItemIdentify();
			mOngroundStatus = new OnGroundBehavior();

			mOngroundIconPos = new Position3D<float>();
			mVisObjIcon = null;
			
			mIconResourceToken = "not-set";
		}
		
		/// <summary>
		/// static copy constructor
		/// </summary>
		public AdvObjectItem(AdvObjectItem _obj)
			:base(_obj){

			// (in adv_base)
			// copies randomcounter etc...
			
			mObjectType = AdvObjectManager.AdvObjectType.Item; // overwrite set inside copy constructor

			mItemStack = _obj.mItemStack.CopyMe();
			mIdentify = _obj.mIdentify.CopyMe();
			mOngroundStatus = _obj.mOngroundStatus.Clone();

			mIconResourceToken = _obj.mIconResourceToken;

			mOngroundIconPos = new Position3D<float>(_obj.mOngroundIconPos);
			mVisObjIcon = null; // not needed here i think
		}

		/// <summary>
		/// full copy constructor
		/// </summary>
		public AdvObjectItem(ObjectBaseManager _objmgrref,
			AdvObjectItem _obj)
			: this(_obj){
			
			mObjectMgrReference = _objmgrref;
		}
		
		/// <summary>
		/// copy me ...
		/// </summary>
		public override ObjectBase CopyMe(){
			return new AdvObjectItem(this);
		}

		/// <summary>
		/// Get token base for dynamic creation, if needed.
		/// </summary>
		public override string GetDynTokenBase(){
			return mTokenBaseString;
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
			
			// Runs after base Init, so template values override anything the base set up.
			ResetToTemplateData();
		}
		
		
		
		/// <summary>
		/// Reset values on this object to those set in template object.
		/// </summary>
		public override void ResetToTemplateData(){
	
			base.ResetToTemplateData();

			// A non-null template that is not an AdvObjectItem throws InvalidCastException here.
			AdvObjectItem templateItem = (AdvObjectItem)mTemplateObjectReference;

			// Without a template only the base reset applies, and item fields keep their current
			// values.
			if(templateItem == null){
				BLLog.Warning("ResetToTemplateData: AdvObjectItem <"+Token+"> : No reference set !");
				return;
			}

			mIdentify.mInventoryIcon = templateItem.mIdentify.mInventoryIcon;
			mIdentify.mOngroundIconVisualType = templateItem.mIdentify.mOngroundIconVisualType;

			mOngroundStatus.Init(templateItem.mOngroundStatus.mDropGetValue, templateItem.mOngroundStatus.mActualPlaceValue);

			// Copies the template's stack instead of sharing it, so changing this stack never
			// alters the template.
			mItemStack = new ItemStack(templateItem.mItemStack);
		}

		/// <summary>
		/// Use the object.
		/// </summary>
		public override void UseObject(int _actualtimems){
			
			// A stackable item with more than one unit uses up one unit and stops here. Only the
			// last unit reaches the base use.
			if(ReduceStack()){
				return;
			}
			
			base.UseObject(_actualtimems);
		}

		private bool ReduceStack(){
			
			// Non-stackable items and stacks of exactly one are never reduced. The caller then
			// uses or deletes the whole object.
			if(mItemStack.CheckIsStackable() && mItemStack.StackCount > 1){

				mItemStack.Sub();
				
				// update figur
				AdvObject figur = this;
				// Walks up the container parents to the nearest AdvObjectFigur. A parent that is
				// not an AdvObject, or no parent at all, yields null and ends the walk.
				do{
					figur = figur.ContainerParent as AdvObject;
				}while(figur != null && (figur is AdvObjectFigur) == false);
				
				if(figur != null){
					// Tells the holding figure's container that the stack count changed. Items not
					// held by a figure skip this.
					figur.Container.OnItemChanged(this);
				}
				
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Return the stack.
		/// </summary>
		public override ItemStack GetStack(){
			return mItemStack;
		}

		/// <summary>
		/// Reduce the stack from 1, or delete from world.
		/// </summary>
		public override void ReduceStackOrDelete(){
			if(ReduceStack()){
				return;
			}

			// didnt reduce anything, so delete
			ObjectMgrReference.MarkObjectForDelete(this);
		}

		/// <summary>
		/// Check if this object was moved between containers.
		/// </summary>
		protected override void MovedInsideContainer(ObjectBase _obj){

			// Moving into any non-room container counts as inventory, and the position becomes
			// that container's token. Moving into a room leaves the place unchanged;
			// ActivateOnground sets it.
			if((_obj is AdvObjectRoom) == false){ 
				RemoveOnground(OnGroundBehavior.ActualPlace.Inventory);
				PositionToken = _obj.Token;
			}
		}

		/// <summary>
		/// Activate onground mode.
		/// </summary>
		public void ActivateOnground(float _xpos, float _ypos, float _zpos){
			
			mOngroundStatus.mActualPlaceValue = OnGroundBehavior.ActualPlace.Onground;
			
			mOngroundIconPos.X = _xpos;
			mOngroundIconPos.Y = _ypos;
			mOngroundIconPos.Z = _zpos;
		}
		
		/// <summary>
		/// Remove onground mode.
		/// </summary>
		public void RemoveOnground(OnGroundBehavior.ActualPlace _place){
			
			mOngroundStatus.mActualPlaceValue = _place;
		}

		
		/// <summary>
		/// Create visuals for this object.
		/// </summary>
		public override void CreateVisuals(){
			
			// Guards against creating visuals twice. DestroyVisuals clears the flag, so visuals
			// can be created again after a destroy.
			if(mVisualsCreated){
				BLLog.Warning("CreateVisuals: already initialized. (>>" + Token + "<<)");
				return;
			}
			
			base.CreateVisuals();
			
			// Set only after the base succeeds, so an exception in the base leaves the flag false.
			mVisualsCreated = true;
		}

		/// <summary>
		/// Destroy visuals for this object.
		/// </summary>
		protected override void DestroyVisuals(bool _onlyUpdate){

			base.DestroyVisuals(_onlyUpdate);
			
			mVisualsCreated = false;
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
			
			AdvObjectItemData newdata = new AdvObjectItemData();
			WriteDataObject(_advsyscontext, newdata); // calls base which copies members
			
			return newdata;
		}
		
		/// <summary>
		/// Write this object to a data object.
		/// </summary>
		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj){
			if((_dataobj is AdvObjectItemData) == false){
				throw new Exception("Wrong parameter type");
			}
			
			AdvObjectItemData destobj = (AdvObjectItemData)_dataobj;

			// Each member is copied into a new instance, so the saved data shares no mutable
			// objects with the live item.
			destobj.mItemStack = new ItemStack(mItemStack);
			destobj.mIdentify = new ItemIdentify(mIdentify);
			destobj.mOngroundStatus = new OnGroundBehavior(mOngroundStatus);

			destobj.mOngroundIconPos = new Phase.NET.Modules.Position3D<float>(mOngroundIconPos);

			destobj.mIconResourceToken = mIconResourceToken;

			// Item fields are written first, then the base fills the shared members.
			base.WriteDataObject(_advsyscontext, _dataobj);
		}

		/// <summary>
		/// Set members of this instance to values of the given data object.
		/// </summary>
		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj){
			
			// The base is applied before the type check, so on a mismatch the base members are
			// already replaced.
			base.RelocateFromDataObject(_advsyscontext, _dataobj);
			
			if((_dataobj is AdvObjectItemData) == false){
				throw new Exception("Wrong parameter type");
			}
			
			AdvObjectItemData obj = (AdvObjectItemData)_dataobj;

			// Builds new instances from the data object, so reusing that data object cannot alter
			// this item.
			mItemStack = new ItemStack(obj.mItemStack);
			mIdentify = new ItemIdentify(obj.mIdentify);
			mOngroundStatus = new OnGroundBehavior(obj.mOngroundStatus);

			mOngroundIconPos = new Position3D<float>(obj.mOngroundIconPos);

			mIconResourceToken = obj.mIconResourceToken;
		}
	}
}

/*
 * Tracks what a character has equipped: two weapon slots, one armor slot and two skill slots, each
 * held in a fixed array indexed by its enum. Public Replace and Get methods pass through protected
 * setters and getters that check the index. A setter changes a slot only when the new item is a
 * different reference, and only then raises that slot's event. For saving, WriteDataObject turns
 * each item into its Token string in an AdvEquipmentData, writing "not-set" for an empty slot.
 * RelocateFromDataObject later resolves those strings back to objects through an AdvObjectManager.
 */
using System;

using Phase.NET;
using Phase.NET.Base;

namespace ObneZa.AdvSys
{
	public class AdvEquipment
	{
		/// <summary>
		/// Max is a count, not a slot. It sizes the arrays and bounds the index checks, so a new
		/// slot has to go before Max.
		/// </summary>
		public enum WaffeAccess
		{
			Primary = 0,
			Secondary = 1,
			Max = 2,
		}


		public enum RustungAccess
		{
			CommonArmor = 0,
			Max = 1,
		}

		public enum SkillAccess
		{
			Primary = 0,
			Secondary = 1,
			Max = 2,
		}

		/// <summary>
		/// Each array has one entry per enum slot, and null means that slot is empty.
		/// </summary>
		protected AdvObjects.AdvObjectItemWaffe[] mWaffeArray;
		protected AdvObjects.AdvObjectItemRustung[] mRustungArray;
		protected AdvObjects.AdvObjectItemSkillDevice[] mSkillArray;

		// EVENTS: Switched Weapons/Armor/Skill
		public delegate void SwitchedWeapon( AdvObjects.AdvObjectItemWaffe _oldWaffe, AdvObjects.AdvObjectItemWaffe _newWaffe, WaffeAccess _slot );
		/// <summary>
		/// Handlers get the old and the new weapon, and either one may be null.
		/// </summary>
		public event SwitchedWeapon SwitchedWeaponEvent;

		public delegate void SwitchedArmor( AdvObjects.AdvObjectItemRustung _armor );
		public event SwitchedArmor SwitchedArmorEvent;

		public delegate void SwitchedSkill( AdvObjects.AdvObjectItemSkillDevice _oldSkill, AdvObjects.AdvObjectItemSkillDevice _newSkill, SkillAccess _slot );
		public event SwitchedSkill SwitchedSkillEvent;


		// --------------------------------------------------
		// Construct
		// --------------------------------------------------

		public AdvEquipment()
		{
			mWaffeArray = new AdvObjects.AdvObjectItemWaffe[ (int)WaffeAccess.Max ];
			mRustungArray = new AdvObjects.AdvObjectItemRustung[ (int)RustungAccess.Max ];
			mSkillArray = new AdvObjects.AdvObjectItemSkillDevice[ (int)SkillAccess.Max ];
		}

		// --------------------------------------------------
		// Copy Construct
		// --------------------------------------------------

		public AdvEquipment( AdvEquipment _obj )
		{
			// Only item references are copied, so both equipments share the same item objects.
			// Event subscribers are not carried over to the copy.
			mWaffeArray = new AdvObjects.AdvObjectItemWaffe[ (int)WaffeAccess.Max ];
			for ( int lv = 0; lv < (int)WaffeAccess.Max; lv++ )
			{
				this.mWaffeArray[ lv ] = _obj.mWaffeArray[ lv ];
			}
			mRustungArray = new AdvObjects.AdvObjectItemRustung[ (int)RustungAccess.Max ];
			for ( int lv = 0; lv < (int)RustungAccess.Max; lv++ )
			{
				this.mRustungArray[ lv ] = _obj.mRustungArray[ lv ];
			}
			mSkillArray = new AdvObjects.AdvObjectItemSkillDevice[ (int)SkillAccess.Max ];
			for ( int lv = 0; lv < (int)SkillAccess.Max; lv++ )
			{
				this.mSkillArray[ lv ] = _obj.mSkillArray[ lv ];
			}
		}

		public virtual AdvEquipment CopyMe()
		{
            return (new AdvEquipment(this));
        }

		// --------------------------------------------------
		// Private Equipment Access
		// --------------------------------------------------

		protected void SetWaffe( WaffeAccess _idx, AdvObjects.AdvObjectItemWaffe _waffe )
		{
			// An index at or above Max is logged and ignored, and the slot keeps its current item.
			if ( _idx >= WaffeAccess.Max )
			{
				BLLog.Warning( "AdvEquipment.SetWaffe: Index out of bounds ! >>" + _idx + "<<" );
				return;
			}

			// This compares references, so setting the item a slot already holds raises no event.
			if ( mWaffeArray [ (int)_idx ] != _waffe )
			{
				AdvObjects.AdvObjectItemWaffe tOldWaffe = mWaffeArray [ (int)_idx ];
                mWaffeArray [ (int)_idx ] = _waffe;

				// The null check skips raising the event when nobody has subscribed, since
				// invoking a null delegate would throw.
				if ( SwitchedWeaponEvent != null )
				{
					SwitchedWeaponEvent( tOldWaffe, _waffe, _idx );
				}
			}
		}

		protected void SetRustung( RustungAccess _idx, AdvObjects.AdvObjectItemRustung _rustung )
		{
			if ( _idx >= RustungAccess.Max )
			{
				BLLog.Warning( "AdvEquipment.SetRustung: Index out of bounds ! >>" + _idx + "<<" );
				return ;
			}

			if ( mRustungArray [ (int)_idx ] != _rustung )
			{
				// Unlike the weapon and skill events, the armor event gets only the new item and
				// not the one it replaced.
				mRustungArray [ (int)_idx ] = _rustung;

				if ( SwitchedArmorEvent != null )
				{
					SwitchedArmorEvent( _rustung );
				}
			}
		}

		protected void SetSkill( SkillAccess _idx, AdvObjects.AdvObjectItemSkillDevice _skill )
		{
			if ( _idx >= SkillAccess.Max )
			{
				BLLog.Warning( "AdvEquipment.SetSkill: Index out of bounds ! >>" + _idx + "<<" );
				return ;
			}

			if ( mSkillArray [ (int)_idx ] != _skill )
			{
				AdvObjects.AdvObjectItemSkillDevice tOldSkill = mSkillArray [ (int)_idx ];
                mSkillArray [ (int)_idx ] = _skill;

				if ( SwitchedSkillEvent != null )
				{
					SwitchedSkillEvent( tOldSkill, _skill, _idx );
				}
			}
		}

		protected AdvObjects.AdvObjectItemWaffe GetWaffe( WaffeAccess _idx )
		{
			// An out-of-range index returns null, just as an empty slot does, so a caller cannot
			// tell the two apart.
			if ( _idx >= WaffeAccess.Max || _idx < 0 )
			{
				BLLog.Warning( "AdvEquipment.GetWaffe: Index out of bounds ! >>" + _idx + "<<" );
				return null;
			}

			return mWaffeArray [ (int)_idx ];
		}

		protected AdvObjects.AdvObjectItemRustung GetRustung( RustungAccess _idx )
		{
			if ( _idx >= RustungAccess.Max || _idx < 0 )
			{
				BLLog.Warning( "AdvEquipment.GetRustung: Index out of bounds ! >>" + _idx + "<<" );
				return null;
			}

			return mRustungArray [ (int)_idx ];
		}

		protected AdvObjects.AdvObjectItemSkillDevice GetSkill( SkillAccess _idx )
		{
			if ( _idx >= SkillAccess.Max || _idx < 0 )
			{
				BLLog.Warning( "AdvEquipment.GetSkill: Index out of bounds ! >>" + _idx + "<<" );
				return null;
			}

			return mSkillArray [ (int)_idx ];
		}

		// --------------------------------------------------
		// Public Equipment Access
		// --------------------------------------------------

		public AdvObjects.AdvObjectItemWaffe GetEquippedWaffe( WaffeAccess _wpn )
		{
			return GetWaffe( _wpn );
		}

		public AdvObjects.AdvObjectItemWaffe GetEquippedWaffePrimary()
		{
			return GetWaffe( WaffeAccess.Primary );
		}

		public AdvObjects.AdvObjectItemWaffe GetEquippedWaffeSecondary()
		{
			return GetWaffe( WaffeAccess.Secondary );
		}

		public AdvObjects.AdvObjectItemRustung GetEquippedRustung()
		{
			return GetRustung( RustungAccess.CommonArmor );
		}

		public AdvObjects.AdvObjectItemSkillDevice GetEquippedSKill( SkillAccess _skill )
		{
			return GetSkill( _skill );
		}

		// --------------------------------------------------
		// Item Handling/Equipping
		// --------------------------------------------------

		public void ReplaceWaffe( AdvObjects.AdvObjectItemWaffe _waffe, WaffeAccess _slot )
		{
			SetWaffe( _slot, _waffe );
		}

		public void ReplaceWaffePrimary( AdvObjects.AdvObjectItemWaffe _waffe )
		{
			SetWaffe( WaffeAccess.Primary, _waffe );
		}

		public void ReplaceWaffeSecondary( AdvObjects.AdvObjectItemWaffe _waffe )
		{
			SetWaffe( WaffeAccess.Secondary, _waffe );
		}

		public void ReplaceRustung( AdvObjects.AdvObjectItemRustung _rustung )
		{
			SetRustung( RustungAccess.CommonArmor, _rustung );
		}

		public void ReplaceSkill( AdvObjects.AdvObjectItemSkillDevice _skill, SkillAccess _slot )
		{
			SetSkill( _slot, _skill );
		}

		// --------------------------------------------------
		// Misc Equipment Operations
		// --------------------------------------------------

		public bool SwapEquippedWaffen()
		{
			// Try to swap primary and secondary weapon
			AdvObjects.AdvObjectItemWaffe tWaffe = GetWaffe( WaffeAccess.Primary );
			// Each SetWaffe call may raise its own event. For example, with Primary A and
			// Secondary B, the events are (A, B, Primary) and then (B, A, Secondary). If both
			// slots hold the same reference, including both null, no event fires. The method
			// returns true in every case.
			SetWaffe( WaffeAccess.Primary, GetWaffe( WaffeAccess.Secondary ) );
			SetWaffe( WaffeAccess.Secondary, tWaffe );
			return( true );
		}

		public bool SwapEquippedSkills()
		{
			// Try to swap primary and secondary
			AdvObjects.AdvObjectItemSkillDevice tSkill = GetSkill( SkillAccess.Primary );
			// The swap works the same way as SwapEquippedWaffen, raising SwitchedSkillEvent once
			// for each slot that actually changes.
			SetSkill( SkillAccess.Primary, GetSkill( SkillAccess.Secondary ) );
			SetSkill( SkillAccess.Secondary, tSkill );
			return( true );
		}

		// --------------------------------------------------
		// Data Object Handling
		// --------------------------------------------------

		public AdvEquipmentData CreateDataObject()
		{
			AdvEquipmentData tData = new AdvEquipmentData();
			WriteDataObject( tData );
			return( tData );
		}

		/// <summary>
		/// Only Tokens are stored, not the items, so reload depends on an object manager that can
		/// resolve each token. The caller's arrays must have at least Max entries, and the
		/// AdvEquipmentData constructor sizes them that way.
		/// </summary>
		public void WriteDataObject( AdvEquipmentData _dataobj )
		{
			// write ObjectBase.Token references

			// Waffe
			for ( int lv = 0; lv < (int)WaffeAccess.Max; lv++ )
			{
				if ( mWaffeArray[ lv ] != null )
				{
					_dataobj.mWaffeArray[ lv ] = mWaffeArray[ lv ].Token;
				}
				else
				{
					_dataobj.mWaffeArray[ lv ] = "not-set";
				}
			}

			// Rustung
			for ( int lv = 0; lv < (int)RustungAccess.Max; lv++ )
			{
				if ( mRustungArray[ lv ] != null )
				{
					_dataobj.mRustungArray[ lv ] = mRustungArray[ lv ].Token;
				}
				else
				{
					_dataobj.mRustungArray[ lv ] = "not-set";
				}
			}

			// Skill
			for ( int lv = 0; lv < (int)SkillAccess.Max; lv++ )
			{
				if ( mSkillArray[ lv ] != null )
				{
					_dataobj.mSkillArray[ lv ] = mSkillArray[ lv ].Token;
				}
				else
				{
					_dataobj.mSkillArray[ lv ] = "not-set";
				}
			}
		}

		/// <summary>
		/// A stored value that is null or "not-set" leaves the current slot unchanged rather than
		/// clearing it. Slots are written straight into the arrays, bypassing SetWaffe and the
		/// others, so no switch events fire during reload. Each explicit cast throws
		/// InvalidCastException if the token resolves to an object of another type.
		/// </summary>
		public void RelocateFromDataObject( AdvObjectManager _objmgrref, AdvEquipmentData _dataobj )
		{
			// relocate references

			// Waffe
			for ( int lv = 0; lv < (int)WaffeAccess.Max; lv++ )
			{
				if ( _dataobj.mWaffeArray[ lv ] != null && _dataobj.mWaffeArray[ lv ] != "not-set" )
				{
					mWaffeArray[ lv ] = (AdvObjects.AdvObjectItemWaffe)_objmgrref.GetAdvObject( _dataobj.mWaffeArray[ lv ] );
				}
			}

			// Rustung
			for ( int lv = 0; lv < (int)RustungAccess.Max; lv++ )
			{
				if ( _dataobj.mRustungArray[ lv ] != null && _dataobj.mRustungArray[ lv ] != "not-set" )
				{
					mRustungArray[ lv ] = (AdvObjects.AdvObjectItemRustung)_objmgrref.GetAdvObject( _dataobj.mRustungArray[ lv ] );
				}
			}

			// Skill
			for ( int lv = 0; lv < (int)SkillAccess.Max; lv++ )
			{
				if ( _dataobj.mSkillArray[ lv ] != null && _dataobj.mSkillArray[ lv ] != "not-set" )
				{
					mSkillArray[ lv ] = (AdvObjects.AdvObjectItemSkillDevice)_objmgrref.GetAdvObject( _dataobj.mSkillArray[ lv ] );
				}
			}
		}
	}

	// --------------------------------------------------
	// Data Object Definition
	// --------------------------------------------------

	public class AdvEquipmentData
	{
		/// <summary>
		/// Each entry holds an item Token or "not-set", indexed by the matching AdvEquipment enum
		/// slot.
		/// </summary>
		public string[] mWaffeArray;
		public string[] mRustungArray;
		public string[] mSkillArray;

		public AdvEquipmentData()
		{
			// The arrays are sized from the same Max values as AdvEquipment, so the loops in
			// WriteDataObject and RelocateFromDataObject stay within bounds.
			mWaffeArray = new string[(int)AdvEquipment.WaffeAccess.Max];
			mRustungArray = new string[(int)AdvEquipment.RustungAccess.Max];
			mSkillArray = new string[(int)AdvEquipment.SkillAccess.Max];
		}
	}
}

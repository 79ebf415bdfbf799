/*
 * Changes a target's life points, action points or both by a rate scaled by elapsed frame time,
 * either as a flat delta or as a percentage of the current value. The three settings (target
 * field, change value, change method) are set by InitModLivingChange, carried over by the copy
 * constructors, and saved to and restored from the serializable AdvObjectModLivingChangeData.
 * ModifyObject lets the base modifier run first and then uses only the time the base counted
 * during this call, so the change follows the modifier's lifetime rather than the raw frame time.
 */
using System;
using CodeUtils;
using Phase.NET.Base;
using ObneZa.AdvSys;
using ObneZa.libfunc;

namespace ObneZa.AdvObjects
{
	public class AdvObjectModLivingChange : AdvObjectModifier
	{
		private const string mTokenBaseString = "MOD_LIVING";

		public enum ChangeValueMethod
		{
			/// <summary>
			/// None is the default for new objects; with it, no switch case in ModifyObject
			/// matches, so the modifier changes nothing.
			/// </summary>
			None,
			DeltaValue, Percentage
		};

		public enum LivingDestinationField
		{
			None,
			/// <summary>
			/// Both applies the same per-frame amount to life and to action, each one
			/// independently.
			/// </summary>
			LifeValue, ActionValue, Both
		};

		#region Variables
		public LivingDestinationField mDestinationField;
		/// <summary>
		/// Rate per unit of frame time; only its sign decides CheckIsHeal and CheckIsWound.
		/// </summary>
		public float mChangeValue;
		public ChangeValueMethod mChangeType;
		#endregion

		public AdvObjectModLivingChange(ObjectBaseManager _objmgrref)
			: base(_objmgrref)
		{
			mObjectType = AdvObjectManager.AdvObjectType.ModLivingChange;
			mChangeValue = 0.0f;
			mChangeType = ChangeValueMethod.None;
			mDestinationField = LivingDestinationField.None;
		}

		public AdvObjectModLivingChange(AdvObjectModLivingChange _obj)
			: base(_obj)
		{
			mObjectType = AdvObjectManager.AdvObjectType.ModLivingChange;
			mChangeValue = _obj.mChangeValue;
			mChangeType = _obj.mChangeType;
			mDestinationField = _obj.mDestinationField;
		}

		/// <summary>
		/// Copies through the copy constructor, then swaps in the given manager reference.
		/// </summary>
		public AdvObjectModLivingChange(ObjectBaseManager _objmgrref, AdvObjectModLivingChange _obj)
			: this(_obj)
		{
			mObjectMgrReference = _objmgrref;
		}

		public override ObjectBase CopyMe()
		{
			AdvObjectModLivingChange retobj = new AdvObjectModLivingChange(this);
			return retobj;
		}

		public override string GetDynTokenBase()
		{
			return mTokenBaseString;
		}

		public ChangeValueMethod GetChangeTypeFromText(string _txt)
		{
			return Parse.Enum<ChangeValueMethod>(_txt);
		}

		public LivingDestinationField GetDestinationFieldFromText(string _txt)
		{
			return Parse.Enum<LivingDestinationField>(_txt);
		}

		public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
		{
			base.Init(_creator, _originator, _activateflag);
		}

		public override void ResetToTemplateData()
		{
			base.ResetToTemplateData();
		}

		#region Reset Function
		/// <summary>
		/// Reset the modifier to some data, instead of all over the place
		/// </summary>
		/// <param name="_processinterval"></param>
		/// <param name="_desttype"></param>
		/// <param name="_desttoken"></param>
		/// <param name="_lifetimetype"></param>
		/// <param name="_lifetimevalue"></param>
		/// <param name="_actualtimems"></param>
		/// <param name="_changevalue"></param>
		/// <param name="_changetype"></param>
		/// <param name="_destfieldtype"></param>
		public void InitModLivingChange(int _processinterval, DestinationType _desttype, string _desttoken, LifetimeType _lifetimetype, int _lifetimevalue, float _changevalue, ChangeValueMethod _changetype, int _actualtimems, LivingDestinationField _destfieldtype)
		{
			// The signature puts _actualtimems after the change fields, but it is passed to
			// SetLifeTime together with the lifetime values.
			SetProcessInterval(_processinterval);
			SetDestination(_desttype, _desttoken);
			SetLifeTime(_lifetimetype, _lifetimevalue, _actualtimems);

			mDestinationField = _destfieldtype;
			mChangeValue = _changevalue;
			mChangeType = _changetype;
		}
		#endregion

		#region Sub-Class Function
		/// <summary>
		/// Blindly alter the object passed in with the change.  Note, the check for modifier lifetime
		/// and destination type has already been made
		/// </summary>
		/// <param name="_object"></param>
		public override void ModifyObject(object _object, int _actualtimems, double _frameTime)
		{
			// Captured before the base call so the difference afterwards is just this call's
			// advance, e.g. 2.0 before and 2.5 after gives a frame time of 0.5.
			double timepassed = mTimeDeltaPassed;
			base.ModifyObject(_object, _actualtimems, _frameTime);
			_frameTime = mTimeDeltaPassed - timepassed;	// the frame time as the base corrected it to the modifier's lifetime
			// Each cast yields null when the target lacks that interface, and that field is then
			// skipped without error.
			IModifierLifeChange objlifechange = _object as IModifierLifeChange;
			IModifierActionChange objactchange = _object as IModifierActionChange;

			float changeamount;
            if (mDestinationField == LivingDestinationField.LifeValue || mDestinationField == LivingDestinationField.Both)
            {
				if (objlifechange != null)                        
				{
					// With a frame time of 0.5 and a change value of -10, changeamount is -5, so
					// DeltaValue removes 5 points.
					changeamount = (float)((_frameTime) * (double)mChangeValue);
					switch (mChangeType)
                    {
                        case ChangeValueMethod.DeltaValue:
                            objlifechange.LifeValue.LifePoints += changeamount;
                            break;
                        case ChangeValueMethod.Percentage:
							// The amount is a percent of the current points, e.g. 80 points and -5
							// give 80/100*-5 = -4, leaving 76; repeated frames compound, and 0
							// points stay 0.
							objlifechange.LifeValue.LifePoints += (objlifechange.LifeValue.LifePoints/100)*changeamount;
                            break;
                    }
				}
            }
            
            if (mDestinationField == LivingDestinationField.ActionValue || mDestinationField == LivingDestinationField.Both)
            {
				if (objactchange != null)
				{
					// The amount is recomputed the same way, so Both gives life and action equal
					// rates.
					changeamount = (float)((_frameTime) * (double)mChangeValue);
					switch (mChangeType)
					{
						case ChangeValueMethod.DeltaValue:
							objactchange.ActionValue.LifePoints += changeamount;
							break;
						case ChangeValueMethod.Percentage:
							objactchange.ActionValue.LifePoints += (objactchange.ActionValue.LifePoints / 100) * changeamount;
							break;
					}
				}
            }
		}

		/// <summary>
		/// Zero counts as neither heal nor wound, and the field and method are ignored.
		/// </summary>
		public bool CheckIsHeal()
		{
			if (mChangeValue > 0.0f)
			{
				return true;
			}
			return false;
		}

		public bool CheckIsWound()
		{
			if (mChangeValue < 0.0f)
			{
				return true;
			}
			return false;
		}
		#endregion

		#region Debug Stuff
		public override void DEBUG_DumpObject(BLLog _parselog)
		{
			base.DEBUG_DumpObject(_parselog);
		}

		public override void DEBUG_AddReferences(AdvReferenceList _reflist)
		{
			base.DEBUG_AddReferences(_reflist);
		}
		#endregion

		#region DataObject Management
		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			AdvObjectModLivingChangeData newdataobj = new AdvObjectModLivingChangeData();
			WriteDataObject(_advsyscontext, newdataobj);
			return newdataobj;
		}

		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			base.WriteDataObject(_advsyscontext, _dataobj);
			// The base fields are written before this type check, so a wrong object is already
			// partly filled when the exception is thrown.
			if (!(_dataobj is AdvObjectModLivingChangeData))
			{
				throw new Exception("Wrong parameter type");
			}

			AdvObjectModLivingChangeData writeobj = (AdvObjectModLivingChangeData)_dataobj;
			writeobj.mChangeValue = mChangeValue;
			writeobj.mChangeType = mChangeType;
			writeobj.mDestinationField = mDestinationField;
		}

		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			// Reverses WriteDataObject, reading back the same three fields after the base restores
			// its own.
			base.RelocateFromDataObject(_advsyscontext, _dataobj);
			if (!(_dataobj is AdvObjectModLivingChangeData))
			{
				throw new Exception("Wrong parameter type");
			}

			AdvObjectModLivingChangeData readobj = (AdvObjectModLivingChangeData)_dataobj;
			mChangeValue = readobj.mChangeValue;
			mChangeType = readobj.mChangeType;
			mDestinationField = readobj.mDestinationField;
		}
		#endregion
	}

	//-----------------------------------------------------

	#region DataObject Class
	[Serializable]
	public class AdvObjectModLivingChangeData : AdvObjectModifierData
	{
		public AdvObjectModLivingChange.LivingDestinationField mDestinationField;
		public float mChangeValue;
		public AdvObjectModLivingChange.ChangeValueMethod mChangeType;

		public AdvObjectModLivingChangeData()
		{
			mChangeValue = 0.0f;
			mChangeType = AdvObjectModLivingChange.ChangeValueMethod.None;
			mDestinationField = AdvObjectModLivingChange.LivingDestinationField.None;
		}

		public AdvObjectModLivingChangeData(float _changevalue, AdvObjectModLivingChange.ChangeValueMethod _changetype, AdvObjectModLivingChange.LivingDestinationField _destfield, int _lastprocess)
		{
			mChangeValue = _changevalue;
			mChangeType = _changetype;
			mDestinationField = _destfield;
		}

		/// <summary>
		/// Returns an object with default settings; the saved fields are not applied here.
		/// </summary>
		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
		{
			return new AdvObjectModLivingChange(_mObjectMgrReference);
		}
	}
	#endregion
}

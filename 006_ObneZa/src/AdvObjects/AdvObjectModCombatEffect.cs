/*
 * Defines a modifier that carries one combat effect: an effect kind plus its own block of effect
 * data, aimed at a destination object that is looked up by token through the object manager.
 * InitModCombatEffect sets the base modifier's interval, destination and lifetime and then stores
 * the effect. On deletion, CleanUpBeforeDelete deactivates the modifier, has the living target
 * reset and rebuild its combat modifiers, and sends the AI a message for Flee, Calm, Sleep or
 * Root. AdvObjectModCombatEffectData is the serializable counterpart: WriteDataObject fills it
 * from a live object and RelocateFromDataObject reads it back, each after the base modifier data.
 */
using System;

using Phase.NET;
using Phase.NET.Base;

using ObneZa;
using ObneZa.AdvSys;
using ObneZa.midenor;
using ObneZa.AdvType;
using ObneZa.AI;

using BraroVel;

namespace ObneZa.AdvObjects
{
    /// <summary>
    /// Every place that sets the effect data (the constructors, InitModCombatEffect,
    /// WriteDataObject and RelocateFromDataObject) builds a new CombatEffectData from the source
    /// object instead of storing the source reference.
    /// </summary>
    public class AdvObjectModCombatEffect : AdvObjectModifier
    {
        /// <summary>
        /// Returned unchanged by GetDynTokenBase for every instance of this class.
        /// </summary>
        private const string mTokenBaseString = "MOD_COMBATFX";

        /// <summary>
        /// Chooses which AI message CleanUpBeforeDelete sends; it starts as None and is set only by
        /// InitModCombatEffect, the copy constructor and RelocateFromDataObject, since the property
        /// has no setter.
        /// </summary>
        private CombatEffect mCombatEffectType;
        protected MidenorCombatEffectSetting.CombatEffectData mSingleCombatEffect;

        /// <summary>
        /// Carried over by the copy constructor but neither written to nor read from the data
        /// object, so an object rebuilt from saved data starts with it false.
        /// </summary>
        bool mMidenorWorkedFlag;

        public CombatEffect CombatEffectType
        {
            get { return this.mCombatEffectType; }
        }
        public MidenorCombatEffectSetting.CombatEffectData SingleCombatEffect
        {
            get { return mSingleCombatEffect; }
            set 
            { 
                mSingleCombatEffect = value;
            }
        }

        public bool MidenorWorkedFlag
        {
            get
            {
                return mMidenorWorkedFlag;
            }
            set
            {
                mMidenorWorkedFlag = value;
            }
        }

        /// <summary>
        /// A fresh modifier for the given manager has empty effect data, effect type None and the
        /// worked flag cleared; InitModCombatEffect supplies the real values.
        /// </summary>
        public AdvObjectModCombatEffect(ObjectBaseManager _objmgrref) : base(_objmgrref)
        {
            mObjectType = AdvObjectManager.AdvObjectType.ModCombatEffect;

            mSingleCombatEffect = new MidenorCombatEffectSetting.CombatEffectData();

            mCombatEffectType = CombatEffect.None;
            mMidenorWorkedFlag = false;
        }
        // --------------------------------------------------------------------------------
        public AdvObjectModCombatEffect(AdvObjectModCombatEffect _obj) : base(_obj)
        {
            mObjectType = AdvObjectManager.AdvObjectType.ModCombatEffect;

            // Copy path: the effect data is rebuilt from the source's, while the effect type and
            // worked flag are taken over as they are.
            mSingleCombatEffect = new MidenorCombatEffectSetting.CombatEffectData(_obj.mSingleCombatEffect);

            mCombatEffectType = _obj.CombatEffectType;
            mMidenorWorkedFlag = _obj.mMidenorWorkedFlag;
        }
        // --------------------------------------------------------------------------------
        public AdvObjectModCombatEffect(ObjectBaseManager _objmgrref, AdvObjectModCombatEffect _obj)
            : this(_obj)
        {
            // Used to copy an object into another manager: the copy constructor runs first, then
            // the manager reference is set to the given manager, replacing whatever the copy left
            // there.
            base.mObjectMgrReference = _objmgrref;
        }
        // --------------------------------------------------------------------------------
        public override ObjectBase CopyMe()
        {
            // Clones through the copy constructor; the two-argument constructor is the one that
            // also sets a different manager for the clone.
            return new AdvObjectModCombatEffect(this);
        }
        // --------------------------------------------------------------------------------
        public override string GetDynTokenBase()
        {
            return mTokenBaseString;
        }
        // --------------------------------------------------------------------------------
        public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
        {
            // Only forwards to the base modifier; the effect fields are set by
            // InitModCombatEffect, not here.
            base.Init(_creator, _originator, _activateflag);
        }
        // --------------------------------------------------------------------------------
        public void InitModCombatEffect(int _processinterval, DestinationType _desttype, string _desttoken,
                            LifetimeType _lifetimetype, int _lifetimevalue, int _actualtimems,
                            CombatEffect _effecttype, MidenorCombatEffectSetting.CombatEffectData _combateffectdata)
        {
            // The three base settings come first, then the effect data and type; none of the
            // inputs are checked, so an effect type of None passed here only leads to the warning
            // in CleanUpBeforeDelete later.
            base.SetProcessInterval(_processinterval);
            base.SetDestination(_desttype, _desttoken);
            base.SetLifeTime(_lifetimetype, _lifetimevalue, _actualtimems);

            // Builds a new data object from the argument rather than keeping the caller's
            // reference.
            mSingleCombatEffect = new MidenorCombatEffectSetting.CombatEffectData(_combateffectdata);
            mCombatEffectType = _effecttype;
        }

        // --------------------------------------------------------------------------------
        public override void ResetToTemplateData()
        {
            base.ResetToTemplateData();
        }
        // --------------------------------------------------------------------------------
        /// <summary>
        /// Attention: Modifier sollte wg. Cleanup sowieso deaktiviert werden, sonst crashed DeActivate.
        /// </summary>
        public override void CleanUpBeforeDelete()
        {
            // The target is looked up by token only at cleanup time; if it is gone, the error is
            // logged and the method returns without even calling DeActivate.
            AdvObject obj = (AdvObject)mObjectMgrReference.GetObject(mDestinationToken);
            if (obj == null)
            {
                Phase.NET.Base.BLLog.Error("CleanUpBeforeDelete: Object <" + Token + "> destination <" +
                                           mDestinationToken + "> not found !");
                return;
            }

            // modifier, spell or spawn begin do not have CombatModifiers !
            if (obj is AdvObjectLiving == false)
            {
                // Like the missing-target case, this return also skips DeActivate and the whole
                // rebuild below.
                Phase.NET.Base.BLLog.Error("CleanUpBeforeDelete: Object <" + Token + "> - modfier destination <" +
                                           mDestinationToken + "> is not of type LIVBING !");
                return;
            }

            AdvObjectLiving livingobj = (AdvObjectLiving)obj;

            // Im LivingObject alle CombatModifier dieses Modifiers entfernen.... und NEU writen !
            DeActivate();
            // Order matters here: DeActivate has already run, then marks are cleared and all
            // effects reset before ComputeMidenorModifier and ExecuteCombatModfier rebuild and
            // apply the target's combat state.
            livingobj.Midenor_MarkAllMidenorModifier(false);
            
            livingobj.MidenorCombatEffect.ResetAllEffects();    // hier wichtig !
           
            livingobj.ComputeMidenorModifier();
            livingobj.ExecuteCombatModfier();

            // Only Flee, Calm, Sleep and Root send an AI message, each built with false as its
            // argument; Ill and Slow send nothing, and None, Aggro, Unused or any other value only
            // log a warning.
            switch (CombatEffectType)
            {
                case CombatEffect.Flee:
                    livingobj.SendAIMessage(new Message_MidenorEffect_Flee(false));
                    break;
                case CombatEffect.Ill:
                    break;
                case CombatEffect.Calm:
                    livingobj.SendAIMessage(new Message_MidenorEffect_Calm(false));
                    break;
                case CombatEffect.Slow:
                    break;
                case CombatEffect.Sleep:
                    livingobj.SendAIMessage(new Message_MidenorEffect_Sleep(false));
                    break;
                case CombatEffect.Root:
                    livingobj.SendAIMessage(new Message_MidenorEffect_Root(false));
                    break;
                case CombatEffect.None:
                case CombatEffect.Aggro:
                case CombatEffect.Unused:
                default:
                    Phase.NET.Base.BLLog.Warning("[CleanUpBeforeDelete] <" + Token + "> Modifier: <" + livingobj.Token +
                                                 "> has empty effect type ! (None or default)");
                    break;
            }
        }
        // --------------------------------------------------------------------------------
        public override void ModifyObject(object _object, int _actualtimems, double _frameTime)
        {
            // Adds nothing of its own; per-frame processing is left entirely to the base modifier,
            // as are the two DEBUG overrides below.
            base.ModifyObject(_object, _actualtimems, _frameTime);
        }
        // --------------------------------------------------------------------------------
        public override void DEBUG_DumpObject(BLLog _parselog)
        {
            base.DEBUG_DumpObject(_parselog);
        }
        // --------------------------------------------------------------------------------
        public override void DEBUG_AddReferences(AdvReferenceList _reflist)
        {
            base.DEBUG_AddReferences(_reflist);
        }
        // --------------------------------------------------------------------------------

        #region Serialization (DataObject)
        // --------------------------------------------------------------------------------
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            // Creates the matching data type so that the type check in WriteDataObject passes.
            AdvObjectModCombatEffectData dataobj = new AdvObjectModCombatEffectData();
            WriteDataObject(_advsyscontext, dataobj);

            return dataobj;
        }
        // --------------------------------------------------------------------------------
        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // first write object BASE data, to mark this object as ORIGINAL TYPE
            base.WriteDataObject(_advsyscontext, _dataobj);

            // Checked only after the base write, so when a wrong data type is passed the base
            // fields are already written by the time the exception is thrown.
            if (_dataobj is AdvObjectModCombatEffectData == false)
            {
                throw new Exception("Wrong parameter type");
            }

            AdvObjectModCombatEffectData realdataobj = (AdvObjectModCombatEffectData)_dataobj;

            // A new CombatEffectData is built from the live one for the data object, the same way
            // every other assignment of this field is done.
            realdataobj.mSingleCombatEffect = new MidenorCombatEffectSetting.CombatEffectData(mSingleCombatEffect);
            realdataobj.mCombatEffectType = mCombatEffectType;
        }
        // --------------------------------------------------------------------------------
        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Base data is read first, and as in WriteDataObject the type check comes after it;
            // the worked flag is not restored here.
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if (_dataobj is AdvObjectModCombatEffectData == false)
            {
                throw new Exception("Wrong parameter type");
            }

            AdvObjectModCombatEffectData realdataobj = (AdvObjectModCombatEffectData)_dataobj;

            mSingleCombatEffect = new MidenorCombatEffectSetting.CombatEffectData(realdataobj.mSingleCombatEffect);
            mCombatEffectType = realdataobj.mCombatEffectType;
        }
        // --------------------------------------------------------------------------------
        #endregion
    }

    [Serializable]
    public class AdvObjectModCombatEffectData : AdvObjectModifierData
    {
        public CombatEffect mCombatEffectType;
        public MidenorCombatEffectSetting.CombatEffectData mSingleCombatEffect;

        public AdvObjectModCombatEffectData()
        {
            // Defaults match the live constructor: effect None and an empty effect data block.
            mCombatEffectType = CombatEffect.None;
            mSingleCombatEffect = new MidenorCombatEffectSetting.CombatEffectData();
        }
        // --------------------------------------------------------------------------------
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            // Returns an empty live modifier for the given manager; its effect fields keep their
            // defaults until RelocateFromDataObject fills them.
            return new AdvObjectModCombatEffect(_mObjectMgrReference);
        }
    }
}

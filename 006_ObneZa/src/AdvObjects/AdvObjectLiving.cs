#region using
using System;
using Phase.NET;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.midenor;
using ObneZa.effect;
using ObneZa.Defines;
using ObneZa.FxSystem;
using ObneZa.AI;
#endregion
namespace ObneZa.AdvObjects {
	//  *******************************************************************************************
	//  ***  class AdvObjectLiving  ********************************************
	//  *******************************************************************************************
	// An advenure system object which is alive, and behaves and lives in this virtual world.
	// This class defines a living AdvObject with life points, and everything that goes along with it.
	//
	// Anmerkung: Verringerung von _actualtimer is nicht bei Midenor vorgesehen.
	//
	/// <summary>
	/// Adventure system object with the capability to live in the world.
	/// Ingame.
	/// </summary>
	public class AdvObjectLiving : AdvObjectGame, IModifierLifeChange, IModifierActionChange {
		//### TOKEN HANDLING ### ### ### ### ### ### ### ### ### ### ### ### ### ### ### ### ### ### ### ### 
		private const string mTokenBaseString = "LIVING";

		//### GAME ALIVE/INTEGRATION METHODS + VALUES ### ### ### ## ## ## ## ## ## ## ## ## ## ## ## ## ## 
		public enum GameEffectState { Heal, Wound, Max }
		public enum LivingState { Living, Dead, Ghost };

		// - Prepare Attack Animation Delegate -
		public delegate void PrepareAttackFXDelegate(IsDone _attackExecutor);


		// - Life Points Handling -
		public delegate void OnDamageReceivedDelegate(float _damage, bool _dead);
		/// <summary>
		/// An event that is called back whenever damage is received by this object.
		/// </summary>
		public event OnDamageReceivedDelegate OnDamageReceivedEvent;


		// - Attack Sequence Handling -
		/// <summary>
		/// An event that is called back whenever an attack sequence should be played (animation, sounds etc).
		/// </summary>
		public event PrepareAttackFXDelegate PlayAttackFXEvent;
		/// <summary>
		/// An event that is called when character died.
		/// </summary>
		public event EventHandler DiedEvent;
		/// <summary>
		/// An event that is called when this character was instantiated.
		/// </summary>
		public event EventHandler BornEvent;



		//### CLASS VALUES ### ### ### ### ### ### ### ### ### ### ### ### ### ### ### ### ### ### 
		#region GAMEVALUES
		protected LifeValue mLifePoints;			// LP-Value of this Living AdvObject
		protected LifeValue mActionPoints;			// AP-Value of this Living AdvObject
        public Experience mExperienceLevel;      // Experience level of this living AdvObject
		public AdvEquipment mEquipment;         // All equipment slots of this living AdvObject

		protected Position3D<int> mFireDataPos;		// Blick- und SchussPos ("Handausschub")

		public PlayerControllerValues mPlayerControllerValues = new PlayerControllerValues();
		public PlayDialogInfo PlayDialogInfoValue { get; set; }
		#endregion
		#region VISUALDEBUGGINGVALUES
		protected LivingState mLivingStateValue = LivingState.Living;					// Living, Dead, Ghost ...

		#region VISTEMPLATINGDATA
		protected string mWaypointObjectListToken = "not-set";
		protected EffectData mEffectOnDamage = new EffectData();			// Effekt wenn Damage auf Charakter
		protected EffectData mEffectOnDeath = new EffectData();				// Effekt wenn Charakter stirbt
		#endregion
		#endregion
		#region ROBACSVALUES
		public bool mIsOnGround = false;
		protected int mLastActionTimestamp = 0;

		// These variables apply to anything "living" -- players, monsters, etc.

		public AttackDimensionType mAttackDimensionType = AttackDimensionType.None;

		protected ResistDimension mResistanceBase = new ResistDimension();		// "Resistance" to other forms of damage

		protected ResistDimension mResistanceModified = new ResistDimension();

		/// <summary>
		/// Container for all attack, effect- and movement defining skills and values.
		/// </summary>
		protected MidenorCombatSkillSet mCombatSkills = new MidenorCombatSkillSet();

		/// <summary>
		/// Internal container for all runtime midenor effects, this character undergoes and suffered.
		/// </summary>
		protected MidenorCombatEffect mMidenorCombatEffect = new MidenorCombatEffect();

		/// <summary>
		/// Base effect resistance values.
		/// </summary>
		protected MidenorCombatEffectSetting mCombatEffectResistance = new MidenorCombatEffectSetting();

		/// <summary>
		/// Runtime calculated effect resistance values.
		/// </summary>
		protected MidenorCombatEffectSetting mCombatEffectResistanceModified = new MidenorCombatEffectSetting();

		/// <summary>
		/// MidenorAttackRound timer. Used to determine the end of an attack-round and the game
		/// beginning of the next attack-round.
		/// </summary>
		protected double mMidenorAttackRoundTimer = 0;
		private double mMidenorAttackRoundTimer_DeltaPassed = 0;

		public bool[] mActiveGameStates = new bool[(int)GameEffectState.Max];			// Currently allocated game effects (heal,wound,....)
		#endregion

		//### ACCESSORS ### ### ### ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## 
		#region GAMEVALUES_ACCESSORS
		public LifeValue LifeValue {
			get { return (mLifePoints); }
			set { mLifePoints = value; }
		}
		public LifeValue ActionValue {
			get { return mActionPoints; }
			set { mActionPoints = value; }
		}
		public Position3D<int> FireDataPos {
			get { return mFireDataPos; }
			set { mFireDataPos = value; }
		}
		#endregion
		#region VISUALDEBUGGINGVALUES_ACCESSORS
		public LivingState LivingStateValue {
			get { return mLivingStateValue; }
			set { mLivingStateValue = value; }
		}
		public string WaypointObjectListToken {
			get { return (mWaypointObjectListToken); }
			set { mWaypointObjectListToken = value; }
		}
		public EffectData EffectOnDamage {
			get { return (mEffectOnDamage); }
			set { mEffectOnDamage = value; }
		}
		public EffectData EffectOnDeath {
			get { return (mEffectOnDeath); }
			set { mEffectOnDeath = value; }
		}
		#endregion
		#region GAMEEFFECTVALUES_ACCESSORS
		public ResistDimension ResistanceBase {
			get { return (mResistanceBase); }
			set { mResistanceBase = value; }
		}
		public MidenorCombatSkillSet CombatSkills {
			get { return (mCombatSkills); }
			set { mCombatSkills = value; }
		}
		public MidenorCombatEffectSetting CombatEffectResistance {
			get { return (mCombatEffectResistance); }
			set { mCombatEffectResistance = value; }
		}
		public int LastActionTimestamp {
			get { return (mLastActionTimestamp); }
			set { mLastActionTimestamp = value; }
		}
		public ResistDimension ResistanceModified {
			get { return mResistanceModified; }
			set { mResistanceModified = value; }
		}

		public MidenorCombatEffect MidenorCombatEffect {
			get { return mMidenorCombatEffect; }
			set { mMidenorCombatEffect = value; }
		}

		public MidenorCombatEffectSetting CombatEffectResistanceModified {
			get { return mCombatEffectResistanceModified; }
			set { mCombatEffectResistanceModified = value; }
		}

		public double MidenorAttackRoundTimer {
			get { return mMidenorAttackRoundTimer; }
			set { mMidenorAttackRoundTimer = value; }
		}

		public double MidenorAttackRoundTimer_DeltaPassed {
			get { return mMidenorAttackRoundTimer_DeltaPassed; }
		}



		#endregion

		//### CONSTRUCTORS ### ### ### ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## 
		#region CONSTRUCTOR & CLONE
		public AdvObjectLiving(ObjectBaseManager _objmgrref)
			: base(_objmgrref) {
			mObjectType = AdvObjectManager.AdvObjectType.Living;

			mLifePoints = new LifeValue(0);
			mActionPoints = new LifeValue(0);
            mEquipment = new AdvEquipment();
            mExperienceLevel = new Experience(1,25);

			mFireDataPos = new Position3D<int>();
			mPlayerControllerValues = new ObneZa.Defines.PlayerControllerValues();
			PlayDialogInfoValue = new PlayDialogInfo();
			EffectOnDamage = new EffectData();
			EffectOnDeath = new EffectData();
			mLivingStateValue = LivingState.Living;
			mWaypointObjectListToken = "not-set";

			mLastActionTimestamp = 0;
			mResistanceBase = new ResistDimension();
			mResistanceModified = new ResistDimension();
			mAttackDimensionType = AttackDimensionType.None;
			
			mMidenorCombatEffect = new MidenorCombatEffect();

			mCombatSkills = new MidenorCombatSkillSet();
			mCombatEffectResistance = new MidenorCombatEffectSetting();
			mCombatEffectResistanceModified = new MidenorCombatEffectSetting();

			mMidenorAttackRoundTimer = 0;

			mActiveGameStates = new bool[(int)GameEffectState.Max];

		}
		public AdvObjectLiving(AdvObjectLiving _obj)
			: base((AdvObjectGame)_obj) {
			mObjectType = AdvObjectManager.AdvObjectType.Living;

			mLifePoints = new LifeValue(_obj.LifeValue);
			mActionPoints = new LifeValue(_obj.mActionPoints);            
			mEquipment = new AdvEquipment(_obj.mEquipment);
            mExperienceLevel = new Experience(_obj.mExperienceLevel);
			mFireDataPos = new Position3D<int>(_obj.mFireDataPos);
			mPlayerControllerValues = new ObneZa.Defines.PlayerControllerValues(_obj.mPlayerControllerValues);
			PlayDialogInfoValue = new PlayDialogInfo(_obj.PlayDialogInfoValue);
			EffectOnDamage = new EffectData(_obj.EffectOnDamage);
			EffectOnDeath = new EffectData(_obj.EffectOnDeath);
			mLivingStateValue = _obj.LivingStateValue;
			mWaypointObjectListToken = _obj.mWaypointObjectListToken;

			mLastActionTimestamp = _obj.mLastActionTimestamp;
			mAttackDimensionType = _obj.mAttackDimensionType;

			mCombatSkills = new MidenorCombatSkillSet(_obj.CombatSkills);
			mCombatEffectResistance = new MidenorCombatEffectSetting(_obj.mCombatEffectResistance);
			mCombatEffectResistanceModified = new MidenorCombatEffectSetting(_obj.mCombatEffectResistanceModified);

			mResistanceBase = new ResistDimension(_obj.ResistanceBase);
			mResistanceModified = new ResistDimension();
			mMidenorCombatEffect = new MidenorCombatEffect();

			mMidenorAttackRoundTimer = 0;

			mActiveGameStates = new bool[(int)GameEffectState.Max];
		}
		public AdvObjectLiving(ObjectBaseManager _objmgrref, AdvObjectLiving _obj)
			: this(_obj) {
			mObjectMgrReference = _objmgrref;
		}
		public override ObjectBase CopyMe() {
			return (new AdvObjectLiving(this));
		}
		#endregion

		//### TOKEN HANDLING ### ### ### ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ##
		#region TOKEN_HANDLING
		public override string GetDynTokenBase() {
			return(mTokenBaseString);
		}
		#endregion

		//### GETTERS AND SETTERS ### ### ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## 
		#region GETTERS_AND_SETTERS
		public void InitLiving(float _lifemax, float _actionmax) {
			mLifePoints.LifePointsMax = _lifemax;
			mActionPoints.LifePointsMax = _actionmax;
		}

		#endregion

		//### OPERATIONS ### ### ### ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## 
		#region OPERATIONS
		public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag) {
			base.Init(_creator, _originator, _activateflag);
			mLivingStateValue = LivingState.Living;
			Midenor_ClearCombatRuntimeEffects();
		}

		public override void Process(int _actualtimer, double _frameTime) {
			base.Process(_actualtimer, _frameTime);

			if (mMidenorAttackRoundTimer > 0) {
				if (mMidenorAttackRoundTimer_DeltaPassed + _frameTime > mMidenorAttackRoundTimer / 1000d) {
					_frameTime = (mMidenorAttackRoundTimer / 1000d) - mMidenorAttackRoundTimer_DeltaPassed;
				}

				mMidenorAttackRoundTimer_DeltaPassed += _frameTime;

				if (0.0001 + mMidenorAttackRoundTimer_DeltaPassed >= mMidenorAttackRoundTimer / 1000d) {
					Midenor_EndCombatRound();
					SendAIMessage(new Message_MidenorCombatStartPossible());
				}
			}
		}

		public override void ProcessGameTick(int _actualtimer) {
			base.ProcessGameTick(_actualtimer);
			UpdateGameEffectState();
		}

		public void UpdateGameEffectState() {
			int k;

			for (k = 0; k < (int)GameEffectState.Max; k++) {
				mActiveGameStates[k] = false;
			}

			foreach (AdvObject obj in mContainer.ContainerList) {
				if (obj.mActive) {
					if (obj is AdvObjectModLivingChange) {
						AdvObjectModLivingChange objwave = (AdvObjectModLivingChange)obj;
						if (objwave.CheckIsHeal()) {
							mActiveGameStates[(int)GameEffectState.Heal] = true;
						}
						if (objwave.CheckIsWound()) {
							mActiveGameStates[(int)GameEffectState.Wound] = true;
						}
					}	// OBJECT TYPE CHECK
				}	// ACTIVE CHECK
			}	// FOREACH
		}	// UPDATE-GAMEEFFECT-STATE


		/// <summary>
		/// Equip a weapon. If the same weapon as in input-slot, exchange slots.
		/// </summary>
		/// <param name="_waffe"></param>
		/// <param name="_slot"></param>
		public void EquipWaffe(AdvObjectItemWaffe _waffe, AdvEquipment.WaffeAccess _slot) {
			if (_slot == AdvEquipment.WaffeAccess.Primary) {
				if ((mEquipment.GetEquippedWaffeSecondary() == _waffe)) {
					RemoveEquippedWaffe(AdvEquipment.WaffeAccess.Secondary);
				}
				mEquipment.ReplaceWaffePrimary(_waffe);
			}
			else {
				if ((mEquipment.GetEquippedWaffePrimary() == _waffe)) {
					RemoveEquippedWaffe(AdvEquipment.WaffeAccess.Primary);
				}
				mEquipment.ReplaceWaffeSecondary(_waffe);
			}
			SearchAndSetFittingAmmunitionForEquippedWeapon(_slot);
			_waffe.SetFireData(this, mFireDataPos.X, mFireDataPos.Y, mFireDataPos.Z);
			_waffe.MakeReady();
		}
		public void RemoveEquippedWaffe(AdvEquipment.WaffeAccess _slot) {
			AdvObjectItemWaffe waffe;
			if (_slot == AdvEquipment.WaffeAccess.Primary) {
				waffe = mEquipment.GetEquippedWaffePrimary();
				if (waffe != null) {
					waffe.SetFireData(null,0,0,0);
					mEquipment.ReplaceWaffePrimary(null);
				}
			}
			else {
				waffe = mEquipment.GetEquippedWaffeSecondary();
				if (waffe != null) {
					waffe.SetFireData(null, 0, 0, 0);
					mEquipment.ReplaceWaffeSecondary(null);
				}
			}
		}

		public bool SearchAndSetFittingAmmunitionForEquippedWeapon(AdvEquipment.WaffeAccess _slot) {
			AdvObjectItemWaffe _waffe;
			AdvObjectItemAmmunition ammoinv;
			bool found = false;
			if (_slot == AdvEquipment.WaffeAccess.Primary) {
				if ((_waffe = mEquipment.GetEquippedWaffePrimary()) == null) {
					return(false);
				}
			}
			else {
				if ((_waffe = mEquipment.GetEquippedWaffeSecondary()) == null) {
					return(false);
				}
			}
			if ((ammoinv = GetAmmunitionInventory(_waffe)) != null) {
				found = true;
			}
			_waffe.SetAmmoItem(ammoinv);
			return (found);
		}

		public int GetAmmoClipCountForWeapon(AdvObjectItemWaffe _waffe) {
			int totalammo = GetAmmunitionInventoryCount(_waffe);
			totalammo /= _waffe.GetUsagePerShot();
			totalammo /= _waffe.mAmmoMagazin;
			return(totalammo);
		}

		public void StartUseWeapon(int _actualtimems, AdvEquipment.WaffeAccess _weaponslot, 
                CombatUseSpeed.CombatUseSpeedMode _combatspeedmode, AdvObject _target) {
			EndUseWeapon(_weaponslot);

			AdvObjectItemWaffe waffe = mEquipment.GetEquippedWaffe(_weaponslot);
			if (waffe == null) {
				mObjectMgrReference.AdvWorldRef.VisDefaultContextRef.EffectManager.PlaySimpleEffect(mObjectMgrReference.AdvWorldRef.ComExec,
					EffectManager.EffectSpecification.NoWeaponEquipped);
				return;
			}

			if (waffe.mCombatUseSpeed.CheckSpeed(_combatspeedmode) == false) {
				BLLog.DefaultLogsys.LogError("Tried to fire weapon with invalid combat speed");
				return;
			}

			// DEFAULT COMBAT ROUND HANDLING
			Midenor_StartCombatRound( waffe.mCombatUseSpeed.GetSpeed(_combatspeedmode) );

			switch (waffe.mWaffenTyp) {
				case AdvObjectItemWaffe.WaffenTyp.FireBullet:
					if ((waffe.GetUsagePerShot() > 0) && ((GetAmmunitionInventoryCount(waffe) + waffe.mAmmoCountActual) < waffe.GetUsagePerShot())) {
						mObjectMgrReference.AdvWorldRef.VisDefaultContextRef.EffectManager.PlaySimpleEffect(mObjectMgrReference.AdvWorldRef.ComExec,
							EffectManager.EffectSpecification.PressedTriggerButNoAmmunitionLeft);
						return;
					}
					break;
				case AdvObjectItemWaffe.WaffenTyp.Grenade:
					waffe.UseObject(_actualtimems);
					if (waffe.CheckDeleteAfterUse() == true) {
						mEquipment.ReplaceWaffe(null, _weaponslot);
						mObjectMgrReference.MarkObjectForDelete(waffe);
					}
					break;
			}
			waffe.StartUseWeapon(_target);
		}

		public void EndUseWeapon(AdvEquipment.WaffeAccess _weapon) {
			AdvObjectItemWaffe waffe = mEquipment.GetEquippedWaffe(_weapon);
			if (waffe == null) {
				return;
			}
			waffe.EndUseWeapon();
		}

		public int GetAmmunitionEquippedWeaponTotal() {
			AdvObjectItemWaffe waffe = mEquipment.GetEquippedWaffePrimary();
			if (waffe == null) {
				return(-1);
			}
			return(GetAmmunitionInventoryCount(waffe) + waffe.mAmmoCountActual);
		}
		public int GetAmmunitionInventoryCount(AdvObjectItemWaffe _waffe) {
			int totalcount = 0;
			AdvObjectItemAmmunition ammo;
			foreach(AdvObject obja in Container.ContainerList) {
				if (obja.ObjectType == AdvObjectManager.AdvObjectType.ItemAmmunition) {
					ammo = (AdvObjectItemAmmunition)obja;
					if (_waffe.mAmmoTypeValue == ammo.AmmoType) {
						totalcount += ammo.AmmunitionActual;
					}
				}
			}
			return(totalcount);
		}
		public AdvObjectItemAmmunition GetAmmunitionInventory(AdvObjectItemWaffe _waffe) {
			AdvObjectItemAmmunition ammo;
			foreach (AdvObject obja in Container.ContainerList) {
				if (obja.ObjectType == AdvObjectManager.AdvObjectType.ItemAmmunition) {
					ammo = (AdvObjectItemAmmunition)obja;
					if (_waffe.CheckAmmunitionType(ammo)) {
						return (ammo);
					}
				}
			}
			return (null);
		}

        /// <summary>
        /// Jemand am schiessen, schlagen, rammen, spucken...
        /// </summary>
        /// <returns></returns>
		public bool IsAttacking() {
			AdvObjectItemWaffe waffe = mEquipment.GetEquippedWaffePrimary();
			if (waffe != null) {
				if (waffe.IsAttacking == true) {
					return(true);
				}
			}
			waffe = mEquipment.GetEquippedWaffeSecondary();
			if (waffe != null) {
				if (waffe.IsAttacking == true) {
					return (true);
				}
			}
			return (false);
		}

		/// <summary>
		/// Executes the attack animation and effect sequence. (!) For that event LP remove event
		/// is already necessary to be fired, but only when effect has ended !
		/// </summary>
		/// <param name="_attackExecutor"></param>
		/// <returns></returns>
		public bool ExecuteAttackSequence(IsDone _attackExecutor) {
			if (PlayAttackFXEvent != null) {
				PlayAttackFXEvent(_attackExecutor);
				return(true);
			}

			// Always execute, even without animation.
			_attackExecutor(null, false);	

			return(false);
		}

		public virtual void Hit_LostLife(float _damage ) {
			if (OnDamageReceivedEvent != null) {
				OnDamageReceivedEvent(_damage, false);
			}
		}
		public override void ResetToTemplateData() {
			base.ResetToTemplateData();
		}

		public override void Born() {
			base.Born();
			mLivingStateValue = LivingState.Living;

			Midenor_ClearCombatRuntimeEffects();

			if (BornEvent != null) {
				BornEvent(this, null);
			}
		}

		public override void Died() {
			mLivingStateValue = LivingState.Dead;

			Midenor_ClearCombatRuntimeEffects();

			if (DiedEvent != null) {
				DiedEvent(this, null);
			}
		}

		public virtual String GetHitEffectGfxToken() {
			return (null);
		}

		#endregion

		//### COMBATSYSTEM OPERATIONS (ADVOBJECTLIVING) ### ### ### ## ## ## ## ## ## ## ## ## ## ## ## ## 
		#region COMBATSYSTEM_OPERATIONS (ADVOBJECTLIVING)
		public virtual void Midenor_ClearCombatRuntimeEffects() {
			mResistanceModified.ClearTable();

			mMidenorCombatEffect.ResetAllEffects();
			mCombatEffectResistanceModified.ResetAllEffects();

		    this.Midenor_EndCombatRound();
		}


		/// <summary>
		/// This starts the AdvObjectLiving attack round timer. This is essential to enable entities
		/// to 'fight' with a pseudo round-based combat.
		/// </summary>
		/// <param name="_combatspeedmodfifier">Actual Combat Speed</param>
		public virtual void Midenor_StartCombatRound(int _combatspeedmodfifier) {
			if (_combatspeedmodfifier == 9999) {
				BLLog.DefaultLogsys.LogError("Tried to start round with invalid combat speed");
				return;
			}

			mMidenorAttackRoundTimer = mCombatSkills.mNextRoundDelay.FinalValue + _combatspeedmodfifier;
			mMidenorAttackRoundTimer_DeltaPassed = 0;

			// Safety check :)
			if (mMidenorAttackRoundTimer > 60000) {
				BLLog.DefaultLogsys.LogError("Really big midenor timer detected. Setting to sane value. If this was intended remove this failsafe.");
				mMidenorAttackRoundTimer = 10000;
			}
		}


		/// <summary>
		/// This ends the AdvObjectLiving attack round timer. After this an attack is allowed again.
		/// </summary>
		public virtual void Midenor_EndCombatRound() {
			mMidenorAttackRoundTimer = 0;
			
		}


		/// <summary>
		/// Synchronisiert die Attackrundentimer fr den Netzwerkfall.
		/// Anwendung: _schneller.sync(_langsamer) > _schneller kriegt den internen Delta-Timer vom langsameren
		///            gesetzt.
		/// </summary>
		/// <param name="_other"></param>
		public bool Midenor_SyncCombatRound(AdvObjectLiving _other) {
			if ((MidenorAttackRoundTimer == _other.MidenorAttackRoundTimer)
				&& (mMidenorAttackRoundTimer_DeltaPassed == _other.mMidenorAttackRoundTimer_DeltaPassed)) {
				return (false);
			}

			MidenorAttackRoundTimer = _other.MidenorAttackRoundTimer;
			mMidenorAttackRoundTimer_DeltaPassed = _other.MidenorAttackRoundTimer_DeltaPassed;
			return (true);
		}


		/// <summary>
		/// Methode dient zur Erkennung, ob eine Midenor Runde gestartet werden kann.
		/// </summary>
		/// <returns></returns>
		public virtual bool Midenor_CheckCombatStartPossible() {
			if (mMidenorAttackRoundTimer <= 0) {
				return (true);
			}
			return (false);
		}


		/// <summary>
		/// Sets or unsets all MIDENOR Modifier Combat Effects to "Worked".
		/// </summary>
		/// <param name="_flag"></param>
		public virtual void Midenor_MarkAllMidenorModifier(bool _flag) {
			AdvObjectModCombatEffect obj_robacsmod;
			foreach (AdvObject obj in Container.ContainerList) {
				if (obj.CheckIsThisObjectAModifier() == true) {
					if (obj is AdvObjectModCombatEffect) {
						obj_robacsmod = (AdvObjectModCombatEffect)obj;
						obj_robacsmod.MidenorWorkedFlag = _flag;
					}
				}
			}
		}


		/// <summary>
		/// Sendet an eine AdvObjectLiving (evt. abgeleitet zu einem Character)
		/// eine AI-Message.
		/// </summary>
		/// <param name="_msg"></param>
		public virtual void SendAIMessage(Message _msg) {
		}

		/// <summary>
		/// Liest alle Werte von allen Childs nach und berechnet 
		/// alle betroffenen Werte (evt. inkl. der mit der AdvObjectLiving-eigenen 
		/// Sachen addiert), so dass alle Modifier in die entsprechenden 
		/// Listen gefu?t werden.
		/// </summary>
		public virtual void ComputeMidenorModifier() {
			// Modifier-Werte auf Ausgangswert zurcksetzen
			mCombatSkills.ResetBonusValues();

			// Modifier-Real-Werte rausholen
			mResistanceModified = new ResistDimension(mResistanceBase);
			mCombatEffectResistanceModified = new MidenorCombatEffectSetting(mCombatEffectResistance);
			
			// ausgerstete Rstung hier aber noch rein addieren
			AdvObjectItemRustung rustung;
			if ((rustung = mEquipment.GetEquippedRustung()) != null) {
				mCombatEffectResistanceModified.AddCompleteTable(
							rustung.KampfInfoData.mCombatEffect);
			}
		}


		/// <summary>
		/// Fhrt alle MIDENOR-Modifier an diesem LivingCharacter aus.
		/// Wird nur nach erreichten Attackrundentimer aufgerufen.
		/// </summary>
		public virtual void ExecuteCombatModfier() {
			AdvObjectModCombatEffect obj_robacsmod;
			foreach (AdvObject obj in Container.ContainerList) {
				if (obj.mActive == true) {
					if (obj.CheckIsThisObjectAModifier() == true) {
						if (obj is AdvObjectModCombatEffect) {
							obj_robacsmod = (AdvObjectModCombatEffect)obj;
							if (obj_robacsmod.MidenorWorkedFlag == false) {
								obj_robacsmod.MidenorWorkedFlag = true;

								Boolean flee = false, calm = false, root = false, sleep = false;

								// Abfrage welcher Effekt im Robacsmodifier gesetzt wurde...
								switch (obj_robacsmod.CombatEffectType) {
									case CombatEffect.None:
										break;
									case CombatEffect.Sleep:
										sleep = true;
										break;
									case CombatEffect.Calm:
										calm = true;
										break;
									case CombatEffect.Aggro:
										break;
									case CombatEffect.Unused:
                                        mMidenorCombatEffect.EnableEffect(CombatEffect.Unused);
                                        break;
									case CombatEffect.Slow:
										mMidenorCombatEffect.EnableEffect(CombatEffect.Slow);
										CombatSkills.mNextRoundDelay.BonusValue += (CombatSkills.mNextRoundDelay.BaseValue / 100) * 30;
										break;
									case CombatEffect.Ill:
										mMidenorCombatEffect.EnableEffect(CombatEffect.Ill);
										// 1/5 der Resist werden runtergenommen ! 
										for(int i = 0; i < 5 ; i++) {
											int dimvalue = mResistanceModified.GetResistance((AttackDimensionType)i);
											dimvalue = (dimvalue * 20) / 100;
											mResistanceModified.SubResistance((AttackDimensionType)i, dimvalue);
										}
										break;
									case CombatEffect.Flee:
										flee = true;
										break;
									case CombatEffect.Root:
										// Geht derzeit noch nicht
										root = false;
										break;
									default:
										BLLog.Warning("[ExecuteCombatModfier] <" + Token + "> Modifier: <" + obj_robacsmod.Token + "> has empty effect type ! (None or default)");
										break;
								}
								
								// Weil wir einen Konflikt beim Execute haben mssen und i.d.R.
								// Flee priorisiert wird, speichern wir uns das in temp-Variablen.
								if (root) {
									mMidenorCombatEffect.EnableEffect(CombatEffect.Root);
									SendAIMessage(new Message_MidenorEffect_Root(true));
									flee = false;
								}
								if (sleep) {
									mMidenorCombatEffect.EnableEffect(CombatEffect.Sleep);
									SendAIMessage(new Message_MidenorEffect_Sleep(true));
									flee = false;
								}
								if (flee) {
									mMidenorCombatEffect.EnableEffect(CombatEffect.Flee);
									SendAIMessage(new Message_MidenorEffect_Flee(true));
									calm = false;
								}
								if (calm) {
									mMidenorCombatEffect.EnableEffect(CombatEffect.Calm);
									SendAIMessage(new Message_MidenorEffect_Calm(true));
								}
							}
						}	// IS MODIFIER
					}	// ARE YOU ALIVE
				}
			}
		}
		#endregion

		//### DEBUG FUNCTIONS ### ### ### ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## 
		#region DEBUG_FUNCTIONS
		public override void DEBUG_AddReferences(AdvReferenceList _reflist) {
			base.DEBUG_AddReferences(_reflist);

			if (mEquipment.GetEquippedWaffePrimary() != null) {
				_reflist.AddReference(new AdvReferenceAdvObject(Token, mEquipment.GetEquippedWaffePrimary(),
						AdvReferenceAdvObject.AdvObjectReferenceSpecification.EquipWeapon));
			}

			if (mEquipment.GetEquippedWaffeSecondary() != null) {
				_reflist.AddReference(new AdvReferenceAdvObject(Token, mEquipment.GetEquippedWaffeSecondary(),
						AdvReferenceAdvObject.AdvObjectReferenceSpecification.EquipWeapon));
			}

			if (mEquipment.GetEquippedRustung() != null) {
				_reflist.AddReference(new AdvReferenceAdvObject(Token, mEquipment.GetEquippedRustung(),
						AdvReferenceAdvObject.AdvObjectReferenceSpecification.EquipRustung));
			}
		}
		#endregion

		//### DATA READ / WRITE OBJECT ### ### ### ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## ## 
		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext) {
			AdvObjectLivingData advobjdata = new AdvObjectLivingData();
			WriteDataObject(_advsyscontext, advobjdata);
			return (advobjdata);
		}
		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj) {
			if ((_dataobj is AdvObjectLivingData) == false) {
				throw (new System.Exception("Wrong parameter type"));
			}
			AdvObjectLivingData advobjlivingdata = (AdvObjectLivingData)_dataobj;

			advobjlivingdata.mLifePoints = new LifeValue(mLifePoints);
			advobjlivingdata.mActionPoints = new LifeValue(mActionPoints);
			advobjlivingdata.mExperienceLevel = new Experience(mExperienceLevel);
            
			advobjlivingdata.mFireDataPos = new Position3D<int>(mFireDataPos);
			advobjlivingdata.mPlayerControllerValues = new ObneZa.Defines.PlayerControllerValues(mPlayerControllerValues);
			advobjlivingdata.PlayDialogInfoValue = new PlayDialogInfo(PlayDialogInfoValue);
			advobjlivingdata.LivingStateValue = mLivingStateValue;
			advobjlivingdata.mWaypointObjectListToken = mWaypointObjectListToken;
			advobjlivingdata.mEffectOnDamage = new EffectData(mEffectOnDamage);
			advobjlivingdata.mEffectOnDeath = new EffectData(mEffectOnDeath);

			
			advobjlivingdata.mAttackDimensionType = mAttackDimensionType;

			// Attack resistances, der Life Effect Value ist vererbt und in den CombatEffect-Container
			// verschoben worden.
			advobjlivingdata.mResistanceBase = mResistanceBase.CopyMe();

			advobjlivingdata.mCombatSkills = mCombatSkills.CopyMe();

			// Effect Tupel (Angriff, overallen Defence, Effekt)
			advobjlivingdata.mCombatEffectResistance = new MidenorCombatEffectSetting(mCombatEffectResistance);

			advobjlivingdata.mEquipment = mEquipment.CreateDataObject();
            
			base.WriteDataObject(_advsyscontext, _dataobj);
		}
		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj) {
			base.RelocateFromDataObject(_advsyscontext, _dataobj); 
			if ((_dataobj is AdvObjectLivingData) == false) {
				throw (new Exception("Wrong parameter type"));
			}
			AdvObjectLivingData advobjlivingdata = (AdvObjectLivingData)_dataobj;

			mLifePoints = new LifeValue(advobjlivingdata.mLifePoints);
			mActionPoints = new LifeValue(advobjlivingdata.mActionPoints);
			mExperienceLevel = new Experience(advobjlivingdata.mExperienceLevel);
			mFireDataPos = new Position3D<int>(advobjlivingdata.mFireDataPos);
			mPlayerControllerValues = new ObneZa.Defines.PlayerControllerValues(advobjlivingdata.mPlayerControllerValues);
			PlayDialogInfoValue = new PlayDialogInfo(advobjlivingdata.PlayDialogInfoValue);
			mLivingStateValue = advobjlivingdata.LivingStateValue;
			mEffectOnDamage = new EffectData(advobjlivingdata.mEffectOnDamage);
			mEffectOnDeath  = new EffectData(advobjlivingdata.mEffectOnDeath);
			mWaypointObjectListToken = advobjlivingdata.mWaypointObjectListToken;

			
			mAttackDimensionType = advobjlivingdata.mAttackDimensionType;

			mResistanceBase = advobjlivingdata.mResistanceBase.CopyMe();

			mCombatSkills = advobjlivingdata.mCombatSkills.CopyMe();

			mCombatEffectResistance = new MidenorCombatEffectSetting(advobjlivingdata.mCombatEffectResistance);
			
			mEquipment = new AdvEquipment();
			mEquipment.RelocateFromDataObject(_advsyscontext.AdvObjMgr, advobjlivingdata.mEquipment);
		}

	}
}

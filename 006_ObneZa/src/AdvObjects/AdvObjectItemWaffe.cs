/*
 * Models an equippable weapon item whose firing is a small state machine. StartUseWeapon and
 * EndUseWeapon react to the trigger according to the fire mode. Fire builds a motion description
 * and queues a fire command on the world's command executor, and ProcessGameTick advances the use
 * state on timers to end cooldowns or to emit salve and continuous shots. Ammunition is held in an
 * internal count that is refilled from a linked ammunition item, and the firing object plus the
 * firing point offset decide where projectiles start. AdvObjectItemWaffeData mirrors the fields so
 * that WriteDataObject and RelocateFromDataObject can save and restore a weapon.
 */
using System;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.AdvSys;
using ObneZa.effect;
using ObneZa.midenor;
using ObneZa.libfunc;
using ObneZa.comexec;
using ObneZa.FxSystem;

namespace ObneZa.AdvObjects
{
	public class AdvObjectItemWaffe
		: AdvObjectItem
	{
		/// <summary>
		/// Selects the branch in Fire: FireBullet aims along the targeting system's direction and
		/// consumes ammunition, while Grenade flies along the firing object's X/Y heading and does
		/// no ammunition check.
		/// </summary>
		public enum WaffenTyp
		{
			FireBullet,
			Grenade,
			HoldSwing
		}

		public enum FlightCollision
		{
			NoEffect,
			Explode
		}

		/// <summary>
		/// Decides how StartUseWeapon reacts: OneShotPress fires at once, while Salve and
		/// ContinuosFire only set a state and leave the shooting to ProcessGameTick.
		/// </summary>
		public enum FireMode
		{
			OneShotPress,	
			ContinuosFire,
			Salve,
		}

		/// <summary>
		/// NotUsable until Init calls MakeReady; FireRateWait, Salving and Continous are left again
		/// only through ProcessGameTick.
		/// </summary>
		public enum UseState
		{
			NotUsable,
			Ready,
			FireRateWait,
			Reloading,
			Salving,
			Continous
		}

		private const string mTokenBaseString = "WAFFE";

		public float mReloadTime;
		/// <summary>
		/// ProcessGameTick waits 1 / mFireRate after mTimerStart before the next shot, so a rate of
		/// 10 gives a gap of 0.1.
		/// </summary>
		public float mFireRate;
		public AdvObjectItemWaffe.WaffenTyp mWaffenTyp;
		public AdvObjectItemWaffe.FireMode mFireMode;
		/// <summary>
		/// Delay between salve shots, added to mTimerStart in the Salving state.
		/// </summary>
		public int mSalveTimer;
		/// <summary>
		/// Loaded into mSalveCounter each time a salve starts.
		/// </summary>
		public int mSalveCount;
		/// <summary>
		/// Rounds spent per bullet shot; zero switches ammunition tracking off through
		/// CheckAmmunitionWeapon.
		/// </summary>
		public int mAmmoUsagePerShot;
		/// <summary>
		/// Capacity: ReloadFromAmmunitionObject refills mAmmoCountActual up to this value.
		/// </summary>
		public int mAmmoMagazin;
		/// <summary>
		/// Must equal the ammunition item's AmmoType for CheckAmmunitionType to accept that item.
		/// </summary>
		public int mAmmoTypeValue;
		
		/// <summary>
		/// Wird zur Berechnung der Reichweite benutzt, da bei kurzem Projektilflug die Reichweite 
		/// von waffe abhaengt, bei langem die vom Projektil
		/// </summary>
		public string mProjectileTemplate;
		/// <summary>
		/// Multiplies the direction from the targeting system, or the heading, in Fire to give the
		/// projectile's flight delta.
		/// </summary>
		public float mProjectileSpeed;

		
		public EffectData mEffectOnFire;
		public EffectData mEffectOnMiss;

		/// <summary>
		/// A single shared instance that GetKampfInfoData hands out, so its speed modifier reflects
		/// the most recently requested mode.
		/// </summary>
		public KampfInfoData mKampfInfoData;
		public FlightCollision mFlightCollision;
		/// <summary>
		/// Copied into MotionInfo.mDistance for every queued shot.
		/// </summary>
		public int mProjectileFlightDistance;
		
		private UseState mUseStateValue;


		public UseState UseStateValue
		{
			get { return mUseStateValue; }
		}

		/// <summary>
		/// Timer value at which the current wait began; set from the world timer when firing and
		/// compared against the tick time in ProcessGameTick.
		/// </summary>
		protected float	mTimerStart;
		/// <summary>
		/// Remaining salve shots, counted down once per elapsed salve delay.
		/// </summary>
		protected int		mSalveCounter;
		/// <summary>
		/// Cleared by EndUseWeapon, so the next elapsed Continous tick returns the weapon to Ready
		/// instead of firing.
		/// </summary>
		protected bool	mContinousFireActive;

		/// <summary>
		/// Rounds currently in the magazine; reduced by Fire and refilled by
		/// ReloadFromAmmunitionObject.
		/// </summary>
		public int mAmmoCountActual;

		/// <summary>
		/// Owner whose room position and targeting system Fire uses; if it is not an
		/// AdvObjectAIControlled, Fire only warns.
		/// </summary>
		public AdvObjectLink mFiringObjectLink;
		/// <summary>
		/// Ammunition item to reload from; cleared once that item runs empty.
		/// </summary>
		public AdvObjectLink mAmmunitionObjectLink;

		/// <summary>
		/// Offset added to the firing object's room position to get the projectile start.
		/// </summary>
		public Position3D<int> mFiringPoint;

		public CombatUseSpeed mCombatUseSpeed;
		public CombatUseSpeed.CombatUseSpeedMode mSelectedSpeedMode;
		/// <summary>
		/// Base hit chance in percent for CheckWeaponHits; 100 by default.
		/// </summary>
		public float mHitProbability;

		/// <summary>
		/// True while more StartUseWeapon calls than effective EndUseWeapon calls have happened.
		/// </summary>
		public bool IsAttacking
		{
			get { return (mIsAttacking > 0); }
		}

		private int mIsAttacking;


		/// <summary>
		/// Target remembered from StartUseWeapon for continuous fire ticks; cleared by
		/// EndUseWeapon.
		/// </summary>
		AdvObject mCurrentTarget;


		#region constructors

		/// <summary>
		/// Builds a weapon with default values in the NotUsable state; Init later moves it to
		/// Ready.
		/// </summary>
		public AdvObjectItemWaffe( ObjectBaseManager _objmgrref )
			: base( _objmgrref )
		{
			mObjectType = AdvObjectManager.AdvObjectType.ItemWaffe;
			mReloadTime = 0.0f;
			mFireRate = 10.0f;	// default : 10 / 2 sek	
			mWaffenTyp = WaffenTyp.FireBullet;
			mFireMode = FireMode.OneShotPress;
			mSalveTimer = 0;
			mSalveCount = 0;
			mAmmoUsagePerShot = 0;
			mAmmoMagazin = 0;
			mAmmoTypeValue = 0;
			mProjectileTemplate = "not-set";
			mProjectileSpeed = 0.0f;

			mKampfInfoData = new KampfInfoData();

			mFlightCollision = FlightCollision.NoEffect;
			mProjectileFlightDistance = 0;

			mEffectOnFire = new EffectData();
			mEffectOnMiss = new EffectData();

			mUseStateValue = UseState.NotUsable;
			mTimerStart = 0.0f;
			mSalveCounter = 0;
			mContinousFireActive = false;
			mAmmoCountActual = 0;

			mFiringPoint = new Position3D<int>();

			mFiringObjectLink = new AdvObjectLink();

			mAmmunitionObjectLink = new AdvObjectLink();

			mCombatUseSpeed = new CombatUseSpeed();
			mSelectedSpeedMode = CombatUseSpeed.CombatUseSpeedMode.Normal;

			mHitProbability = 100.0f;
			mWeaponHitFailcounter = 0;
		}

		/// <summary>
		/// Copy constructor - does not copy the contained objects.
		/// </summary>
		/// <param name="_obj"></param>
		public AdvObjectItemWaffe( AdvObjectItemWaffe _obj )
			: base( _obj )
		{
			mObjectType = AdvObjectManager.AdvObjectType.ItemWaffe;
			mReloadTime = _obj.mReloadTime;
			mFireRate = _obj.mFireRate;
			mWaffenTyp = _obj.mWaffenTyp;
			mFireMode = _obj.mFireMode;
			mSalveTimer = _obj.mSalveTimer;
			mSalveCount = _obj.mSalveCount;
			mAmmoUsagePerShot = _obj.mAmmoUsagePerShot;
			mAmmoMagazin = _obj.mAmmoMagazin;
			mAmmoTypeValue = _obj.mAmmoTypeValue;
			mProjectileTemplate = _obj.mProjectileTemplate;
			mProjectileSpeed = _obj.mProjectileSpeed;

			mKampfInfoData = new KampfInfoData( _obj.mKampfInfoData );

			mFlightCollision = _obj.mFlightCollision;
			mProjectileFlightDistance = _obj.mProjectileFlightDistance;
			mUseStateValue = _obj.mUseStateValue;

			mEffectOnFire = new EffectData( _obj.mEffectOnFire );
			mEffectOnMiss = new EffectData( _obj.mEffectOnMiss );

			mTimerStart = _obj.mTimerStart;
			mSalveCounter = _obj.mSalveCounter;
			mContinousFireActive = _obj.mContinousFireActive;
			mAmmoCountActual = _obj.mAmmoCountActual;

			mFiringObjectLink = _obj.mFiringObjectLink.CopyMe();

			mAmmunitionObjectLink = _obj.mAmmunitionObjectLink.CopyMe();

			mFiringPoint = new Position3D<int>( _obj.mFiringPoint );

			mCombatUseSpeed = new CombatUseSpeed( _obj.mCombatUseSpeed );
			mSelectedSpeedMode = _obj.mSelectedSpeedMode;

			mHitProbability = _obj.mHitProbability;
			// The miss streak belongs to each instance and is not taken over, so a copy starts
			// with a fresh streak.
			mWeaponHitFailcounter = 0;
		}

		/// <summary>
		/// Same as the copy constructor, but binds the copy to the given object manager.
		/// </summary>
		public AdvObjectItemWaffe( ObjectBaseManager _objmgrref, AdvObjectItemWaffe _obj )
			: this( _obj )
		{
			mObjectMgrReference = _objmgrref;
		}

		public override ObjectBase CopyMe()
		{
			return new AdvObjectItemWaffe( this );
		}

		#endregion


		#region token scripting

		/// <summary>
		/// Returns the fixed token prefix for weapon objects.
		/// </summary>
		public override string GetDynTokenBase()
		{
			return mTokenBaseString;
		}

		#endregion


		#region variable data access

		/// <summary>
		/// Text-to-enum helpers for the weapon's configuration enums, all routed through
		/// CodeUtils.Parse.Enum.
		/// </summary>
		public WaffenTyp GetWaffenTypFromText( string _txt )
		{
			return CodeUtils.Parse.Enum<WaffenTyp>( _txt );
		}

		public FlightCollision GetFlightCollisionFromText( string _txt )
		{
			return CodeUtils.Parse.Enum<FlightCollision>( _txt );
		}

		public FireMode GetFireModeFromText( string _txt )
		{
			return CodeUtils.Parse.Enum<FireMode>( _txt );
		}

		#endregion


		#region operational flow related

		/// <summary>
		/// Order matters: base init, then the template reset, then the weapon is linked to itself
		/// as firing object with a zero offset, then marked Ready; until an owner calls
		/// SetFireData, the weapon itself is the firing object.
		/// </summary>
		public override void Init( AdvObject _creator, AdvObject _originator, bool _activateflag )
		{
			base.Init( _creator, _originator, _activateflag );

			ResetToTemplateData();

			SetFireData( this, 0, 0, 0 );
			MakeReady();
		}

		public void MakeReady()
		{
			mUseStateValue = UseState.Ready;
		}

		public override void ResetToTemplateData()
		{ 
			// reset here only stuff from the basetemplate

			base.ResetToTemplateData();
		}

		/// <summary>
		/// Accepts only the Waffe game type.
		/// </summary>
		public override bool GameTypeCheck( AdvObjectManager.GameType _gametype )
		{
			switch( _gametype )
			{
				case AdvObjectManager.GameType.Waffe: return true;
			}
			return false;
		}

		#endregion

		#region member helper / property access

		/// <summary>
		/// A null firing object links the weapon to itself; the firing point is stored as given, as
		/// an offset from the firing object's room position.
		/// </summary>
		public void SetFireData( AdvObject _firingobj, int firing_point_x, int firing_point_y, int firing_point_z )
		{
			if ( _firingobj != null )
			{
				mFiringObjectLink.SetLink( _firingobj, AdvObjectLink.LinkType.Reference );
			}
			else
			{
				mFiringObjectLink.SetLink( this, AdvObjectLink.LinkType.Reference );
			}

			mFiringPoint.X = firing_point_x;
			mFiringPoint.Y = firing_point_y;
			mFiringPoint.Z = firing_point_z;
		}


		/// <summary>
		/// Liefert die fuer das Item bzw die Waffe spezifischen Kampfatributwerte den Konvention der Midenor,
		/// wobei die relevanten Attribute der Waffe bereits auf den richtigen Level eingestellt sind.
		/// ArmorPiercing wird NICHT eingerechnet. Der ist schwer definierbar, durch variierende Trefferzone und
		/// Typ der Ruestung.
		/// </summary>
		/// <returns></returns>
		public KampfInfoData GetKampfInfoData( CombatUseSpeed.CombatUseSpeedMode _speedmode )
		{
			// Writes the speed for the requested mode into the shared info object and returns that
			// same object rather than a new one.
			mKampfInfoData.mCombatSpeedModifier = mCombatUseSpeed.GetSpeed( _speedmode );
			return mKampfInfoData;
		}

		#endregion


		#region main activity methods

		public override bool IsEquipable()
		{
			return true;
		}

		public override bool IsWeapon()
		{
			return true;
		}

		public override bool IsItem()
		{
			return true;
		}

		public override void CreateVisuals()
		{
			base.CreateVisuals();
		}

		protected override void DestroyVisuals( bool _onlyUpdate )
		{
			base.DestroyVisuals( _onlyUpdate );
		}

		public int GetUsagePerShot()
		{
			return mAmmoUsagePerShot;
		}

		/// <summary>
		/// Only stores or clears the reference; the ammo type is checked separately by
		/// CheckAmmunitionType.
		/// </summary>
		public void SetAmmoItem( AdvObjectItemAmmunition _ammo )
		{
			if( _ammo != null )
			{
				mAmmunitionObjectLink.SetLink( _ammo, AdvObjectLink.LinkType.Reference );
			}
			else
			{
				mAmmunitionObjectLink.ClearLink();
			}
		}


		/// <summary>
		/// To be used no more then once per rendering frame.
		/// 
		/// _target : needed for non linear projectile flight
		/// </summary>
		/// <param name="_target"></param>
		public virtual void StartUseWeapon(AdvObject _target)
		{
			// Stored before the mode switch so that continuous fire ticks can aim at it.
			mCurrentTarget = _target;

			switch ( mFireMode )
			{
				case FireMode.OneShotPress:
					// A press during FireRateWait does nothing; the state is set before Fire, so
					// the cooldown runs even when Fire returns without a shot.
					if ( UseStateValue == UseState.Ready )
					{
						// Start fireRateWait : don't reload automatically from ammo item here,
						// so that user may oversee contents and empty the player inventory
						mTimerStart = (float)ObjectMgrReference.AdvWorldRef.TimerReference.GetTime();

						mUseStateValue = UseState.FireRateWait;
						Fire( _target );
					}
					break;

				case FireMode.Salve:
					// After the error is logged, the mode still proceeds.
					if ( mObjectMgrReference.AdvWorldRef.AdvSystem.SysData.mCombatUseMidenor )
					{
						BLLog.DefaultLogsys.LogError( Token + ": This weapon has salve fire mode. This is not supported in midenor.");
					}
					// dummy, none shot is fired inside here, only on rendering-tick
					mUseStateValue = UseState.Salving;
					// The counter is loaded here, and ProcessGameTick fires while it is above one.
					mSalveCounter = mSalveCount;
					break;

				case FireMode.ContinuosFire:
					if ( mObjectMgrReference.AdvWorldRef.AdvSystem.SysData.mCombatUseMidenor )
					{
						BLLog.DefaultLogsys.LogError( Token + ": This weapon has continuous fire mode. This is not supported in midenor.");
					}
					// dummy, none shot is fired inside here, only on rendering-tick
					mUseStateValue = UseState.Continous;
					mContinousFireActive = true;
					break;
			}

			// Counted in every mode, even when OneShotPress did not fire, so each start needs a
			// matching EndUseWeapon.
			mIsAttacking ++;
		}

		public virtual void EndUseWeapon()
		{
			// The target is cleared even when the weapon is not attacking.
			mCurrentTarget = null;

			// This guard keeps mIsAttacking from going below zero on extra end calls.
			if ( IsAttacking == false )
			{
				return; // not attacking
			}

			switch ( mFireMode )
			{
				case FireMode.ContinuosFire:
					// Continuous fire stops at the next elapsed tick rather than immediately; a
					// running salve is not stopped here.
					mContinousFireActive = false;
					break;

				case FireMode.OneShotPress:
						// nothing to do
					break;

				case FireMode.Salve:
					break;
			}

			mIsAttacking --;
		}
		
		public virtual void Fire(AdvObject _target)
		{
			// Needs an AI-controlled owner for its room position and targeting; otherwise it warns
			// and no shot is queued.
			AdvObjectAIControlled firing_obj = mFiringObjectLink.LinkedObject as AdvObjectAIControlled;

			if( firing_obj == null )
			{
				BLLog.Warning( "AdvObjectItemWaffe.Fire : Link to firing object not active ! <" + Token + ">" );
				return;
			}

			switch ( mWaffenTyp )
			{
				case WaffenTyp.FireBullet:
					MotionInfo mi1;

					// Ammunition is tracked only when each shot uses some.
					if ( CheckAmmunitionWeapon() )
					{
						AdvObjectItemAmmunition ammo = (AdvObjectItemAmmunition)mAmmunitionObjectLink.LinkedObject;

						// One reload attempt per shot. Example: magazine 10, 0 rounds left, 1 per
						// shot, and a linked item holding 4: the weapon refills to 4, spends 1,
						// and 3 remain.
						if (mAmmoCountActual < GetUsagePerShot() )
						{
							// only one solution, when ammo is available : reload once per shot
							if ( ( ammo == null ) || ( this.ReloadFromAmmunitionObject() == 0 ) )
							{
								// no more ammo -> play some sound and return
								mObjectMgrReference.AdvWorldRef.VisDefaultContextRef.EffectManager.PlaySimpleEffect( 
									mObjectMgrReference.AdvWorldRef.ComExec, 
									EffectManager.EffectSpecification.OutOfAmmunitionWhileFiring );
								return;
							}
						}

						mAmmoCountActual -= GetUsagePerShot();
					}

					mi1 = new MotionInfo();
					// The start point is the owner's room position plus the firing point offset.
					mi1.mPosStart.X = firing_obj.RoomPos.XPos + mFiringPoint.X;
					mi1.mPosStart.Y = firing_obj.RoomPos.YPos + mFiringPoint.Y;
					mi1.mPosStart.Z = firing_obj.RoomPos.ZPos + mFiringPoint.Z;

					// The direction comes from the owner's targeting system and is scaled by
					// mProjectileSpeed into the flight delta.
					mi1.mFlyDelta = firing_obj.TargetSystem.DirectionToTarget( this );
					mi1.mFlyDelta.X *= mProjectileSpeed;
					mi1.mFlyDelta.Y *= mProjectileSpeed;
					mi1.mFlyDelta.Z *= mProjectileSpeed;
					mi1.mDistance = mProjectileFlightDistance;
							// wenn mi1.mObject != null -> Zielgericht, sonst mi1.mDistance als Maximum
							// die Zielinfo ist im 3DObjekt gespeichert !

					AdvSysComExecObjectFireWeapon ce1 =
						new AdvSysComExecObjectFireWeapon(
						mFiringObjectLink.LinkedObject, 
						this, 
						mi1, 
						_target,
						mSelectedSpeedMode );

					// The shot is only queued here; the command carries the owner, the weapon, the
					// motion, the target and the speed mode.
					mObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject( ce1 );

				break;


				// Grenades skip the ammunition check and fly along the owner's heading; their
				// target is taken from the owner's targeting system, not from _target.
				case WaffenTyp.Grenade:
					MotionInfo mi2 = new MotionInfo();
					mi2.mPosStart.X = firing_obj.RoomPos.XPos + mFiringPoint.X;
					mi2.mPosStart.Y = firing_obj.RoomPos.YPos + mFiringPoint.Y;
					mi2.mPosStart.Z = firing_obj.RoomPos.ZPos + mFiringPoint.Z;

					mi2.mFlyDelta.X = firing_obj.GetHeadingX() * mProjectileSpeed;
					mi2.mFlyDelta.Y = firing_obj.GetHeadingY() * mProjectileSpeed;

					mi2.mDistance = mProjectileFlightDistance;
							// wenn mi2.mObject != null -> Zielgericht, sonst mi2.mDistance als Maximum
							// die Zielinfo ist im 3DObjekt gespeichert !

					AdvSysComExecObjectFireWeapon ce2 =
						new AdvSysComExecObjectFireWeapon(
						mFiringObjectLink.LinkedObject, 
						this, 
						mi2, 
						(mFiringObjectLink.LinkedObject as AdvObjectAIControlled).TargetSystem.Target,
						mSelectedSpeedMode );

					mObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject( ce2 );

				break;
			}
		}
		
		/// <summary>
		/// Refills the magazine from the linked item. Example: magazine 30, 2 rounds left, item
		/// holds 10: the need of 28 is capped to 10, the item drops to 0 and is marked for delete,
		/// the link is cleared, and 10 is returned. Returns 0 when no item is linked.
		/// </summary>
		public int ReloadFromAmmunitionObject()
		{
			int numreloaded = 0;

			AdvObjectItemAmmunition ao = mAmmunitionObjectLink.LinkedObject as AdvObjectItemAmmunition;

			if ( ao == null )
			{
				return 0;
			}

			numreloaded = ( mAmmoMagazin - mAmmoCountActual );

			if ( numreloaded > ao.AmmunitionActual )
			{
				numreloaded = (int)ao.AmmunitionActual;
			}

			ao.AmmunitionActual -= numreloaded;
			mAmmoCountActual += numreloaded;

			// An emptied item is removed and unlinked, so later shots find no ammunition item.
			if ( ao.AmmunitionActual < 1)
			{
				ObjectMgrReference.MarkObjectForDelete( ao );
				mAmmunitionObjectLink.ClearLink();
			}

			return numreloaded;
		}


		/// <summary>
		/// True means the weapon consumes ammunition (usage per shot above zero); it does not look
		/// at the rounds left.
		/// </summary>
		public virtual bool CheckAmmunitionWeapon()
		{
			if ( GetUsagePerShot() > 0 )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Rejects null, objects that are not ammunition items, and mismatched ammo type values.
		/// </summary>
		public virtual bool CheckAmmunitionType( AdvObjectItemAmmunition _ammo )
		{
			if ( _ammo == null )
			{
				return false;
			}

			if ( _ammo.ObjectType != AdvObjectManager.AdvObjectType.ItemAmmunition )
			{
				return false;
			}

			if ( mAmmoTypeValue != _ammo.AmmoType )
			{
				return false;
			}

			return true;
		}


		public virtual int GetInsideAmmunitionLeft()
		{
			return mAmmoCountActual;
		}

		#endregion


		#region tick related

		/// <summary>
		/// Converts the millisecond timer to seconds and advances the use state; the tick is
		/// dropped when the process interval check returns zero.
		/// </summary>
		public override void ProcessGameTick( int _actualtimer )
		{
			float actual_time = (float)_actualtimer / 1000.0f;	// Zeit im Sekundenbereich

			if( mProcessTimerInterval.CheckProcessTimerIntervalAndReset( _actualtimer ) == 0 )
			{
				return; // skipped, more the 1/ms too early
			}


			switch ( mUseStateValue )
			{
				case UseState.FireRateWait:
					// Cooldown of 1 / mFireRate after mTimerStart: with a rate of 10 and a start
					// of 5.0, the weapon is Ready after 5.1.
					if ( actual_time > (mTimerStart + (1.0f / mFireRate)) )
					{
						mUseStateValue = UseState.Ready;
					}
					break;

				case UseState.Reloading:
					if ( _actualtimer > ( mTimerStart + mReloadTime ) )
					{
						mUseStateValue = UseState.Ready;
					}
					break;

				case UseState.Salving:
					// Each time the salve delay passes, the timer restarts; a targetless shot is
					// fired while the counter is above one, and after that a fire-rate cooldown
					// follows.
					if ( actual_time > ( mTimerStart + mSalveTimer ) )
					{
						mTimerStart = (float)ObjectMgrReference.AdvWorldRef.TimerReference.GetTime();
						
						if (mSalveCounter > 1)
						{
							Fire( null );
							mSalveCounter--;
						}
						else
						{
							mUseStateValue = UseState.FireRateWait;
						}
					}
					break;

				case UseState.Continous:
					// Continuous fire repeats at the fire rate until EndUseWeapon clears
					// mContinousFireActive, then the weapon returns to Ready.
					if ( actual_time > ( mTimerStart + ( 1.0f / mFireRate ) ) )
					{
						if ( mContinousFireActive )
						{
							Fire( mCurrentTarget );
							mTimerStart = (float)ObjectMgrReference.AdvWorldRef.TimerReference.GetTime();
						}
						else
						{
							mUseStateValue = UseState.Ready;
						}
					}
					break;
			}
		}

		#endregion


		#region midenor 

		/// <summary>
		/// Number of consecutive misses since the last hit.
		/// </summary>
		int mWeaponHitFailcounter;

		/// <summary>
		/// Rolls 0 to 99 against the base chance scaled by the modifier: a chance of 80 with a
		/// modifier of -25 gives 80 + 0.8 * -25 = 60, so rolls below 60 hit. After three misses in
		/// a row the next call hits regardless of the roll, and any hit resets the streak.
		/// </summary>
		public virtual bool CheckWeaponHits( AdvObject _aim, float _hitmodifierpercentage )
		{
			int weapon_hits_chance = Baselib.Zufall.Next( 0, 100 );
	
			float prob_trgt = ( (float)mHitProbability + (float)mHitProbability / 100.0f * _hitmodifierpercentage );

			if ( weapon_hits_chance < (int)prob_trgt )
			{
				mWeaponHitFailcounter = 0;	// reset failcounter
				return true;
			}

			if ( mWeaponHitFailcounter > 2 )
			{
				mWeaponHitFailcounter = 0;	// reset failcounter
				return true;
			}

			mWeaponHitFailcounter ++;
	
			return false;
		}

		#endregion


		#region debug methods, whould be in anoter file thogh

		public override void DEBUG_DumpObject( BLLog _parselog )
		{
			base.DEBUG_DumpObject(_parselog);
		}

		public override void DEBUG_AddReferences( AdvReferenceList _reflist )
		{
			base.DEBUG_AddReferences(_reflist);
		}

		#endregion


		#region DataObject

		/// <summary>
		/// Creates a fresh data object and fills it through WriteDataObject.
		/// </summary>
		public override ObjectBaseData CreateDataObject( AdvSystemContext _advsyscontext )
		{
			AdvObjectItemWaffeData newdata = new AdvObjectItemWaffeData();
		
			WriteDataObject( _advsyscontext, newdata );

			return newdata;
		}

		protected override void WriteDataObject( AdvSystemContext _advsyscontext, ObjectBaseData _dataobj )
		{
			// Only the weapon data type is accepted; anything else throws.
			if ( !( _dataobj is AdvObjectItemWaffeData ) )
			{
				throw new System.Exception( "Wrong parameter type" );
			}

			AdvObjectItemWaffeData waffedata = (AdvObjectItemWaffeData)_dataobj;

			waffedata.mReloadTime = this.mReloadTime;
			waffedata.mFireRate = this.mFireRate;
			waffedata.mWaffenTyp = this.mWaffenTyp;
			waffedata.mFireMode = this.mFireMode;
			waffedata.mSalveTimer = this.mSalveTimer;
			waffedata.mSalveCount = this.mSalveCount;
			waffedata.mAmmoUsagePerShot = this.mAmmoUsagePerShot;
			waffedata.mAmmoMagazin = this.mAmmoMagazin;
			waffedata.mAmmoTypeValue = this.mAmmoTypeValue;
			waffedata.mProjectileTemplate = this.mProjectileTemplate;
			waffedata.mProjectileSpeed = this.mProjectileSpeed;
			
			// Nested data is built anew, so the snapshot shares no objects with the live weapon.
			waffedata.mEffectOnFire = new EffectData( mEffectOnFire );
			waffedata.mEffectOnMiss = new EffectData( mEffectOnMiss );

			waffedata.mKampfInfoData = new KampfInfoData( mKampfInfoData );

			waffedata.mFlightCollision = mFlightCollision;
			waffedata.mProjectileFlightDistance = mProjectileFlightDistance;

			waffedata.mUseStateValue = mUseStateValue;
			waffedata.mSalveCounter = mSalveCounter;
			waffedata.mContinousFireActive = mContinousFireActive;
			waffedata.mAmmoCountActual = mAmmoCountActual;

			waffedata.mFiringPoint = new Position3D<int>( mFiringPoint );

			waffedata.mCombatUseSpeed = new CombatUseSpeed( this.mCombatUseSpeed );
			waffedata.mSelectedSpeedMode = this.mSelectedSpeedMode;
			waffedata.mHitProbability = this.mHitProbability;

			// The timer is stored relative to the current context time, not as an absolute value.
			waffedata.mTimerStart = (float)_advsyscontext.TimerReference.GetTime() - mTimerStart;
			
			// Links are stored as link data, not as object references.
			waffedata.mFiringObjectLink = mFiringObjectLink.CreateDataObject();

			waffedata.mAmmunitionObjectLink = mAmmunitionObjectLink.CreateDataObject();

			// Base fields are written last here, whereas RelocateFromDataObject restores the base
			// fields first.
			base.WriteDataObject( _advsyscontext, waffedata );
		}

		public override void RelocateFromDataObject( AdvSystemContext _advsyscontext, ObjectBaseData _dataobj )
		{
			base.RelocateFromDataObject( _advsyscontext, _dataobj );

			if ( !( _dataobj is AdvObjectItemWaffeData ) )
			{
				throw new System.Exception( "Wrong parameter type" );
			}

			AdvObjectItemWaffeData waffedata = (AdvObjectItemWaffeData)_dataobj;

			mReloadTime = waffedata.mReloadTime;
			mFireRate = waffedata.mFireRate;
			mWaffenTyp = waffedata.mWaffenTyp;
			mFireMode  = waffedata.mFireMode ;
			mSalveTimer = waffedata.mSalveTimer;
			mSalveCount = waffedata.mSalveCount;

			mAmmoUsagePerShot = waffedata.mAmmoUsagePerShot;
			mAmmoMagazin = waffedata.mAmmoMagazin;
			mAmmoTypeValue = waffedata.mAmmoTypeValue;
			mProjectileTemplate = waffedata.mProjectileTemplate;
			mProjectileSpeed = waffedata.mProjectileSpeed;

			mEffectOnFire = new EffectData( waffedata.mEffectOnFire );
			mEffectOnMiss = new EffectData( waffedata.mEffectOnMiss );

			mKampfInfoData = new KampfInfoData( waffedata.mKampfInfoData );

			mFlightCollision = waffedata.mFlightCollision ;
			mProjectileFlightDistance = waffedata.mProjectileFlightDistance;

			mUseStateValue = waffedata.mUseStateValue;
			mSalveCounter = waffedata.mSalveCounter;
			mContinousFireActive = waffedata.mContinousFireActive;
			mAmmoCountActual = waffedata.mAmmoCountActual;

			mFiringPoint = new Position3D<int>( waffedata.mFiringPoint );

			mCombatUseSpeed = new CombatUseSpeed( waffedata.mCombatUseSpeed );
			mSelectedSpeedMode = waffedata.mSelectedSpeedMode;
			mHitProbability = waffedata.mHitProbability ;

			mTimerStart = (float)_advsyscontext.TimerReference.GetTime() + waffedata.mTimerStart;

			// Fresh links are built and then resolved through the object manager from the stored
			// link data.
			mFiringObjectLink = new AdvObjectLink();
			mFiringObjectLink.RelocateFromDataObject( _advsyscontext.AdvObjMgr, waffedata.mFiringObjectLink );

			mAmmunitionObjectLink = new AdvObjectLink();
			mAmmunitionObjectLink.RelocateFromDataObject( _advsyscontext.AdvObjMgr, waffedata.mAmmunitionObjectLink );
		}


		#endregion
	}



	#region DataObject

	/// <summary>
	/// Serializable snapshot of a weapon's fields, filled by WriteDataObject and read back by
	/// RelocateFromDataObject.
	/// </summary>
	[Serializable]
	public class AdvObjectItemWaffeData
		: AdvObjectItemData
	{
		public float mReloadTime;
		public float mFireRate;
		public AdvObjectItemWaffe.WaffenTyp mWaffenTyp;
		public AdvObjectItemWaffe.FireMode mFireMode;
		public int mSalveTimer;
		public int mSalveCount;
		public int mAmmoUsagePerShot;
		public int mAmmoMagazin;
		public int mAmmoTypeValue;
		public string mProjectileTemplate;
		public float mProjectileSpeed;

		public EffectData mEffectOnFire;
		public EffectData mEffectOnMiss;

		public KampfInfoData mKampfInfoData;
		public AdvObjectItemWaffe.FlightCollision mFlightCollision;
		public int mProjectileFlightDistance;

		public AdvObjectItemWaffe.UseState mUseStateValue;

		public Position3D<int> mFiringPoint;

		public int mAmmoCountActual;
		public float mTimerStart;
		public int mSalveCounter;
		public bool mContinousFireActive;

		public AdvObjectLinkData mFiringObjectLink;
		public AdvObjectLinkData mAmmunitionObjectLink;

		public CombatUseSpeed mCombatUseSpeed;
		public CombatUseSpeed.CombatUseSpeedMode mSelectedSpeedMode;
		public float mHitProbability;



		/// <summary>
		/// Defaults follow the weapon constructor for most fields, with the links as empty link
		/// data.
		/// </summary>
		public AdvObjectItemWaffeData()
		{
			mReloadTime = 0.0f;
			mFireRate = 10.0f;	// default : 10 / 2 sek	
			mWaffenTyp = AdvObjectItemWaffe.WaffenTyp.FireBullet;
			mFireMode = AdvObjectItemWaffe.FireMode.OneShotPress;
			mSalveTimer = 0;
			mSalveCount = 0;
			mAmmoUsagePerShot = 0;
			mAmmoMagazin = 0;
			mAmmoTypeValue = 0;
			mProjectileTemplate = "not-set";
			mProjectileSpeed = 0.0f;

			mKampfInfoData = new KampfInfoData();

			mFlightCollision = AdvObjectItemWaffe.FlightCollision.NoEffect;
			mProjectileFlightDistance = 0;

			mEffectOnFire = new EffectData();
			mEffectOnMiss = new EffectData();

			mUseStateValue = AdvObjectItemWaffe.UseState.NotUsable;
			mTimerStart = 0.0f;
			mSalveCounter = 0;
			mContinousFireActive = false;
			mAmmoCountActual = 0;

			mFiringPoint = new Position3D<int>();

			mFiringObjectLink = new AdvObjectLinkData();

			mAmmunitionObjectLink = new AdvObjectLinkData();

			mCombatUseSpeed = new CombatUseSpeed();
			mSelectedSpeedMode = CombatUseSpeed.CombatUseSpeedMode.Normal;
		}


		/// <summary>
		/// Creates a blank weapon bound to the given manager.
		/// </summary>
		public override ObjectBase CreateOriginalObject( ObjectBaseManager _mObjectMgrReference )
		{
			return new AdvObjectItemWaffe( _mObjectMgrReference );
		}
	}

	#endregion
}

/*
 * Holds an AI owner's current target and facing. It offers helpers that behaviours query: weapon
 * selection, presence checks, distance, aim with lead, and the angle between facing and a point.
 * The base versions have an empty Process, a zero look direction and a front test that ignores
 * direction; the virtual members let subclasses change these. Clearing Target also stops an attack
 * in progress.
 */
using System;
using System.Linq;

using Phase.NET.Base;
using Phase.NET.Modules;

using ObneZa;
using ObneZa.AdvObjects;
using static ObneZa.AdvSys.AdvEquipment;
using ObneZa.AI.Math;
using ObneZa.Skillsystem;

namespace ObneZa.AI
{
	public class TargetSystem
	{
		protected AdvObjectAIControlled		mOwner;
		/// <summary>
		/// Makes the unsupported-firemode warning appear once per TargetSystem, not once per call.
		/// </summary>
		private bool						mWeaponWarnSent;

		protected Vector					mLookDirection;
		/// <summary>
		/// Computed lazily on first read through UpdateLookDirection.
		/// </summary>
		public Vector						LookDirection
		{
			get
			{
				if (mLookDirection == null)
				{
					UpdateLookDirection();
				}
				return mLookDirection;
			}
		}

		protected AdvObject					mTarget;
		public AdvObject					Target
		{
			get
			{
				return mTarget;
			}

			// Assigning null ends primary weapon use only while the owner is attacking and its AI
			// is enabled.
			set
			{
				mTarget = value;
				if (mTarget == null)
				{
					if (mOwner.IsAttacking() && mOwner.AiEnabled)
					{
						mOwner.EndUseWeapon(WaffeAccess.Primary);
					}
				}
			}
		}
		public AdvObjectMonster				TargetAsMonster
		{
			get
			{
				return mTarget as AdvObjectMonster;
			}
		}

		public TargetSystem(AdvObjectAIControlled _owner)
		{
			mOwner = _owner;
		}

		public virtual void Process(int _actualTimer, float _frameTime)
		{
		}

		/// <summary>
		/// Equips the first item that is a weapon, in container order. When midenor combat is on,
		/// weapons whose fire mode is not OneShotPress are skipped. Returns false if no weapon
		/// qualifies.
		/// </summary>
		public bool AutoEquipBestWeapon()
		{
			var weapons = mOwner.ContainerGetFilteredObjectList(AdvSys.AdvObjectManager.FilterObjectTypes.Item);
			foreach (AdvObjects.AdvObjectItem w in weapons)
			{
				AdvObjectItemWaffe weapon = w as AdvObjectItemWaffe;
				if (weapon != null)
				{
					if (mOwner.ObjectMgrReference.AdvWorldRef.AdvSystem.SysData.mCombatUseMidenor &&
						weapon.mFireMode != AdvObjectItemWaffe.FireMode.OneShotPress)
					{
						if (!mWeaponWarnSent)
						{
							string tok = "";
							if (weapon.mTemplateObjectReference != null)
							{
								tok = weapon.Token + "(" + weapon.mTemplateObjectReference.Token + ")";
							}
							else
							{
								tok = weapon.Token;
							}
							BLLog.DefaultLogsys
								.LogWarning("Monster " + mOwner.Token +
									" has a weapon with Firemode != OneShotPress:" +
									tok + ". This does not work with midenor");
						}
						mWeaponWarnSent = true;
						continue;
					}

					mOwner.EquipWaffe(weapon, WaffeAccess.Primary);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A target counts as present only when it is active, alive if it is a living object, and
		/// not at the nowhere position.
		/// </summary>
		public bool IsTargetPresent(AdvObject _target)
		{
			if (!_target.mActive)
			{
				return false;
			}
			if (_target is AdvObjectLiving)
			{
				if ((_target as AdvObjectLiving).LivingStateValue != AdvObjectLiving.LivingState.Living)
				{
					return false;
				}
			}
			if (_target.RoomPos.IsNowhere)
			{
				return false;
			}
			return true;
		}

		public virtual void UpdateLookDirection()
		{
			mLookDirection = new Vector();
		}

		public bool IsTargetInFront()
		{
			if (mTarget == null)
			{
				return false;
			}
			return IsObjectInFront(mTarget);
		}

		/// <summary>
		/// In this base version, direction plays no part; a present target counts as in front
		/// whenever the owner is in the active room.
		/// </summary>
		public virtual bool IsObjectInFront(AdvObject _obj)
		{
			if (!IsTargetPresent(_obj))
			{
				return false;
			}
			return mOwner.IsInActiveRoom;
		}

		public float DistanceToObject(AdvObject _obj)
		{
			Vector target = (Vector)_obj.RoomPos.Pos;
			Vector source = (Vector)this.mOwner.RoomPos.Pos;
			return (target - source).Length();
		}

		/// <summary>
		/// Aims with lead on the horizontal plane. Example: the target is 300 units away, the
		/// projectile speed is 200, and the target moves at (100,0,0). Flight time 1.5 is capped at
		/// 0.5, so the aim point shifts 50 units along the target's path. Without a target it falls
		/// back to the look direction.
		/// </summary>
		public Position3D<float> DirectionToTarget(AdvObjectItemWaffe _weapon)
		{
			if (mTarget == null)
			{
				if (LookDirection != null)
				{
					return (Position3D<float>)mLookDirection;
				}

				return new Position3D<float>();
			}

			Position3D<float> pt = mTarget.RoomPos.Pos;
			Vector tpos = new Vector(pt);

			var ownerpos = this.mOwner.RoomPos.Pos;
			Vector spos = new Vector(ownerpos);

			// compute delta vector
			Vector delta = tpos - spos;
			delta.Y = 0.0f;
			// The value Normalize returns is used as the horizontal distance to the target.
			float speed = delta.Normalize();

			float projspeed = _weapon.mProjectileSpeed;
			if (projspeed == 0.0f)
			{
				BLLog.DefaultLogsys
					.LogWarning("Projectile speed is 0 for weapon " + _weapon.Token);
				// A zero speed would divide by zero, so 1 is used after logging.
				projspeed = 1.0f;
			}

			float flighttime = speed / projspeed;
			flighttime = System.Math.Min(flighttime, 0.5f);

			Vector ttraj = (Vector)mTarget.Trajectory;
			ttraj.Y = 0.0f;
			tpos += ttraj * flighttime;

			delta = tpos - spos;
			delta.Normalize();
			// The result is a unit vector with Y still zero.
			return new Position3D<float>(delta.X, delta.Y, delta.Z);
		}

		/// <summary>
		/// Returns the horizontal angle in radians, from 0 to pi, between the look direction and
		/// the direction to the given point.
		/// </summary>
		public float AngleToTarget(Vector _target)
		{
			if (mLookDirection == null)
			{
				UpdateLookDirection();
			}
			if (mLookDirection == null)
			{
				return 0.0f;
			}

			Vector target = _target;
			Vector source = new Vector(mOwner.RoomPos.Pos);

			Vector toTarget = target - source;
			toTarget.Y = 0.0f;
			toTarget.Normalize();

			float rad = toTarget.Dot(mLookDirection);
			// Rounding can push the dot product slightly past the range from -1 to 1, where Acos
			// returns NaN.
			rad = System.Math.Min(1.0f, System.Math.Max(-1.0f, rad));
			return (float)System.Math.Acos(rad);
		}
	}
}

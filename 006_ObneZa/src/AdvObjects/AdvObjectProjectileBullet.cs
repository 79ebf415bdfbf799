using System;




using Phase.NET.Base;


using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.comexec;
using ObneZa.midenor;

namespace ObneZa.AdvObjects {
  /// <summary>
  /// Run-time projectile which is not serialized.
  /// </summary>
  public class AdvObjectProjectileBullet : AdvObjectProjectile
  {

    /// <summary>
    /// Token base for bullets, used in place of the projectile's own.
    /// </summary>
    private const string mTokenBaseString     = "BULLET";

    public AdvObjectProjectileBullet(ObjectBaseManager _objmgrref) : base(_objmgrref)
    {
      mObjectType = AdvObjectManager.AdvObjectType.ProjectileBullet;
    }

    public AdvObjectProjectileBullet(AdvObjectProjectileBullet _obj) : base(_obj)
    {
      mObjectType = AdvObjectManager.AdvObjectType.ProjectileBullet;
    }

    public AdvObjectProjectileBullet(ObjectBaseManager _objmgrref, AdvObjectProjectileBullet _obj) : this(_obj)
    {
      mObjectMgrReference      = _objmgrref;
    }

    public override ObjectBase CopyMe()
    {
      return new AdvObjectProjectileBullet(this);
    }

    /// <summary>
    /// Get the Token idenfifier.
    /// </summary>
    /// <returns></returns>
    public override string GetDynTokenBase()
    {
      return mTokenBaseString;
    }

    /// <summary>
    /// Skip during serialization
    /// </summary>
    /// <returns></returns>
    public override bool SkipSerialize ()
    {
      // Used only at Run-Time, ignore
      return true;
    }

    public override void ResetToTemplateData()
    {
      base.ResetToTemplateData();
    }

    public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
    {
      base.Init( _creator, _originator, _activateflag );
    }

    /// <summary>
    /// With a null originator the existing originator link is left as it was.
    /// </summary>
    public void SetFlightValues( MotionInfo _motion, KampfInfoData _kampfdata, AdvObject _originator)
    {
      Motion = _motion;
      KampfData = _kampfdata;
      if (_originator != null)
      {
        mOriginatorObjectRef.SetLink(_originator, AdvObjectLink.LinkType.Reference);
      }
    }
    public override void Process(int _actualtimer, double _frameTime)
    {
      base.Process(_actualtimer, _frameTime);

      // The result is ignored; the bullet has no interval work of its own, and this call only
      // keeps the interval moving.
      mProcessTimerInterval.CheckProcessTimerIntervalAndReset(_actualtimer);

    }

    public override void CreateVisuals()
    {
      // A second call only logs a warning and returns, leaving mVisualsCreated true.
      if (mVisualsCreated)
      {
        BLLog.Warning("AdvObjectProjectileBullet: CreateVisuals: already initialized. (>>" + Token + "<<)");
        return;
      }

      mVisualsCreated = true;
    }

    protected override void DestroyVisuals(bool _onlyUpdate)
    {
      base.DestroyVisuals(_onlyUpdate);

      mVisualsCreated = false;
    }

    public override void CollisionStart(AdvObject _obj)
    {
      // A null object means a tile was hit; the bullet is removed without creating any attack.
      if (_obj == null)
      {
        // tile collision
        mObjectMgrReference.MarkObjectForDelete(this);
        return;
      }
      BLLog.DefaultLogsys.LogDebug("Collision Start: " + Token + " <-> " + _obj.Token);

      // Once the bullet is marked for delete, further collisions are ignored, so it yields at most
      // one attack event.
      if (mDeleteMark)
      {
        // no one is interested
        BLLog.DefaultLogsys.LogWarning("(Related to ticket #180): Bullet already marked for delete - ignoring 2x collision: " + Token + " <-> " + _obj.Token);
        return;
      }

      // Objects that cannot be hit by this bullet leave it flying on.
      if (!_obj.CanBeHitBy(this))
      {
        return;
      }

      switch (_obj.ObjectType)
      {
        case AdvObjectManager.AdvObjectType.Figur:
        case AdvObjectManager.AdvObjectType.Monster:
          // Reflection is applied at once, while the attack itself is only queued on ComExec and
          // runs later, outside this collision.
          _obj.CollisionHitReflection(Motion, this);

          // create a "figure attacked" event - which in turn will create skill usage (optional stunt damages) + figure reaction (+counter attack)
          AdvSysComExecObjectObjectattack lExecObjectAttack = new AdvSysComExecObjectObjectattack( 
            _obj,
            mOriginatorObjectRef.LinkedObject, 
            mCreatorObjectLink.LinkedObject, 
            KampfData);
          mObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject( lExecObjectAttack );

          // no one is interested
          mObjectMgrReference.MarkObjectForDelete(this);

          break;
        // NPCs absorb the bullet without any attack event.
        case AdvObjectManager.AdvObjectType.NPC:
          // no one is interested
          mObjectMgrReference.MarkObjectForDelete(this);
          break;
        // AIControlled objects, and every type not listed here, let the bullet pass through
        // untouched.
        case AdvObjectManager.AdvObjectType.AIControlled:
          break;
      }
    }

    public override void CollisionEnd(AdvObject _obj)
    {
      if (_obj == null)
      {
        // tile collision
        return;
      }
      // Collision end only logs; it has no effect on the bullet.
      BLLog.DefaultLogsys.LogDebug("Collision End: " + Token + " <-> " + _obj.Token);
    }

    /// <summary>
    /// Create a serializable data object from this
    /// </summary>
    /// <returns></returns>
    public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
    {
      AdvObjectProjectileBulletData lData = new AdvObjectProjectileBulletData();
      WriteDataObject( _advsyscontext, lData);
      return lData;
    }

    protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
    {
      if (!(_dataobj is AdvObjectProjectileBulletData))
      {
        throw new Exception("Wrong parameter type");
      }
      AdvObjectProjectileBulletData lData = (AdvObjectProjectileBulletData)_dataobj;

      base.WriteDataObject(_advsyscontext, _dataobj);
    }

    /// <summary>
    /// Let this object adopt the data from the data object
    /// </summary>
    /// <param name="_dataobj"></param>
    public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
    {
      // 1st: set things, so {Relocate} links can then be resolved once MapObjectMgr reconstructs all objects 
      base.RelocateFromDataObject(_advsyscontext, _dataobj);

      if (!(_dataobj is AdvObjectProjectileBulletData))
      {
        throw new Exception("Wrong parameter type");
      }
      AdvObjectProjectileBulletData lData = (AdvObjectProjectileBulletData)_dataobj;

    }

  }

  [Serializable]
  public class AdvObjectProjectileData : AdvObjectData
  {
    //--------public--AdvObjectProjectile---------------------------------------
    /// <summary>
    /// Visual Object token used to render the bullet.
    /// </summary>
    public string mVisObjToken;
    //--------public--AdvObjectProjectile-------------------------------------
    /// <summary>
    /// Defines how the bullet should react when it reaches its flight line position.
    /// </summary>
    public AdvObjectProjectile.PositionReachedReaction mPositionReached;
    //--------public--AdvObjectProjectile-------------------------------------
    /// <summary>
    /// Defines the 2D explosion object to be thrown at position reached.
    /// </summary>
    public string mExplosionTypeToken;
    //--------public--AdvObjectProjectile---------------------------------------
    /// <summary>
    /// Reference of the creator object (shooter). This is important especially for weapons to count up
    /// skill usage. Consequently GrantExperienceForSuccess is only issued when "[_kampfdata.ShootItemRef == this]" is true, too.
    /// </summary>
    public AdvObjectLinkData OriginatorObjectRef;
    //--------public--AdvObjectProjectile---------------------------------------
    /// <summary>
    /// Line of flight as well as offset position
    /// </summary>
    public MotionInfo mMotion;
    //--------public--AdvObjectProjectile-------------------------------------
    /// <summary>
    /// Skill-Bonus of random part of the kampfdata.PlayerDamageDist[]
    /// </summary>
    public KampfInfoData mKampfData;

    /// <summary>
    /// mMotion stays null until flight values are supplied, so code that reads it from a fresh data
    /// object must allow for null.
    /// </summary>
    public AdvObjectProjectileData() : base()
    {
      // defaults
      mVisObjToken = "not-set";
      mPositionReached = AdvObjectProjectile.PositionReachedReaction.Nothing;
      mExplosionTypeToken = "not-set";
      OriginatorObjectRef = new AdvObjectLinkData();
      mMotion = null;
      mKampfData = new KampfInfoData();
    }

    public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
    {
      // Plain projectile data restores as a plain AdvObjectProjectile; each subclass overrides
      // this to get its own type back.
      return new AdvObjectProjectile(_mObjectMgrReference);
    }
  }

  [Serializable]
  public class AdvObjectProjectileBulletData : AdvObjectProjectileData
  {
    public AdvObjectProjectileBulletData() : base()
    {
    }

    public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
    {
      // Makes bullet data restore as a bullet rather than as a plain projectile.
      return new AdvObjectProjectileBullet(_mObjectMgrReference);
    }
  }
}

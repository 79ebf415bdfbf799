using System;
using Phase.NET.Base;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.midenor;
using ObneZa.libfunc;
using ObneZa.FxSystem;
using ObneZa.Visual;

namespace ObneZa.AdvObjects
{
    public class AdvObjectMonster : AdvObjectAIControlled
    {
        public enum ShowDimensionType
        {
          NotShown = 0,
          Show = 1
        }

        public enum SpawnMode
        {
            /// <summary>
            /// Values are the alpha increase per creation step. From alpha 1, Normal needs 127
            /// steps to reach 255 ((255-1)/2 = 127) and Surprise needs 43 steps ((255-1)/6, rounded
            /// up).
            /// </summary>
            Normal = + 2,
            Surprise = + 6            
        }

	    public enum LifecycleStep
		{
            Creation = 0,
            Alive = 1,
            Paralyzed = 2,
            Deletion = 3
		}

        private const String mTokenBaseString = "MONSTER";            // Base for dynamically generated token         

        /// <summary>
        /// Threshold compared against a random draw in 0..99; the flicker branch runs only when the
        /// draw is above it.
        /// </summary>
        protected const int mCreationFlickerRandom = 100;              // Factor for flicker when opening up
        protected const int mCreationFlickerAlphaRange = 40;              // alpha value range for flicker when opening up
        public const int ActionGameTickInterval = 100;           // how often ProcessGameTick() is called
        
        // ------------------  monster properties -------------------
        private string mStateboxObjectToken;                 // reference for art - that's a bit annoying, for all other objects, mTemplateReference is used
                                                          // but there is another problem - that requirement of the template-created object to exactly look 
                                                          // like the Monster object is not fulfilled - it doesn't need to, and it doesn't need to know anything 
                                                          // about the Monster object either 
                                                          // but here, a reference to the Monster picture must be known, so it is saved extra - a bit ugly, see above for details 
        protected System.Int32 mProcessCalledTimeFirst;                   // time when first called / started
        protected System.Int32 mProcessCalledTimeLast;                    // time when called next time
        public System.Int32 mCreationTimerinterval;                     // how often a flicker step in process is done on opening up

        public SpawnMode mSpawnMode;              // how the opening up is done
        public float mLifeSpawnPercent;                      // 0..100
        public ObneZa.midenor.KampfInfoData mCollisionLifeDrain;   // optional KampfInfoData for defender's life drain calculation, default 0 
        public System.Single mCollisionSlowDownMoveSpeed;                  // how much defender's movement should be slowed down (both player and enemies!) 

        public string mDropDroplistToken;
        public string mDropAlwaysDroplistToken;
        public AdvReward mReward;                                        // optional reward given to the killer (spawned monsters)

        private string mHitGfxToken;                   // this effect is a bit(!!) FX info - it's reference is only used by the lightdetection for finding the right position to start the FXanimation
        private LifecycleStep mLifecycle;                               // monster has a lifecycle from creation to death, on which it's process function depends
        
        protected int mAlphaBlending; 

        private ShowDimensionType mShowDimension;


      #region Properties ##########################################################################

        // --------------- monster methods --------------------------
          public string StateboxObjectToken
         {
             get { return mStateboxObjectToken; }
         }

         public string HitGfxToken
         {
             get { return mHitGfxToken; }
             set  { mHitGfxToken = value; }
         }

         public int AlphaBlending
         {
             get { return mAlphaBlending; }
             set { mAlphaBlending = value; }
         }

         public LifecycleStep Lifecycle
         {
             get { return mLifecycle; }
             set { mLifecycle = value; }
         }

         public ShowDimensionType ShowDimension
         {
           set
           {
             mShowDimension = value;
           }

           get
           {
             return mShowDimension;
           }
         }

      #endregion

        public AdvObjectMonster(ObjectBaseManager _objmgrref) : base(_objmgrref)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Monster; 
            mStateboxObjectToken = "not-set";
            // A new monster starts Paralyzed, and Process moves it to Creation on its first
            // processed tick, even without Init.
            mLifecycle = LifecycleStep.Paralyzed;
            // Fully opaque by default; the first Creation step drops it to 1.
            mAlphaBlending = 255;
            mProcessCalledTimeFirst = -1;
            mProcessCalledTimeLast = -1;
            mCreationTimerinterval = 0;

            mSpawnMode = SpawnMode.Normal; 
            mLifeSpawnPercent = 100;
            mHitGfxToken = null;
            mCollisionSlowDownMoveSpeed = 0f;  
            mCollisionLifeDrain = new KampfInfoData(); 
            mDropDroplistToken = null;
            mDropAlwaysDroplistToken = null;
            mReward = null;
            // ------------
            AiEnabled = true;
            // ------------

            mShowDimension = ShowDimensionType.NotShown;      
        }



        public AdvObjectMonster(AdvObjectMonster _obj) : base(_obj)             // deep copy
        {
            mObjectType = AdvObjectManager.AdvObjectType.Monster; 
            mLifecycle = _obj.mLifecycle;
            mProcessCalledTimeFirst = _obj.mProcessCalledTimeFirst;
            mProcessCalledTimeLast = _obj.mProcessCalledTimeLast;
            mAlphaBlending = _obj.mAlphaBlending;
            mStateboxObjectToken = _obj.mStateboxObjectToken;
            mCreationTimerinterval = _obj.mCreationTimerinterval;
            mSpawnMode = _obj.mSpawnMode; 
            mLifeSpawnPercent = _obj.mLifeSpawnPercent; 
            mCollisionSlowDownMoveSpeed = _obj.mCollisionSlowDownMoveSpeed;
            // The collision drain data is rebuilt rather than shared, so changing one monster's
            // drain does not affect its template or copies.
            mCollisionLifeDrain = new KampfInfoData(_obj.mCollisionLifeDrain);
            mHitGfxToken = _obj.mHitGfxToken; 
            mDropDroplistToken = _obj.mDropDroplistToken;
            mDropAlwaysDroplistToken = _obj.mDropAlwaysDroplistToken;
            // A reward is optional; null stays null, otherwise it is duplicated through CopyMe.
            mReward = (_obj.mReward != null) ? _obj.mReward.CopyMe() : null;
            // ------------
            AiEnabled = true;
            // ------------

            mShowDimension = _obj.mShowDimension;
        }

        /** 
         * creates a new object of this type, used to write it down into a ObjectBaseData - file
         * @version 1.0
         * @return ObjectBase - the new object
         */
        override public ObjectBase CopyMe()
        {
            return new AdvObjectMonster(this); 
        }

        /** 
        * constructor with creating new object in a specific object manager
        * @version 1.0
        * @param _objmgrref - reference of the gobject manager to put the object in
        * @param _obj - object to make register here
        * @return ObjectBase - the new object
        */
         public AdvObjectMonster(ObjectBaseManager _objmgrref, AdvObjectMonster _obj) : this(_obj)     // deep copy
         {
             mObjectMgrReference = _objmgrref; 
         }

         /// <summary>
         /// called from object managers add method, performs a object-name/serial number update for generating new tokens, needed by the map editor
         /// </summary>
         /// <returns></returns>
         override public string GetDynTokenBase()
         {
             return mTokenBaseString; 
         }

         /// <summary>
         /// called once just directly before adding to game
         /// </summary>
         /// <param name="_advobj"></param>
         /// <param name="_originator"></param>
         /// <param name="_activateflag"></param>
         override public void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
         {
             base.Init(_creator, _originator, _activateflag);
             // Template data is reset before the lifecycle is set, so the reset cannot overwrite
             // Creation or Ghost.
             ResetToTemplateData(); 

             mLifecycle = LifecycleStep.Creation;                    // starts with creation, at first, monster is transparent
             // Ghost keeps CanBeHitBy false until creation finishes and sets Living.
             LivingStateValue = AdvObjectLiving.LivingState.Ghost;
         }


         /// <summary>
         /// called after loading (from a file but ontop of templates) from the editors to regenerate stuff...
         /// </summary>
         override public void ResetToTemplateData()
         {
             base.ResetToTemplateData(); 
         }


         /// <summary>
         /// the process function represents the monster's lifecycle: in creation (transparent) | dead | alive, and states inside the lifecycle
         /// </summary>
         /// <param name="_actualtimer"></param>
         override public void Process(int _actualtimer, double _frameTime)
         {
           // The base class is processed on every call; only the monster lifecycle below is
           // limited by the interval timer.
           base.Process(_actualtimer, _frameTime);

           // check for regular timer interval - is it time to process ? ------
           if (mProcessTimerInterval.CheckProcessTimerIntervalAndReset(_actualtimer) == 0)
           {
             return;
           }
           //-------------------------------------------------------------------       
           

           // put monster object timer management and updates here (lives, coins, timers) ---------
           switch (mLifecycle)
           {
               // opening up - putting animation ---------------------------------
               case LifecycleStep.Creation:
                 {
                   // Alpha restarts at 1 only while mProcessCalledTimeLast is still -1. A monster
                   // coming back from Paralyzed with a timestamp already set keeps its current
                   // alpha.
                   if (mProcessCalledTimeLast == -1)              // if it is the first time
                   {
                     mProcessCalledTimeLast = _actualtimer;
                     mAlphaBlending = 1; 
                   }
                 
                   // Example: last step at 1000 ms with interval 50 means the next step happens at
                   // 1050 ms or later. With interval 0, a step happens on every processed tick.
                   if (mProcessCalledTimeLast + mCreationTimerinterval > _actualtimer)             // is it time to upgrade ? 
                   {
                     return;      // no -> return
                   }

                   int flickertemp42; 

                   // This branch changes only flickertemp42 and leaves mAlphaBlending as it is, so
                   // only the else branch moves the monster toward Alive.
                   if (Phase.NET.Base.Baselib.Zufall.Next(0, 100) > mCreationFlickerRandom)           // give it a non-linear beautyness factor...
                   {
                    flickertemp42 = mAlphaBlending + Phase.NET.Base.Baselib.Zufall.Next(-mCreationFlickerAlphaRange, mCreationFlickerAlphaRange);
                    if (flickertemp42 < 0)
                     {
                       flickertemp42 = 0; 
                     }
                    if (flickertemp42 > 255)
                    {
                       flickertemp42 = 255; 
                    }
                   }
                   else
                   {
                     flickertemp42 = mAlphaBlending; 
                     // A zero step would never raise the alpha, which is why WriteDataObject
                     // replaces a zero SpawnMode.
                     mAlphaBlending += (int)mSpawnMode; 
                   }
                   
                   // Clamps overshoot, for example 254 + 6 = 260, to 255. Changing the lifecycle
                   // here means Born() runs once per creation pass.
                   if (mAlphaBlending >= 255)
                   {
                       mAlphaBlending = 255; 
                       mLifecycle = LifecycleStep.Alive;
                       LivingStateValue = AdvObjectLiving.LivingState.Living; 
                       Born(); 
                   }
                   
                   mProcessCalledTimeLast = _actualtimer; 
               }
               break;      

               // monster alive state: AI ---------------------------------    
               case LifecycleStep.Alive:
               {
               
                   // AI etc. -------
               
                   ProcessAI(_actualtimer, _frameTime); 
               }
               break;

               // monster paralyzed state: restart with creation ------------------------    
               case LifecycleStep.Paralyzed:
               {
                   // Only the lifecycle changes here; timestamps and alpha are left as they are.
                   mLifecycle = LifecycleStep.Creation; 
               }
               break;

               case LifecycleStep.Deletion:
               {
               }
               break;

               default:
               break;
           }
        }


        /// <summary>
        /// called from AdvObjectManager::ProcessGameTick() e.g. 
        /// used for calculating damage on traps before player gets to know about it
        /// because the player uses dynamic timer interval and isn't called for some updates... 
        /// </summary>
        /// <param name="_actualtimer"></param>
        override public void ProcessGameTick(int _actualtimer)
        {
            base.ProcessGameTick(_actualtimer);
        }




        /// <summary>
        /// called once when removing monster from game  
        /// </summary>
        override public void CleanUpBeforeDelete()
        {
           base.CleanUpBeforeDelete(); 

           // The creator is told about the destruction only while its link is still active.
           if (mCreatorObjectLink.CheckLinkActive())
           {
             mCreatorObjectLink.LinkedObject.MessageFromObject(this, AdvObject.ObjectMessageType.Destroy); 
           }
        }


      public KampfInfoData GetRustungKampfValue()
      {
        // Returns null when no armour is equipped; callers must handle that.
        AdvObjectItemRustung rustung = mEquipment.GetEquippedRustung();
        if (rustung != null)
        {
          return rustung.KampfInfoData;
        }
        else
        {
          return null; 
        }
      }

      /// <summary>
        /// get total KampfInfodata for collision life drain 
        /// </summary>
        /// <returns></returns>
        public KampfInfoData GetCollisionLifeDrainKampfValue()
        {
            return mCollisionLifeDrain;
        }

         /// <summary>
         /// check if the monster can be hit by a thing 
         /// </summary>
         /// <returns></returns>   
        public override bool CanBeHitBy(AdvObject _other)
        {
            if (_other is AdvObjectProjectileBullet)
            {
                AdvObjectProjectileBullet bullet = _other as AdvObjectProjectileBullet;
                // Self and monster-owned bullets are filtered only while the originator link is
                // active. Once the originator is gone, such a bullet can hit.
                if (bullet.mOriginatorObjectRef != null && bullet.mOriginatorObjectRef.CheckLinkActive())                  // check if originator exists still ...
                {
                    if ((object)this == (object)bullet.mOriginatorObjectRef.LinkedObject)                                           // don't collide with myself (needed for monsters)
                    {
                        return false; 
                    }
                    if (bullet.mOriginatorObjectRef.LinkedObject.ObjectType == AdvObjectManager.AdvObjectType.Monster)   // don't collide with other monsters
                    {
                        return false; 
                    }
                }

                // Covers Ghost during Creation, so a monster that is still fading in cannot be
                // hit.
                if (LivingStateValue != AdvObjectLiving.LivingState.Living)                                    
                {
                    return false;                 // non-living things cannot be hit 
                }

                return true;                      // default: monster can be hit by a bullet
            }
            else
            {
               return false;                      // default: monster cannot be hit by anything else but bullets 
            }
        }


        public override void Hit_LostLife(float _damage)
        {
            // Damage is applied by the base class before the effect check, so a missing effect
            // skips only the visual, not the damage.
            base.Hit_LostLife(_damage);

            if (!EffectData.Exists(mEffectOnDamage))
            {
                // The template token is preferred in the warning so that every spawned instance of
                // a template reports under one name.
                Phase.NET.Base.BLLog.DefaultLogsys.LogWarning((mTemplateObjectReference != null ? mTemplateObjectReference.Token : Token) + ": No hit effect set");
                return; 
            }

            PlayEffect(mEffectOnDamage); 
        }

        public void Hit_NoDamage()
        {
            if (!EffectData.Exists(mEffectOnDamage))
            {
                Phase.NET.Base.BLLog.DefaultLogsys.LogWarning((mTemplateObjectReference != null ? mTemplateObjectReference.Token : Token) + ": No hit effect set"); 
                return; 
            }

            PlayEffect(mEffectOnDamage); 
        }

        override public string GetShortDescription()
        {
            return mObjectInformation.mShortNameText;
        }


      override public void RenderVisuals()
      {
        base.RenderVisuals(); 
      }

      override public string GetHitEffectGfxToken()
      {
        return mHitGfxToken; 
      }
      #region visuals

      override public void CreateVisuals()
      {
        base.CreateVisuals();
      }


      override protected void DestroyVisuals(bool _onlyUpdate)
      {
        base.DestroyVisuals(_onlyUpdate); 
      }
      #endregion

      override public ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
      {
        AdvObjectMonsterData advobj = new AdvObjectMonsterData();
        WriteDataObject(_advsyscontext, advobj); 
        return advobj;
      }

      /// <summary>
      /// write class data into a data object
      /// Do not change object content in this function!
      /// </summary>
      /// <param name="?"></param>
      /// <returns></returns>
      override protected void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
      {
          if (!(_dataobj is AdvObjectMonsterData))
          {
              throw new Exception("Wrong parameter type");
          }

          AdvObjectMonsterData advobj = (AdvObjectMonsterData)_dataobj;

          advobj.mStateboxObjectToken = mStateboxObjectToken;
          advobj.mLifecycle = mLifecycle;
          advobj.mCreationTimerinterval = mCreationTimerinterval;
          advobj.mSpawnMode = mSpawnMode;
          // Zero is not a defined SpawnMode, so it is written as Normal; a zero alpha step would
          // leave creation stuck.
          if (advobj.mSpawnMode == 0)
          {
            advobj.mSpawnMode = SpawnMode.Normal; 
          }
          advobj.mLifeSpawnPercent = mLifeSpawnPercent;
          advobj.mCollisionSlowDownMoveSpeed = mCollisionSlowDownMoveSpeed;
          advobj.mCollisionLifeDrain = new KampfInfoData(mCollisionLifeDrain); 
          advobj.DropListToken = mDropDroplistToken; 
          advobj.mDropAlwaysDroplistToken = mDropAlwaysDroplistToken; 
          advobj.mHitGfxToken = mHitGfxToken; 

          // Times are stored as elapsed milliseconds rather than absolute timer values. Example:
          // with the timer at 10000 and last at 9800, the saved value is 200.
          advobj.mProcessCalledTimeFirst = _advsyscontext.TimerReference.GetTimeMS() - mProcessCalledTimeFirst;
          advobj.mProcessCalledTimeLast = _advsyscontext.TimerReference.GetTimeMS() - mProcessCalledTimeLast;

          // The base data is written last, after the type check has passed.
          base.WriteDataObject(_advsyscontext, _dataobj);
      }


      #region datafile i/o

      
      /// <summary>
      /// relocate from content data object
      /// </summary>
      /// <param name="_dataobj"></param>
      public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
      {
          // The base class is restored first, before the type check and the monster fields.
          base.RelocateFromDataObject(_advsyscontext, _dataobj);

          if (!(_dataobj is AdvObjectMonsterData))
          {
              throw new Exception("Wrong parameter type");
          }

          AdvObjectMonsterData advobj = (AdvObjectMonsterData)_dataobj;

          mStateboxObjectToken = advobj.mStateboxObjectToken;
          mLifecycle = advobj.mLifecycle;

          mCreationTimerinterval = advobj.mCreationTimerinterval;
          mSpawnMode = advobj.mSpawnMode;
          mLifeSpawnPercent = advobj.mLifeSpawnPercent;
          mCollisionSlowDownMoveSpeed = advobj.mCollisionSlowDownMoveSpeed;
          mCollisionLifeDrain = new KampfInfoData(advobj.mCollisionLifeDrain);
          mHitGfxToken = advobj.mHitGfxToken;

          mDropDroplistToken = advobj.DropListToken; 
          mDropAlwaysDroplistToken = advobj.mDropAlwaysDroplistToken; 

          mProcessCalledTimeFirst = _advsyscontext.TimerReference.GetTimeMS() - advobj.mProcessCalledTimeFirst;
          // This reverses the elapsed form against the current timer. Example: saved 200 and timer
          // now at 500 gives last = 300, so the timing stays relative after reload.
          mProcessCalledTimeLast = _advsyscontext.TimerReference.GetTimeMS() - advobj.mProcessCalledTimeLast;
      }
      #endregion
    }



    /// <summary>
    /// Serialized save form of AdvObjectMonster. Its defaults differ from the live object: spawn
    /// percent 0 instead of 100, and an empty drop list token instead of null.
    /// </summary>
    [Serializable]
    public class AdvObjectMonsterData : AdvObjectAIControlledData
    {

       // ------------------  content data properties -------------------

       public string mStateboxObjectToken;                      // reference for art - that's a bit annoying, for all other objects, mTemplateReference is used
                                                                // but there is another problem - that requirement of the template-created object to exactly look 
                                                                // like the Monster object is not fulfilled - it doesn't need to, and it doesn't need to know anything 
                                                                // about the Monster object either 
                                                                // but here, a reference to the Monster picture must be known, so it is saved extra - a bit ugly, see above for details 

       public AdvObjectMonster.LifecycleStep mLifecycle; 
       public System.Int32 mProcessCalledTimeFirst;                   // time when first called / started
       public System.Int32 mProcessCalledTimeLast;                    // time when called next time
       public System.Int32 mCreationTimerinterval;                    // how often a flicker step in process is done on opening up

       public AdvObjectMonster.SpawnMode mSpawnMode;             // how the opening up is done
       public System.Single mLifeSpawnPercent;                     // 0..100
       public System.Single mCollisionSlowDownMoveSpeed;           // how much defender's movement should be speed down (both player and enemies!) 
       public KampfInfoData mCollisionLifeDrain;                      // optional KampfInfoData for defender's life drain calculation, default 0 

       public string mEquipmentTypeTokenWaffe;                    // only for saving the token of the weapon <if it exists>, needed for template update (equipping) 
       public string mEquipmentTypeTokenRustung;                  // only for saving the token of the armour <if it exists>, needed for template update (equipping)
       [System.ComponentModel.DefaultValue(null)] 
       public string DropListToken;                 // token of the drop list for items that monsters could drop when killed 


       public string mHitGfxToken;                   // this effect is a bit(!!) FX info - it's reference is only used by the lightdetection for finding the right position to start the FXanimation
       public string mDropAlwaysDroplistToken;
       // ------

      public AdvObjectMonsterData()
      {
        mStateboxObjectToken = "not-set";
        mLifecycle = AdvObjectMonster.LifecycleStep.Paralyzed;
        mProcessCalledTimeFirst = 0;
        mProcessCalledTimeLast = 0;
        mCreationTimerinterval = 0;

        mSpawnMode = AdvObjectMonster.SpawnMode.Normal;
        mLifeSpawnPercent = 0f;
        mCollisionSlowDownMoveSpeed = 0f;
        mCollisionLifeDrain = new KampfInfoData();

        mEquipmentTypeTokenWaffe = "not-set";     
        mEquipmentTypeTokenRustung = "not-set";
        DropListToken = String.Empty; 

        mHitGfxToken = null;
      }

      /// <summary>
      /// Returns a monster with constructor defaults only; RelocateFromDataObject must then fill in
      /// the saved fields.
      /// </summary>
      override public ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
      {
        return new AdvObjectMonster(_mObjectMgrReference); 
      }
    }
}

using ObneZa.AdvObjects;
using ObneZa.midenor;

namespace ObneZa.AI
{
    /// <summary>
    /// If the player profile (who plays who etc) has changed.
    /// </summary>
    public class Message_ProfileChanged : Message
    {
        /// <summary>
        /// Carries no payload; receivers only need to know that the player profile changed.
        /// </summary>
        public Message_ProfileChanged()
        {
        }
    }

    /// <summary>
    /// A message with an object..
    /// </summary>
    public class Message_WithObject : Message
    {
        public AdvObject Obj;
    }

    /// <summary>
    /// A message that an entitiy has left our room.
    /// </summary>
    public class Message_ObjectLeftRoom : Message_WithObject
    {
        public Message_ObjectLeftRoom(AdvObject o)
        {
            Obj = o;
        }
    }

    /// <summary>
    /// A message that an entitiy has entered our room.
    /// </summary>
    public class Message_ObjectEnteredRoom : Message_WithObject
    {
        public Message_ObjectEnteredRoom(AdvObject o)
        {
            Obj = o;
        }
    }

    /// <summary>
    /// A message that we got attacked by someone.
    /// </summary>
    public class Message_GotAttacked : Message_WithObject
    {
        public KampfResult Result;

        public Message_GotAttacked(AdvObject _a, KampfResult _kr)
        {
            Obj = _a;
            Result = _kr;
        }
    }

    /// <summary>
    /// A message that I have attacked someone.
    /// </summary>
    public class Message_ExecutedAttack : Message_WithObject
    {
        public KampfResult Result;

        public Message_ExecutedAttack(AdvObject _a, KampfResult _kr)
        {
            Obj = _a;
            Result = _kr;
        }
    }


    /// <summary>
    /// A message that our group should aggro.
    /// </summary>
    public class Message_ActivateGroupAggro : Message_WithObject
    {
        public Message_ActivateGroupAggro(AdvObject _a)
        {
            Obj = _a;
        }
    }
    /// <summary>
    /// A message that an entity died in the room.
    /// </summary>
    public class Message_EntityDeath : Message_WithObject
    {
        public Message_EntityDeath(AdvObject _deadOne)
        {
            Obj = _deadOne;
        }
    }
    /// <summary>
    /// A message that an entity was spawned in the room.
    /// </summary>
    public class Message_EntitySpawn : Message_WithObject
    {
        public Message_EntitySpawn(AdvObject _newOne)
        {
            Obj = _newOne;
        }
    }

    /// <summary>
    /// A message that a collision with an entity has began.
    /// </summary>
    public class Message_CollisionStart : Message_WithObject
    {
        public Message_CollisionStart(AdvObject _obj)
        {
            Obj = _obj;
        }
    }

    /// <summary>
    /// A message that the forward movement has ended.
    /// </summary>
    public class Message_LeapFinished : Message
    {
        public Message_LeapFinished()
        {
        }
    }


    
    /// <summary>
    /// A message that there is an enemy in sight.
    /// </summary>
    public class Message_EnemyInSight : Message_WithObject
    {
        public Message_EnemyInSight(AdvObject _enemy)
        {
            Obj = _enemy;
        }
    }

    /// <summary>
    /// A message that there is an enemy in the same room...
    /// </summary>
    public class Message_EnemyInSameRoom : Message_WithObject
    {
        public Message_EnemyInSameRoom(AdvObject _enemy)
        {
            Obj = _enemy;
        }
    }

    /// <summary>
    /// A message that there is an enemy in near distance.
    /// </summary>
    public class Message_EnemyInProximity : Message_WithObject
    {
        public Message_EnemyInProximity(AdvObject _enemy)
        {
            Obj = _enemy;
        }
    }

    
    /// <summary>
    /// A message that a person can touch us.
    /// </summary>
    public class Message_ObjTouch : Message_WithObject
    {
        public Message_ObjTouch(AdvObject _enemy)
        {
            Obj = _enemy;
        }
    }

    /// <summary>
    /// A message that a midenor combat can be started.
    /// </summary>
    public class Message_MidenorCombatStartPossible : Message
    {
        public Message_MidenorCombatStartPossible()
        {
        }
    }

    /// <summary>
    /// Base class for message which are an on/off message
    /// </summary>
    public class Message_OnOff : Message
    {
        private bool mOn;

        public Message_OnOff(bool _onoff)
        {
            mOn = _onoff;
        }

        public bool On { get { return mOn; } }
        public bool Off { get { return !mOn; } }
    }

    /// <summary>
    /// A midenor effect that could change our mind that we are to flee for a while
    /// </summary>
    public class Message_MidenorEffect_Flee : Message_OnOff
    {
        public Message_MidenorEffect_Flee(bool _onoff)
            : base(_onoff)
        {
        }
    }
    /// <summary>
    /// A midenor effect that make us not that mobile now
    /// </summary>
    public class Message_MidenorEffect_Root : Message_OnOff
    {
        public Message_MidenorEffect_Root(bool _onoff)
            : base(_onoff)
        {
        }
    }
    /// <summary>
    /// A midenor effect that sends us into sleep mode...
    /// </summary>
    public class Message_MidenorEffect_Sleep : Message_OnOff
    {
        public Message_MidenorEffect_Sleep(bool _onoff)
            : base(_onoff)
        {
        }
    }
    /// <summary>
    /// A midenor effect that calms us in our fight...
    /// </summary>
    public class Message_MidenorEffect_Calm : Message_OnOff
    {
        public Message_MidenorEffect_Calm(bool _onoff)
            : base(_onoff)
        {
        }
    }
}

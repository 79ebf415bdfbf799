/*
 * A serializable set of AI settings for one monster role. It covers abilities (leap, gun), attack
 * trigger and behaviour, idle behaviour, health-based flee and aggression triggers, and lists of
 * group members. The Category, Description, ReadOnly and Browsable attributes control how each
 * setting appears in a property grid. The Xml attributes and NonSerialized control what is stored.
 * The copy constructor starts a new profile from the values of an existing one. IsDefault is the
 * only setting that is neither stored nor copied, and it only affects ToString.
 */
namespace ObneZa.AI
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [Serializable]
    public class AIProfile
    {
        private bool mCanLeap;
        private bool mCanUseGun;
        private AttackTrigger mAttackTrigger;
        private AttackBehaviour mAttackBehaviour;
        private IdleBehaviour mIdleBehaviour;
        /// <summary>
        /// New profiles start with a radius of 2; the copy constructor replaces this with the
        /// source profile's value.
        /// </summary>
        private float mAttackTriggerRadius = 2f;
        private AttackSpeedRandomizer mAttackSpeedRandomizer;
        private HealthTrigger mSwitchToAggressive;
        private HealthTrigger mFleeTrigger;
        /// <summary>
        /// Defaults to 0.3, which the FleeChance description reads as a 30% chance on the 0.0 to
        /// 1.0 scale.
        /// </summary>
        private float mFleeChance = 0.3f;
        private DropListRef mGroupAggroList;
        private DropListRef mGroupSyncList;
        private ProfileRole mRole;
        /// <summary>
        /// Excluded from binary serialization here and from XML through XmlIgnore on IsDefault, so
        /// a loaded profile always has it false.
        /// </summary>
        [NonSerialized]
        private bool mIsDefault;
        /// <summary>
        /// This one static array is shared by every profile and is not part of any stored profile.
        /// Entry 0 is the "not-set" placeholder.
        /// </summary>
        [XmlIgnore]
        public static string[] DropListNames = new string[] { 
            "not-set", "999_MONSTERGROUP_PINGPOING", "999_MONSTERGROUP_SOLDIER", "999_MONSTERGROUP_OFFICER", "999_MONSTERGROUP_PLUNDERER", "999_MONSTERGROUP_RAIDER", "999_MONSTERGROUP_DRONE", "999_MONSTERGROUP_NINGIDESOLDIERELITE", "999_MONSTERGROUP_DEFENSETOWER"
         };

        /// <summary>
        /// XmlSerializer needs a parameterless constructor. It leaves bools false, enums at their
        /// first member and references null, apart from the radius and flee chance initializers.
        /// </summary>
        public AIProfile()
        {
        }

        /// <summary>
        /// A null _ref gives the same defaults as the parameterless constructor. Otherwise every
        /// stored setting is assigned from _ref. IsDefault is left false, so the copy prints
        /// without the "*" marker.
        /// </summary>
        public AIProfile(AIProfile _ref)
        {
            if (_ref != null)
            {
                this.mCanLeap = _ref.CanLeap;
                this.mAttackTrigger = _ref.AttackTrigger;
                // Goes through the property setter, which only assigns mAttackBehaviour, so this
                // has the same effect as the field assignments around it.
                this.AttackBehaviour = _ref.AttackBehaviour;
                this.mIdleBehaviour = _ref.IdleBehaviour;
                this.mAttackTriggerRadius = _ref.AttackTriggerRadius;
                this.mCanUseGun = _ref.CanUseGun;
                this.mRole = _ref.Role;
                this.mAttackSpeedRandomizer = _ref.AttackSpeedRandomizer;
                this.mSwitchToAggressive = _ref.SwitchToAggressive;
                this.mFleeTrigger = _ref.FleeTrigger;
                this.mFleeChance = _ref.FleeChance;
                // Reads _ref's private field directly, which C# allows within the same class; the
                // value matches what the GroupSyncList getter returns.
                this.mGroupSyncList = _ref.mGroupSyncList;
                this.mGroupAggroList = _ref.GroupAggroList;
            }
        }

        /// <summary>
        /// Returns the role name, with "*" appended for a default profile: a default profile whose
        /// Role prints as "X" shows "X*".
        /// </summary>
        public override string ToString()
        {
            if (!this.IsDefault)
            {
                return this.Role.ToString();
            }
            return (this.Role.ToString() + "*");
        }

        [Category("Abilities")]
        public bool CanLeap
        {
            get
            {
                return this.mCanLeap;
            }
            set
            {
                this.mCanLeap = value;
            }
        }

        [Category("Behaviour")]
        public AttackTrigger AttackTrigger
        {
            get
            {
                return this.mAttackTrigger;
            }
            set
            {
                this.mAttackTrigger = value;
            }
        }

        [Category("Behaviour")]
        public AttackBehaviour AttackBehaviour
        {
            get
            {
                return this.mAttackBehaviour;
            }
            set
            {
                this.mAttackBehaviour = value;
            }
        }

        [Category("Behaviour"), Description("Only applies if AttackTrigger == EnemyNear")]
        public float AttackTriggerRadius
        {
            get
            {
                return this.mAttackTriggerRadius;
            }
            set
            {
                this.mAttackTriggerRadius = value;
            }
        }

        [Category("Abilities")]
        public bool CanUseGun
        {
            get
            {
                return this.mCanUseGun;
            }
            set
            {
                this.mCanUseGun = value;
            }
        }

        /// <summary>
        /// Stored as the XML element "Role". ReadOnly only blocks editing in the property grid;
        /// code and deserialization can still set it.
        /// </summary>
        [XmlElement(ElementName = "Role"), ReadOnly(true)]
        public ProfileRole Role
        {
            get
            {
                return this.mRole;
            }
            set
            {
                this.mRole = value;
            }
        }

        [Browsable(false), XmlIgnore]
        public bool IsDefault
        {
            get
            {
                return this.mIsDefault;
            }
            set
            {
                this.mIsDefault = value;
            }
        }

        [Description("Adds a random delay between attacks."), Category("Behaviour")]
        public AttackSpeedRandomizer AttackSpeedRandomizer
        {
            get
            {
                return this.mAttackSpeedRandomizer;
            }
            set
            {
                this.mAttackSpeedRandomizer = value;
            }
        }

        [Category("Behaviour"), Description("Switch to aggressive profile when health drops below given value.")]
        public HealthTrigger SwitchToAggressive
        {
            get
            {
                return this.mSwitchToAggressive;
            }
            set
            {
                this.mSwitchToAggressive = value;
            }
        }

        [Description("Flee when health drops below given value."), Category("Behaviour")]
        public HealthTrigger FleeTrigger
        {
            get
            {
                return this.mFleeTrigger;
            }
            set
            {
                this.mFleeTrigger = value;
            }
        }

        [Category("Behaviour"), Description("Chance of flee on trigger (0.0 - 1.0)")]
        public float FleeChance
        {
            get
            {
                return this.mFleeChance;
            }
            set
            {
                this.mFleeChance = value;
            }
        }

        [Category("Behaviour")]
        public IdleBehaviour IdleBehaviour
        {
            get
            {
                return this.mIdleBehaviour;
            }
            set
            {
                this.mIdleBehaviour = value;
            }
        }

        [Description("List with template instances that switch to aggro when monster gets attacked."), Category("Group Behaviour")]
        public DropListRef GroupAggroList
        {
            get
            {
                return this.mGroupAggroList;
            }
            set
            {
                this.mGroupAggroList = value;
            }
        }

        [Category("Group Behaviour"), Description("List with template instances that synchronize attack timings with this monster.")]
        public DropListRef GroupSyncList
        {
            get
            {
                return this.mGroupSyncList;
            }
            set
            {
                this.mGroupSyncList = value;
            }
        }
    }
}

using ObneZa.AdvSys;

namespace ObneZa.midenor
{
    /// <summary>
    /// Klasse zur Verwaltung der Eigenschaften von Kampfelementen.
    /// </summary>
    public class KampfElement
    {
        protected KampfManager.ElementType mElementTypeValue;

        /// <summary>
        /// Anzahl Lebenspunkte
        /// </summary>
        protected int mLife;

        /// <summary>
        /// Widerstand gegen Kampfwert
        /// </summary>
        protected float mPower;

        /// <summary>
        /// Angriffsmodus
        /// </summary>
        protected AttackDimensionType mAttackDimensionType;

        /// <summary>
        /// Resist against other dimensions.
        /// </summary>
        protected ResistDimension mResistTable;

        /// <summary>
        /// All effects on combat item.
        /// </summary>
        protected MidenorCombatEffectSetting mCombatEffect;


        /* Properties */

        public KampfManager.ElementType ElementType
        {
            get { return mElementTypeValue; }
        }

        /// <summary>
        /// Number of life points
        /// </summary>
        public int Life
        {
            get { return mLife; }
            set { mLife = value; }
        }

        /// <summary>
        /// Power.
        /// </summary>
        public float Power
        {
            get { return mPower; }
            set { mPower = value; }
        }

        public AttackDimensionType AttackDimensionType
        {
            get { return mAttackDimensionType; }
            set { mAttackDimensionType = value; }
        }

        /// <summary>
        /// Resistenz gegen Kampfwerte.
        /// </summary>
        public ResistDimension ResistTable
        {
            get { return mResistTable; }
            set { mResistTable = value; }
        }


        /// <summary>
        /// Aenderung von Attributen etc bei anderem KampfElement.
        /// </summary>
        public MidenorCombatEffectSetting CombatEffect
        {
            get { return mCombatEffect; }
            set { mCombatEffect = value; }
        }

        /* Methods */

        public KampfElement()
        {
            // A plain KampfElement is of type Base; subclasses overwrite this in their
            // constructors.
            mElementTypeValue = KampfManager.ElementType.Base;

            mResistTable = new ResistDimension();
            mCombatEffect = new MidenorCombatEffectSetting();
            // A new element has zero power and life and no attack dimension until these are set.
            mPower = 0;
            mLife = 0;
            mAttackDimensionType = AttackDimensionType.None;
        }

        /// <summary>
        /// mElementTypeValue is not copied here; each subclass copy constructor assigns its own
        /// type.
        /// </summary>
        public KampfElement( KampfElement _element )
        {
            mPower = _element.Power;
            mLife = _element.Life;
            mAttackDimensionType = _element.mAttackDimensionType;
            // The resist table and combat effect are rebuilt as new instances, so a clone never
            // holds the source's objects.
            mResistTable = new ResistDimension( _element.ResistTable );
            mCombatEffect = new MidenorCombatEffectSetting(_element.CombatEffect );            
        }

        /// <summary>
        /// Subclasses override Clone so a copy keeps its concrete type and element type.
        /// </summary>
        public virtual KampfElement Clone()
        {
            return new KampfElement(this);
        }

        /// <summary>
        /// Ermitteln der Power
        /// </summary>
        /// <returns>power</returns>
        public virtual float GetPower()
        {
            return mPower;
        }

        public virtual int GetLife()
        {
            return mLife;
        }
        public virtual AttackDimensionType GetDimension()
        {
            return mAttackDimensionType;
        }
    }
}

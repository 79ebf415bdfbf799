namespace ObneZa.midenor
{
    /// <summary>
    /// The effects a midenor attack may inflict. The values index the 9 entries of
    /// MidenorCombatEffectSetting and MidenorCombatEffect.
    /// </summary>
    public enum CombatEffect
    {
        None,
        Sleep,
        Calm,
        Aggro,
        /// <summary>
        /// Unused holds value 4 so that Slow to Root keep 5 to 8.
        /// </summary>
        Unused,
        Slow,
        Ill,
        Flee,
        Root
    }
}

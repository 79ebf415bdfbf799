namespace ObneZa.AI
{
    /// <summary>
    /// Reference to one of the monster group drop lists; the value is the index into AIProfile.DropListNames.
    /// </summary>
    public enum DropListRef
    {
        /// <summary>
        /// NotAssigned is index 0 and means no list. Keep this order aligned with
        /// AIProfile.DropListNames.
        /// </summary>
        NotAssigned,
        PingPongs,
        Healers,
        Officers,
        Plunderers,
        Raiders,
        Drones,
        NingideSoldierElite,
        DefenseTower
    }
}

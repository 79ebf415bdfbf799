/*
 * Lists the game actions that InputScheme.DefineAction maps events to, which a scheme's handlers
 * then receive along with a sub-action.
 */
namespace ObneZa.Input
{
    /// <summary>
    /// The game actions an input scheme maps events to.
    /// </summary>
    public enum InputAction
    {
        Quit,
        Exit,
        /// <summary>
        /// CancelAction takes Exit's value, so both compare equal and
        /// GetEventForAction(CancelAction) finds events defined for Exit.
        /// </summary>
        CancelAction = Exit,
        /// <summary>
        /// Numbering resumes after Exit, so Quit is 0, Exit and CancelAction are 1, and Screenshot
        /// is 2.
        /// </summary>
        Screenshot,
        ReturnToMainmenu,
        LeaveCurrentState,
        Activate,
        Combine,
        MoveForward,
        MoveBackward,
        TurnLeft,
        TurnRight,
        StrafeLeft,
        StrafeRight,
        UsePrimaryWeapon,
        UseSecondaryWeapon,
        UseSkill,
        EquipNextWeapon,
        EquipNextSKill,
        Inventory,
        OpenInventory,
        Journal,
        OpenJornal,
        QuestLog,
        OpenMap,
        OpenNotes,
        OpenInGameMenu,
        MenuUp,
        MenuDown,
        MenuAltUp,
        MenuAltDown,
        MenuAltLeft,
        MenuAltRight,
        MenuSelect,
        MenuCancel,
        MenuPrimary,
        MenuSecondary,
        MenuInspect
    }
}

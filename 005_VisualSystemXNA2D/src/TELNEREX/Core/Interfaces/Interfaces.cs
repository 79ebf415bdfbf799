/*
 * Declares the input-query contracts: one for gamepads, where every query takes a player index,
 * and one for the keyboard, where queries take only a key code.
 */
using Phase.NET.Modules;

namespace TELNEREX.Core.Interfaces
{
    #region IGamePadSys
    public interface IGamePadSys
    {
        /// <summary>
        /// The pad direction, both sticks and both triggers each pair a change query with a getter;
        /// sticks and triggers have both an int getter and a float getter.
        /// </summary>
        bool HasPadDirectionChanged(int _plrIndex);
        PadDirection GetPadDirection(int _plrIndex);

        bool HasLeftStickChanged(int _plrIndex);
        Position2D<int> GetLeftStick(int _plrIndex);
        Position2D<float> GetLeftStickReal(int _plrIndex);

        bool HasRightStickChanged(int _plrIndex);
        Position2D<int> GetRightStick(int _plrIndex);
        Position2D<float> GetRightStickReal(int _plrIndex);

        bool HasLeftTriggerChanged(int _plrIndex);
        int GetLeftTrigger(int _plrIndex);
        float GetLeftTriggerReal(int _plrIndex);

        bool HasRightTriggerChanged(int _plrIndex);
        int GetRightTrigger(int _plrIndex);
        float GetRightTriggerReal(int _plrIndex);

        /// <summary>
        /// Buttons use the same three query forms as keys do in IKeyboardSys.
        /// </summary>
        bool IsButtonPressed(int _plrIndex, PadButton _button);
        bool WasButtonJustPressed(int _plrIndex, PadButton _button);
        bool WasButtonJustReleased(int _plrIndex, PadButton _button);
    }
    #endregion

    #region IKeyboardSys
    public interface IKeyboardSys
    {
        bool IsKeyPressed(Phase.NET.Modules.KeyCodes _key);
        bool WasKeyJustPressed(Phase.NET.Modules.KeyCodes _key);
        bool WasKeyJustReleased(Phase.NET.Modules.KeyCodes _key);
    }
    #endregion
}

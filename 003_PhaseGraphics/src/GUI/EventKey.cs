/*
 * Names keyboard keys and gamepad buttons as one set of GUI input keys.
 */
namespace Phase.NET.GUI
{
    /// <summary>
    /// key mapping.
    /// </summary>
    public enum EventKey
    {
        Space,
        Enter,
        Ctrl,
        Alt,
        PadA,
        PadB,
        PadX,
        PadY,
        LShoulder,
        RShoulder,
    }
}

/*
 * Declares a class that holds no state and whose constructor does nothing.
 */
namespace ObneZa.misc
{
    using Phase.NET.GfxBase;
    using System.Windows.Forms;
    using ObneZa;
    using ObneZa.Visual;
    using System.Runtime;

    public class KeycodeManager
    {
        public KeycodeManager()
        {
        }
    }
}

/*
 * Declares LevelManager with only an empty constructor and no state.
 */
using Phase.NET;

using ObneZa;

using BraroVel;

namespace ObneZa.libfunc
{
    public class LevelManager
    {
        public LevelManager()
        {
        }
    }
}

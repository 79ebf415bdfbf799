using Phase.NET;

using ObneZa;
using ObneZa.Helper;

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

/*
 * An empty class in the Enty namespace, with no members.
 */
namespace ObneZa.Enty
{
    class EntySystem
    {
    }
}

/*
 * An internal class with no fields and only an empty parameterless constructor.
 */
using Phase.NET.Base;

namespace ObneZa.AI
{
    class MessageDispatcher
    {
        public MessageDispatcher()
        {
        }
    }
}

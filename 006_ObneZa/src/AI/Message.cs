namespace ObneZa.AI
{
    /// <summary>
    /// Base of all messages sent to the AI (the goals of an AI controlled creature).
    /// A goal reacts on a message by its type and the data the derived message carries.
    /// </summary>
    public abstract class Message
    {
    }
}

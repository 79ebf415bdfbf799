/*
 * Kinds of combine action: use or combine, with Unknown first.
 */
namespace ObneZa.combineengine
{
    public enum CombineActionType
    {
        Unknown,
        Use,
        Combine
    }
}

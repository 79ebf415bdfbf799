/*
 * Stages of a quest, from not available through started to solved or failed.
 */
namespace ObneZa.libfunc
{
    public enum QuestState
    {
        NotAvailable,
        Available,
        Started,
        Solved,
        Failed
    }
}

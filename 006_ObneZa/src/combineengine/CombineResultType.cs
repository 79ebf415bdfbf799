/*
 * Kinds of combine result, stored by name as the Type element of each result's XML.
 */
namespace ObneZa.combineengine
{
    public enum CombineResultType
    {
        AddDialog,
        ChangeCombineID,
        ChangeRoom,
        CopyPosition,
        CreateDroplist,
        DeleteQuestItems,
        ExecuteComexec,
        MoveObject,
        SetNPCQuest,
        ShowInfoWindow,
        SwitchAIProfile,
        SwitchPlayer,
        TriggerFanger
    }
}

namespace ObneZa.combineengine
{
    public enum CombineResultType
    {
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

/*
 * Serializable blueprint whose only addition is marking itself with the NPC value of
 * DropManager.BlueprintObjectType.
 */
namespace ObneZa.misc
{
    using System;

    [Serializable]
    public class BlueprintObjectNPC : BlueprintObject
    {
        public BlueprintObjectNPC()
        {
            mBlueprintObjectType = DropManager.BlueprintObjectType.NPC;
        }
    }
}

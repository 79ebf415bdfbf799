/*
 * Holds an NPC's quest state and a seen-record; the copy constructor and CopyMe duplicate it,
 * obtaining the seen-record through its own CopyMe instead of sharing the reference.
 */
using Phase.NET.Base;
using ObneZa.AdvObjects;
using ObneZa.libfunc;

namespace ObneZa.libfunc
{
    public class NPCObject
    {
        public bool mQuestActive;
        public string mQuestToken;
        public GameObjectSeen mStoryplaySeen;


        public NPCObject()
        {
            mStoryplaySeen = new GameObjectSeen();
            mQuestActive = false;
            mQuestToken = "not-set";
        }

        public NPCObject(NPCObject _obj)
        {
            // Throws if the source's mStoryplaySeen is null.
            mStoryplaySeen = _obj.mStoryplaySeen.CopyMe();
            mQuestActive = _obj.mQuestActive;
            mQuestToken = _obj.mQuestToken;
        }

        /// <summary>
        /// Virtual, so subclasses can override it to copy their own type.
        /// </summary>
        public virtual NPCObject CopyMe()
        {
            NPCObject obj = new NPCObject(this);
            return obj;
        }

    }

}

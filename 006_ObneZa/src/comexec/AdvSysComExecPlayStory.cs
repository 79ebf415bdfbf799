/*
 * Wraps playing a story as a command. Only the story token is carried, and Execute always passes
 * null for the other two arguments of PlayStory.
 */
using System.Xml.Serialization;

using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.AI;
using ObneZa.midenor;
using ObneZa.combineengine;
using ObneZa.questengine;
using ObneZa.misc;

namespace ObneZa.comexec
{
    public class AdvSysComExecPlayStory : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public string StoryToken;

        public AdvSysComExecPlayStory(string _storyToken)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.Invalid;
            this.StoryToken = _storyToken;
        }

        public override void Execute()
        {
            this.mComExecReference.PlayStory(this.StoryToken, null, null);
        }
    }
}

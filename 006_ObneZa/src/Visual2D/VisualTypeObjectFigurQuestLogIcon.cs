/*
 * Quest log icon for an adventure figure, built on the figure icon base. Initialize requires an
 * AdvObjectFigur, sets the quest button graphic with an offset of 72 by 8 and runs the base setup.
 * It then subscribes to the figure's quest finished and quest new events; Remove unsubscribes from
 * both before the base Remove. Each event plays the notification effect, and a new quest also
 * marks the figure as having an unseen quest. Process keeps replaying the effect while that mark
 * is set.
 */
namespace ObneZa.Visual2D
{
    using Phase.NET.Base;
    using System;
    using ObneZa.AdvObjects;
    using ObneZa.AdvSys;
    using ObneZa.Visual;

    public class VisualTypeObjectFigurQuestLogIcon : VisualTypeObjectFigurIcon
    {
        private const string mIconGfxToken = "RES_GUI_BUTTON_QUEST";
        private const string mIconGfxTokenHighlighted = "";
        private const int mObjectOffset_x = 0x48;
        private const int mObjectOffset_y = 8;

        public VisualTypeObjectFigurQuestLogIcon(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref) : base(_visualcontext, _objmgrref)
        {
            this.mObjectType = ObneZa.AdvType.TypeObjectType.VisualFigurQuestLogIcon;
        }

        public VisualTypeObjectFigurQuestLogIcon(VisualTypeObjectFigurQuestLogIcon _obj) : base(_obj)
        {
            this.mObjectType = ObneZa.AdvType.TypeObjectType.VisualFigurQuestLogIcon;
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectFigurQuestLogIcon(this);
        }

        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {
            if (this.mInitialized)
            {
                BLLog.Warning("VisualTypeObjectFigurQuestLogSackIcon.Initialize(): already initialized. ", new object[0]);
            }
            else
            {
                if (!(_refobj is AdvObjectFigur))
                {
                    throw new Exception("Wrong parameter for reference Object !");
                }
                base.SetGfxData("RES_GUI_BUTTON_QUEST", "", 72f, 8f);
                base.Initialize(_refobj, _referencetoken);
                base.mReferenceFigur.QuestFinishedEvent += new AdvObjectFigur.QuestDelegate(this.mReferenceFigur_QuestFinishedEvent);
                base.mReferenceFigur.QuestNewEvent += new AdvObjectFigur.QuestDelegate(this.mReferenceFigur_QuestNewEvent);
            }
        }

        private void mReferenceFigur_QuestFinishedEvent()
        {
            base.PlayNotificationEffect(1f);
        }

        private void mReferenceFigur_QuestNewEvent()
        {
            base.PlayNotificationEffect(1f);
            base.mReferenceFigur.HasUnseenQuest = true;
        }

        protected void onInvisibleButton_EventMouseButtonClick()
        {
            // The unseen mark is cleared only when ToggleQuestLog returns false.
            if (!base.mReferenceFigur.ToggleQuestLog(null))
            {
                base.mReferenceFigur.HasUnseenQuest = false;
            }
        }

        public override void Process(int _actualtimems)
        {
            base.Process(_actualtimems);
            // Replays the effect at 0.5 each time the previous run has ended, for as long as
            // HasUnseenQuest stays true; the quest events use 1 instead.
            if (base.mReferenceFigur.HasUnseenQuest && !base.IsNotificationEffectRunning())
            {
                base.PlayNotificationEffect(0.5f);
            }
        }

        public override void Remove()
        {
            // A new delegate for the same method and instance compares equal to the one that was
            // added, so this removes the subscription made in Initialize.
            base.mReferenceFigur.QuestFinishedEvent -= new AdvObjectFigur.QuestDelegate(this.mReferenceFigur_QuestFinishedEvent);
            base.mReferenceFigur.QuestNewEvent -= new AdvObjectFigur.QuestDelegate(this.mReferenceFigur_QuestNewEvent);
            base.Remove();
        }
    }
}

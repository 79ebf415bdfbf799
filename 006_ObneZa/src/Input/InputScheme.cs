using System.Collections.Generic;
using Phase.NET.Modules;

namespace ObneZa.Input
{
    /// <summary>
    /// Maps input events to actions. An event matches a defined one when EventBase.Equals says so.
    /// </summary>
    public class InputScheme
    {
        private List<ActionSet> mActionSets = new List<ActionSet>();

        /// <summary>
        /// Maps _eve to _action and _subAction; the handler given to HandleEvent gets them.
        /// </summary>
        public void DefineAction(EventBase _eve, InputAction _action, InputSubAction _subAction)
        {
            mActionSets.Add(new ActionSet(_eve, _action, _subAction));
        }

        /// <summary>
        /// Calls the handler of every action set that matches _eve; sets without an own handler use _defaultHandler.
        /// </summary>
        /// <returns>true if an action set matched</returns>
        public bool HandleEvent(EventBase _eve, InputEvent _defaultHandler)
        {
            List<ActionSet> tSets = GetActionSet(_eve);

            foreach (ActionSet tSet in tSets)
            {
                InputEvent tHandler = tSet.eventHandler != null ? tSet.eventHandler : _defaultHandler;
                if (tHandler != null)
                {
                    tHandler(tSet.action, tSet.subAction, _eve);
                }
            }

            return tSets.Count > 0;
        }

        /// <summary>
        /// All action sets whose event matches _eve.
        /// </summary>
        public List<ActionSet> GetActionSet(EventBase _eve)
        {
            List<ActionSet> tResult = new List<ActionSet>();

            foreach (ActionSet tSet in mActionSets)
            {
                if (tSet.eve.Equals(_eve))
                {
                    tResult.Add(tSet);
                }
            }

            return tResult;
        }

        /// <summary>
        /// The first event defined for _action, null if there is none.
        /// </summary>
        public EventBase GetEventForAction(InputAction _action)
        {
            foreach (ActionSet tSet in mActionSets)
            {
                if (tSet.action == _action)
                {
                    return tSet.eve;
                }
            }

            return null;
        }
    }
}

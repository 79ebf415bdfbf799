/*
 * Plays a story sequence of sentences loaded from a resource file and mirrors it into an optional
 * GUI. LoadSequence fills the SentenceList, Show activates the player, and Process must then be
 * called each frame. Process advances the list, passes the current sentence to the GUI, and hides
 * the player once the list runs out. Input and the GUI's continue and end buttons either skip
 * ahead or hide. Hide arms a one-shot flag, so the next Process call returns true once to tell the
 * caller that playback has just ended.
 */
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;

using ObneZa.Visual;
using ObneZa.FxSystem;
using ObneZa.Input;
using ObneZa.AdvSys;
using ObneZa.AdvType;

namespace ObneZa.Storyengine
{
    public class Storyplayer
    {
        private SentenceList mSentences;
        private VisualManagerContext mContext;
        private StoryplayerGUI mStoryPlayerGUI;
        /// <summary>
        /// Last sentence handed to the GUI. Process compares it with CurrentSentence to tell a new
        /// sentence from one that is still running.
        /// </summary>
        private Sentence mCurrentSentence;

        public string UseResultToken;
        public comexec.AdvSysComExecObjectStartQuest StartQuestCommand;
        
        /// <summary>
        /// Set by Hide and consumed by the next Process call, which then returns true once. When
        /// Process itself calls Hide, the caller sees true one frame later.
        /// </summary>
        private bool mJustHidden;
        /// <summary>
        /// True between Show and Hide. While false, Process does not tick the sentences.
        /// </summary>
        private bool mActive;

        #region properties
        public SentenceList Sentences
        {
            get { return mSentences; }
        }

        /// <summary>
        /// Reads the list's current sequence live, unlike mCurrentSentence, which holds the value
        /// seen at the last Process call.
        /// </summary>
        public Sentence CurrentSentence
        {
            get
            {
                if (mSentences == null)
                {
                    return null;
                }
                return mSentences.CurrentSequence;
            }
        }

        /// <summary>
        /// Visibility depends only on whether the sentence list has a current sentence, not on
        /// whether Show was called.
        /// </summary>
        public bool IsVisible
        {
            get { return (CurrentSentence == null)?false:true; }
        }

        public VisualManagerContext Context 
        {
            get 
            {
                return mContext;
            }
        }
        #endregion

        /// <summary>
        /// A null GUI manager leaves the player without a GUI. Every GUI call below is guarded for
        /// that case, so sentences still advance without one.
        /// </summary>
        public Storyplayer(VisualManagerContext _context, Phase.NET.GUI.GUIManager _gui)
        {
            mContext = _context;

            if (_gui != null)
            {
                mStoryPlayerGUI = new StoryplayerGUI(this, _context, _gui);
            }
            else
            {
                mStoryPlayerGUI = null;
            }

            mSentences = new SentenceList(mContext.TexidMgr);

            mCurrentSentence = null;

            mJustHidden = false;
            mActive = false;
        }

        public void Show(AdvWorld _world)
        {
            // Show clears the GUI fields but leaves the sentence list as it is, so a sequence
            // loaded beforehand is kept.
            ClearFields();
            if (mStoryPlayerGUI != null)
            {
                mStoryPlayerGUI.Show(_world);
            }

            mJustHidden = false;
            mActive = true;
        }

        public void Hide()
        {
            mSentences.Clear();

            if (mStoryPlayerGUI != null)
            {
                mStoryPlayerGUI.Hide();
            }
            mCurrentSentence = null;
            mJustHidden = true;
            mActive = false;
        }

        /// <summary>
        /// Returns true only on the first call after Hide. Every other call returns false,
        /// including the call in which the list runs out and Hide is invoked.
        /// </summary>
        public bool Process(float _deltaTime)
        {
            if (mActive == false)
            {
                if (mJustHidden == true)
                {
                    mJustHidden = false;
                    return true;
                }
                return false;
            }

            mSentences.ProcessTick(_deltaTime);


            if (CurrentSentence != null)
            {
                // A newly current sentence is passed to Update with false and one already shown
                // with true, so the GUI can tell a fresh sentence from a repeat.
                if (CurrentSentence != mCurrentSentence)
                {
                    mCurrentSentence = CurrentSentence;
                    if (mStoryPlayerGUI != null)
                    {
                        mStoryPlayerGUI.Update(CurrentSentence, false);
                    }
                }
                else
                {
                    if (mStoryPlayerGUI != null)
                    {
                        mStoryPlayerGUI.Update(CurrentSentence, true);
                    }
                }
            }
            else
            {
                // With no current sentence, playback is over: the fields are cleared, and Hide
                // empties the list, resets state and arms the one-shot flag.
                ClearFields();
                Hide();
            }
            return false;
        }

        public void Render()
        {
            if (mStoryPlayerGUI != null)
            {
                mStoryPlayerGUI.UpdateTalkText();
            }
        }

        private void ClearFields()
        {
            if (mStoryPlayerGUI != null)
            {
                mStoryPlayerGUI.ClearFields();
            }
        }

        /// <summary>
        /// Maps the resource token to a path. If the path is empty or the file is missing, it
        /// returns false without touching the list; otherwise it loads the file and returns true.
        /// </summary>
        public bool LoadSequence(string _resourceName)
        {
            string lFilename = string.Empty;

            lFilename = mContext.ResMan.ModifyPath(
                mContext.ResMan.GetResourceFilepath(_resourceName)
                );
            if (string.IsNullOrEmpty(lFilename)) return false;
            if (System.IO.File.Exists(lFilename) == false)
                return false;

            mSentences.Load(lFilename);
            return true;
        }

        /// <summary>
        /// Returns true when the story player consumes the input. Movement is swallowed while
        /// pressed, but a release (Inactive) falls through and returns false. Activate skips only
        /// on release, so one press skips once, yet the press is still consumed. Inventory, journal
        /// and weapon keys are swallowed with no effect.
        /// </summary>
        public bool HandleInputEvent(InputAction _action, InputSubAction _subaction, EventBase _event)
        {
            switch (_action)
            {
                case InputAction.LeaveCurrentState:
                    {
                        Hide();
                        return true;
                    }
                case InputAction.MoveForward:
                case InputAction.MoveBackward:
                case InputAction.TurnLeft:
                case InputAction.TurnRight:
                case InputAction.StrafeLeft:
                case InputAction.StrafeRight:
                    if ( _subaction != InputSubAction.Inactive )
                    {
                        return true;
                    }
                    break;
                case InputAction.Activate:
                    if ( _subaction == InputSubAction.Inactive )
                    {
                        Sentences.SkipPlay();
                    }
                    return true;
                #region keys with no function in this state
                case InputAction.Combine:
                case InputAction.UsePrimaryWeapon:
                case InputAction.UseSecondaryWeapon:
                case InputAction.Inventory:
                case InputAction.QuestLog:
                case InputAction.Journal:
                    return true;
                    #endregion
                default:
                    break;
            }

            return false;
        }



        /// <summary>
        /// Same skip as an Activate release.
        /// </summary>
        internal void OnContinueButton()
        {
            Sentences.SkipPlay();
        }

        internal void OnEndButton()
        {
            Hide();
        }
    }
}

/*
 * Shows a floating text bubble over the object the reference figure can act on, naming the first
 * possible action, the object's short description and a locked note. Initialize creates a bitmap
 * effect whose position follows an object and queues it in a director sequence. RenderGfx rebuilds
 * the text each frame but redraws the bitmap and restarts its fade only when the text differs from
 * the stored text. RemoveOldBubble drops the bitmap and the stored text. The target comes from
 * GetCurrentObject, which returns null here, so only a subclass makes a bubble appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using Phase.NET.Base;

using ObneZa.Visual2D;
using ObneZa.Visual;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.Input;
using ObneZa.res;
using ObneZa.comexec;
using Phase.NET.GUI;
using ObneZa.libfunc;
using ObneZa.FxSystem;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectFigurActionBubble : VisualTypeDynamic
    {   
        /// <summary>
        /// Bitmap holding the rendered bubble text; it is disposed and replaced whenever the text
        /// changes.
        /// </summary>
        protected IDrawableBitmap2D mActionBubble;
        protected AdvObjectFigur mReferenceFigur;
        /// <summary>
        /// Director sequence holding mEffect, kept so that Remove can take it back out of the
        /// director.
        /// </summary>
        protected EffectSequence mSequence;
        protected FxBitmap2D mEffect;
        /// <summary>
        /// Animator on mEffect's Position. RenderGfx points it at the current object and switches
        /// its anchor and offset by object kind.
        /// </summary>
        protected Pos2DFollowObject mBubbleFollow3DObjectProcessor;
        /// <summary>
        /// Text lines last drawn. Null means no bubble is drawn and forces a redraw on the next
        /// frame that has text.
        /// </summary>
        List<string> mOldText;

        public VisualTypeObjectFigurActionBubble(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualFigurActionBubble;
        }

        /// <summary>
        /// The copy starts with no reference figure and no effect fields set, so Initialize must
        /// run on it before RenderGfx or Remove use them.
        /// </summary>
        public VisualTypeObjectFigurActionBubble(VisualTypeObjectFigurActionBubble _obj)
            :base(_obj)
        {
            mObjectType = TypeObjectType.VisualFigurActionBubble;
            mReferenceFigur = null;
        }

        override public ObneZa.AdvSys.ObjectBase CopyMe()
        {
            return (new VisualTypeObjectFigurActionBubble(this));
        }

        /// <summary>
        /// Runs once; a second call only logs a warning. It throws if the reference object is not
        /// an AdvObjectFigur. The effect starts at the bottom centre of the screen, 30 pixels above
        /// the edge, and its follower first targets the figure itself.
        /// </summary>
        override public void Initialize(ObjectBase _referenceobject, string _referencetoken)
        {
            if (mInitialized == true)
            {
                BLLog.Warning("VisualTypeObjectFigurActionBubble.Initialize(): already initialized. ");
                return;
            }
            if ((_referenceobject is AdvObjectFigur) == false)
            {
                throw new Exception("Wrong parameter for reference Object !");
            }
            base.Initialize(_referenceobject, _referencetoken);

            mReferenceFigur = (AdvObjectFigur)_referenceobject;

            mEffect = new FxBitmap2D(0, 0, null, VisualContext.GfxSys.Screen.Width / 2, VisualContext.GfxSys.Screen.Height - 30);
            mBubbleFollow3DObjectProcessor = (Pos2DFollowObject)mEffect.AddValueAnimator("Position", new Pos2DFollowObject(0, 0, mReferenceFigur.Token));
            mBubbleFollow3DObjectProcessor.Position = FxSystem.Origin.Bottom;
            mBubbleFollow3DObjectProcessor.KeepOnScreen = true;

            // The sequence is queued under the ActionBubble name, and the effect is then added to
            // it.
            mSequence = VisualContext.Director.QueueEffect(new EffectSequence(), "ActionBubble") as EffectSequence;
            mSequence.AddEffect(mEffect);
        }

        /// <summary>
        /// The sequence leaves the director before the effect is stopped, and the bitmap is
        /// disposed only after the effect's reference to it is cleared.
        /// </summary>
        public override void Remove()
        {
            if (mSequence != null)
            {
                VisualContext.Director.RemoveEffect(mSequence);
            }
            if( mEffect != null )
            {
                mEffect.StopAndRemove();
                mEffect.Bitmap = null;
                mEffect = null;
            }

            if (mActionBubble != null)
            {
                mActionBubble.Dispose();
            }
            mActionBubble = null;

            base.Remove();
        }

        void mInputManager_InputMappingChangedEvent()
        {
            mRenderDirty = true;
        }

        /// <summary>
        /// Hook for subclasses to choose the target object. This version returns null, so RenderGfx
        /// removes the bubble every frame unless a subclass overrides it.
        /// </summary>
        virtual protected AdvObject GetCurrentObject()
        {
            return null;
        }

        /// <summary>
        /// Builds one line of the form "A: B (L)", where A is the resolved first action, B the
        /// resolved description and L the locked text. For example, "Open", "Chest" and a locked
        /// status give "Open: Chest (L)". No bubble is shown while the world is panning.
        /// </summary>
        public override void RenderGfx()
        {
            base.RenderGfx();

            if (ReferenceObject.ObjectMgrReference.AdvWorldRef.IsPanning == true)
            {
                RemoveOldBubble();
                return;
            }

            AdvObject lUseObject = GetCurrentObject();
            if (lUseObject == null)
            {
                RemoveOldBubble();
                return;
            }

            Pos2DFollowObject lAA = mBubbleFollow3DObjectProcessor;
            // The follower is pointed at the current object every frame, even when the text is
            // unchanged and no redraw follows.
            lAA.FolloweeToken = lUseObject.Token;

            List<AdvSysComExecObj> lPossibleInteractions = mReferenceFigur.GetPossibleInteractions(lUseObject);

            List<string> lText = new List<string>();

            //base for action text, short description and lock state
            string lKeyText2 = "";

            //action text of the first possible interaction
            List<string> lKeyText = new List<string>();
            // Only the first possible interaction is used. BuildBubbleItems appends one line for
            // it, or none for a not-possible message.
            if ( (lPossibleInteractions != null) && (lPossibleInteractions.Count > 0) )
            {
                BuildBubbleItems(lPossibleInteractions[0], ref lKeyText, "");
                if ( (lKeyText != null) && (lKeyText.Count > 0) )
                {
                    //action text -> e.g. "[action]: "
                    lKeyText2 = lKeyText[0] + ": ";
                }
            }

            //object short description
            if ( !string.IsNullOrEmpty(lUseObject.GetShortDescription()) && (lUseObject.GetShortDescription() != "not-set"))
            {
                // A description equal to "not-set" counts as missing and is left out.
                lKeyText2 += VisualContext.TexidMgr.GetTextForToken(lUseObject.GetShortDescription());
            }

            //death monster has different short description
            if ((lUseObject is AdvObjectMonster) && !String.IsNullOrEmpty(lUseObject.GetShortDescription()))
            {
                // For a monster, the description replaces the action text entirely, so a monster
                // bubble never names an action.
                lKeyText2 = VisualContext.TexidMgr.GetTextForToken(lUseObject.GetShortDescription());
            }

            // With neither action text nor description there is nothing to show.
            if (lKeyText2 == "")
            {
                RemoveOldBubble();
                return;
            }

            //lock text
            string lKeyText3 = "";
            // Any lock status other than Open or HasNoLock adds the locked note.
            AdvObjectManager.ObjectLockStatus lLockStatus = ((lUseObject.ObjectMgrReference as AdvObjectManager).ObjectCheckLockStatus(mReferenceFigur, lUseObject)).mStatus;
            if ((lLockStatus != AdvObjectManager.ObjectLockStatus.Open) && (lLockStatus != AdvObjectManager.ObjectLockStatus.HasNoLock))
            {
                lKeyText3 = " (" + VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_LOCKED") + ")";
            }
            else 
            {
                lKeyText3 = string.Empty;
            }

            lKeyText2 = lKeyText2 + " " + lKeyText3;
            // Trim removes the trailing space left when the lock note is empty.
            lKeyText2 = lKeyText2.Trim();
            lText.Add(lKeyText2);

            #region check if action bubble text has changed, only refresh bubble if text has changed
            // Catches a line that trims to nothing, such as a description made only of spaces.
            if ((lText.Count == 1) && (lText[0] == string.Empty))
            {
                //nothing to show, so no bubble needed.
                RemoveOldBubble();
                return;
            }

            bool bHasTextChanged = false;
            if (mOldText != null)
            {
                if (lText.Count != mOldText.Count)
                {
                    bHasTextChanged = true;
                }
                else
                {
                    //find a difference in the text
                    for (int index = 0; index < lText.Count; index++)
                    {
                        if (lText[index] != mOldText[index])
                        {
                            bHasTextChanged = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                bHasTextChanged = true;
            }
            #endregion

            // Unchanged text keeps the current bitmap and its running fade-in; only changed text
            // goes on to a redraw.
            if (bHasTextChanged == false) return;

            RemoveOldBubble();
            if (lText.Count == 0)
            {
                mOldText = null;
                return;
            }

            #region don't show in-fight actions
            // A living object that is not in the Living state gets no bubble. Because
            // RemoveOldBubble has already cleared mOldText, this check repeats every frame until
            // the state changes.
            if ((lUseObject is AdvObjectLiving))
            {
                if (((lUseObject as AdvObjectLiving).LivingStateValue) != AdvObjectLiving.LivingState.Living)
                {
                    return;
                }
            }
            #endregion


            IBitmapFont lFont = VisualContext.TextMgr.MainFont;
            Position2D<float> lAreaSize = new Position2D<float>();
            //get width of widest line to create bubble
            foreach (string lWord in lText)
            {
                Position2D<float> lArea = lFont.GetStringArea(lWord);
                if (lArea.X > lAreaSize.X)
                {
                    lAreaSize.X = lArea.X;
                }
            }

            mActionBubble = VisualContext.GfxSys.CreateDrawableBitmap((int)lAreaSize.X + 8, lText.Count * (lFont.FontHeight + 3));
            mActionBubble.Clear();

            // A monster's bubble anchors at the top with an offset of half the bubble height minus
            // 54. Other objects anchor at the bottom with half the height plus 4. For a height of
            // 24 that gives 12 - 54 = -42 against 12 + 4 = 16.
            if (lUseObject is AdvObjectMonster)
            {
                mBubbleFollow3DObjectProcessor.Position = FxSystem.Origin.Top;
                mBubbleFollow3DObjectProcessor.Offset = new Position2D<float>(0,  (mActionBubble.Height/2) - 54); 
            }
            else
            {
                mBubbleFollow3DObjectProcessor.Position = FxSystem.Origin.Bottom;
                mBubbleFollow3DObjectProcessor.Offset = new Position2D<float>(0, (mActionBubble.Height/2) + 4);
            }
            mBubbleFollow3DObjectProcessor.SetSizeHint((int)mActionBubble.Width, (int)mActionBubble.Height);

            // The first line is printed centred with the Display20O font, although the sizes above
            // were measured with the main font. Later lines are printed at x 4, stepping
            // FontHeight + 4 per line.
            mActionBubble.PrintEx(
                VisualContext.TextMgr.GetFont(TextManager.FontType.Display20O),
                4,
                1,
                mActionBubble.Width,
                lFont.FontHeight,
                lText[0],
                FontAlign.Centered
                );

            for (int index = 1; index < lText.Count; index++)
            {
                mActionBubble.Print(
                    VisualContext.TextMgr.GetFont(TextManager.FontType.Display20O),
                    new Position2D<float>(
                        4,
                        index * (lFont.FontHeight + 4)
                        ),
                    lText[index]
                    );
            }
            // The new bitmap starts fully transparent, and a colour animator fades its alpha from
            // 0 to 1.
            mEffect.Bitmap = mActionBubble;
            mEffect.Color.Value = new ColorHDR(1, 1, 1, 0);
            mEffect.AddValueAnimator("Color", new FxSystem.ColorAnim(0.0f, 0.3f, new ColorHDR(1, 1, 1, 0), new ColorHDR(1, 1, 1, 1)));
            mRenderDirty = false;
            // Storing lText makes the next frame with identical text return early.
            mOldText = lText;
        }

        /// <summary>
        /// Detaches the bitmap from the effect before disposing it, and clears mOldText so the next
        /// frame with text redraws. mEffect is used without a null check, so Initialize must have
        /// run first.
        /// </summary>
        private void RemoveOldBubble()
        {
            mEffect.Bitmap = null;
            if (mActionBubble != null)
            {
                mActionBubble.Dispose();
            }
            mActionBubble = null;
            mOldText = null;
        }

        /// <summary>
        /// Appends one localized verb per command kind, followed by _keyName; the only caller here
        /// passes an empty string. NotPossibleMessage adds nothing, and a null command adds
        /// nothing. Any kind without its own case gets an "Execute Action" line with the enum name.
        /// </summary>
        void BuildBubbleItems(AdvSysComExecObj _com, ref List<string> Text, string _keyName)
        {
            if (_com != null)
            {
                switch (_com.ObjectType)
                {
                    case AdvSysCommandExecutive.ComExecObjectType.NotPossibleMessage:
                        {
                            //no message
                        }
                        break;

                    case AdvSysCommandExecutive.ComExecObjectType.PlayerUseDoor:
                        {
                            string lUseMessage = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_OPEN") + _keyName;
                            Text.Add(lUseMessage);
                        }
                        break;

                    case AdvSysCommandExecutive.ComExecObjectType.PlayerUnlockDoor:
                    case AdvSysCommandExecutive.ComExecObjectType.PlayerUnlockItem:
                    case AdvSysCommandExecutive.ComExecObjectType.PlayerUnlockObject:
                        {
                            string lUnlockMessage = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_UNLOCK") + _keyName;
                            Text.Add(lUnlockMessage);
                        }
                        break;

                    case AdvSysCommandExecutive.ComExecObjectType.PlayerGetItemFromGround:
                        {
                            string lGetItemsMessage = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_PICKUP") + _keyName;
                            Text.Add(lGetItemsMessage);
                        }
                        break;

                    case AdvSysCommandExecutive.ComExecObjectType.SearchboxStart:
                    case AdvSysCommandExecutive.ComExecObjectType.SearchboxInterrupt:
                        {
                            string lSearchBoxMessage = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_SEARCH") + _keyName;
                            Text.Add(lSearchBoxMessage);
                        }
                        break;

                    case AdvSysCommandExecutive.ComExecObjectType.TriggerFanger:
                        {
                            string lActivateMessage = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_ACTIVATE") + _keyName;
                            Text.Add(lActivateMessage);
                        }
                        break;

                    case AdvSysCommandExecutive.ComExecObjectType.PlayerUseObject:
                        {
                            string lUseItemMessage = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_USE_ITEM") + _keyName;
                            Text.Add(lUseItemMessage);
                        }
                        break;

                    case AdvSysCommandExecutive.ComExecObjectType.PlayerStartCombineWorldObject:
                        {
                            string lCombineItemMessage = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_COMBINE_WORLDITEM") + _keyName;
                            Text.Add(lCombineItemMessage);
                        }
                        break;

                    case AdvSysCommandExecutive.ComExecObjectType.ShowSign:
                    case AdvSysCommandExecutive.ComExecObjectType.ShowObjectInformation:
                        {
                            string lInformationMessage = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_LOOKAT") + _keyName;
                            Text.Add(lInformationMessage);
                        }
                        break;

                    case AdvSysCommandExecutive.ComExecObjectType.NPCShowQuest:
                        {
                            Text.Add(VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_SHOW_QUEST") + _keyName);
                        }
                        break;

                    case AdvSysCommandExecutive.ComExecObjectType.NPCShowDialog:
                        {
                            Text.Add(VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_TALKTO") + _keyName);
                        }
                        break;

                    // These kinds share the default fallback line.
                    case AdvSysCommandExecutive.ComExecObjectType.PlayerGainExperience:
                    case AdvSysCommandExecutive.ComExecObjectType.PlayerWarpRoom:
                    case AdvSysCommandExecutive.ComExecObjectType.PlayerUseSkill:
                    case AdvSysCommandExecutive.ComExecObjectType.PlayerLevelUpSkill:
                    case AdvSysCommandExecutive.ComExecObjectType.SpawnMonster:
                    case AdvSysCommandExecutive.ComExecObjectType.SpawnNPC:
                    case AdvSysCommandExecutive.ComExecObjectType.SpawnAdvObject:
                    case AdvSysCommandExecutive.ComExecObjectType.SpawnItem:
                    case AdvSysCommandExecutive.ComExecObjectType.ShowBigMessage:
                    case AdvSysCommandExecutive.ComExecObjectType.ShowInventory:
                    default:
                        Text.Add("Execute Action " + _com.ObjectType.ToString() + _keyName);
                        break;
                }
            }
        }
    }
}

/*
 * Builds and shows a modal information window for a world object. The window is centred and holds
 * the object's bitmap, a short description, an info text, an optional info bitmap, a close button
 * and a row of action buttons. Initialize lays out the widgets and shows them modally. It then
 * asks the player's figure for possible interactions and turns the relevant ones into buttons that
 * queue the command and close the window. For skill devices it adds energy, cost, cooldown and
 * level lines, and it may offer a level-up action. The close buttons, the action buttons and the
 * figure's ToggleObjInfoEvent all end in Remove, which unregisters the handler and detaches the
 * widget.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using ObneZa.AdvSys;
using ObneZa.Visual2D;
using ObneZa.AdvObjects;
using Phase.NET.GUI;
using Phase.NET.GUI.Helper;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using ObneZa.comexec;
using ObneZa.libfunc;
using VisualSystemXNA2D.Core;

namespace VisualSystemXNA2D.Visual
{
	/// <summary>
	/// This object handles the information of an item from the world (IWorldObject)
	/// </summary>
	public class VisualTypeObjectObjectInformation2D : VisualTypeObjectObjectInformation
	{
		/// <summary>
		/// Hides the base property by casting to the XNA 2D context; a context of any other type
		/// throws InvalidCastException on access.
		/// </summary>
		public new VisualManagerContextXNA2D VisualContext
		{ get { return (VisualManagerContextXNA2D) base.VisualContext; } }

	    /// <summary>
	    /// Root window of the info panel; it is null before Initialize and after Remove.
	    /// </summary>
	    private Widget mGuiWidget;

		/// <summary>
		/// Creates a VisualType
		/// </summary>
		/// <param name="_visualcontext">Context with informactions about the visualsystem</param>
		public VisualTypeObjectObjectInformation2D(ObneZa.Visual.VisualManagerContext _visualcontext, ObneZa.AdvSys.ObjectBaseManager _objmgrref):base(_visualcontext,_objmgrref)
		{
		}

		public VisualTypeObjectObjectInformation2D(VisualTypeObjectObjectInformation2D _obj):base(_obj)
		{
		}

		public override ObjectBase CopyMe()
		{
			return new VisualTypeObjectObjectInformation2D(this);
		}

		/// <summary>
		/// Creates a mesh, scene node, and so on.
		/// </summary>
		/// <param name="_refobj">Reference generic object</param>
		/// <param name="_referencetoken"></param>
		public override void Initialize(ObjectBase _refobj, string _referencetoken)
		{
			// A second call only logs a warning, so the window and the event subscription are
			// never created twice.
			if (mInitialized)
			{
				Phase.NET.Base.BLLog.Warning("VisualTypeObjectObjectInformation2D.Initialize(): already initialized.");
				return;
			}

			base.Initialize(_refobj, _referencetoken); //that calls SetupScreen

			IBitmap2D gfx = VisualContext.ResMan.GetBitmap2D(mGfxToken); 
			IBitmap2D infogfx = null;
			// An info bitmap is loaded only for a non-empty token other than the literal
			// "not-set"; otherwise no image widget is added below.
			if (!string.IsNullOrEmpty(mInfoGfxToken) && mInfoGfxToken != "not-set")
			{
                infogfx = VisualContext.ResMan.GetBitmap2D(mInfoGfxToken);
			}

			//Create main node 
			Rectangle2D<float> rect2 = new Rectangle2D<float>(VisualContext.GfxSys.Screen.Width / 2.0f - gfx.Width / 2.0f, VisualContext.GfxSys.Screen.Height / 2.0f - gfx.Height / 2.0f, gfx.Width, gfx.Height + 16);
			// The window is centred using the bitmap's size and is made 16 units taller than the
			// bitmap.
			Window mWindow = new Window(rect2);
            mWindow.Image = gfx;
            mGuiWidget = mWindow;
            mGuiWidget.Alpha = 0.92f;

			// Positions from the configured frames are shifted down by 24 units, as are the info
			// text and info image frames below.
			rect2 = new Rectangle2D<float>(mHeadlineTextPos.X, mHeadlineTextPos.Y + 24, (int) gfx.Width - mHeadlineTextPos.X - 4, 64);
			Label lab = new Label(rect2);
            lab.Text = VisualContext.TexidMgr.GetTextForToken(((AdvObject)_refobj).GetShortDescription());
            lab.Align = FontAlign.Center;
            mGuiWidget.AddChild(lab);

			if (_refobj is AdvObjectItemSkillDevice)
			{
				AdvObjectItemSkillDevice syradevice = (AdvObjectItemSkillDevice) _refobj;
				//Player energy
				lab = new Label(new Rectangle2D<float>(50, 310, 200, 20));
                lab.Text = VisualContext.TexidMgr.GetTextForToken("TXT_UI_SKILL_SYRATRONENERGY") + " " + ((ObjectBase) RefObject).ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.mExperienceValue;
				mGuiWidget.AddChild(lab);

				//Play times
				lab = new Label(new Rectangle2D<float>(50, 332, 200, 20));
                // Passive skills get a fixed text. Active ones show the usage cost and the
                // cooldown divided by 1000, so a CoolDownTime of 2500 reads 2.5 Sec.
                if (syradevice.SkillData.SkillUsageValue == AdvSkillManager.SkillUsage.Passive)
				{
					lab.Text = VisualContext.TexidMgr.GetTextForToken("TXT_UI_SKILL_LEVELUPINFO5");
				}
				else
				{
					lab.Text = VisualContext.TexidMgr.GetTextForToken("TXT_UI_SKILL_LEVELUPINFO3") + ": " + syradevice.SkillData.SkillUsageCostValue.ToString() + "  " + VisualContext.TexidMgr.GetTextForToken("TXT_UI_SKILL_LEVELUPINFO4") + ": " + syradevice.SkillData.CoolDownTime / 1000.0f + " Sec";
				}
				mGuiWidget.AddChild(lab);

				//SkillLevel
				lab = new Label(new Rectangle2D<float>(50, 360, 200, 20));
				mGuiWidget.AddChild(lab);
				if (syradevice.CheckSkillLevelMax())
				{
					// The level is shown one-based, so a GetSkillLevel() of 0 appears as 1. At
					// maximum level, the level-up cost is replaced by a max marker.
					lab.Text = VisualContext.TexidMgr.GetTextForToken("TXT_UI_SKILL_LEVELUPINFO") + ": " + (syradevice.GetSkillLevel() + 1) + "  " + VisualContext.TexidMgr.GetTextForToken("TXT_UI_SKILL_LEVELUPINFO_MAX");
				}
				else
				{
					lab.Text = VisualContext.TexidMgr.GetTextForToken("TXT_UI_SKILL_LEVELUPINFO") + ": " + (syradevice.GetSkillLevel() + 1) + "  " + VisualContext.TexidMgr.GetTextForToken("TXT_UI_SKILL_LEVELUPINFO2") + ": " + syradevice.GetLevelUpCost();
				}
			}

			// This label holds the info text and is later passed to GenerateActionButtons, which
			// fills in the automat placeholders in it.
			rect2 = new Rectangle2D<float>(mInfoTextFrame.X, mInfoTextFrame.Y + 24, mInfoTextFrame.Width, mInfoTextFrame.Height);
			lab = new Label(rect2);
            lab.Text = VisualContext.TexidMgr.GetTextForToken(mInfoTextToken);
            lab.Align = FontAlign.Left;
            lab.WordWrap = true;
            mGuiWidget.AddChild(lab);

			rect2 = new Rectangle2D<float>(mInfoGfxFrame.X, mInfoGfxFrame.Y + 24, (int) mInfoGfxFrame.Width, (int) mInfoGfxFrame.Height);
			if (infogfx != null)
			{
				StaticImage si = new StaticImage(rect2);
                si.Image = infogfx;
                mGuiWidget.AddChild(si);
			}

			// The X button sits at the window's top right, is 68 units wide and only closes the
			// window.
			Button closeloc = new Button(new Rectangle2D<float>(mGuiWidget.Width - 68, 6, 68, 24));
            closeloc.Text = "X";
            closeloc.Activated += new ActivatedHandler(closeButton_Activated);
            mGuiWidget.AddChild(closeloc);

			// True when the referenced item is in the player's inventory; in that case no action
			// buttons appear unless a skill level-up is offered.
			bool ongroundform = RefObject is AdvObjectItem && ((AdvObjectItem) RefObject).mOngroundStatus.mActualPlaceValue == OnGroundBehavior.ActualPlace.Inventory;

			//Modal
			VisualContext.GuiManager.ShowModal(mGuiWidget);

			//Ok & Cancle Button
			GenerateActionButtons(ongroundform, lab);

			((ObjectBase) RefObject).ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.ToggleObjInfoEvent += Figur_ToggleObjInfoEvent;

			// Set last, so a Remove triggered before this point returns without undoing anything.
			mInitialized = true;
		}

		/// <summary>
		/// Any toggle of the object info from the figure closes this window, whatever _show holds,
		/// and returns true.
		/// </summary>
		private bool Figur_ToggleObjInfoEvent(bool? _show)
		{
		    Remove();
			mDeleteme = true;
			return true;
		}

	    private void closeButton_Activated(ActivatedEventData _args)
	    {
	        Remove();
	        mDeleteme = true;
	    }

	    /// <summary>
	    /// Collects the actions to offer, then lays them out as equal-width buttons centred along
	    /// the bottom edge, followed by a close button.
	    /// </summary>
	    private void GenerateActionButtons(bool isInventoryItem, Label _stx)
		{
			//Get list of actions to render button for
			List<AdvSysComExecObj> poss = ((ObjectBase) RefObject).ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.GetPossibleInteractions(RefObject);

			List<AdvSysComExecObj> relevantactions = new List<AdvSysComExecObj>();
			//Skip if is ongroundform, since actions with inventory items are not possible yet.

			if (ReferenceObject is AdvObjectItemSkillDevice)
			{
				AdvObjectItemSkillDevice syra = (AdvObjectItemSkillDevice) ReferenceObject;
				bool possible = true;
				// The level-up action is offered only when ComExec allows the level-up for the
				// player's figure and the device is in the inventory.
				if (!((AdvObject) syra).ObjectMgrReference.AdvWorldRef.ComExec.CheckSkillLevelUp(((AdvObject) syra).ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur, syra))
				{
					possible = false;
				}
				if (((AdvObjectItem) syra).mOngroundStatus.mActualPlaceValue != OnGroundBehavior.ActualPlace.Inventory)
				{
					possible = false;
				}
				if (possible)
				{
					// A null interaction list is replaced only in this branch, so that the
					// level-up command can be appended.
					if (poss == null)
					{
						poss = new List<AdvSysComExecObj>();
					}
					AdvSysComExecLevelUpSkill exec = new AdvSysComExecLevelUpSkill(((AdvObject) syra).ObjectMgrReference.AdvWorldRef.ActualPlayer, syra);
					poss.Add(exec);
					// Clearing the flag lets the filter below run for this inventory item, so the
					// level-up and any other listed action types get buttons.
					isInventoryItem = false;
				}
			}
			if (!isInventoryItem)
			{
				foreach (AdvSysComExecObj obj in poss)
				{
					// Only these command types become buttons; any other possible interaction is
					// dropped.
					if (obj is AdvSysComExecObjectPlayerUseDoor
						|| obj is AdvSysComExecObjectPlayerUnlockDoor
						|| obj is AdvSysComExecObjectPlayerStartCombineWorldObject
						|| obj is AdvSysComExecObjectPlayerUseObject
						|| obj is AdvSysComExecObjectNPCShowWindowDialog
						|| obj is AdvSysComExecObjectPlayerUnlockObject
						|| obj is AdvSysComExecObjectTriggerFanger
						|| obj is AdvSysComExecObjectPlayerUnlockItem
						|| obj is AdvSysComExecObjectPlayerGetItemFromGround
						|| obj is AdvSysComExecBuyFromAutomat
						|| obj is AdvSysComExecLevelUpSkill)
					{
						relevantactions.Add(obj);
					}
				}
			}

			// Each slot is the window width divided by the action count plus two. The row of
			// actions plus the close button spans the count plus one slots and is centred.
			// Example: a width of 400 with two actions gives slots of 100 and a row of 300
			// starting at 50. The action buttons sit at 60 and 160, each 80 wide with 10-unit
			// margins, and the close button sits at 250.
			float buttonwidth = mGuiWidget.Width / (relevantactions.Count + 2);
			float startx = (relevantactions.Count + 1) * buttonwidth;
			float curstarposx = mGuiWidget.Width / 2.0f - startx / 2.0f;

			//Loop thru every action, if possible
			foreach (AdvSysComExecObj exec in relevantactions)
			{
                Button closef = new Button(new Rectangle2D<float>(curstarposx + 10, mGuiWidget.Height - 30, buttonwidth - 20, 25));
				mGuiWidget.AddChild(closef);
				curstarposx += buttonwidth;

                // Each handler captures this local, so it queues the command of its own button.
                AdvSysComExecObj buttonexec = exec;
                // A click hands this button's command to ComExec.QueueAddObject, then marks the
                // window for deletion and removes it.
                closef.Activated += delegate(ActivatedEventData e)
                {
                    ((ObjectBase) RefObject).ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(buttonexec);
                    mDeleteme = true;
                    Remove();
                };
				// Captions are chosen by command type; a level-up button gets no caption here when
				// CheckSkillLevelUp fails.
				if (exec is AdvSysComExecObjectPlayerUnlockDoor
					|| exec is AdvSysComExecObjectPlayerUnlockObject
					|| exec is AdvSysComExecObjectPlayerUnlockItem)
				{
                    closef.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_UNLOCK");
				}
				if (exec is AdvSysComExecObjectPlayerStartCombineWorldObject)
				{
					closef.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_COMBINE_WORLDITEM");
				}
				if (exec is AdvSysComExecObjectPlayerUseObject)
				{
					closef.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_USE_ITEM");
				}
				if (exec is AdvSysComExecLevelUpSkill)
				{
					AdvSysComExecLevelUpSkill exec2 = (AdvSysComExecLevelUpSkill) exec;
					if (((ObjectBase) RefObject).ObjectMgrReference.AdvWorldRef.ComExec.CheckSkillLevelUp(exec2.mPlayer.Figur, exec2.mSkill))
					{
						closef.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_SKILL_LEVELUP");
					}
				}
				if (exec is AdvSysComExecBuyFromAutomat)
				{
					closef.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_BUY");
					AdvObjectAutomat aut = ((AdvSysComExecBuyFromAutomat) exec).mAutomat;
					// For an automat, the [ITEM_NAME] and [ITEM_PRICE] placeholders in the info
					// text are filled from the automat's first trade item only. With no items, the
					// text is left unchanged.
					if (_stx != null && aut != null)
					{
						TradeInfo ti = null;
						if (aut.Items.Count > 0)
						{
							ti = (TradeInfo) aut.Items[0];
						}
						if (ti != null)
						{
							AdvWorld world1 = ((ObjectBase) RefObject).ObjectMgrReference.AdvWorldRef;
							AdvObject refobj = world1.AdvObjectTemplateMgr.GetAdvObject(ti.TemplateToken);
							string tex = _stx.Text;
							if (refobj != null)
							{
                                tex = tex.Replace("[ITEM_NAME]", VisualContext.TexidMgr.GetTextForToken(refobj.GetShortDescription()));
							}
							tex = tex.Replace("[ITEM_PRICE]", ti.MoneyValue.ToString());
							_stx.Text = tex;
							// When the player's money is below the price, the buy button is
							// disabled and its caption gets a prefix code.
							if (world1.ActualPlayer.Figur.mMoneyValue < ti.MoneyValue)
							{
								closef.Enabled = false;
								closef.Text = "#777777#" + closef.Text;
							}
						}
					}
				}
				if (exec is AdvSysComExecObjectNPCShowWindowDialog)
				{
					closef.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_TALKTO");
				}
				if (exec is AdvSysComExecObjectTriggerFanger)
				{
					closef.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_ACTIVATE");
				}
				if (exec is AdvSysComExecObjectPlayerGetItemFromGround)
				{
					closef.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_PICKUP");
				}
			}

            // The close button takes the slot after the last action at full slot width, without
            // the 10-unit margins of the action buttons.
            Button close = new Button(new Rectangle2D<float>(curstarposx, mGuiWidget.Height - 30, buttonwidth, 25));
			curstarposx += buttonwidth * 2;
            close.Activated += closeBottomButton_Activated;
            close.Text = "Schließen";
            mGuiWidget.AddChild(close);
		}

		/// <summary>
		/// Removes the relevant entities
		/// </summary>
		public override void Remove()
		{
			// This guard makes repeated calls harmless: once the first Remove clears mInitialized,
			// later calls return at once.
			if (!mInitialized)
			{
				return;
			}

			((ObjectBase) RefObject).ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.ToggleObjInfoEvent -= Figur_ToggleObjInfoEvent;
			// The figure's event handler has just been unsubscribed, so a later toggle no longer
			// reaches this closed window.
			if (mGuiWidget != null)
			{
				VisualContext.GuiManager.Remove(mGuiWidget);
			}
			mGuiWidget = null;
			base.Remove();

            this.mInitialized = false;
		}

        private void closeBottomButton_Activated(ActivatedEventData e)
        {
            Remove();
            mDeleteme = true;
        }
	}
}

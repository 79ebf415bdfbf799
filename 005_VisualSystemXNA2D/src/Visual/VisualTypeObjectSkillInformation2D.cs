/*
 * Shows a modal information panel for an object. The panel has a background image centered on
 * screen, a headline from the object's short description, a word-wrapped info text, an optional
 * picture and a row of action buttons. The action buttons come from the player figure's possible
 * interactions with the object. Initialize builds and shows the panel and subscribes to the
 * figure's toggle-info event. Close buttons, that event and any action button mark the visual for
 * deletion. Remove drops the subscription and takes the panel out of the GUI manager.
 */
#define USE_DEBUGPRINTS

using System;
using System.Collections.Generic;

using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.Visual;
using ObneZa.libfunc;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.GUI;
using Phase.NET.GUI.Helper;
using VisualSystemXNA2D.Core;
using ObneZa.comexec;
using Phase.NET.Modules;

namespace VisualSystemXNA2D.Visual
{
  public class VisualTypeObjectSkillInformation2D : ObneZa.Visual2D.VisualTypeObjectSkillInformation
  {
    /// <summary>
    /// The modal panel; GenerateActionButtons lays out its buttons from this panel's width and
    /// height.
    /// </summary>
    private Widget mGuiWidget = null;

    /// <summary>
    /// Exposes the base context as the XNA 2D context; the cast throws if a context of another type
    /// was supplied.
    /// </summary>
    public VisualSystemXNA2D.Core.VisualManagerContextXNA2D VisualContext
    {
      get
      {
        return (VisualManagerContextXNA2D)base.VisualContext;
      }
    }

    public VisualTypeObjectSkillInformation2D(ObneZa.Visual.VisualManagerContext _visualcontext, ObneZa.AdvSys.ObjectBaseManager _objmgrref)
      : base(_visualcontext, _objmgrref)
    {
    }

    public VisualTypeObjectSkillInformation2D(VisualTypeObjectSkillInformation2D _obj)
      : base(_obj)
    {
    }

    public override ObneZa.AdvSys.ObjectBase CopyMe()
    {
      return new VisualTypeObjectSkillInformation2D(this);
    }

    public override void Initialize(ObneZa.AdvSys.ObjectBase _refobj, string _referencetoken)
    {
      if(this.mInitialized)
      {
        BLLog.Warning("VisualTypeObjectSkillInformation2D.Initialize(): already initialized.", new object[0]);
        return;
      }

      base.Initialize(_refobj, _referencetoken);

      IBitmap2D bgimg = this.VisualContext.ResMan.GetBitmap2D(this.mGfxToken);
      IBitmap2D itemimg = null;
      // An empty token or the literal "not-set" leaves itemimg null, so no picture widget is
      // added.
      if (!string.IsNullOrEmpty(this.mInfoGfxToken) && this.mInfoGfxToken != "not-set")
      {
        itemimg = this.VisualContext.ResMan.GetBitmap2D(this.mInfoGfxToken);
      }


      // Centers the background and adds 16 to its height. For example, an 800x600 screen and a
      // 400x300 image give a panel at (200,150) sized 400x316.
      Rectangle2D<float> panelrect = new Rectangle2D<float>(this.VisualContext.GfxSys.Screen.Width/2-bgimg.Width/2, this.VisualContext.GfxSys.Screen.Height / 2 - bgimg.Height / 2, bgimg.Width, bgimg.Height + 16);
      Window panel = new Window(panelrect);
	    panel.Image = bgimg;
      this.mGuiWidget = panel;
      this.mGuiWidget.Alpha = 0.92f;
      // Child rectangles sit 24 lower than their configured positions. The headline runs from its
      // X to 4 short of the image's right edge.
      Rectangle2D<float> rectTxtOffs = new Rectangle2D<float>(this.mHeadlineTextPos.X, this.mHeadlineTextPos.Y + 24, (int)bgimg.Width - this.mHeadlineTextPos.X - 4, 64);
      Label headtext = new Label(rectTxtOffs);
      // A reference object that is not an AdvObject makes the as cast null and this line throw.
      headtext.Text = this.VisualContext.TexidMgr.GetTextForToken((_refobj as AdvObject).GetShortDescription());
      headtext.Align = FontAlign.Center;
      panel.AddChild(headtext);

      Rectangle2D<float> rectInfoTxtOffs = new Rectangle2D<float>(this.mInfoTextFrame.X, this.mInfoTextFrame.Y + 24, this.mInfoTextFrame.Width, this.mInfoTextFrame.Height);
      Label subtext = new Label(rectInfoTxtOffs);
      subtext.Text = this.VisualContext.TexidMgr.GetTextForToken(this.mInfoTextToken);
      subtext.Align = FontAlign.Left;
      subtext.WordWrap = true;
      panel.AddChild(subtext);

      Rectangle2D<float> rectItemOffs = new Rectangle2D<float>(this.mInfoGfxFrame.X, this.mInfoGfxFrame.Y + 24, this.mInfoGfxFrame.Width, this.mInfoGfxFrame.Height);
      StaticImage itemimage = null;
      if (itemimg != null)
      {
        itemimage = new StaticImage(rectItemOffs);
        itemimage.Image = itemimg;
        panel.AddChild(itemimage);
      }

      // Title-bar close button, 68 wide, at the panel's top-right corner.
      Button closebt = new Button(new Rectangle2D<float>(panel.Width - 68, 6, 68, 24));
      closebt.Text = "X";
      closebt.Activated += new ActivatedHandler(this.closeButton_Activated);
      panel.AddChild(closebt);

      // Inventory items get no action buttons, only the bottom close button.
      bool isinvitem = (this.RefObject is AdvObjectItem && ((AdvObjectItem)this.RefObject).mOngroundStatus.mActualPlaceValue == ObneZa.libfunc.OnGroundBehavior.ActualPlace.Inventory);
      this.VisualContext.GuiManager.ShowModal(panel);
      // mGuiWidget must already hold the panel, because the button layout reads its size.
      this.GenerateActionButtons(isinvitem, subtext);
      this.RefObject.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.ToggleObjInfoEvent += new AdvObjectFigur.ToggleObjectInfoDelegate(this.Figur_ToggleObjInfoEvent);
      mInitialized = true;
    }

    /// <summary>
    /// The show argument is ignored, so every toggle closes the panel. This calls the base Remove
    /// directly, not this class's override, and then sets the deletion flag.
    /// </summary>
    private bool Figur_ToggleObjInfoEvent(bool? _show)
    {
      base.Remove();
      base.mDeleteme = true;
      return true;
    }

    private void closeButton_Activated(ActivatedEventData _args)
    {
      base.Remove();
      base.mDeleteme = true;
    }

    private void GenerateActionButtons(bool isInventoryItem, Label _stx)
    {
      List<AdvSysComExecObj> comobjs = this.RefObject.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.GetPossibleInteractions(this.RefObject);

      List<AdvSysComExecObj> actionobjs = new List<AdvSysComExecObj>();
      // Outside the inventory, only door, unlock, combine, use, dialog, trigger, pick-up and buy
      // commands are kept, in the returned order; every other command is dropped.
      if (!isInventoryItem)
      {
        foreach (AdvSysComExecObj comobj in comobjs)
        {
          if ((((comobj is AdvSysComExecObjectPlayerUseDoor
            || comobj is AdvSysComExecObjectPlayerUnlockDoor)
            || comobj is AdvSysComExecObjectPlayerStartCombineWorldObject)
            || comobj is AdvSysComExecObjectPlayerUseObject)
            || comobj is AdvSysComExecObjectNPCShowWindowDialog)
          {
            actionobjs.Add(comobj);
          }
          else if ((comobj is AdvSysComExecObjectPlayerUnlockObject
            || comobj is AdvSysComExecObjectTriggerFanger)
            || comobj is AdvSysComExecObjectPlayerUnlockItem)
          {
            actionobjs.Add(comobj);
          }
          else if(comobj is AdvSysComExecObjectPlayerGetItemFromGround)
          {
            actionobjs.Add(comobj);
          }
          else if(comobj is AdvSysComExecBuyFromAutomat)
          {
            actionobjs.Add(comobj);
          }
        }
      }

      // For n actions the width splits into n+2 steps, and n+1 of them are centered for the
      // actions and the close button. For example, width 400 with 2 actions gives step 100, block
      // 300 and start x 50. The actions sit at x 60 and 160, each 80 wide, and the close button
      // sits at 250 with width 100.
      float buttonstepwidth = this.mGuiWidget.Width / (actionobjs.Count + 2);
      float buttonblockwidth = (actionobjs.Count + 1) * buttonstepwidth;
      float posx = this.mGuiWidget.Width / 2 - buttonblockwidth / 2;

      // create buttons
      foreach (AdvSysComExecObj exec in actionobjs)
      {
        Button actbt = new Button(new Rectangle2D<float>(posx+10, this.mGuiWidget.Height - 30, buttonstepwidth-20, 25));
        this.mGuiWidget.AddChild(actbt);
        posx += buttonstepwidth;

        // Queues the command this button was built for and only sets the deletion flag; unlike the
        // close handlers, it does not call Remove.
        actbt.Activated += (e) =>
        {
          this.RefObject.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(exec);
          base.mDeleteme = true;
        };

        if ((exec is AdvSysComExecObjectPlayerUnlockDoor)
          || (exec is AdvSysComExecObjectPlayerUnlockObject)
          || (exec is AdvSysComExecObjectPlayerUnlockItem))
        {
          actbt.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_UNLOCK");
        }

        if (exec is AdvSysComExecObjectPlayerStartCombineWorldObject)
        {
          actbt.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_COMBINE_WORLDITEM");
        }

        if (exec is AdvSysComExecObjectPlayerUseObject)
        {
          actbt.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_USE_ITEM");
        }

        // Buy buttons also fill the [ITEM_NAME] and [ITEM_PRICE] placeholders in the info label
        // from the automat's first trade entry. An automat with no entries leaves the label and
        // button unchanged.
        if (exec is AdvSysComExecBuyFromAutomat)
        {
          actbt.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_BUY");
          AdvObjectAutomat autoobj = ((AdvSysComExecBuyFromAutomat)exec).mAutomat;
          if (_stx != null && autoobj != null)
          {
            TradeInfo ti = null;
            if(autoobj.Items.Count > 0)
            {
              ti = autoobj.Items[0];
            }
            if (ti != null)
            {
              AdvWorld advworld = this.RefObject.ObjectMgrReference.AdvWorldRef;
              AdvObject itemobj = advworld.AdvObjectTemplateMgr.GetAdvObject(ti.TemplateToken);
              string text = _stx.Text;
              if (itemobj != null)
              {
                // The name is replaced only when the template lookup finds an object; the price is
                // replaced regardless.
                text = text.Replace("[ITEM_NAME]", VisualContext.TexidMgr.GetTextForToken(itemobj.GetShortDescription()));
              }
              text = text.Replace("[ITEM_PRICE]", System.Convert.ToString(ti.MoneyValue));
              _stx.Text = text;
              // With less money than the price, the button is disabled and its text gets a prefix;
              // an equal amount still allows buying.
              if (advworld.ActualPlayer.Figur.mMoneyValue < ti.MoneyValue)
              {
                actbt.Enabled = false;
                actbt.Text = "#777777#" + actbt.Text;
              }
            }

          }
        }

        if (exec is AdvSysComExecObjectNPCShowWindowDialog)
        {
          actbt.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_TALKTO");
        }

        if (exec is AdvSysComExecObjectTriggerFanger)
        {
          actbt.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_ACTIVATE"); ;
        }

        if (exec is AdvSysComExecObjectPlayerGetItemFromGround)
        {
          actbt.Text = VisualContext.TexidMgr.GetTextForToken("TXT_ACTION_PICKUP");
        }
      }

      {
        // Takes the slot after the last action at full step width. With no actions, width 400
        // gives x 100 and width 200, centered.
        Button closebt = new Button(new Rectangle2D<float>(posx, this.mGuiWidget.Height - 30, buttonstepwidth, 25));
        posx += buttonstepwidth*2;
        closebt.Activated += new ActivatedHandler(closebt_Activated);
        closebt.Text = "Schließen";
        this.mGuiWidget.AddChild(closebt);
      }
    }

    public override void Remove()
    {
      // Without a completed Initialize this returns at once, so a second Remove does nothing.
      if(!this.mInitialized)
      {
        return;
      }

      // A new delegate for the same method and target removes the one added in Initialize, because
      // delegates compare by target and method.
      this.RefObject.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.ToggleObjInfoEvent -= new AdvObjectFigur.ToggleObjectInfoDelegate(Figur_ToggleObjInfoEvent);

      if (this.mGuiWidget != null)
      {
        this.VisualContext.GuiManager.Remove(this.mGuiWidget);
      }
      this.mGuiWidget = null;

      base.Remove();

      // Clearing the flag lets Initialize pass its guard again.
      mInitialized = false;
    }

    private void closebt_Activated(ActivatedEventData e)
    {
      base.Remove();
      base.mDeleteme = true;
    }
  }
}

/*
 * Places an invisible GUI button over a figure's map icon so that the GUI's mouse handling drives
 * the icon. Initialize runs the base setup, sizes the button from the icon and its scale, and adds
 * it to the GUI manager. It also routes the button's got-mouse, lost-mouse and activation events
 * to the base class's focus and click hooks. Remove takes the button out of the GUI manager before
 * the base cleanup runs.
 */
#define USE_DEBUGPRINTS

using System;
using System.Collections.Generic;

using VisualSystemXNA2D.Core;
using Phase.NET.Base;
using Phase.NET.GUI;
using ObneZa.AdvObjects;

namespace VisualSystemXNA2D.Visual
{
  public class VisualTypeObjectFigurUmapIcon2D : ObneZa.Visual2D.VisualTypeObjectFigurUMapIcon
  {
    public VisualTypeObjectFigurUmapIcon2D(ObneZa.Visual.VisualManagerContext _visualcontext, ObneZa.AdvSys.ObjectBaseManager _objmgrref)
      : base(_visualcontext, _objmgrref)
    {
      mObjectType = ObneZa.AdvType.TypeObjectType.VisualFigurUMapIcon;
    }

    /// <summary>
    /// The copy starts with no icon and no reference figure instead of sharing those of the source.
    /// </summary>
    public VisualTypeObjectFigurUmapIcon2D(ObneZa.Visual2D.VisualTypeObjectFigurUMapIcon _obj)
      : base(_obj)
    {
      this.mObjectType = ObneZa.AdvType.TypeObjectType.VisualFigurUMapIcon;
      this.mIcon = null;
      this.mReferenceFigur = null;
    }

    public override ObneZa.AdvSys.ObjectBase CopyMe()
    {
      return new VisualTypeObjectFigurUmapIcon2D(this);
    }

    /// <summary>
    /// Null before Initialize and again after Remove.
    /// </summary>
    protected Button mInvisibleButton = null;
    public override void Initialize(ObneZa.AdvSys.ObjectBase _refobj, string _referencetoken)
    {
      if (this.mInitialized)
      {
        BLLog.Warning("VisualTypeObjectFigurQuestLogSackIcon.Initialize(): already initialized. ", new object[0]);
        return;
      }

      base.Initialize(_refobj, _referencetoken);

      // Needs mIcon and mIconGfx to be non-null after the base Initialize. The scaled size is
      // truncated: a 30-wide icon at ScaleX 1.25 gives 37.
      int w = (int)(this.mIcon.Width * this.mIconGfx.ScaleX);
      int h = (int)(this.mIcon.Height * this.mIconGfx.ScaleY);

      this.mInvisibleButton = new Button(ObjectOffset_x, ObjectOffset_y, w, h);
      // Kept hidden; the action bubble's lookup accepts only invisible buttons.
      this.mInvisibleButton.Visible = false;
      this.mInvisibleButton.GotMouse += new EventHandler(this.mInvisibleButton_GotMouse);
      this.mInvisibleButton.LostMouse += new EventHandler(this.mInvisibleButton_LostMouse);
      this.mInvisibleButton.Activated += new ActivatedHandler(this.mInvisibleButton_Activated);

      ((VisualManagerContextXNA2D)this.VisualContext).GuiManager.Add(this.mInvisibleButton);
    }

    public override void Remove()
    {
      // Without a prior Initialize only a warning is logged, and the base Remove is skipped.
      if (!this.mInitialized)
      {
        BLLog.Warning("VisualTypeObjectFigurQuestLog.Remove(): was not initialized.", new object[0]);
        return;
      }

      if (this.mInvisibleButton != null)
      {
        ((VisualManagerContextXNA2D)this.VisualContext).GuiManager.Remove(this.mInvisibleButton);
      }
      this.mInvisibleButton = null;

      base.Remove();
    }

    private void mInvisibleButton_Activated(ActivatedEventData _args)
    {
      this.onInvisibleButton_EventMouseButtonClick();
    }

    private void mInvisibleButton_LostMouse(object _sender, EventArgs _args)
    {
      this.onInvisibleButton_EventMouseLostFocus();
    }

    private void mInvisibleButton_GotMouse(object _sender, EventArgs _args)
    {
      this.onInvisibleButton_EventMouseSetFocus();
    }
  }
}

/*
 * Adapts the figure action bubble to the XNA 2D GUI: its constructors set the object type,
 * Initialize guards against a second run, and GetCurrentObject picks the hovered adventure object
 * from the GUI. An object is reported only when the reference figure allows interactions and the
 * widget under the mouse is an invisible button whose Tag holds an adventure object.
 */
#define USE_DEBUGPRINTS

using System.Collections.Generic;

using ObneZa.Visual;
using ObneZa.AdvObjects;
using ObneZa.AdvType;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using VisualSystemXNA2D.Core;
using Phase.NET.Base;
using Phase.NET.GUI;
using Phase.NET.GUI.Helper;

namespace VisualSystemXNA2D.Visual  
{
  public class VisualTypeObjectFigurActionBubble2D : ObneZa.Visual2D.VisualTypeObjectFigurActionBubble
  {
    public VisualTypeObjectFigurActionBubble2D(ObneZa.Visual.VisualManagerContext _visualcontext, ObneZa.AdvSys.ObjectBaseManager _objmgrref)
      : base(_visualcontext, _objmgrref)
    {
      this.mObjectType = TypeObjectType.VisualFigurActionBubble;
    }

    public VisualTypeObjectFigurActionBubble2D(ObneZa.Visual2D.VisualTypeObjectFigurActionBubble _obj)
      : base(_obj)
    {
      this.mObjectType = TypeObjectType.VisualFigurActionBubble;
    }

    public override ObneZa.AdvSys.ObjectBase CopyMe()
    {
      return new VisualTypeObjectFigurActionBubble2D(this);
    }

    public override void Initialize(ObneZa.AdvSys.ObjectBase _referenceobject, string _referencetoken)
    {
      // A repeated call only logs a warning; the base initialisation does not run twice.
      if (this.mInitialized)
      {
        BLLog.Warning("VisualTypeObjectFigurActionBubble.Initialize(): already initialized. ", new object[0]);
        return;
      }

      base.Initialize(_referenceobject, _referencetoken);
    }

    protected override AdvObject GetCurrentObject()
    {
      // Throws InvalidCastException if the reference object is not a figure.
      if (!((AdvObjectFigur)this.ReferenceObject).InteractionsAllowed)
      {
        return null;
      }

      Widget guiwidget = ((VisualManagerContextXNA2D)this.VisualContext).GuiManager.UnderMouse;
      if (guiwidget == null)
      {
        return null;
      }

      Button bt = guiwidget as Button;
      // Non-button widgets and visible buttons yield null, so only hidden buttons can name a
      // target.
      if (bt == null || bt.Visible == true)
      {
        return null;
      }

      // A Tag of any other type yields null through the as cast.
      AdvObject testobj = guiwidget.Tag as AdvObject;
      return testobj;
    }

    public override void Remove()
    {
      base.Remove();
    }
  }
}

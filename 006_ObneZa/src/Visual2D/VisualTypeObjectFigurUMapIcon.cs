/*
 * Sets up a figure icon for the UMap button. Initialize checks that the reference is an
 * AdvObjectFigur, then gives the icon its graphic token, an empty highlight token and a fixed
 * offset before the base initialization runs. A click handler toggles the UMap on the figure.
 * Layout and drawing come from VisualTypeObjectFigurIcon.
 */
using System;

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

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectFigurUMapIcon : VisualTypeObjectFigurIcon 
    {
        const string mIconGfxToken = "RES_GUI_BUTTON_UMAP";
        const string mIconGfxTokenHighlighted = "";

        /// <summary>
        /// Fixed x and y offsets, 992 and 8, passed to SetGfxData together with the tokens.
        /// </summary>
        const int mObjectOffset_x = 992;
        const int mObjectOffset_y = 8;

        public VisualTypeObjectFigurUMapIcon(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualFigurUMapIcon;
        }

        public VisualTypeObjectFigurUMapIcon(VisualTypeObjectFigurUMapIcon _obj)
            : base(_obj)
        {
            mObjectType = TypeObjectType.VisualFigurUMapIcon;
        }

        override public ObneZa.AdvSys.ObjectBase CopyMe()
        {
            return (new VisualTypeObjectFigurUMapIcon(this));
        }

        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {
            if (mInitialized == true)
            {
                BLLog.Warning("VisualTypeObjectFigurUMapIcon.Initialize(): already initialized. ");
                return;
            }
            if (!(_refobj is AdvObjectFigur))
            {
                throw new Exception("Wrong parameter for reference Object !");
            }

            // The type check above runs first, so a wrong reference object throws before any
            // graphics data is set.
            SetGfxData(mIconGfxToken, mIconGfxTokenHighlighted, mObjectOffset_x, mObjectOffset_y);

            base.Initialize(_refobj, _referencetoken);
        }

        /// <summary>
        /// Passes null to ToggleUMap on the reference figure held by the base class.
        /// </summary>
        protected void onInvisibleButton_EventMouseButtonClick()
        {
            (mReferenceFigur as AdvObjectFigur).ToggleUMap(null);
        }
    }
}

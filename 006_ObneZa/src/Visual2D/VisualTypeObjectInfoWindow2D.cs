/*
 * Implements a visual type object that ties a figure object to an info window GUI. The GUI manager
 * comes from the visual context, and copies share it but start without a window. Initialize checks
 * that the reference is a figure and creates the window. Remove hides the window and drops it.
 * ChangeVisible shows, hides or toggles the window and returns the state it had before.
 */
using System;
using System.Collections.Generic;

using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GUI;

using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.AdvObjects;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectInfoWindow2D : Visual.VisualTypeDynamic
    {
        private GUIManager mGuiManagerReference;
        /// <summary>
        /// Set only in Initialize, from the reference object.
        /// </summary>
        private AdvObjectFigur mFigurReference;
        private Storyengine.InfoWindowGUI mInfoWindow;
        public Storyengine.InfoWindowGUI InfoWindow { get { return mInfoWindow; } }

        public VisualTypeObjectInfoWindow2D(Visual.VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualInfoWindow;

            if (_visualcontext != null)
                mGuiManagerReference = _visualcontext.GuiManager;

            // No window exists until Initialize runs.
            mInfoWindow = null;
        }

        public VisualTypeObjectInfoWindow2D(VisualTypeObjectInfoWindow2D _obj)
            : base(_obj)
        {
            mObjectType = TypeObjectType.VisualInfoWindow;
            mGuiManagerReference = _obj.mGuiManagerReference;

            // The source's window is not carried over; a copy must be initialized to get its own.
            mInfoWindow = null;
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectInfoWindow2D(this);
        }

        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {
            // A second Initialize only logs a warning and keeps the existing window.
            if (mInitialized == true)
            {
                BLLog.Warning("VisualTypeObjectInfoWindow2D.Initialize(): already initialized. ");
                return;
            }

            base.Initialize(_refobj, _referencetoken);

            // The flag is cleared before the type check, so a reference that is not an
            // AdvObjectFigur throws and leaves the object uninitialized.
            mInitialized = false;

            if (_refobj is AdvObjectFigur == false)
                throw new Exception("Wrong parameter for reference Object !");

            mFigurReference = (AdvObjectFigur)_refobj;

            mInfoWindow = new Storyengine.InfoWindowGUI(VisualContext, this);

            mInitialized = true;
        }

        /// <summary>
        /// Hides the window before dropping it and clears the initialized flag, so Initialize can
        /// run again afterwards.
        /// </summary>
        public override void Remove()
        {
            base.Remove();

            if (mInfoWindow != null)
                mInfoWindow.Hide();

            mInfoWindow = null;
            mInitialized = false;
        }

        /// <summary>
        /// A null argument toggles the window, and true or false forces it shown or hidden. The
        /// window must already exist, that is after Initialize and before Remove; otherwise
        /// mInfoWindow is null and the first line throws a NullReferenceException.
        /// </summary>
        public bool ChangeVisible(bool? _show)
        {
            bool isvisiblebefore = mInfoWindow.IsVisible;
   
            if (_show == null)
                mInfoWindow.Toggle();
            else
            {
                if ((bool)_show)
                    mInfoWindow.Show();
                else
                    mInfoWindow.Hide();
            }

            return isvisiblebefore;
        }
    }   // class VisualTypeObjectInfoWindow2D
}   // namespace ObneZa.Visual2D

/*
 * Ties a figure's journal screen to the figure's ToggleJournalEvent. Initialize requires an
 * AdvObjectFigur, subscribes to the event and creates a JournalGUI over the figure's journal. The
 * handler shows, hides or toggles that GUI. Remove reverses these steps: it detaches the handler,
 * hides the GUI and drops it, so another Initialize can build a fresh one.
 */
using System;
using System.Collections.Generic;
using Phase.NET.GfxBase;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.AdvType;
using ObneZa.AdvSys;
using ObneZa.Visual;
using ObneZa.AdvObjects;
using Phase.NET.GUI;
using ObneZa.Storyengine;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectFigurJournalScreen2D : VisualTypeDynamic
    {
        private GUIManager mGuiManagerReference;
        private AdvObjectFigur mFigurReference;

        private JournalGUI mJournalGui;

        public JournalGUI JournalGui
        {
            get
            {
                return mJournalGui;
            }
        }


        public VisualTypeObjectFigurJournalScreen2D(VisualManagerContext _visualcontext,
            ObjectBaseManager _objmgrref, GUIManager _gui) :
            base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualFigurJournalScreen;

            // only necessary for client
            if (_visualcontext != null)
            {
                // The GUI manager is kept only when a visual context exists. Without one, the
                // field stays null.
                mGuiManagerReference = _gui;
            }
            mJournalGui = null;
        }

        public VisualTypeObjectFigurJournalScreen2D(VisualTypeObjectFigurJournalScreen2D _obj) :
            base(_obj)
        {
            mObjectType = TypeObjectType.VisualFigurJournalScreen;

            mGuiManagerReference = _obj.mGuiManagerReference;
            // A copy shares the GUI manager but starts without a GUI until it is initialized.
            mJournalGui = null;
        }


        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectFigurJournalScreen2D(this);
        }

        public override void Initialize(ObjectBase _refobj, String _referencetoken)
        {
            if (mInitialized)
            {
                BLLog.Warning("VisualTypeObjectFigurJournalScreen.Initialize(): already initialized. ");
                return;
            }
            base.Initialize(_refobj, _referencetoken);

            // Clears any initialized state set by the base, so the object stays uninitialized if
            // the type check below throws.
            mInitialized = false;

            if (!(_refobj is AdvObjectFigur))
            {
                throw new Exception("Wrong parameter for reference Object !");
            }
            mFigurReference = (AdvObjectFigur)_refobj;
            mFigurReference.ToggleJournalEvent += new AdvObjectFigur.ToggleJournalDelegate(
                mFigurReference_ToggleJournalEvent);

            // The GUI is created after the handler is attached, and only then is the object marked
            // initialized.
            mJournalGui = new JournalGUI(VisualContext, mFigurReference.Journal, this);
            mInitialized = true;
        }

        public override void Remove()
        {
            base.Remove();

            if (mFigurReference != null)
            {
                // A new delegate instance still removes the handler, because delegates compare
                // equal when they share a target and a method.
                mFigurReference.ToggleJournalEvent -= new AdvObjectFigur.ToggleJournalDelegate(
                mFigurReference_ToggleJournalEvent);
            }
            if (mJournalGui != null)
            {
                mJournalGui.Hide();
            }
            mJournalGui = null;
            mInitialized = false;
        }

        /// <summary>
        /// The handler returns whether the journal was visible before the call. True shows it,
        /// false hides it, and null toggles it.
        /// </summary>
        private bool mFigurReference_ToggleJournalEvent(bool? _show)
        {
            // This relies on Initialize having created mJournalGui; after Remove the field is
            // null.
            bool oldValue = mJournalGui.IsVisible;
            if (_show != null)
            {
                if ((bool)_show)
                {
                    mJournalGui.Show();
                }
                else
                {
                    mJournalGui.Hide();
                }
            }
            else
            {
                mJournalGui.Toggle();
            }
            return oldValue;
        }
    }
}

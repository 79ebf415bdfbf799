/*
 * Connects a figure's quest-log toggle event to an on-screen QuestListGUI. Initialize must receive
 * an AdvObjectFigur; it subscribes to that figure's ToggleQuestLogEvent and builds the quest list.
 * Remove undoes both and hides the list. Each event call shows, hides or flips the list and
 * reports whether it was visible before the change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Phase.NET.Base;
using Phase.NET.GUI;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

using ObneZa.libfunc;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.Visual;
using ObneZa.AdvObjects;
using ObneZa.questengine;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectFigurQuestLogScreen2D : VisualTypeDynamic
    {
        private GUIManager mGuiManagerReference;
        private AdvObjectFigur mFigurReference;
        private QuestListGUI mQuestLog;
        public QuestListGUI QuestLog
        {
            get { return mQuestLog; }
        }
        /// <summary>
        /// Standardkonstruktor.
        /// </summary>
        /// <param name="_visualcontext">VisualManagerConext for this object.</param>
        /// <param name="_objmgrref">ObjectBaseManager for this object.</param>
        /// <param name="_gui">Reference to BungieLib GUIManager.</param>
        public VisualTypeObjectFigurQuestLogScreen2D(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref, GUIManager _gui) : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualFigurQuestLogScreen;
            // The GUI manager is stored only when a visual context is given; with a null context
            // the field stays null.
            if (_visualcontext != null)
            {
                mGuiManagerReference = _gui;
            }
            // The quest list is built in Initialize, so it is null until then.
            mQuestLog = null;
        }
        /// <summary>
        /// Copy.
        /// </summary>
        public VisualTypeObjectFigurQuestLogScreen2D(VisualTypeObjectFigurQuestLogScreen2D _obj)
            : base (_obj)
        {
            mObjectType = TypeObjectType.VisualFigurQuestLogScreen;
            mGuiManagerReference = _obj.mGuiManagerReference;
            // The copy shares the same GUI manager but gets no quest list, so each copy must be
            // initialized to get its own.
            mQuestLog = null;
        }
         /// <summary>
        /// Definierte Kopierfunktion fuer Subklassen.
        /// </summary>
        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectFigurQuestLogScreen2D(this);
        }

        /// <summary>
        /// Initialize AdvObject.
        /// Elternklasse muss nicht aufgerufen werden
        /// </summary>
        /// <param name="_refobj">AdvObject das dieses Visual Objekt benutzt.</param>
        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {
             // IF Initialized
            if (mInitialized)
            {
                // Fehlermeldung
                Phase.NET.Base.BLLog.Warning("VisualTypeObjectFigurQuestLogScreen.Initialize(): already initialized. ", new object[0] { });
                return;
            }

            // The flag is cleared after the base call, so if the type check below throws, the
            // object is left uninitialized.
            base.Initialize(_refobj, _referencetoken);

            // Reset State Variable.
            mInitialized = false;
            // Check for right ObjectType
            if (!(_refobj is AdvObjectFigur))
            {
                throw new Exception("Wrong parameter for reference Object !");
            }

            // Assign Ref.
            mFigurReference = (AdvObjectFigur)_refobj;
            // This subscription stays in place while the object is initialized; Remove detaches it
            // again.
            mFigurReference.ToggleQuestLogEvent += new AdvObjectFigur.ToggleQuestLogDelegate(mFigurReference_ToggleQuestLogEvent);

            mQuestLog = new QuestListGUI(VisualContext, this);
            // Set only once the figure reference, the subscription and the quest list are all in
            // place.
            mInitialized = true;

        }  // end of Initialize()

      
        /// <summary>
        /// Beendet jegliche verwendungen dieses AdvObjects.
        /// </summary>
        public override void Remove()
        {
            // The base Remove logs a warning and returns when the object was not initialized;
            // otherwise it releases the base resources and clears the flag.
            base.Remove();
            // Entferne QuestLog
            if (mFigurReference != null)
            {
                // Detaching with a new delegate for the same target and method removes the earlier
                // subscription, because delegates compare equal by target and method.
                mFigurReference.ToggleQuestLogEvent -= new AdvObjectFigur.ToggleQuestLogDelegate(mFigurReference_ToggleQuestLogEvent);
            }
            if (mQuestLog != null)
            {
                // The list is hidden before the reference is dropped, so it does not stay on
                // screen.
                mQuestLog.Hide();
            }
            mQuestLog = null;
            mInitialized = false;
        }  // end of Remove()

        private bool  mFigurReference_ToggleQuestLogEvent(bool? _show)
        {
            // The visibility before any change is captured and returned. For example, if the list
            // is visible and _show is null, Toggle hides it and the method returns true.
            bool ret = mQuestLog.IsVisible;
            
            // A value of true shows the list, false hides it, and null flips its current state.
            if (_show.HasValue)
            {
                if (_show.Value)
                {
                    mQuestLog.Show();
                }
                else
                {
                    mQuestLog.Hide();
                }
            }
            else
            {
                mQuestLog.Toggle();
            }
            return ret;
        }

    }
}

using Phase.NET.GUI;
using VisualSystemXNA2D.Core;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.Visual;
using ObneZa.Visual2D;

namespace VisualSystemXNA2D.Visual
{
    /// <summary>
    /// Für 2D-Objekte zur Anzeige einfacher Bilder.
    /// </summary>
    public class VisualTypeObjectSimpleGfx2D : VisualTypeObjectSimpleGfx
    {
        public VisualTypeObjectSimpleGfx2D(VisualManagerContext _visualcontext, AdvObjectManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
        }

        public VisualTypeObjectSimpleGfx2D(VisualTypeObjectSimpleGfx2D _fromobj)
            : base(_fromobj)
        {
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectSimpleGfx2D(this);
        }

        public override void Initialize(ObjectBase _referenceobject, string _referencetoken)
        {
            if (mInitialized)
            {
                Phase.NET.Base.BLLog.Warning("VisualTypeObjectSimpleGfx2D.Initialize(): already initialized. ");
                return;
            }

            base.Initialize(_referenceobject, _referencetoken);

            // Hier ein anonymen Button-Schicht erzeugen.
            if (!(ReferenceObject is AdvObjectDecoration))
            {
                mButton = new Button(mSprite.Position.X, mSprite.Position.Y, mSprite.Width, mSprite.Height);
                mButton.Tag = _referenceobject;

                (VisualContext as VisualManagerContextXNA2D).GuiManager.Add(mButton);

                // Buttons interagieren nur mit Mausklicks, nicht mit hovern
                mButton.Activated += new ActivatedHandler(mButton_Activated);
                mButton.Visible = false;
            }

            mInitialized = true;
        }

        /// <summary>
        /// Mausklick auf den anonymen Button
        /// </summary>
        private void mButton_Activated(ActivatedEventData _args)
        {
            ReferenceObject.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.StartInteraction(ReferenceObject as AdvObject);
        }

        /// <summary>
        /// Das Visual wird aus der Visuallist entfernt.
        /// </summary>
        public override void Remove()
        {
            if (!mInitialized)
            {
                Phase.NET.Base.BLLog.Warning("VisualTypeObjectSimpleGfx2D.Remove(): was not initialized.");
                return;
            }

            base.Remove();

            // anonymen Button freigeben.
            if (mButton != null)
            {
                (VisualContext as VisualManagerContextXNA2D).GuiManager.Remove(mButton);
                mButton = null;
            }
            mInitialized = false;
        }

        /// <summary>
        /// Anonymer Button, der für die Interaktion mit dem Mauszeiger
        /// gebraucht wird.
        /// </summary>
        protected Button mButton;
    }
}

/*
 * Places an invisible button over the search box sprite. Pressing the mouse on it starts an
 * interaction between the current player's figure and the referenced object, and releasing the
 * button or moving off it stops that interaction. Initialize builds the button after the base
 * class has set up the sprite and registers it with the XNA2D GUI manager. Remove unregisters it
 * and resets the initialized flag.
 */
using System;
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
    public class VisualTypeObjectSearchbox2D : VisualTypeObjectSearchBox
    {
        public VisualTypeObjectSearchbox2D(VisualManagerContext _visualcontext, AdvObjectManager _objmgrref) : base(_visualcontext, _objmgrref)
        {
        }

        /// <summary>
        /// The copy gets no button of its own until Initialize is called on it.
        /// </summary>
        public VisualTypeObjectSearchbox2D(VisualTypeObjectSearchbox2D _fromobj) : base(_fromobj)
        {
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectSearchbox2D(this);
        }

        public override void Initialize(ObjectBase _referenceobject, string _referencetoken)
        {
            if (mInitialized)
            {
                Phase.NET.Base.BLLog.Warning("VisualTypeObjectSearchbox2D.Initialize(): already initialized. ");
                return;
            }

            base.Initialize(_referenceobject, _referencetoken);

            // Uses the sprite's position and size, so it relies on base.Initialize having set
            // mSprite; the Tag carries the reference object.
            mButton = new Button(mSprite.Position.X, mSprite.Position.Y, mSprite.Width, mSprite.Height);
            mButton.Tag = _referenceobject;

            (VisualContext as VisualManagerContextXNA2D).GuiManager.Add(mButton);

            // Buttons interagieren nur mit Mausklicks, nicht mit hovern
            mButton.MouseDown += new EventHandler(mButton_MouseDown);
            mButton.MouseUp += new EventHandler(mButton_MouseUp);
            mButton.LostMouse += new EventHandler(mButton_LostMouse);
            mButton.Visible = false;
            
            mInitialized = true;
        }

        /// <summary>
        /// Leaving the button also stops the interaction, so it does not stay active once the
        /// pointer is off the search box.
        /// </summary>
        private void mButton_LostMouse(object sender, EventArgs e)
        {
            ReferenceObject.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.StopInteraction(ReferenceObject as AdvObject);
        }

        private void mButton_MouseUp(object sender, EventArgs e)
        {
            ReferenceObject.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.StopInteraction(ReferenceObject as AdvObject);
        }

        /// <summary>
        /// Mausklick auf den anonymen Button
        /// </summary>
        private void mButton_MouseDown(object sender, EventArgs e)
        {
            // The reference object is cast with as, so one that is not an AdvObject is passed on
            // as null.
            ReferenceObject.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.StartInteraction(ReferenceObject as AdvObject);
        }

        /// <summary>
        /// Das Visual wird aus der Visuallist entfernt.
        /// </summary>
        public override void Remove()
        {
            if (!mInitialized)
            {
                Phase.NET.Base.BLLog.Warning("VisualTypeObjectSearchbox2D.Remove(): was not initialized.");
                return;
            }

            base.Remove();

            // anonymen Button freigeben.
            (VisualContext as VisualManagerContextXNA2D).GuiManager.Remove(mButton);
            mButton = null;            
            // Reset so the visual can be initialized again after removal.
            mInitialized = false;
        }

        /// <summary>
        /// Anonymer Button, der für die Interaktion mit dem Mauszeiger
        /// gebraucht wird.
        /// </summary>
        protected Button mButton;
    }
}

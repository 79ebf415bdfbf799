/*
 * Gives a sign object a hidden GUI button over its sprite; activating the button makes the current
 * player's figure start an interaction with the sign. Initialize creates and registers the button,
 * Remove unregisters it, and mInitialized guards both against repeated calls.
 */
using Phase.NET.GUI;
using Phase.NET.Base;
using ObneZa.AdvObjects;
using ObneZa.Visual2D;
using ObneZa.Visual;
using ObneZa.AdvSys;
using VisualSystemXNA2D.Core;
namespace VisualSystemXNA2D.Visual {
    public class VisualTypeObjectSign2D:VisualTypeObjectSign {
        protected Button mButton;
        #region Constructors
        /// <summary>
        /// Should not be used, only for Factory Methods.
        /// </summary>
        public VisualTypeObjectSign2D(VisualManagerContext _visualcontext, AdvObjectManager _objmgrref)
            : base(_visualcontext, _objmgrref) {
        }
        public VisualTypeObjectSign2D(VisualTypeObjectSign2D _fromobj)
            : base(_fromobj) {
        }
        #endregion
        #region IPFObject Implementation
        public override ObjectBase CopyMe() {
            return new VisualTypeObjectSign2D(this);
        }
        public override void Initialize(ObjectBase _referenceobject, string _referencetoken) {
            if(mInitialized) {
                BLLog.Warning("VisualTypeObjectSign2D.Initialize(): already initialized. ");
                return;
            }
            base.Initialize(_referenceobject, _referencetoken);
            // With no referenced object, this returns without setting mInitialized, so a later
            // Initialize call tries again.
            if(mObjectRef == null)
                return;
            // The button takes the sprite's position and size at this moment; this class does not
            // move it afterwards.
            mButton = new Button(mSprite.Position.X,mSprite.Position.Y,mSprite.Width,mSprite.Height);
            mButton.Tag = mObjectRef;
            (VisualContext as VisualManagerContextXNA2D).GuiManager.Add(mButton);
			mButton.Activated += new ActivatedHandler(mButton_Activated);
			mButton.Visible = false;
            mInitialized = true;
        }
		void mButton_Activated(ActivatedEventData _args) {
			// Resolves the player through the reference object's manager and world on each
			// activation.
			ReferenceObject.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.StartInteraction(ReferenceObject as AdvObject);
		}
        public override void Remove() {
            if(!mInitialized) {
                BLLog.Warning("VisualTypeObjectSign2D.Remove(): was not initialized.");
                return;
            }
            base.Remove();
            (VisualContext as VisualManagerContextXNA2D).GuiManager.Remove(mButton);
            mButton = null;
            mInitialized = false;
        }
        #endregion
    }
}

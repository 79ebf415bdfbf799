/*
 * Gives an item object an invisible GUI button that covers its sprite, so clicking the item makes
 * the current player's figure start an interaction with it. Initialize runs the base setup first,
 * then places the button from the sprite's position and size and registers it with the XNA2D GUI
 * manager. Remove reverses these steps after the base teardown.
 */
using System.Collections.Generic;

using ObneZa.Visual;
using ObneZa.Visual2D;
using ObneZa.AdvSys;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using ObneZa.AdvObjects;
using Phase.NET.GUI;

namespace VisualSystemXNA2D.Visual
{
    public class VisualTypeObjectItem2D : VisualTypeObjectItem
    {
        /// <summary>
        /// Button of Item AdvObject
        /// </summary>
        protected Button mButton;

        public VisualTypeObjectItem2D(ObneZa.Visual.VisualManagerContext _visualcontext, AdvObjectManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
        }

        public VisualTypeObjectItem2D(VisualTypeObjectItem2D _fromobj) : base(_fromobj)
        {

        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectItem2D(this);
        }

        public override void Initialize(ObjectBase _referenceobject, string _referencetoken)
        {
            if(mInitialized)
            {
                BLLog.Warning("VisualTypeObjectItem2D.Initialize(): already initialized. ");
                return;
            }

            base.Initialize(_referenceobject, _referencetoken);

            // Without an item reference, no button is made and this method does not set
            // mInitialized.
            if (mItemRef == null)
            {
                //if it cant be initialized we return and wont mark this as added.
                return;
            }
            mButton = new Button(((IObjectBase)mSprite).Position.X, ((IObjectBase)mSprite).Position.Y, ((IObjectBase)mSprite).Width, ((IObjectBase)mSprite).Height);
            mButton.Tag = ReferenceObject;
            ((VisualSystemXNA2D.Core.VisualManagerContextXNA2D)VisualContext).GuiManager.Add(mButton);
            mButton.Activated += new ActivatedHandler(mButton_Activated);
            mButton.Visible = false;

            mInitialized = true;
        }

        private void mButton_Activated(ActivatedEventData _args)
        {
            // The object is passed through an `as` cast to AdvObject, so a reference of another
            // type arrives as null.
            ReferenceObject.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.StartInteraction(ReferenceObject as ObneZa.AdvObjects.AdvObject);
        }

        public override void Remove()
        {
            if (!mInitialized)
            {
                BLLog.Warning("VisualTypeObjectItem2D.Remove(): was not initialized.");
                return;
            }

            base.Remove();
            ((VisualSystemXNA2D.Core.VisualManagerContextXNA2D)VisualContext).GuiManager.Remove(mButton);
            mButton = null;

            // Clearing the flag lets Initialize run again instead of warning.
            mInitialized = false;
        }
    }
}

/*
 * Adds a clickable area to a door's 2D visual. Initialize places a hidden GUI button over the
 * sprite's position and size and registers it with the context's GUI manager. Activating that
 * button makes the current player's figure start an interaction with the door. Remove undoes this,
 * and the mInitialized flag keeps both calls from running twice.
 */
using ObneZa.Visual;
using ObneZa.Visual2D;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using Phase.NET.GUI;
using Phase.NET.Base;
using VisualSystemXNA2D.Core;

namespace VisualSystemXNA2D.Visual
{
	public class VisualTypeObjectDoor2D : VisualTypeObjectDoor
	{	
		protected Button mButton;
	
		public VisualTypeObjectDoor2D(VisualManagerContext _visualcontext, AdvObjectManager _objmgrref) : base(_visualcontext, _objmgrref)
		{
	
		}
	
		public VisualTypeObjectDoor2D(VisualTypeObjectDoor2D _fromobj) : base(_fromobj)
		{
	
		}
	
		public override ObjectBase CopyMe()
		{
			return new VisualTypeObjectDoor2D(this);
		}
	
		public override void Initialize(ObjectBase _referenceobject, string _referencetoken)
		{
			if (mInitialized)
			{
				BLLog.Warning("VisualTypeObjectDoor2D.Initialize(): already initialized. ");
				return;
			}
			
			base.Initialize(_referenceobject, _referencetoken);
			
			// The button copies the sprite's bounds as they are at this moment.
			mButton = new Button(mSprite.Position.X,
							 mSprite.Position.Y,
							 mSprite.Width,
							 mSprite.Height);
			// The tag carries the reference object; the cast on the next line needs VisualContext
			// to be a VisualManagerContextXNA2D and throws InvalidCastException otherwise.
			mButton.Tag = _referenceobject;
			
			((VisualManagerContextXNA2D)VisualContext).GuiManager.Add(mButton);
			mButton.Activated += mButton_Activated;
			mButton.Visible = false;
			mInitialized = true;			
		}
		
		void mButton_Activated(ActivatedEventData _args)
		{	
			this.mDoorRef.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.StartInteraction((AdvObject)this.mDoorRef);
		}		
	
		public override void Remove()
		{
			if (!mInitialized)
			{
				BLLog.Warning("VisualTypeObjectDoor2D.Remove(): was not initialized.");
				return;
			}
			
			// The base visual is removed before the button is taken off the GUI manager.
			base.Remove();
			
			((VisualManagerContextXNA2D)VisualContext).GuiManager.Remove(mButton);
			
			mButton = null;
			mInitialized = false;
		}
	}
}

/*
 * Makes an NPC's 2D visual clickable in the same way as the door. A hidden GUI button over the
 * sprite's bounds, registered with the context's GUI manager, starts the current player's
 * interaction with the NPC when activated. Initialize and Remove are guarded by mInitialized and
 * log a warning when called out of order.
 */
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using Phase.NET.GUI;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.Visual;
using ObneZa.Visual2D;
using Phase.NET.Base;
using VisualSystemXNA2D.Core;

namespace VisualSystemXNA2D.Visual
{
	public class VisualTypeObjectNPC2D : VisualTypeObjectNPC
	{	
		protected Button mButton;
	
		public VisualTypeObjectNPC2D(VisualManagerContext _visualcontext, AdvObjectManager _objmgrref) : base(_visualcontext, _objmgrref)
		{
	
		}
	
		public VisualTypeObjectNPC2D(VisualTypeObjectNPC2D _fromobj) : base(_fromobj)
		{
	
		}
	
		public override ObjectBase CopyMe()
		{
			return new VisualTypeObjectNPC2D(this);
		}
	
		public override void Initialize(ObjectBase _referenceobject, string _referencetoken)
		{
			if (mInitialized)
			{
				BLLog.Warning("VisualTypeObjectNPC2D.Initialize(): already initialized. ");
				return;
			}
			
			base.Initialize(_referenceobject, _referencetoken);
			
			// Without a living reference no button is built, and this method does not set
			// mInitialized itself.
			if (mLivingRef == null) // no reference object
			{
				return;
			}
			
			mButton = new Button(mSprite.Position.X,
							 mSprite.Position.Y,
							 mSprite.Width,
							 mSprite.Height);
			mButton.Tag = mLivingRef;
			
			((VisualManagerContextXNA2D)VisualContext).GuiManager.Add(mButton);
			mButton.Activated += mButton_Activated;
			mButton.Visible = false;
			mInitialized = true;			
		}
		
		void mButton_Activated(ActivatedEventData _args)
		{			
			// The as cast hands StartInteraction null when the reference object is not an
			// AdvObject.
			this.ReferenceObject.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.StartInteraction(this.ReferenceObject as AdvObject);
		}
	
		public override void Remove()
		{
			if (!mInitialized)
			{
				BLLog.Warning("VisualTypeObjectNPC2D.Remove(): was not initialized.");
				return;
			}
			
			// The base visual is removed before the button is taken off the GUI manager, as in the
			// door visual.
			base.Remove();
			
			((VisualManagerContextXNA2D)VisualContext).GuiManager.Remove(mButton);
			
			mButton = null;
			mInitialized = false;
		}
	}
}

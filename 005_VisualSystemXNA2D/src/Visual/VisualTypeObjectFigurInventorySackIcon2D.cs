/*
 * Gives the figure's inventory sack icon mouse input and change feedback. Initialize puts a hidden
 * button over the icon at the object offset, sized by the icon's scaled size. The button's
 * got-mouse, lost-mouse and activated events become calls to the base class's focus and click
 * handlers. It also listens for inventory changes on the referenced figure's container and plays
 * the notification effect for each one. Remove unsubscribes and takes the button off the GUI
 * manager before handing over to the base.
 */
using System;
using ObneZa.AdvSys;
using ObneZa.Visual;
using ObneZa.Visual2D;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using Phase.NET.GUI;
using Phase.NET.Base;
using VisualSystemXNA2D.Core;

namespace VisualSystemXNA2D.Visual
{
	public class VisualTypeObjectFigurInventorySackIcon2D : VisualTypeObjectFigurInventorySackIcon
	{
		protected Button mInvisibleButton;
	
		/// <summary>
		/// Hides the base property behind a cast to the XNA2D context so GuiManager is reachable;
		/// the cast throws if the context is of another type.
		/// </summary>
		public new VisualManagerContextXNA2D VisualContext
		{
			get { return (VisualManagerContextXNA2D)base.VisualContext; }
		}
	
		public VisualTypeObjectFigurInventorySackIcon2D(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref) : base(_visualcontext, _objmgrref)
		{
			
		}
	
		public VisualTypeObjectFigurInventorySackIcon2D(VisualTypeObjectFigurInventorySackIcon _obj) : base(_obj)
		{
			
		}
	
		public override ObjectBase CopyMe()
		{
			return new VisualTypeObjectFigurInventorySackIcon2D(this);
		}
	
		public override void Initialize(ObjectBase _refobj, string _referencetoken)
		{
			if (mInitialized)
			{
				BLLog.Warning("VisualTypeObjectFigurInventorySackIcon.Initialize(): already initialized. ");
				return;
			}
			
			base.Initialize(_refobj, _referencetoken);
			
			// Sizes are truncated to int: a 33-wide icon at scale 1.5 gives 49.5, so 49.
			int w = (int)(mIcon.Width * mIconGfx.ScaleX);
			int h = (int)(mIcon.Height * mIconGfx.ScaleY);
			this.mInvisibleButton = new Button(ObjectOffset_x, ObjectOffset_y, w, h);
			this.mInvisibleButton.GotMouse += mInvisibleButton_GotMouse;
			this.mInvisibleButton.LostMouse += mInvisibleButton_LostMouse;
			this.mInvisibleButton.Activated += mInvisibleButton_Activated;
			this.mInvisibleButton.Visible = false;
			VisualContext.GuiManager.Add(mInvisibleButton);
			
			mReferenceFigur.Container.InventoryChangedEvent += Container_InventoryChangedEvent;
		}	
		
		/// <summary>
		/// Plays the effect whether an item was added or removed, since _added is not read.
		/// </summary>
		private void Container_InventoryChangedEvent(bool _added, ObjectBase _obj)
		{
			this.PlayNotificationEffect(1.0f);
		}
	
		public override void Remove()
		{
			if (!mInitialized)
			{
				BLLog.Warning("VisualTypeObjectFigurInventory.Remove(): was not initialized.");
				return;
			}
			
			// Unsubscribing before base.Remove stops inventory changes from reaching this visual
			// once it is removed.
			mReferenceFigur.Container.InventoryChangedEvent -= Container_InventoryChangedEvent;
			
			if (mInvisibleButton != null)
			{
				VisualContext.GuiManager.Remove(mInvisibleButton);
			}
			mInvisibleButton = null;
						
			base.Remove();
		}	
		
		void mInvisibleButton_Activated(ActivatedEventData _args)
		{
			onInvisibleButton_EventMouseButtonClick();
		}
	
		void mInvisibleButton_LostMouse(object _sender, EventArgs _args)
		{
			onInvisibleButton_EventMouseLostFocus();
		}
	
		void mInvisibleButton_GotMouse(object _sender, EventArgs _args)
		{
			onInvisibleButton_EventMouseSetFocus();
		}	
	}
}

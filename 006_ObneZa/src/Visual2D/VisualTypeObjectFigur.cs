/*
 * Draws a figure as a sprite on the character layer, with a hidden button over it, a weapon icon
 * overlay and a damage effect. Initialize creates the sprite, places the figure at it, hooks the
 * figure's damage, death and weapon-switch events, and registers the sprite and the button; Remove
 * undoes these steps. The weapon icon is rebuilt from the primary weapon on every weapon switch.
 * Each damage or death queues a blood-spot and shake effect with the director. Activating the
 * button queues a weapon-switch command instead of switching at once.
 */
using System;
using System.Collections.Generic;
using Phase.NET.GfxBase;
using ObneZa.Visual;
using ObneZa.AdvSys;
using Phase.NET.Base;
using ObneZa.AdvObjects;
using ObneZa.AdvType;
using ObneZa.FxSystem;
using Phase.NET.GUI.Helper;
using Phase.NET.GUI;
using Phase.NET.Modules;

namespace ObneZa.Visual2D
{
	public class VisualTypeObjectFigur : VisualTypeObjectSprite
	{
		private EffectParallelizer mDamageFx;

		protected Button mButton;

		private ISpriteObject mWeaponBack = null;
		private ISpriteObject mWeaponIcon = null;

		public ISpriteObject FigurSprite
		{
			get { return mSprite; }
		}

		public VisualTypeObjectFigur(VisualManagerContext _visualcontext, AdvObjectManager _objmgrref)
			: base(_visualcontext, _objmgrref)
		{
			mObjectType = TypeObjectType.VisualFigur;

			// The sprite exists only between Initialize and Remove, which is why SetHighlight
			// checks it for null.
			mSprite = null;
		}

		public VisualTypeObjectFigur(VisualTypeObjectFigur _fromobj)
			: base(_fromobj)
		{
			mObjectType = TypeObjectType.VisualFigur;

			// A copy does not share the source's sprite; it gets its own in Initialize.
			mSprite = null;
		}

		public override ObjectBase CopyMe()
		{
			return new VisualTypeObjectFigur(this);
		}

		public override void Initialize(ObjectBase _refobj, string _referencetoken)
		{
			// A second run would create another sprite and double every event subscription, so a
			// repeat call only warns.
			if (mInitialized)
			{
				BLLog.Warning("VisualTypeObjectFigur.Initialize(): already initialized. ");

				return;
			}

			base.Initialize(_refobj, _referencetoken);

			// On this early return mInitialized stays false, so a later Remove only warns and does
			// nothing.
			if (ReferenceObject as AdvObjectFigur == null)
			{
				BLLog.Warning("VisualTypeObjectFigur.Initialize(): ReferenceObject is not of type AdvObjectFigur !");

				return;
			}

			AdvObjectFigur figur = (ReferenceObject as AdvObjectFigur);

			// sprite
			mSprite = GfxFactory.Instance.CreateSpriteObject();
			mSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(mGfxToken));
			mSprite.Reference = _referencetoken;
			mSprite.Layer = GameLayer.Character; 
			// The sprite is placed at a fixed (5, 80), and the figure's position is then taken
			// from it, with z set to 0.
			mSprite.X = 5f;
			mSprite.Y = 80f;

			// update the ref object physically
			figur.SetPosition(mSprite.X, mSprite.Y, 0f);

			figur.OnDamageReceivedEvent += new AdvObjectLiving.OnDamageReceivedDelegate(figur_OnDamageReceivedEvent);
			figur.DiedEvent += new EventHandler(figur_DiedEvent);

			// button
			mButton = new Button(mSprite.Area);
			mButton.Visible = false;
			mButton.Tag = ReferenceObject;
			mButton.Activated += new ActivatedHandler(mButton_Activated);

			// add to all lists
			VisualContext.GuiManager.Add(mButton);
			VisualContext.ObjMgr.Add(mSprite);

			// Needs mSprite, so it must run after the sprite is created; the icon is placed
			// relative to the sprite.
			UpdateWeaponIcon();

			figur.mEquipment.SwitchedWeaponEvent += new AdvEquipment.SwitchedWeapon(Player_SwitchedWeaponEvent);

			mInitialized = true;
		}

		private void Player_SwitchedWeaponEvent(AdvObjectItemWaffe _oldWaffe, AdvObjectItemWaffe _newWaffe, AdvEquipment.WaffeAccess _slot)
		{
			UpdateWeaponIcon();
		}

		private void UpdateWeaponIcon()
		{
			// Any old icon and back sprite are removed first, so a switch never leaves two icons
			// on screen.
			if (mWeaponIcon != null)
			{
				VisualContext.ObjMgr.Remove(mWeaponIcon);
				mWeaponIcon = null;
			}

			if (mWeaponBack != null)
			{
				VisualContext.ObjMgr.Remove(mWeaponBack);
				mWeaponBack = null;
			}

			AdvObjectFigur figur = ReferenceObject as AdvObjectFigur;

			if (figur == null)
			{
				return;
			}

			AdvObjectItemWaffe waffe = figur.mEquipment.GetEquippedWaffePrimary();

			if (waffe == null)
			{
				return;
			}

			// The weapon's icon resource is the fallback; if the weapon's main visual is a sprite,
			// that sprite's graphic token is used instead.
			string iconToken = waffe.mIconResourceToken;

			VisualTypeObject visobj = waffe.GetMainVisual();
			if (visobj != null && visobj is VisualTypeObjectSprite)
			{
				VisualTypeObjectSprite sVisobj = visobj as VisualTypeObjectSprite;
				iconToken = sVisobj.mGfxToken;
			}

			IBitmap2D waffeIcon = VisualContext.ResMan.GetBitmap2D(iconToken);

			// Without a bitmap no icon is shown, and the old icon is already gone.
			if (waffeIcon == null)
			{
				return;
			}

			// The icon is a third of the sprite's size, set 2 units in from its lower right
			// corner. Example: a 90x60 sprite at (5, 80) gives a 30x20 icon at (63, 118).
			float iconWidth = mSprite.Width / 3;
			float iconHeight = mSprite.Height / 3;
			float iconX = mSprite.X + mSprite.Width - iconWidth - 2f;
			float iconY = mSprite.Y + mSprite.Height - iconHeight - 2f;

			ISpriteObject weaponIcon = GfxFactory.Instance.CreateSpriteObject();
			weaponIcon.SetSprite(waffeIcon);
			weaponIcon.X = iconX;
			weaponIcon.Y = iconY;
			weaponIcon.Width = iconWidth;
			weaponIcon.Height = iconHeight;
			weaponIcon.Layer = GameLayer.IconsOverlay;

			VisualContext.ObjMgr.Add(weaponIcon);

			mWeaponIcon = weaponIcon;
		}

		private void mButton_Activated(ActivatedEventData _args)
		{
			// The switch goes through the command executive's queue, so it runs when that queue is
			// processed, not inside the GUI callback.
			ObneZa.comexec.AdvSysComExecSwitchEquippedWeapon obj = new comexec.AdvSysComExecSwitchEquippedWeapon(ReferenceObject as AdvObjectFigur);
			ReferenceObject.ObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(obj);
		}

		/// <summary>
		/// Reuses the damage handler with zero damage; that handler reads neither the damage value
		/// nor the dead flag.
		/// </summary>
		private void figur_DiedEvent(object sender, EventArgs e)
		{
			// display damage effect also at death!
			figur_OnDamageReceivedEvent(0f, true);
		}

		private void figur_OnDamageReceivedEvent(float _damage, bool _dead)
		{
			// SubEffects[1] is the shake added by the previous call; stopping it keeps two shakes
			// from moving the sprite at once, while the earlier blood spot is left to finish.
			if (mDamageFx != null)
			{
				mDamageFx.SubEffects[1].StopAndRemove();
			}

			mDamageFx = new EffectParallelizer();

			// blutfleck
			FxBitmap2D tFxBitmap = new FxBitmap2D(0f, 1.2f, VisualContext.ResMan.GetBitmap2D("RES_FX_BLUTFLECK"), 0f, 0f);
			// Random rotation over a full turn and a scale of d*0.7+0.5 for a NextDouble draw d,
			// so d = 0.5 gives 0.85; the alpha animator fades the spot out over the last 0.3 of
			// its timeout.
			tFxBitmap.Rotation = (float)(Baselib.Zufall.NextDouble() * Math.PI * 2);
			tFxBitmap.ScaleX = tFxBitmap.ScaleY = (((float)Baselib.Zufall.NextDouble()) * 0.7f + 0.5f);
			tFxBitmap.AddAlphaAnimator(tFxBitmap.TimeOut - 0.3f, 0.3f, 1f, 0f);

			// The spot follows the figure's token, shifted by -(w/4) + d*(w/2) on each axis; for w
			// = 80 this gives -20 at d = 0 and 0 at d = 0.5.
			Pos2DFollowObject offsetFollower = new Pos2DFollowObject(0f, 0f, ReferenceObject.Token);
			offsetFollower.Offset = new Phase.NET.Modules.Position2D<float>(
				(float)(-(mSprite.Width / 4) + Baselib.Zufall.NextDouble() * (mSprite.Width / 2)),
				(float)(-(mSprite.Height / 4) + Baselib.Zufall.NextDouble() * (mSprite.Height / 2)));
			tFxBitmap.AddValueAnimator("Position", offsetFollower);

			// shocky shake
			AdvObjectFigur figur = ReferenceObject as AdvObjectFigur;
			// The shake gets the figure's room position, works on the X axis and targets the
			// sprite's Position property.
			Pos2DOscillatorAnim fxShake = new Pos2DOscillatorAnim(0f, 0.3f, 15f, 5f, new Position2D<float>(figur.RoomPos.Pos), ePos2DAxis.X, ePos2DOscillator.Sine);
			fxShake.Target = new AnimatablePosition2DProperty(mSprite, "Position");

			// add subeffects
			mDamageFx.AddEffect(tFxBitmap);
			mDamageFx.AddEffect(fxShake);

			// Queued with the director under a fixed name rather than started directly.
			VisualContext.Director.QueueEffect(mDamageFx, "FigurDamageReceived");
		}

		/// <summary>
		/// Only x and y are applied and _zpos is ignored; MoveDelta below adds to the position the
		/// same way instead of assigning it.
		/// </summary>
		public void SetPos(int _xpos, int _ypos, int _zpos)
		{
			mSprite.X = (float)_xpos;
			mSprite.Y = (float)_ypos;
		}

		public void MoveDelta(int _xpos, int _ypos, int _zpos)
		{
			mSprite.X += (float)_xpos;
			mSprite.Y += (float)_ypos;
		}

		public override void Remove()
		{
			// This also covers an Initialize that returned early for a reference object that is
			// not a figure.
			if (!mInitialized)
			{
				BLLog.Warning("VisualTypeObjectFigur.Remove(): was not initialized.");

				return;
			}

			if (mWeaponIcon != null)
			{
				VisualContext.ObjMgr.Remove(mWeaponIcon);
				mWeaponIcon = null;
			}

			AdvObjectFigur figur = (ReferenceObject as AdvObjectFigur);
			// New delegates built from the same handler methods compare equal, so these lines
			// remove the subscriptions added in Initialize.
			figur.OnDamageReceivedEvent -= new AdvObjectLiving.OnDamageReceivedDelegate(figur_OnDamageReceivedEvent);
			figur.DiedEvent -= new EventHandler(figur_DiedEvent);
			figur.mEquipment.SwitchedWeaponEvent -= new AdvEquipment.SwitchedWeapon(Player_SwitchedWeaponEvent);

			if (mDamageFx != null)
			{
				// Here the whole damage effect is stopped, not only its shake.
				mDamageFx.StopAndRemove();
			}

			mDamageFx = null;

			VisualContext.ObjMgr.Remove(mSprite);
			mSprite = null;

			mButton.Activated -= new ActivatedHandler(mButton_Activated);
			VisualContext.GuiManager.Remove(mButton);	

			// Resetting the flag lets Initialize run again.
			mInitialized = false;
		}

		public override void SetHighlight(byte _red, byte green, byte _blue, byte _alpha)
		{
			if (mSprite != null)
			{
				mSprite.Color = ColorHDR.FromBytes(_red, green, _blue, _alpha);
			}
		}

		public override bool CheckIfThisIsTheMainVisual(AdvObject _obj)
		{
			// Any figure counts as having this as its main visual.
			if (_obj as AdvObjectFigur != null)
			{
				return true;
			}

			return false;
		}

		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			VisualTypeObjectDataFigur obj = new VisualTypeObjectDataFigur();
			WriteDataObject(_advsyscontext, obj);

			return obj;
		}

		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			// The base writes before the type check, so a wrong data type throws after the base
			// part is written.
			base.WriteDataObject(_advsyscontext, _dataobj);

			if (_dataobj as VisualTypeObjectDataFigur == null)
				throw new Exception("Wrong parameter type");
		}

		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			// Same order as WriteDataObject: the base restores first, then the type is checked.
			base.RelocateFromDataObject(_advsyscontext, _dataobj);

			if (_dataobj as VisualTypeObjectDataFigur == null)
				throw new Exception("Wrong parameter type");
		}
	}
}

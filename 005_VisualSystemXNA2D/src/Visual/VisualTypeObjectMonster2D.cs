/*
 * Shows a living monster in the 2D view. It keeps the sprite on the object's room position, turns
 * hover and clicks on an invisible button over the sprite into attacks with the player's primary
 * weapon, and plays lunge, knockback and blood effects when the object raises its events.
 * Initialize hooks the object's events and creates a one-shot hide timer, the button and a
 * crosshair sprite; Remove unhooks and releases them, and does nothing unless Initialize got past
 * its early return. Update places the sprite and attack buttons each frame, while RenderGfx draws
 * the crosshair from the player's attack round timer. mAttackEffect is shared: while it runs,
 * Update leaves the sprite position to the animation.
 */
using System;
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.GUI;
using Phase.NET.Modules;
using ObneZa.AdvObjects;
using ObneZa.FxSystem;
using Phase.NET.GUI.Helper;
using Phase.NET.GfxBase;
using ObneZa.AdvSys;
using ObneZa.AI;
using static ObneZa.libfunc.CombatUseSpeed;
using ObneZa.Visual;
using ObneZa.Visual2D;

namespace VisualSystemXNA2D.Visual {
  public class VisualTypeObjectMonster2D : VisualTypeObjectMonster {

    /// <summary>
    /// Indexed by combat mode: 0 is Fast, 1 is Normal, 2 is Aimed. The code checks for null before
    /// every use and always walks exactly three entries.
    /// </summary>
    protected Phase.NET.GUI.ImageButton[] mAttackButton = null;
    protected Phase.NET.GUI.Button mMonsterButton = null;
    protected Phase.NET.GUI.Label mDebugText = null;
    /// <summary>
    /// Set on hover and cleared when the hide timer fires; Update reads it to decide whether the
    /// attack buttons are shown.
    /// </summary>
    protected bool mShowAttackButtons = false;
    /// <summary>
    /// Stopped while the cursor is over the monster or an attack button, and restarted as a
    /// one-shot when the cursor leaves either, so the buttons survive the move from monster to
    /// button.
    /// </summary>
    protected Timer mShowAttackTimer = null;

    /// <summary>
    /// The running lunge sequence. While it is non-null and not done, Update does not snap the
    /// sprite to the room position.
    /// </summary>
    protected Effect mAttackEffect = null;

    protected ISpriteObject mCrossHairSprite = null;
    protected IBitmap2D mCrossHairBitmap = null;
    protected IDrawableBitmap2D mCrossHair = null;
    /// <summary>
    /// Sprite height captured at Initialize, used as the base for the fade-in stretch in RenderGfx.
    /// </summary>
    private float mOriginalHeight;

    /// <summary>
    /// Added to the room position in Update when the sprite is placed.
    /// </summary>
    protected Position2D<float> mOffset;
    public override Position2D<float> MovementOffset {
      get { return mOffset; }
      set { mOffset = value; }
    }

    public VisualTypeObjectMonster2D(VisualManagerContext _visualcontext, ObneZa.AdvSys.AdvObjectManager _objmgrref)
      : base(_visualcontext, _objmgrref) {  }

    public VisualTypeObjectMonster2D(VisualTypeObjectMonster2D _fromobj)
      : base(_fromobj as VisualTypeObjectMonster) { }

    public override ObjectBase CopyMe() {
      return new VisualTypeObjectMonster2D(this);
    }

    /// <summary>
    /// If mLivingRef is still null after base.Initialize, this returns without setting
    /// mInitialized, so a later Remove only logs a warning.
    /// </summary>
    public override void Initialize(ObjectBase _referenceobject, string _referencetoken) {
      if (mInitialized) {
        BLLog.Warning("VisualTypeObjectMonster2D.Initialize(): already initialized. ");
        return;
      }
      base.Initialize(_referenceobject, _referencetoken);
      if (mLivingRef == null)
        return;
      mSupportsMovement = true;

      mLivingRef.DiedEvent += new EventHandler(mLivingRef_DiedEvent);

      mShowAttackTimer = new Timer(ReferenceObject.ObjectMgrReference.AdvWorldRef.TimerReference);
      mShowAttackTimer.TriggerFunction += new Timer.TriggerFunc(mShowAttackTimer_TriggerFunction);

      // The button takes the sprite's area and stays invisible, so it only catches mouse input;
      // Update copies the sprite area to it every frame.
      mMonsterButton = new Button(mSprite.Area);
      mMonsterButton.Visible = false;
      mMonsterButton.Tag = ReferenceObject;
      mMonsterButton.GotMouse += new EventHandler(mMonsterButton_GotMouse);
      mMonsterButton.LostMouse += new EventHandler(mMonsterButton_LostMouse);
      mMonsterButton.Activated += new ActivatedHandler(mButton_Activated);
      VisualContext.GuiManager.Add(mMonsterButton);

      // Stored before RenderGfx first changes mSprite.Height, so the stretch always starts from
      // the unstretched height.
      mOriginalHeight = mSprite.Height;

      mCrossHairBitmap = VisualContext.ResMan.GetBitmap2D("RES_GUI_BUTTON_ATTACK_SLOW");
      // The drawable has the bitmap's size, so drawing the bitmap at 0,0 in RenderGfx fills it
      // exactly.
      mCrossHair = VisualContext.GfxSys.CreateDrawableBitmap((int)mCrossHairBitmap.Width, (int)mCrossHairBitmap.Height);
      mCrossHairSprite = GfxFactory.Instance.CreateSpriteObject();
      mCrossHairSprite.SetSprite(mCrossHair);
      // Placed one layer above the monster sprite.
      mCrossHairSprite.Layer = mSprite.Layer + 1;
      mCrossHairSprite.Visible = false;
      VisualContext.ObjMgr.Add(mCrossHairSprite);

      mLivingRef.OnDamageReceivedEvent += new AdvObjectLiving.OnDamageReceivedDelegate(mLivingRef_OnDamageReceivedEvent);
      mLivingRef.PlayAttackFXEvent += new AdvObjectLiving.PrepareAttackFXDelegate(mLivingRef_PlayAttackFXEvent);
      mLivingRef.BornEvent += new EventHandler(mLivingRef_BornEvent);

      FadeStatusIcons(true);

      mInitialized = true;
    }

    /// <summary>
    /// Handlers are removed with new delegate instances; C# matches removals by target and method,
    /// so these detach the handlers added in Initialize.
    /// </summary>
    public override void Remove() {
      if (!mInitialized) {
        BLLog.Warning("VisualTypeObjectMonster2D.Remove(): was not initialized.");
        return;
      }

      mLivingRef.BornEvent -= new EventHandler(mLivingRef_BornEvent);
      mLivingRef.DiedEvent -= new EventHandler(mLivingRef_DiedEvent);

      if (mAttackEffect != null)
        mAttackEffect.StopAndRemove();
      mAttackEffect = null;

      mLivingRef.OnDamageReceivedEvent -= new AdvObjectLiving.OnDamageReceivedDelegate(mLivingRef_OnDamageReceivedEvent);
      mLivingRef.PlayAttackFXEvent -= new AdvObjectLiving.PrepareAttackFXDelegate(mLivingRef_PlayAttackFXEvent);

      if (mDebugText != null)
        VisualContext.GuiManager.Remove(mDebugText);
      if (mAttackButton != null) {
        for (int att = 0; att < 3; att++)
          VisualContext.GuiManager.Remove(mAttackButton[att]);
      }
      mAttackButton = null;

      mShowAttackTimer.Release();
      mShowAttackTimer.TriggerFunction -= new Timer.TriggerFunc(mShowAttackTimer_TriggerFunction);
      mShowAttackTimer = null;

      mMonsterButton.GotMouse -= new EventHandler(mMonsterButton_GotMouse);
      mMonsterButton.LostMouse -= new EventHandler(mMonsterButton_LostMouse);
      mMonsterButton.Activated -= new ActivatedHandler(mButton_Activated);
      VisualContext.GuiManager.Remove(mMonsterButton);

      mCrossHair.Dispose();
      VisualContext.ObjMgr.Remove(mCrossHairSprite);
      base.Remove();
      mInitialized = false;
    }

    /// <summary>
    /// On death the lunge stops, the health bar and status icons fade out, and eight blood splats
    /// play.
    /// </summary>
    private void mLivingRef_DiedEvent(object sender, EventArgs e) {
      if (mAttackEffect != null)
        mAttackEffect.StopAndRemove();
      mAttackEffect = null;
      FadeHealthBar(false);
      FadeStatusIcons(false);

      PlayBloodEffect(8);
    }

    /// <summary>
    /// GotMouse only shows the health bar and crosshair while the monster is Living, so a monster
    /// revived under the cursor replays the hover to show them again.
    /// </summary>
    private void mLivingRef_BornEvent(object sender, EventArgs e) {
      if (mMonsterButton.HasMouse)
        mMonsterButton_GotMouse(null, null);
    }

    /// <summary>
    /// The first interpolation moves the sprite to a point 30 units left of the room position. Its
    /// DoneEvent runs _attackExecutor, so the hit lands at the end of the forward move. The second
    /// moves the sprite back and restores steering speed to 1.
    /// </summary>
    private void mLivingRef_PlayAttackFXEvent(IsDone _attackExecutor) {
      if (mAttackEffect != null)
        mAttackEffect.StopAndRemove();

      Position3D<float> pos = mLivingRef.RoomPos.Pos;
      Position2D<float> posnew = new Position2D<float>(pos.X, pos.Y);
      // Example: room position (200, 150) gives a lunge target of (170, 150).
      posnew.X -= 30f;

      EffectSequence fx = new EffectSequence();
      Pos2DInterpolation interpol1 = new Pos2DInterpolation(0.3f, 0.18f, posnew);
      interpol1.Target = new AnimatablePosition2DProperty(mSprite, "Position");
      Pos2DInterpolation interpol2 = new Pos2DInterpolation(0.3f, 0.5f, posnew, new Position2D<float>(pos.X, pos.Y));
      interpol2.Target = interpol1.Target;
      fx.AddEffect(interpol1);
      fx.AddEffect(interpol2);
      interpol1.DoneEvent += _attackExecutor;
      interpol2.DoneEvent += (e, u) => {
        (mLivingRef as AdvObjectAIControlled).SteeringController.RelativeSpeed = 1f;
      };

      mAttackEffect = fx;

      VisualContext.Director.QueueEffect(mAttackEffect, "MonsterAttack");

      (mLivingRef as AdvObjectAIControlled).SteeringController.RelativeSpeed = 0f;
    }

    /// <summary>
    /// The timer fires only after the cursor has left both the monster and its buttons. It clears
    /// the flag, so the next Update hides the buttons, and it fades the health bar out; LostMouse
    /// has already hidden the crosshair.
    /// </summary>
    private void mShowAttackTimer_TriggerFunction(Timer _timer) {
      mShowAttackButtons = false;
      FadeHealthBar(false);
    }

    /// <summary>
    /// The timer is restarted instead of hiding things at once, so moving onto an attack button,
    /// which stops the timer, keeps everything visible.
    /// </summary>
    private void mMonsterButton_LostMouse(object sender, EventArgs e) {
      if (mShowAttackTimer != null) {
        mShowAttackTimer.Reset();
        mShowAttackTimer.SetTriggerMode(Timer.Mode.OneShot, 1);
        mShowAttackTimer.Start();
      }
      if (mCrossHairSprite != null)
        mCrossHairSprite.Visible = false;
    }

    private void mMonsterButton_GotMouse(object sender, EventArgs e) {
      // The flag is set even for a dead monster; Update still hides the buttons because
      // IsAttackAllowed requires both sides to be Living.
      mShowAttackButtons = true;
      if (mLivingRef.LivingStateValue == AdvObjectLiving.LivingState.Living) {
        FadeHealthBar(true);
        if (mCrossHairSprite != null)
          mCrossHairSprite.Visible = true;
      }
      if (mShowAttackTimer != null)
        mShowAttackTimer.Stop();
    }

    private void mAttackButton_LostMouse(object sender, EventArgs e) {
      if (mShowAttackTimer != null) {
        mShowAttackTimer.Reset();
        mShowAttackTimer.SetTriggerMode(Timer.Mode.OneShot, 1);
        mShowAttackTimer.Start();
      }
    }

    private void mAttackButton_GotMouse(object sender, EventArgs e) {
      if (mShowAttackTimer != null)
        mShowAttackTimer.Stop();
    }

    /// <summary>
    /// Clicks are ignored while the world pans. The mode comes from whichever button raised the
    /// event; a click on the monster button itself keeps Normal.
    /// </summary>
    void mButton_Activated(ActivatedEventData _args) {
      if (ReferenceObject.ObjectMgrReference.AdvWorldRef.IsPanning) return;

      AdvObjectLiving playerfigur = ReferenceObject.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur;
      AdvObjectItemWaffe playerwaffe = playerfigur.mEquipment.GetEquippedWaffePrimary();
      if (playerwaffe == null) {
        VisualContext.EffectManager.PlaySimpleEffect(ReferenceObject.ObjectMgrReference.AdvWorldRef.ComExec, ObneZa.effect.EffectManager.EffectSpecification.NoWeaponEquipped);
        return;
      }

      CombatUseSpeedMode combatmode = CombatUseSpeedMode.Normal;
      if (mAttackButton != null) {
        if (_args.Self == mAttackButton[0])
          combatmode = CombatUseSpeedMode.Fast;
        if (_args.Self == mAttackButton[1])
          combatmode = CombatUseSpeedMode.Normal;
        if (_args.Self == mAttackButton[2])
          combatmode = CombatUseSpeedMode.Aimed;
      }

      // check if attack is allowed

      if (!IsAttackAllowed(playerfigur, combatmode)) {
        // Only missing ammunition gets feedback; a refused combat start or a dead combatant
        // returns silently.
        if (playerfigur.GetAmmunitionEquippedWeaponTotal() < playerfigur.mEquipment.GetEquippedWaffePrimary().mAmmoUsagePerShot)
          VisualContext.EffectManager.PlaySimpleEffect(ReferenceObject.ObjectMgrReference.AdvWorldRef.ComExec, ObneZa.effect.EffectManager.EffectSpecification.PressedTriggerButNoAmmunitionLeft);    // no ammo
        return;
      }

      // play attack animation
      playerfigur.StartUseWeapon(playerfigur.ObjectMgrReference.AdvWorldRef.TimerReference.GetTimeMS(), AdvEquipment.WaffeAccess.Primary, combatmode, mLivingRef);
      playerfigur.EndUseWeapon(AdvEquipment.WaffeAccess.Primary);
    }

    #region event handler

    private void mLivingRef_OnDamageReceivedEvent(float _damage, bool _dead) {
      //play damage knockback
      EffectSequence eff = new EffectSequence();
      // Shakes the sprite along X with a sine, starting from its current position, as hit
      // knockback.
      Pos2DOscillatorAnim shakeeff = new Pos2DOscillatorAnim(0f, 0.5f, 13f, 15f, mSprite.Position, ObneZa.FxSystem.ePos2DAxis.X, ObneZa.FxSystem.ePos2DOscillator.Sine);
      shakeeff.Target = new AnimatablePosition2DProperty(mSprite, "Position");
      eff.AddEffect(shakeeff);
      VisualContext.Director.QueueEffect(eff, "MonsterDamageReceived");

      // Plays a random number of splats drawn from Baselib.Zufall.Next(1, 5).
      PlayBloodEffect(Baselib.Zufall.Next(1, 5));
    }

    /// <summary>
    /// Each splat loads the object's hit-effect bitmap, or RES_FX_BLUTFLECK when that is null. It
    /// gets a random rotation, is scaled to the sprite size and then by a factor of 0.3 to 1.0, and
    /// fades from alpha 1 to 0 over its last 0.3 time units. It follows the object at a random
    /// offset within a quarter of the sprite size.
    /// </summary>
    private void PlayBloodEffect(int _count) {
      while (_count-- > 0) {
        FxBitmap2D blood = new FxBitmap2D(0f, (float)(.4f + Baselib.Zufall.NextDouble() * .8f),
          VisualContext.ResMan.GetBitmap2D(mLivingRef.GetHitEffectGfxToken() ?? "RES_FX_BLUTFLECK"), 0f, 0f);
        blood.Rotation = (float)(Baselib.Zufall.NextDouble() * Math.PI * 2.0);
        blood.ScaleToPixelSize(mSprite.Width, mSprite.Height);
        float scale = (float)(Baselib.Zufall.NextDouble() * .7 + .3);
        blood.ScaleX *= scale;
        blood.ScaleY *= scale;
        blood.AddAlphaAnimator(blood.TimeOut - .3f, .3f, 1f, 0f);
        Pos2DFollowObject follow = new Pos2DFollowObject(0f, 0f, ReferenceObject.Token);
        // Example: an 80x60 sprite gives x offsets from -20 to 20 and y offsets from -15 to 15.
        follow.Offset = new Position2D<float>(
          -(mSprite.Width / 4f) + (float)Baselib.Zufall.NextDouble() * (mSprite.Width / 2f),
          -(mSprite.Height / 4f) + (float)Baselib.Zufall.NextDouble() * (mSprite.Height / 2f));
        blood.AddValueAnimator("Position", follow);
        VisualContext.Director.QueueEffect(blood, "MonsterBlood");
      }
    }

    #endregion

    public override void Update(double _frameTime) {
      base.Update(_frameTime);
      // The lunge animates mSprite.Position itself, so snapping it here while the lunge runs would
      // cancel the motion.
      if (mAttackEffect == null || mAttackEffect.IsDone)
        mSprite.Position = new Position2D<float>(mLivingRef.RoomPos.XPos + mOffset.X, mLivingRef.RoomPos.YPos + mOffset.Y);

      mMonsterButton.Area = mSprite.Area;

      // hide crosshair if monster died
      if (mLivingRef.LivingStateValue != AdvObjectLiving.LivingState.Living && mCrossHairSprite != null)
        mCrossHairSprite.Visible = false;

      // When the object is not AI-controlled, the return below also skips the attack-button layout
      // for this frame.
      if (mDebugText != null) {
        AdvObjectAIControlled ai = ReferenceObject as AdvObjectAIControlled;
        if (ai == null) return;
        string info;
        info = ai.ActiveAIProfile.Role.ToString();
        info += "\n" + ai.ActiveAIProfile.AttackTrigger + "\n";
        info += ai.Brain.CurrentActiveGoal.GetType().Name;
        // MidenorAttackRoundTimer is in milliseconds and the delta in seconds, so this shows the
        // seconds left in the round.
        info += "\nMidenor: " + string.Format("{0:0.##}", ai.MidenorAttackRoundTimer / 1000d - ai.MidenorAttackRoundTimer_DeltaPassed);
        info += " | " + mLivingRef.LivingStateValue;
        mDebugText.Text = info;
        mDebugText.X = mSprite.X;
        mDebugText.Y = mSprite.Y;
      }

      if (mAttackButton != null) {
        AdvObjectLiving playerfigur = ReferenceObject.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur;

        // The buttons sit 1.5 widths apart, starting two widths left of the sprite centre, so the
        // row of four widths is centred. Example: width 40, sprite x 100, sprite width 80 gives x
        // values 60, 120 and 180, a row from 60 to 220 centred on 140.
        float buttonWidth = mAttackButton[0].NormalGfx.Width;
        float x = mSprite.Position.X + mSprite.Width / 2 - buttonWidth * 2;
        for (int att = 0; att < 3; att++) {
          if (mShowAttackButtons && IsAttackAllowed(playerfigur)) {
            // The fade runs only when a button first becomes visible, staggered by att * 0.15 so
            // they appear one after another. A mode the weapon does not allow keeps its button
            // hidden.
            if (!mAttackButton[att].Visible) {
              CombatUseSpeedMode combatmode = CombatUseSpeedMode.Normal;
              if (att == 0)
                combatmode = CombatUseSpeedMode.Fast;
              if (att == 1)
                combatmode = CombatUseSpeedMode.Normal;
              if (att == 2)
                combatmode = CombatUseSpeedMode.Aimed;
              if (IsAttackAllowed(playerfigur, combatmode)) {
                mAttackButton[att].Visible = true;
                mAttackButton[att].Enabled = true;
                mAttackButton[att].CanGetFocus = true;
                mAttackButton[att].Alpha = 0f;
                FloatAnimLinear fade = new FloatAnimLinear((float)att * 0.15f, .15f, 0f, 1f);
                fade.Target = new AnimatableFloatProperty(mAttackButton[att], "Alpha");
                VisualContext.Director.QueueEffect(fade, "AttackButtonFadeIn");
              }
            }
          } else {
            mAttackButton[att].Visible = false;
            mAttackButton[att].Enabled = false;
            mAttackButton[att].CanGetFocus = false;
          }
          // Each button sits 20 units below the sprite's bottom edge.
          mAttackButton[att].Position = new Position2D<float>(x, mSprite.Y + mSprite.Height + 20);
          x += buttonWidth * 1.5f;
        }
      }
    }

    /// <summary>
    /// Requires the general check, an equipped primary weapon that supports the mode, and total
    /// ammunition of at least the weapon's per-shot usage; an equal amount passes.
    /// </summary>
    private bool IsAttackAllowed(AdvObjectLiving attacker, CombatUseSpeedMode mode) {
      return IsAttackAllowed(attacker)
        && attacker.mEquipment.GetEquippedWaffePrimary() != null
        && attacker.mEquipment.GetEquippedWaffePrimary().mCombatUseSpeed.CheckSpeed(mode)
        && !(attacker.GetAmmunitionEquippedWeaponTotal() < attacker.mEquipment.GetEquippedWaffePrimary().mAmmoUsagePerShot);
    }
    /// <summary>
    /// Combat must be able to start, and both the attacker and this monster must be Living.
    /// </summary>
    private bool IsAttackAllowed(AdvObjectLiving attacker) {
      return attacker.Midenor_CheckCombatStartPossible()
        && mLivingRef.LivingStateValue == AdvObjectLiving.LivingState.Living
        && attacker.LivingStateValue == AdvObjectLiving.LivingState.Living;
    }

    /// <summary>
    /// While panning the sprite is hidden and nothing else is updated or drawn.
    /// </summary>
    public override void RenderGfx() {
      if (ReferenceObject.ObjectMgrReference.AdvWorldRef.IsPanning) {
        mSprite.Visible = false;
        return;
      } else mSprite.Visible = true;

      if (mSprite != null && mLivingRef is AdvObjectMonster) {
        // AlphaBlending runs from 0 to 255 here. At 255 the sprite has its stored height and full
        // alpha; at 127.5 it is twice as tall; at 0 it is three times as tall and fully
        // transparent.
        mSprite.Color = new ColorHDR(mSprite.Color, (mLivingRef as AdvObjectMonster).AlphaBlending / 255f * PostPanningAlpha);
        mSprite.Height = mOriginalHeight + mOriginalHeight * 2f * (1f - (mLivingRef as AdvObjectMonster).AlphaBlending / 255f);
      }

      if (mCrossHairSprite.Visible) {
        // update attack timer
        AdvObjectLiving plr = ReferenceObject.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur;
        mCrossHair.Clear();
        float attTimer;
        // attTimer falls from 1 toward 0 as the round passes. Example: a 2000 ms round with 0.5 s
        // passed gives 0.75, so the crosshair has scale 4.75 and alpha 0.25 times
        // PostPanningAlpha. When the round timer is not positive, attTimer is 0 and the crosshair
        // is opaque at scale 1.
        if (plr.MidenorAttackRoundTimer > 0)
          attTimer = (float)(1 - plr.MidenorAttackRoundTimer_DeltaPassed * 1000 / plr.MidenorAttackRoundTimer);
        else
          attTimer = 0;
        mCrossHair.DrawSprite(mCrossHairBitmap, 0, 0);
        mCrossHairSprite.Color = new ColorHDR(1f, 1f, 1f, (1f - attTimer) * PostPanningAlpha);
        mCrossHairSprite.Scale = attTimer * 5 + 1;
        // The crosshair is centred horizontally on the sprite. Vertically it moves from the
        // sprite's top at attTimer 1 to its vertical centre at attTimer 0.
        mCrossHairSprite.Position = new Position2D<float>(mSprite.Position.X + mSprite.Area.Width / 2f - ((IBitmap2D)mCrossHair).Width / 2,
          mSprite.Position.Y + (1 - attTimer) * (mSprite.Area.Height * .5f - ((IBitmap2D)mCrossHair).Height / 2));
      }
    }

    /// <summary>
    /// Fades the monster's state box visual to alpha 1 or 0. Nothing happens when the object has no
    /// such visual or the visual does not support alpha.
    /// </summary>
    private void FadeHealthBar(bool _fadeIn) {
      VisualTypeObjectNPCStateBox bar = mLivingRef.FindVisualOfType<VisualTypeObjectNPCStateBox>();
      if (bar != null && bar.SupportsAlpha) {
        FloatAnimLinear fade = new FloatAnimLinear(0, .2f, _fadeIn ? 1f : 0f);
        fade.Target = new AnimatableFloatProperty(bar, "Alpha");
        VisualContext.Director.QueueEffect(fade, "MonsterHealthBarFade");
      }
    }

    /// <summary>
    /// Same fade as FadeHealthBar, applied to the status icon line visual.
    /// </summary>
    private void FadeStatusIcons(bool _fadeIn) {
      VisualTypeObjectStatusIconLine bar = mLivingRef.FindVisualOfType<VisualTypeObjectStatusIconLine>();
      if (bar != null && bar.SupportsAlpha) {
        FloatAnimLinear fade = new FloatAnimLinear(0, .2f, _fadeIn ? 1f : 0f);
        fade.Target = new AnimatableFloatProperty(bar, "Alpha");
        VisualContext.Director.QueueEffect(fade, "MonsterStatusIconFade");
      }
    }
  }
}

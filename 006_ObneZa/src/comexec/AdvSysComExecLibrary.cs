using System;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using ObneZa.libfunc;
using GfxBase = Phase.NET.GfxBase;

namespace ObneZa.comexec
{
    /// <summary>
    /// Helper functions of the AdvSysCommandExecutive: message lines on screen, automatic equipping
    /// and the timed game tick work of the command executive.
    /// </summary>
    public class AdvSysComExecLibrary
    {
        public const int MessageLineLifeTime = 4000;        // ms a message line stays on screen
        public const int MessageLineStaySolidTime = 2000;   // ms before the message line starts fading out

        private AdvSysCommandExecutive mComExecRef;
        private TimeCheck mGametickTimer;

        public AdvSysCommandExecutive ComExecRef { get { return mComExecRef; } }

        public AdvSysComExecLibrary()
        {
            mComExecRef = null;
            mGametickTimer = null;
        }

        /// <summary>
        /// Must run before ProcessGametick does anything. The tick timer's last process time is set
        /// to the current world time, so the interval counts from start-up.
        /// </summary>
        public void StartUp(AdvSysCommandExecutive _comexec, int _gametickprocess)
        {
            mComExecRef = _comexec;
            mGametickTimer = new TimeCheck(0, _gametickprocess);
            mGametickTimer.SetLastProcess(mComExecRef.AdvWorld.TimerReference.GetTimeMS(), 0);
        }

        /// <summary>
        /// After this, ProcessGametick returns at once because the timer is null.
        /// </summary>
        public void ShutDown()
        {
            mGametickTimer = null;
            mComExecRef = null;
        }

        /// <summary>
        /// called every frame by the command executive; does the game tick work once the game tick interval has passed
        /// </summary>
        /// <param name="_actualtimer">actual time in ms</param>
        /// <param name="_inventorydirty">the inventory of the actual player changed since the last game tick</param>
        /// <param name="_frametime">time of the frame</param>
        public void ProcessGametick(int _actualtimer, bool _inventorydirty, double _frametime)
        {
            // Nothing runs before StartUp, after ShutDown, or in frames where the tick interval
            // has not yet passed.
            if (mGametickTimer == null || mGametickTimer.CheckProcessTimerIntervalAndReset(_actualtimer) == 0)
                return;

            foreach (AdvObject obj in mComExecRef.AdvWorld.AdvObjectMgr.GetGametickObjectList())
                obj.ProcessGameTick(_actualtimer);

            AdvPlayer plr = mComExecRef.AdvWorld.ActualPlayer;
            // Ammunition is refitted only on a tick, not every frame. With no player or figur,
            // InventoryDirty is left set, so a later tick retries.
            if (!_inventorydirty || plr == null || plr.Figur == null)
                return;

            // inventory changed: fit the ammunition of the equipped weapons to what the inventory holds now
            plr.Figur.SearchAndSetFittingAmmunitionForEquippedWeapon(AdvEquipment.WaffeAccess.Primary);
            plr.Figur.SearchAndSetFittingAmmunitionForEquippedWeapon(AdvEquipment.WaffeAccess.Secondary);
            plr.InventoryDirty = false;
        }

        /// <summary>
        /// shows the text of a text token as a fading message line on screen
        /// </summary>
        public void ShowMessageLineToken(string _token)
        {
            // Example: the line lives 4000 ms and stays solid for the first 2000 ms, which leaves
            // 2000 ms to fade.
            Visual.VisualManagerContext context = mComExecRef.AdvWorld.VisDefaultContextRef;

            string text = context.TexidMgr.GetTextForToken(_token);
            TextLine line = new TextLine(text, context.TextMgr.GetFont(TextManager.FontType.MainFont), ColorHDR.White, GfxBase.GameLayer.GameInfo);

            int actualtime = mComExecRef.AdvWorld.TimerReference.GetTimeMS();
            line.SetTimedLifeTime(MessageLineLifeTime, actualtime);
            line.ActivateFadeOut(MessageLineStaySolidTime);

            context.TxtLineMgr.AddToScreen(line);
            // Lines on screen are re-laid out after every added line.
            context.TxtLineMgr.AdjustScreenLines();
        }

        /// <summary>
        /// tells the player that an action is not possible
        /// </summary>
        public void ShowNotPossibleMessage(AdvPlayer _plr, string _msgtoken)
        {
            // The sound needs a figur, but the message is shown even without one.
            if (_plr.Figur != null)
                _plr.Figur.PlayEffect("SoundFX_ActionNotPossible");
            ShowMessageLineToken(_msgtoken);
        }

        /// <summary>
        /// tells the player that an object is locked
        /// </summary>
        public void ShowObjectLockedMessage(AdvPlayer _plr, string _msgtoken)
        {
            if (_plr.Figur != null)
                _plr.Figur.PlayEffect("SoundFX_ActionNotPossible");
            ShowMessageLineToken(_msgtoken);
        }

        /// <summary>
        /// equips a newly picked up weapon or armour when the player's figur has none equipped in that place
        /// </summary>
        public void PlayerAutoEquipCheck(AdvPlayer _plr, AdvObject _item)
        {
            // Without a figur nothing is equipped.
            if (_plr.Figur == null)
                return;

            AdvEquipment equipment = _plr.Figur.mEquipment;

            if (_item.ObjectType == AdvObjectManager.AdvObjectType.ItemWaffe)
            {
                // A weapon goes to the primary slot first, and to the secondary only when the
                // primary is taken. With both taken it is not equipped. Armour is equipped only
                // when none is worn.
                if (equipment.GetEquippedWaffePrimary() == null)
                    mComExecRef.PlayerEquipWaffe(_plr, (AdvObjectItemWaffe)_item, AdvEquipment.WaffeAccess.Primary);
                else if (equipment.GetEquippedWaffeSecondary() == null)
                    mComExecRef.PlayerEquipWaffe(_plr, (AdvObjectItemWaffe)_item, AdvEquipment.WaffeAccess.Secondary);
            }
            else if (_item.ObjectType == AdvObjectManager.AdvObjectType.ItemRustung)
            {
                if (equipment.GetEquippedRustung() == null)
                    mComExecRef.PlayerEquipRustung(_plr, (AdvObjectItemRustung)_item);
            }
        }
    }
}

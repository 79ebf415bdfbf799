/*
 * Renders a weapon's statistics panel into an off-screen bitmap: a centered headline with the
 * weapon's short description, then rows for damage per second, damage, attacks per second and hit
 * rate, plus shots left for weapons that use ammunition. Initialize stores the weapon and calls
 * Update, which only marks the render dirty. RenderGfx then disposes the old bitmap through Remove
 * and draws a new one whenever the dirty flag is set. Because Update marks dirty on every call,
 * the panel is rebuilt from the weapon's current values each time Update runs before RenderGfx.
 * The data class adds nothing beyond its type tag.
 */
using System;

using Phase.NET;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;

using ObneZa.AdvObjects;

using ObneZa.libfunc;

using ObneZa.Visual;
using ObneZa;
using ObneZa.AdvSys;
using ObneZa.AdvType;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectWeaponInfo : VisualTypeObject
    {
        /// <summary>
        /// Set by Initialize with a direct cast, so a reference object that is not an
        /// AdvObjectItemWaffe throws InvalidCastException there.
        /// </summary>
        protected AdvObjectItemWaffe mReferenceWaffe;
        protected string mReferenceToken;

        /// <summary>
        /// RenderGfx replaces this bitmap and Remove disposes it, so a bitmap assigned through the
        /// setter is disposed by the next rebuild or Remove.
        /// </summary>
        private IDrawableBitmap2D mWeaponInfoBitmap;
        public IDrawableBitmap2D WeaponInfoBitmap
        {
            get { return mWeaponInfoBitmap; }
            set { mWeaponInfoBitmap = value; }
        }

        public VisualTypeObjectWeaponInfo(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualWeaponInfo;
            mReferenceToken = "not-set";
        }

        public VisualTypeObjectWeaponInfo(VisualTypeObjectWeaponInfo _obj)
            : base(_obj)
        {
            mObjectType = TypeObjectType.VisualWeaponInfo;
            mReferenceToken = _obj.mReferenceToken;
        }
        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectWeaponInfo(this);
        }

        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {
            if (mInitialized == true)
            {
                BLLog.Warning("VisualTypeObjectRoomStatus.Initialize(): already initialized. ");
                return;
            }
            mReferenceWaffe = (AdvObjectItemWaffe)_refobj;
            base.Initialize(_refobj, _referencetoken);
            mReferenceToken = _referencetoken;
            // Update(0) marks the render dirty so that the first RenderGfx builds the panel.
            Update(0);
            mInitialized = true;
        }

        public override void Update(double _frameTime)
        {
            RenderMarkDirty();
        }

        public override void RenderGfx()
        {
            // When nothing has marked the panel dirty, all work is skipped and the current bitmap
            // is kept.
            if (mRenderDirty == false) return;

            // The previous bitmap is disposed before a new one is created, so each rebuild
            // releases the old pane.
            Remove();

            // Weapons that use ammunition get a pane 190 pixels high to fit the extra ammo row;
            // all other weapons get 125.
            if (mReferenceWaffe.mAmmoUsagePerShot > 0)
            {
                mWeaponInfoBitmap = VisualContext.GfxSys.CreateDrawableBitmap(330, 190);
            }
            else
            {
                mWeaponInfoBitmap = VisualContext.GfxSys.CreateDrawableBitmap(330, 125);
            }
            mWeaponInfoBitmap.Clear(new ColorHDR(0, 0, 0, 0.4f));

            IBitmapFont fnt = VisualContext.TextMgr.GetFont(TextManager.FontType.Display20);

            // The headline spans x 5 to 325 and is centered. The rows below start at y 7 plus two
            // font heights, which leaves a blank line under the headline.
            mWeaponInfoBitmap.PrintEx(fnt, 5.0f, 5.0f, 320.0f, fnt.FontHeight, VisualContext.TexidMgr.GetTextForToken(mReferenceWaffe.GetShortDescription()), FontAlign.Center);

            
            int move_x = 10;
            int move_y = 7 + (fnt.FontHeight * 2);

            // The player's next-round delay plus the weapon's normal use speed, divided by 1000,
            // gives the delay per attack, and its reciprocal gives attacks per second. For
            // example, 500 + 1500 gives 2.0, so 0.5 attacks per second; with a combat value of 40
            // the damage per second is 20.
            float attacks_delay_multiplicator = (mReferenceWaffe.ObjectMgrReference.AdvWorldRef.ActualPlayer.Figur.CombatSkills.mNextRoundDelay.FinalValue + mReferenceWaffe.mCombatUseSpeed.GetSpeed(CombatUseSpeed.CombatUseSpeedMode.Normal)) / 1000.0f;
            float mNumberOfAttacksPS = 1.0f / attacks_delay_multiplicator;
            float mSuccessRate = mReferenceWaffe.mHitProbability;

            float mAvgDamagePSec = mReferenceWaffe.mKampfInfoData.mKampfValue * mNumberOfAttacksPS;

            TextIDManager txtmgr = VisualContext.TexidMgr;

            mWeaponInfoBitmap.PrintEx(fnt, (float)move_x, move_y, 160.0f, fnt.FontHeight, txtmgr.GetTextForToken("TXT_UI_WEAPON_DAMAGE_PER_SECOND") + ": ", FontAlign.Left | FontAlign.VCenter);
            // Labels sit in a 160-pixel column starting at x 10 and values in a 155-pixel column
            // starting at x 160. The format "0." rounds damage per second to a whole number, so
            // 20.4 shows as 20.
            mWeaponInfoBitmap.PrintEx(fnt, 160.0f, move_y, 155.0f, fnt.FontHeight, mAvgDamagePSec.ToString("0."), FontAlign.Left | FontAlign.VCenter);
            move_y += fnt.FontHeight;

            mWeaponInfoBitmap.PrintEx(fnt, (float)move_x, move_y, 160.0f, fnt.FontHeight, txtmgr.GetTextForToken("TXT_UI_WEAPON_DAMAGE") + ": ", FontAlign.Left | FontAlign.VCenter);
            mWeaponInfoBitmap.PrintEx(fnt, 160.0f, move_y, 155.0f, fnt.FontHeight, mReferenceWaffe.mKampfInfoData.mKampfValue.ToString(), FontAlign.Left | FontAlign.VCenter);
            move_y += fnt.FontHeight;

            

            mWeaponInfoBitmap.PrintEx(fnt, (float)move_x, move_y, 160.0f, fnt.FontHeight, txtmgr.GetTextForToken("TXT_UI_WEAPON_SPEED") + ": ", FontAlign.Left | FontAlign.VCenter);
            // The format "0.#" keeps at most one decimal, so 0.5 shows as 0.5 and 2.0 shows as 2.
            mWeaponInfoBitmap.PrintEx(fnt, 160.0f, move_y, 155.0f, fnt.FontHeight, mNumberOfAttacksPS.ToString("0.#") + " " + txtmgr.GetTextForToken("TXT_UI_WEAPON_SPEED_UNIT"), FontAlign.Left | FontAlign.VCenter);
            move_y += fnt.FontHeight;

            mWeaponInfoBitmap.PrintEx(fnt, (float)move_x, move_y, 160.0f, fnt.FontHeight, txtmgr.GetTextForToken("TXT_UI_WEAPON_HITPERCENT") + ": ", FontAlign.Left | FontAlign.VCenter);
            mWeaponInfoBitmap.PrintEx(fnt, 160.0f, move_y, 155.0f, fnt.FontHeight, mSuccessRate.ToString() + " " + txtmgr.GetTextForToken("TXT_UI_WEAPON_HITPERCENT_UNIT"), FontAlign.Left | FontAlign.VCenter);
            move_y += fnt.FontHeight;

            if (mReferenceWaffe.mAmmoUsagePerShot > 0)
            {
                int add_ammo = 0;
                // Linked ammunition adds its AmmunitionActual to the loaded count. With no link,
                // or with no linked object, it adds nothing.
                if (mReferenceWaffe.mAmmunitionObjectLink != null)
                {
                    if (mReferenceWaffe.mAmmunitionObjectLink.LinkedObject != null)
                    {
                        add_ammo = (mReferenceWaffe.mAmmunitionObjectLink.LinkedObject as AdvObjectItemAmmunition).AmmunitionActual;
                    }
                }
                mWeaponInfoBitmap.PrintEx(fnt, (float)move_x, move_y, 160.0f, fnt.FontHeight, txtmgr.GetTextForToken("TXT_UI_WEAPON_AMMO") + ": ", FontAlign.Left | FontAlign.VCenter);
                // Shows how many shots the loaded plus linked ammunition covers: 10 loaded and 14
                // linked at 3 per shot gives 8. This line is reached only when usage per shot is
                // above zero, so the divisor is never zero.
                mWeaponInfoBitmap.PrintEx(fnt, 160.0f, move_y, 155.0f, fnt.FontHeight, ((mReferenceWaffe.mAmmoCountActual + (add_ammo)) / mReferenceWaffe.mAmmoUsagePerShot).ToString(), FontAlign.Left | FontAlign.VCenter);
                move_y += fnt.FontHeight;
            }

            base.RenderGfx();
        }

        public override void Remove()
        {
            if (mWeaponInfoBitmap != null)
            {
                mWeaponInfoBitmap.Dispose();
            }
            // Nulled after Dispose so that a second Remove does nothing.
            mWeaponInfoBitmap = null;
        }

        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            VisualTypeObjectDataWeaponInfo vtodt = new VisualTypeObjectDataWeaponInfo();
            WriteDataObject(_advsyscontext, vtodt);
            return vtodt;
        }
        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            base.WriteDataObject(_advsyscontext, _dataobj);

            if ((_dataobj is VisualTypeObjectDataWeaponInfo) == false) throw new Exception("Wrong parameter type");
            VisualTypeObjectDataWeaponInfo pdata = (VisualTypeObjectDataWeaponInfo)_dataobj;
        }
        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if ((_dataobj is VisualTypeObjectDataWeaponInfo) == false) throw new Exception("Wrong parameter type");
            VisualTypeObjectDataWeaponInfo pdata = (VisualTypeObjectDataWeaponInfo)_dataobj;
        }
    }

    [Serializable]
    public class VisualTypeObjectDataWeaponInfo : VisualTypeObjectData
    {
        public VisualTypeObjectDataWeaponInfo()
            : base()
        {
            mObjectType = TypeObjectType.VisualWeaponInfo;
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            TypeObjectManager totm = _mObjectMgrReference as TypeObjectManager;
            if (totm != null)
            {
                VisualManagerContext vmc = totm.VisualContextDefaultRef;
            }
            // Returns a fresh VisualWeaponInfo object from the TypeObjectManager, since this data
            // object carries nothing further to apply.
            return totm.CreateNewVisualTypeObject(TypeObjectType.VisualWeaponInfo);
        }
    }
}

/*
 * Draws a status box for one figure. Each Update copies the figure's life and action percentages,
 * money, experience, equipped-weapon ammo and primary-skill cooldown into fields, then marks the
 * box dirty. RenderGfx then repaints a drawable bitmap from the frame bitmap, two bars and text,
 * and moves a separate cooldown sprite on or off screen. Initialize must run first: it subscribes
 * to the figure's money and experience events and creates both sprites. Those events queue fading
 * floating-number effects, and Remove unsubscribes them. The data class carries the frame token
 * and bar rectangles through save and load.
 */
using System;
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using ObneZa.Visual;
using ObneZa.AdvObjects;
using ObneZa.AdvType;
using ObneZa.AdvSys;
using static ObneZa.AdvSys.AdvSystem;
using ObneZa.libfunc;
using ObneZa.FxSystem;
using ObneZa.Defines;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectFigurStateBox : VisualTypeObject
    {
        /// <summary>
        /// Screen position given to mFinalSprite in Initialize; the skill-circle sprite is later
        /// placed relative to that sprite's position.
        /// </summary>
        protected const int mObjectOffset_x = 150;
        protected const int mObjectOffset_y = 10;

        /// <summary>
        /// Pixel positions inside the box bitmap where money and experience are printed
        /// right-aligned in a 38-pixel field; the floating effects reuse the y values as their base
        /// height.
        /// </summary>
        protected const int mMoneyOffset_x = 142;
        protected const int mMoneyOffset_y = 6;
        protected const int mExperienceOffset_x = 142;
        protected const int mExperienceOffset_y = 30;

        /// <summary>
        /// Both weapon slots share this x; the second slot is printed one font line below the
        /// first.
        /// </summary>
        protected const int mAmmoOffset_x = 203;
        protected const int mAmmoOffset_y = 24;

        /// <summary>
        /// Resource token of the frame bitmap; Initialize looks it up, and RelocateFromDataObject
        /// copies it in from saved data.
        /// </summary>
        public String mGfxBoxFrameToken;
        /// <summary>
        /// Two bar rectangles indexed by StateBoxValueAccess: First frames the life bar, Second the
        /// action bar.
        /// </summary>
        public Rectangle2D<int>[] mRectangleBalken;
        //--
        protected IBitmap2D mFrameBitmap;
        /// <summary>
        /// Surface sized like the frame bitmap, cleared and repainted on every dirty render and
        /// shown through mFinalSprite.
        /// </summary>
        protected IDrawableBitmap2D mFinalBitmap;
        protected ISpriteObject mFinalSprite;

        /// <summary>
        /// Its bitmap is swapped to the current cooldown step; it is parked at -100,-100 while no
        /// cooldown is running.
        /// </summary>
        protected ISpriteObject mSkillCircleSprite;

        private int[] mBarValuesPercent;
        protected AdvObjectFigur mReferenceFigur;
        /// <summary>
        /// Percentages truncated to int in Update and drawn as bar values against a maximum of 100.
        /// </summary>
        private int mActionPoints;
        private int mLifePoints;

        /// <summary>
        /// Index into the skill-circle token list, or -1 when the primary skill has no cooldown
        /// left.
        /// </summary>
        private int mSkillCircle;

        /// <summary>
        /// One entry per weapon slot, indexes 0 and 1.
        /// </summary>
        private AmmoInfo[] mAmmo;

        private int mMoney;
        private int mExperience;

        public VisualTypeObjectFigurStateBox(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualFigurStateBox;
            mGfxBoxFrameToken = "not-set";

            mFinalSprite = null;
            mFrameBitmap = null;
            mFinalBitmap = null;

            mSkillCircleSprite = null;

            // Two slots each, matching StateBoxValueAccess First and Second.
            mBarValuesPercent = new int[2];
            mRectangleBalken = new Rectangle2D<int>[2];
            
            mReferenceFigur = null;
            mActionPoints = 0;
            mLifePoints = 0;
            // With -1 no circle is shown until an Update finds a running cooldown.
            mSkillCircle = -1;

            mAmmo = new AmmoInfo[ 2 ];
            for ( int i = 0; i < 2; ++i )
            {
                mAmmo[ i ] = new AmmoInfo();
            }

            mMoney = 0;
            mExperience = 0;
        }
        /// <summary>
        /// Copies configuration and last-read values. The arrays are cloned and each AmmoInfo
        /// rebuilt, so the copy holds its own arrays and entries. Bitmaps, sprites and the figure
        /// stay null, so the copy needs its own Initialize.
        /// </summary>
        public VisualTypeObjectFigurStateBox(VisualTypeObjectFigurStateBox _obj)
            : base(_obj)
        {
            mObjectType = TypeObjectType.VisualFigurStateBox;
            
            mGfxBoxFrameToken = _obj.mGfxBoxFrameToken;

            mBarValuesPercent = (int[])_obj.mBarValuesPercent.Clone();
            mRectangleBalken = (Rectangle2D<int>[])_obj.mRectangleBalken.Clone();
            mActionPoints = _obj.mActionPoints;
            mLifePoints = _obj.mLifePoints;

            mAmmo = new AmmoInfo[ 2 ];
            for ( int i = 0; i < mAmmo.Length; ++i )
            {
                mAmmo[ i ] = new AmmoInfo(_obj.mAmmo[ i ]);
            }
            mMoney = _obj.mMoney;
            mExperience = _obj.mExperience;

            mSkillCircle = _obj.mSkillCircle;

            mFinalSprite = null;
            mFinalBitmap = null;
            mFrameBitmap = null;
            mSkillCircleSprite = null;
            mReferenceFigur = null;
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectFigurStateBox(this);
        }
        /// <summary>
        /// After Initialization
        /// </summary>
        /// <param name="referencetoken">original object id</param>
        public override void Initialize(ObjectBase _refobj, String _referencetoken)
        {
            // A second call only logs, so events are not subscribed twice on an initialized box.
            if (mInitialized)
            {
                BLLog.Warning("VisualTypeObjectFigurStateBox.Initialize(): already initialized. ");
                return;
            }
            // Throws before anything is changed when the reference is not a figure.
            if (!(_refobj is AdvObjectFigur))
            {
                throw new Exception("Wrong parameter for reference Object !");
            }
            mReferenceFigur = (AdvObjectFigur)_refobj;

            //
            // Events, um speicherfreie szenarien sicherstellen zu können,
            // muss hier ge-unregistered werden
            //
            mReferenceFigur.GotMoneyEvent += new AdvObjectFigur.GotMoneyDelegate( mReferenceFigur_GotMoneyEvent );
            mReferenceFigur.GotExperienceEvent += new AdvObjectFigur.GotExperienceDelegate( mReferenceFigur_GotExperienceEvent );


            base.Initialize(_refobj, _referencetoken);


            mFrameBitmap = VisualContext.ResMan.GetBitmap2D(mGfxBoxFrameToken);
            // Without a frame bitmap no sprites are created and mInitialized stays false.
            if (mFrameBitmap == null)
            {
                BLLog.Warning("VisualTypeObjectFigurStateBox.Initialize():  GetBitmap2D failed: " + mGfxBoxFrameToken);
                return;
            }
            // Same size as the frame, so the frame is drawn onto it one to one in RenderGfx.
            mFinalBitmap = VisualContext.GfxSys.CreateDrawableBitmap((int)mFrameBitmap.Width, (int)mFrameBitmap.Height);
            mFinalSprite = GfxFactory.Instance.CreateSpriteObject();
            mFinalSprite.SetSprite(mFinalBitmap);
            mFinalSprite.X = mObjectOffset_x;
            mFinalSprite.Y = mObjectOffset_y;
            mFinalSprite.Layer = GameLayer.OnTopOfOnTop; // only for this
            VisualContext.ObjMgr.Add(mFinalSprite);
            mFinalSprite.Reference = _referencetoken;

            mSkillCircleSprite = GfxFactory.Instance.CreateSpriteObject();
            // Starts with the first cooldown image but off screen; RenderGfx moves it when a
            // cooldown runs.
            mSkillCircleSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(AdvSysMgr.SysData.mSkillCircleSpriteToken[0]));
            mSkillCircleSprite.X = -100f;
            mSkillCircleSprite.Y = -100f;
            mSkillCircleSprite.Layer = GameLayer.OnTopOfOnTop; //only for this
            VisualContext.ObjMgr.Add(mSkillCircleSprite);
            mSkillCircleSprite.Reference = _referencetoken;

            mInitialized = true;
        }
        /// <summary>
        /// The float amount is truncated toward zero by the cast, e.g. 12.9 becomes 12 and -0.5
        /// becomes 0.
        /// </summary>
        void mReferenceFigur_GotMoneyEvent( float _amount )
        {
            PlayGotMoneyEffect( (int)_amount );
        }
        /// <summary>
        /// Builds a floating text showing the change, fades it in and out, and hands it to the
        /// Director; it is deleted on a state change.
        /// </summary>
        public void PlayGotMoneyEffect( int _money )
        {
            FxText2D moneytext = new FxText2D();
            moneytext.DeletedOn = DeletedOn.StateChange;
            moneytext.Font = TextManager.FontType.Display12;
            moneytext.Origin = Origin.TopLeft;

            //center on text width
            IBitmapFont font = VisualContext.TextMgr.GetFont(TextManager.FontType.Display12);
            moneytext.RenderLayer = RenderLayer.OnTopOfGUI;

            // Only positive amounts get a "+" prefix and the gold-like colour; zero and negative
            // amounts are red, and negatives already carry their minus sign.
            if (_money > 0)
            {
                moneytext.Color.Value = new ColorHDR(0.7f, 0.7f, 0.5f, 1.0f);
                moneytext.Text = "+" + _money.ToString();
            }
            else
            {
                moneytext.Text = _money.ToString();
                moneytext.Color.Value = new ColorHDR(1.0f, 0.1f, 0.1f, 1.0f);
            }

            // Centres the text on x 311 by subtracting half its measured width, e.g. a 40-pixel
            // string starts at 291; y is the money offset plus two line heights.
            moneytext.Position = new Position2D<float>(311f - font.GetStringArea(moneytext.Text).X / 2, mMoneyOffset_y + font.LineHeight*2);
            // Four alpha steps go 0 to 1, 1 to 0.1, 0.1 to 1 and 1 to 0, so the number flashes
            // once before fading; the 2.5 s TimeOut outlasts the last step, which starts at 1.7 s.
            moneytext.AddAlphaAnimator(0f, 0.3f, 0f, 1f);
            moneytext.AddAlphaAnimator(0.3f, 0.5f, 1f, 0.1f);
            moneytext.AddAlphaAnimator(0.8f, 0.5f, 0.1f, 1f);
            moneytext.AddAlphaAnimator(1.7f, 0.3f, 1f, 0f);
            moneytext.TimeOut = 2.5f;
            VisualContext.Director.QueueEffect(moneytext, "MoneyChanged");
        }
        void mReferenceFigur_GotExperienceEvent( float _amount )
        {
            PlayGotExperienceEffect( (int)_amount );
        }
        /// <summary>
        /// Same effect as the money one, but white for gains, placed from the experience y offset
        /// and queued as "ExperienceChanged".
        /// </summary>
        public void PlayGotExperienceEffect( int _money )
        {
            FxText2D moneytext = new FxText2D();
            moneytext.DeletedOn = DeletedOn.StateChange;
            moneytext.Font = TextManager.FontType.Display12;
            moneytext.Origin = Origin.TopLeft;

            //center on text width
            IBitmapFont font = VisualContext.TextMgr.GetFont(TextManager.FontType.Display16);
            moneytext.RenderLayer = RenderLayer.OnTopOfGUI;

            if (_money > 0)
            {
                moneytext.Color.Value = new ColorHDR(1f, 1f, 1f, 1f);
                moneytext.Text = "+" + _money.ToString();
            }
            else
            {
                moneytext.Text = _money.ToString();
                moneytext.Color.Value = new ColorHDR(1.0f, 0.1f, 0.1f, 1.0f);
            }

            moneytext.Position = new Position2D<float>(311f - font.GetStringArea(moneytext.Text).X / 2, mExperienceOffset_y + font.LineHeight*2);
            moneytext.AddAlphaAnimator(0f, 0.3f, 0f, 1f);
            moneytext.AddAlphaAnimator(0.3f, 0.5f, 1f, 0.1f);
            moneytext.AddAlphaAnimator(0.8f, 0.5f, 0.1f, 1f);
            moneytext.AddAlphaAnimator(1.7f, 0.3f, 1f, 0f);
            moneytext.TimeOut = 2.5f;
            VisualContext.Director.QueueEffect(moneytext, "ExperienceChanged");
        }

        /// <summary>
        /// Per Frame update.
        /// </summary>
        public override void Update(double _frameTime)
        {
            // Returning here skips RenderMarkDirty, so the box keeps showing its last drawn
            // values.
            if ((ReferenceObject is AdvObjectFigur) == false)
            {
                BLLog.Warning("VisualTypeObjectFigurStateBox.Update(): Ref is not type AdvObjectFigur ! " +
                                "Obj: <" + Token + "> Ref: <" + ReferenceObject + " >");
                return;
            }

            AdvObjectFigur refobj = ReferenceObject as AdvObjectFigur;
            // The casts truncate, e.g. 66.7 percent becomes 66.
            mLifePoints = (int)refobj.LifeValue.PercentageFull();
            mActionPoints = (int)refobj.ActionValue.PercentageFull();
            mMoney = refobj.mMoneyValue;
            mExperience = refobj.mExperienceValue;
            mBarValuesPercent[(int)StateBoxValueAccess.First] = mLifePoints;

            // A fresh pair of AmmoInfo objects each frame; the loop stores those references,
            // replacing the old entries rather than changing them.
            AmmoInfo[] ammo = GetAmmunitionEquippedWeaponCount(refobj.mEquipment);


            for(int i = 0; i < mAmmo.Length; ++i)
            {
                mAmmo[i] = ammo[i];
            }

            // Reset each frame so the circle disappears once the cooldown ends; the step index is
            // only fetched while time is left.
            mSkillCircle = -1;
            int left = refobj.SkillGetCooldownTimeLeft(AdvEquipment.SkillAccess.Primary,
                                    mObjectMgrReference.AdvWorldRef.TimerReference.GetTimeMS());
            if (left > 0)
            {
                mSkillCircle = refobj.SkillGetCoolDownCircleValue(AdvEquipment.SkillAccess.Primary,
                                            mObjectMgrReference.AdvWorldRef.TimerReference.GetTimeMS());
            }

            // Every successful Update marks the box dirty, so the next RenderGfx repaints it.
            RenderMarkDirty();
        }
        public override void RenderGfx()
        {
            // Returning here also skips base.RenderGfx.
            if (!mRenderDirty)
            {
                return;
            }

            //ganzen hintergrund löschen
            mFinalBitmap.Clear();

            // The frame goes down first; bars and text are drawn over it.
            mFinalBitmap.DrawSprite(mFrameBitmap, mFrameBitmap.Area, mFrameBitmap.Area, ColorHDR.White);
            // One BalkenDiagramm is reused for both bars by calling InitBalkenDiagramm again.
            BalkenDiagramm bd = new BalkenDiagramm(mFinalBitmap);
            // Green life bar inside the First rectangle, value mLifePoints out of 100.
            bd.InitBalkenDiagramm(mRectangleBalken[(int)StateBoxValueAccess.First].X,
                                        mRectangleBalken[(int)StateBoxValueAccess.First].Y,
                                        mRectangleBalken[(int)StateBoxValueAccess.First].Width,
                                        mRectangleBalken[(int)StateBoxValueAccess.First].Height,
                                        mLifePoints, 100);
            bd.SetColors(new ColorHDR(0.1f, 0.7f, 0.01f), new ColorHDR(0.2f, 0.05f, 0.005f), ColorHDR.Transparent);
            bd.SetBorderSize(1);
            bd.Draw();
            
            // Blue action bar inside the Second rectangle, value mActionPoints out of 100.
            bd.InitBalkenDiagramm(mRectangleBalken[(int)StateBoxValueAccess.Second].X,
                            mRectangleBalken[(int)StateBoxValueAccess.Second].Y,
                            mRectangleBalken[(int)StateBoxValueAccess.Second].Width,
                            mRectangleBalken[(int)StateBoxValueAccess.Second].Height,
                            mActionPoints, 100);
            bd.SetColors(new ColorHDR(0.05f, 0.3f, 0.8f), new ColorHDR(0.2f, 0.05f, 0.005f), ColorHDR.Transparent);
            bd.SetBorderSize(1);
            bd.Draw();

            // draw Money
            var font = VisualContext.TextMgr.GetFont(TextManager.FontType.Display12);
            // Money and experience are printed right-aligned in 38-pixel fields, half a line below
            // their y offsets.
            mFinalBitmap.PrintEx(font, mMoneyOffset_x,
                                    mMoneyOffset_y + font.LineHeight/2, 38f, font.LineHeight,
                                    mMoney.ToString(), ColorHDR.White, FontAlign.Right);

            mFinalBitmap.PrintEx(font, mExperienceOffset_x,
                                    mExperienceOffset_y + font.LineHeight/2, 38f, font.LineHeight,
                                    mExperience.ToString(), ColorHDR.White, FontAlign.Right);

            // draw total clips
            string clips = mAmmo[0].HasWeapon ? (mAmmo[0].InClip + mAmmo[0].AmmoTotal).ToString() : "-";
            // The slot shows clip plus reserve, e.g. 8 in the clip and 24 in reserve prints "32";
            // an empty slot prints "-".
            mFinalBitmap.PrintEx(font, mAmmoOffset_x,
                                    mAmmoOffset_y, 38f, font.LineHeight,
                                    clips, ColorHDR.White, FontAlign.Right);

            clips = mAmmo[1].HasWeapon ? (mAmmo[1].InClip + mAmmo[1].AmmoTotal).ToString() : "-";
            mFinalBitmap.PrintEx(font, mAmmoOffset_x,
                                    mAmmoOffset_y + font.LineHeight, 38f, font.LineHeight,
                                    clips, ColorHDR.White, FontAlign.Right);


            // draw skill circle
            if (mSkillCircle != -1)
            {
                // Picks the cooldown image by index and places it 80 and 25 pixels from the box
                // sprite's position.
                mSkillCircleSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(AdvSysMgr.SysData.mSkillCircleSpriteToken[mSkillCircle]));

                mSkillCircleSprite.X = mFinalSprite.X + 80;
                mSkillCircleSprite.Y = mFinalSprite.Y + 25;
            }
            else
            {
                // The sprite stays in the object manager and is moved off screen rather than
                // removed.
                mSkillCircleSprite.X = -100.0f;
                mSkillCircleSprite.Y = -100.0f; //away *gg*
            }
                

            // The base render runs after the bitmap has been repainted.
            base.RenderGfx();
        }

        public override void Remove()
        {
            // Remove on a box whose Initialize never completed only logs.
            if (!mInitialized)
            {
                BLLog.Warning("VisualTypeObjectFigurStateBox.Remove(): was not initialized.");
                return;
            }

            // New delegate instances still unsubscribe, because delegates compare equal by target
            // and method.
            mReferenceFigur.GotMoneyEvent -= new AdvObjectFigur.GotMoneyDelegate( mReferenceFigur_GotMoneyEvent );
            mReferenceFigur.GotExperienceEvent -= new AdvObjectFigur.GotExperienceDelegate( mReferenceFigur_GotExperienceEvent );
            VisualContext.ObjMgr.Remove(mFinalSprite);
            mFinalSprite = null;

            base.Remove();
        }

        /// <summary>
        /// Returns two new AmmoInfo objects; slot index i is cast to WaffeAccess, so 0 and 1 select
        /// the first two weapon slots.
        /// </summary>
        public AmmoInfo[] GetAmmunitionEquippedWeaponCount(AdvEquipment _equip)
        {
            AmmoInfo[] trueinfo = new AmmoInfo[ 2 ];
            for ( int i = 0; i < 2; ++i )
            {
                trueinfo[ i ] = new AmmoInfo();
            }

            for (int i = 0; i < 2; ++i)
            {
                AdvObjectItemWaffe waffe = _equip.GetEquippedWaffe((AdvEquipment.WaffeAccess)i);
                if (waffe != null)
                {
                    FillAmmoInfoObject(ref trueinfo[i], waffe);
                }
                else
                {
                    trueinfo[i].HasWeapon = false;
                }
            }
            return trueinfo;
        }

        /// <summary>
        /// Any weapon sets HasWeapon; weapon types other than the two cases leave InClip and
        /// AmmoTotal at 0.
        /// </summary>
        private void FillAmmoInfoObject(ref AmmoInfo _info, AdvObjectItemWaffe _waffe)
        {
            _info.HasWeapon = true;
            switch (_waffe.mWaffenTyp)
            {
                case AdvObjectItemWaffe.WaffenTyp.FireBullet: //fp-torwa
                    // The reserve is read only when both the link and its linked object exist;
                    // otherwise AmmoTotal stays 0, while InClip is always taken from the weapon.
                    if (_waffe.mAmmunitionObjectLink != null)
                    {
                        if (_waffe.mAmmunitionObjectLink.LinkedObject != null)
                        {
                            _info.AmmoTotal = (_waffe.mAmmunitionObjectLink.LinkedObject as AdvObjectItemAmmunition).AmmunitionActual;
                        }                        
                    }
                    _info.InClip = _waffe.mAmmoCountActual;
                    break;
                // For throwing weapons the reserve is the item stack's count; without a stack
                // AmmoTotal stays 0.
                case AdvObjectItemWaffe.WaffenTyp.Grenade: //wurfwaffe
                        _info.InClip = _waffe.mAmmoCountActual;
                        ItemStack wurfwaffenstack = _waffe.GetStack();
                        if (wurfwaffenstack == null)
                        {
                            break;
                        }
                    _info.AmmoTotal = wurfwaffenstack.StackCount;
                    break;
            }
        }

        /// <summary>
        /// Creates the matching data record and fills it through WriteDataObject.
        /// </summary>
        public override ObjectBaseData CreateDataObject( AdvSystemContext _advsyscontext )
        {
            VisualTypeObjectFigurStateBoxData newdataobject = new VisualTypeObjectFigurStateBoxData();
            WriteDataObject( _advsyscontext, newdataobject );
            return newdataobject;
        }
        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Base fields are written before the type check, so a wrong record type throws after
            // they are written.
            base.WriteDataObject(_advsyscontext, _dataobj);
            if ((_dataobj is VisualTypeObjectFigurStateBoxData) == false)
            {	// Fehler beim Lesen !
                throw new Exception("Wrong parameter type");
            }
            VisualTypeObjectFigurStateBoxData writedata = (VisualTypeObjectFigurStateBoxData)_dataobj;
            writedata.mGfxBoxFrameToken = mGfxBoxFrameToken;
            // Cloned so the record and the live object do not share one array.
            writedata.mRectangleBalken = (Rectangle2D<int>[])mRectangleBalken.Clone();
        }
        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Mirrors WriteDataObject: base fields first, then the type check, then token and
            // cloned rectangles.
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if ((_dataobj is VisualTypeObjectFigurStateBoxData) == false)
            {	// Fehler beim Lesen !
                throw new Exception("Wrong parameter type");
            }
            VisualTypeObjectFigurStateBoxData readdata = (VisualTypeObjectFigurStateBoxData)_dataobj;
            mGfxBoxFrameToken = readdata.mGfxBoxFrameToken;
            mRectangleBalken = (Rectangle2D<int>[])readdata.mRectangleBalken.Clone();
        }

        /// <summary>
        /// Indexes the two-slot bar arrays; Max has the value 2, the slot count.
        /// </summary>
        public enum StateBoxValueAccess
        {
            First = 0,
            Second,

            Max
        }
        /// <summary>
        /// A class, so assigning it shares the instance; the copy constructor gives an independent
        /// copy.
        /// </summary>
        public class AmmoInfo
        {
            public int InClip;
            public int AmmoTotal;
            public bool HasWeapon;

            public AmmoInfo()
            {

            }
            public AmmoInfo(int _clip, int _total, bool _haswp)
            {
                InClip = _clip;
                AmmoTotal = _total;
                HasWeapon = _haswp;
            }

            /// <summary>
            /// A null source leaves the defaults of 0, 0 and false.
            /// </summary>
            public AmmoInfo( AmmoInfo _org )
            {
                if ( _org == null )
                {
                    return;
                }
                InClip = _org.InClip;
                AmmoTotal = _org.AmmoTotal;
                HasWeapon = _org.HasWeapon;
            }
        }
    }

    [Serializable]
    public class VisualTypeObjectFigurStateBoxData : VisualTypeObjectData
    {
        public String mGfxBoxFrameToken;
        public Rectangle2D<int>[] mRectangleBalken;
        /// <summary>
        /// used by XmlSerializer
        /// </summary>
        public VisualTypeObjectFigurStateBoxData() 
        {
            mObjectType = TypeObjectType.VisualFigurStateBox;
            mGfxBoxFrameToken = "not-set";
            // Two rectangles, for First and Second, so indexing by StateBoxValueAccess stays in
            // range.
            mRectangleBalken = new Rectangle2D<int>[2];
        }
        /// <summary>
        /// Takes the two bar rectangles as eight ints: the first four form the life bar, the last
        /// four the action bar.
        /// </summary>
        public VisualTypeObjectFigurStateBoxData( String _token, bool _active, int _timeinterval, 
                                string _gfxtoken,
                                String _frametoken,
                                int _balkx, int _balky, int _balkw, int _balkh,
                                int _balk2x, int _balk2y, int _balk2w, int _balk2h )
            : base( _token, _active, _timeinterval, _gfxtoken )
        {
            mObjectType = TypeObjectType.VisualFigurStateBox;
            mGfxBoxFrameToken = _frametoken;


            mRectangleBalken = new Rectangle2D<int>[2];
            mRectangleBalken[(int)VisualTypeObjectFigurStateBox.StateBoxValueAccess.First].X = _balkx;
            mRectangleBalken[(int)VisualTypeObjectFigurStateBox.StateBoxValueAccess.First].Y= _balky;
            mRectangleBalken[(int)VisualTypeObjectFigurStateBox.StateBoxValueAccess.First].Width = _balkw;
            mRectangleBalken[(int)VisualTypeObjectFigurStateBox.StateBoxValueAccess.First].Height = _balkh;

            mRectangleBalken[(int)VisualTypeObjectFigurStateBox.StateBoxValueAccess.Second].X = _balk2x;
            mRectangleBalken[(int)VisualTypeObjectFigurStateBox.StateBoxValueAccess.Second].Y = _balk2y;
            mRectangleBalken[(int)VisualTypeObjectFigurStateBox.StateBoxValueAccess.Second].Width = _balk2w;
            mRectangleBalken[(int)VisualTypeObjectFigurStateBox.StateBoxValueAccess.Second].Height = _balk2h;
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            // The manager builds a new object only from the type; the record's token and
            // rectangles are applied separately through RelocateFromDataObject.
            TypeObjectManager _mTypeObjectMgrReference = _mObjectMgrReference as TypeObjectManager;
            if (_mTypeObjectMgrReference != null)
            {
                object visualcontext = _mTypeObjectMgrReference.VisualContextDefaultRef;
            }
            return _mTypeObjectMgrReference.CreateNewVisualTypeObject( TypeObjectType.VisualFigurStateBox );
        }
    }
    
}

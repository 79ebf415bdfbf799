/*
 * Runs the inventory sack button for a figure and plays a pickup notification whenever a notable
 * item enters the figure's inventory. Initialize subscribes to the container's
 * InventoryChangedEvent, and Remove unsubscribes. For each qualifying item, CreateItemNotification
 * works out a start delay from the figure's NextInventoryAddFxTime, which is shared between
 * notifications, so that they queue one after another instead of overlapping. It then queues three
 * effects: a description window that fades in, shrinks into the button and moves onto it; a mini
 * icon of the item that shrinks onto the button; and a pulse on the button itself. The data class
 * stores the icon token and the icon rectangle for saving and restoring.
 */
using System;
using System.Collections.Generic;
using ObneZa.AdvSys;
using ObneZa.Visual;
using ObneZa.libfunc;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using ObneZa.AdvType;
using ObneZa.AdvObjects;
using ObneZa.FxSystem;
using ObneZa.Defines;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectFigurInventorySackIcon : VisualTypeObjectFigurIcon
    {
        private const String mIconGfxToken = "RES_GUI_BUTTON_INVENTORY";
        private const String mIconGfxTokenHighlighted = "";
        /// <summary>
        /// Offsets handed to SetGfxData along with the icon tokens.
        /// </summary>
        public const int mObjectOffset_x = 104;
        public const int mObjectOffset_y = 8;
        /// <summary>
        /// Time taken by the closing shrink and move of the description window, which is also used
        /// to time the mini icon and the button pulse.
        /// </summary>
        protected const float mScaleAnimationLength = 0.5f;

        private TextManager.FontType mDescriptionFont = TextManager.FontType.Display12O;

        public Rectangle2D<int> mInventoryIconPosition;
        /// <summary>
        /// QueueItemNotification appends items here.
        /// </summary>
        private List<AdvObjectItem> mNewItemQueue = new List<AdvObjectItem>();

        /// ==============================================================
        public VisualTypeObjectFigurInventorySackIcon(VisualManagerContext _visualcontext,
            ObjectBaseManager _objmgrref) :
            base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualFigurInventorySackIcon;
        }

        public VisualTypeObjectFigurInventorySackIcon(VisualTypeObjectFigurInventorySackIcon _obj) : base(_obj)
        {
            mObjectType = TypeObjectType.VisualFigurInventorySackIcon;
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectFigurInventorySackIcon(this);
        }

        public VisualManagerContext VisualContext
        {
            get
            {
                return base.VisualContext;
            }
        }

        public override void Initialize(ObjectBase _refobj, String _referencetoken)
        {
            if (mInitialized)
            {
                BLLog.Warning("VisualTypeObjectFigurInventorySackIcon.Initialize(): already initialized. ");
                return;
            }
            // Only figures are accepted, since the handler and the Remove method reach the
            // figure's Container through mReferenceFigur.
            if (!(_refobj is AdvObjectFigur))
            {
                throw new Exception("Wrong parameter for reference Object !");
            }
            SetGfxData(mIconGfxToken, mIconGfxTokenHighlighted, mObjectOffset_x, mObjectOffset_y);
            base.Initialize(_refobj, _referencetoken);
            // The handler stays attached until Remove, which takes it off the same event.
            mReferenceFigur.Container.InventoryChangedEvent += Container_ContainerChangedEvent;
        }

        private void Container_ContainerChangedEvent(bool _added, ObjectBase _obj)
        {
            // Only additions count. Null objects, non-items, and items that are neither created by
            // a result script nor of rarity Uncommen or higher are ignored.
            if (_added)
            {
                if (_obj != null)
                {
                    if (_obj is AdvObjectItem)
                    {
                        if (((AdvObject)_obj).mIsCreatedByResultScript ||
                           ((AdvObjectItem)_obj).mSeltenheit >= Seltenheit.SeltenType.Uncommen)
                        {
                            CreateItemNotification(_obj as AdvObjectItem);
                        }
                    }
                }
            }
        }

        public void QueueItemNotification(AdvObjectItem _obj)
        {
            mNewItemQueue.Add(_obj);
        }

        private void CreateItemNotification(AdvObjectItem _obj)
        {
            // create item notification windows
            float animationLength = 0.9f;
            int windowWidth = 350;

            // prepare texts

            String txtDescription;
            Rectangle2D<float> textArea;
            // The description helper returns zero lines, so the length is 0.9 + 0 × 1.5 = 0.9, and
            // the clamp below raises it to the minimum of 3.5 seconds.
            int descriptionLineCount = PrepareItemDescriptionText(_obj, out txtDescription, out textArea, windowWidth);
            animationLength += descriptionLineCount * 1.5f;

            if (animationLength < 3.5f)
            {
                animationLength = 3.5f;
            }

            float currentTime = (float)mReferenceFigur.ObjectMgrReference.AdvWorldRef.TimerReference.GetTime();

            // idle time, to not produce overlapping notifications...
            float additionalTime = mReferenceFigur.NextInventoryAddFxTime - currentTime;

            if (additionalTime < 0)
            {
                mReferenceFigur.NextInventoryAddFxTime = currentTime + animationLength;
                additionalTime = 0;
            }
            else
            {
                mReferenceFigur.NextInventoryAddFxTime += animationLength;
            }
            // The mini icon is created first because its bitmap is also drawn inside the
            // description window. Its delay of additionalTime + length - 0.5 starts it just as the
            // window begins to shrink. With a delay of 2 and a length of 3.5, that is 5.0.
            IBitmap2D miniIconBitmap = CreateMiniIconAnimation(_obj, additionalTime + animationLength - mScaleAnimationLength);
            // The button pulse starts 0.2 seconds after the mini icon's delay, which is 5.2 in the
            // same example.
            mIconGfx.AddScaleAnimator_Pulse(
                additionalTime + animationLength - mScaleAnimationLength + 0.2f, 0.4f, 2.5f);

            CreateItemDescriptionAnimation(descriptionLineCount, windowWidth,
                miniIconBitmap, textArea,
                VisualContext.TexidMgr.GetTextForToken(_obj.GetShortDescription()),
                txtDescription, additionalTime, animationLength);
        }

        private void CreateItemDescriptionAnimation(int descLineCount, int descWindowWidth,
            IBitmap2D itemIcon, Rectangle2D<float> textArea, String itemName, String descriptionText,
            float additionalDelay, float animationLength)
        {
            // The text height is one LineHeight of the description font plus a GUI-font FontHeight
            // for each extra line. For zero lines the extra term is -1 × FontHeight.
            int descTextHeight = ((descLineCount - 1) * VisualContext.TextMgr.GetFont(
                TextManager.FontType.GUI).FontHeight + VisualContext.TextMgr.GetFont(
                mDescriptionFont).LineHeight);
            IDrawableBitmap2D backgroundbmp = DrawItemDescriptionWindow(descWindowWidth,
                descTextHeight, itemIcon, textArea, itemName + " erhalten", descriptionText);

            // create animation
            FxBitmap2D Gfx = new FxBitmap2D(additionalDelay, animationLength, backgroundbmp,
                mIconGfx.Position.X,
                mIconGfx.Position.Y + mIconGfx.ScaledHeight + backgroundbmp.Height / 2f);
            Gfx.RenderLayer = RenderLayer.OnTopOfGUI;
            // ease in
            Gfx.AddAlphaAnimator(0, 0.5f, 0.0f, 1.0f);
            // In the last 0.5 seconds the window scales toward the button's size over 0.3 seconds
            // while the Position animator moves it onto the button's position, so it appears to
            // drop into the sack.
            Gfx.AddScaleAnimator(animationLength - 0.5f, 0.3f, mIconGfx.ScaledWidth, mIconGfx.ScaledHeight);

            Pos2DInterpolation descWindowAnim = new Pos2DInterpolation(animationLength - 0.5f, 0.5f,
               new Position2D<float>(mIconGfx.Position.X, mIconGfx.Position.Y));
            Gfx.AddValueAnimator("Position", descWindowAnim);
            Gfx.DeletedOn = ObneZa.FxSystem.DeletedOn.StateChange;

            // The Director plays the effect, and DeletedOn.StateChange removes it when the state
            // changes.
            VisualContext.Director.QueueEffect(Gfx, "PickupItemDescription");
            // The effect owns the window bitmap, which is disposed when the effect finishes,
            // whether it ends normally or is forced.
            Gfx.DoneEvent += delegate(Effect _sender, bool _forced)
            {
                backgroundbmp.Dispose();
                return;
            };
        }

        public IDrawableBitmap2D DrawItemDescriptionWindow(int descWindowWidth, int textHeight,
            IBitmap2D itemIcon, Rectangle2D<float> textArea, String headerText, String descriptionText)
        {
            // The window height is the text height plus the button's scaled height plus 15. With a
            // 32-pixel icon and 20 pixels of text, the window is 67 pixels tall.
            IDrawableBitmap2D backgroundbmp = VisualContext.GfxSys.CreateDrawableBitmap(
                descWindowWidth, (int)(textHeight + mIconGfx.ScaledHeight + 15));
            backgroundbmp.Clear(new ColorHDR(0, 0, 0, 0.5f));
            backgroundbmp.DrawRectangle(0, 0, backgroundbmp.Width - 1, backgroundbmp.Height - 1,
                new ColorHDR(0.4f, 0.4f, 0.4f, 0.7f));
            // The header band is 5 pixels taller than the icon, so the icon drawn at (5,5) fits
            // inside it.
            backgroundbmp.DrawFilledRectangle(1, 1, backgroundbmp.Width - 2,
                (int)(5 + mIconGfx.ScaledHeight), new ColorHDR(0.6f, 0.6f, 0.6f, 0.3f));
            // Without an icon bitmap, the icon slot is left empty while the header text keeps its
            // position.
            if (itemIcon != null)
            {
                backgroundbmp.DrawSprite(itemIcon, 5,
                    5, (int)mIconGfx.ScaledWidth, (int)mIconGfx.ScaledHeight,
                    new ColorHDR(1, 1, 1));
            }
            // The header starts 4 pixels right of the icon and is as tall as the icon. With a
            // width of 350 and a 32-pixel icon it starts at x 41 and is 350 - 22 - 32 = 296 wide.
            backgroundbmp.PrintEx(VisualContext.TextMgr.MainFont,
                5 + (int)mIconGfx.ScaledWidth + 4, 5, backgroundbmp.Width - 22
                - (int)mIconGfx.ScaledWidth, (int)mIconGfx.ScaledHeight,
                headerText, FontAlign.CenterV);

            backgroundbmp.PrintEx(VisualContext.TextMgr.GetFont(mDescriptionFont),
                textArea, descriptionText, new ColorHDR(1, 1, 1), FontAlign.LeftTopText);
            return backgroundbmp;
        }

        public int PrepareItemDescriptionText(AdvObjectItem _obj, out String txt,
            out Rectangle2D<float> textArea, int width)
        {
            // Returns empty text, an empty rectangle and a line count of 0. The window timing and
            // height are derived from these values.
            txt = String.Empty;
            textArea = new Rectangle2D<float>();
            return 0;
        }

        private IBitmap2D CreateMiniIconAnimation(AdvObjectItem _obj, float additionalDelay)
        {
            FxPrefabGeneric2D Fx = new FxPrefabGeneric2D();
            Fx.BitmapToken = _obj.mIconResourceToken;
            Fx.FadeOutLength = 0.9f;
            Fx.TimeOut = 0.9f;

            // Uses the item's icon resource and falls back to the "not-set" resource. If neither
            // exists, no effect is queued and null is returned, so the window is drawn without an
            // icon.
            IBitmap2D bmp = VisualContext.ResMan.GetBitmap2D(Fx.BitmapToken);
            if (bmp == null)
            {
                bmp = VisualContext.ResMan.GetBitmap2D("not-set");
            }
            if (bmp == null)
            {
                return null;
            }

            // The effect scales from icon_scale + 0.7 down to icon_scale, which fits the bitmap to
            // the button's width. A 64-pixel bitmap on a 32-pixel button gives 0.5, so the scale
            // runs from 1.2 down to 0.5.
            float icon_scale = (float)mIconGfx.ScaledWidth / (float)bmp.Width;
            Fx.ScaleFactorBegin = icon_scale + 0.7f;
            Fx.ScaleFactorEnd = icon_scale;
            // The extra 0.3 seconds holds the mini icon back slightly beyond the delay the caller
            // passes in.
            Fx.PreDelay = additionalDelay + 0.3f;
            Fx.Position.Origin = Origin.Center;
            // Absolute Referenzposition setzen, aber Bitmap ist zentriert an Referenzposition..
            Fx.Position.Position = mIconGfx.Position;
            Fx.DeletedOn = ObneZa.FxSystem.DeletedOn.StateChange;
            VisualContext.Director.QueueEffect(Fx, "PickupItemMiniIcon");

            return bmp;
        }

        public override void Remove()
        {
            // Without a prior Initialize there is no handler to detach, so the method only warns
            // and returns.
            if (!mInitialized)
            {
                BLLog.Warning("VisualTypeObjectFigurInventory.Remove(): was not initialized.");
                return;
            }
            mReferenceFigur.Container.InventoryChangedEvent -= Container_ContainerChangedEvent;

            base.Remove();
        }

        protected void onInvisibleButton_EventMouseButtonClick()
        {
            mReferenceFigur.ToggleInventory(null);
        }

        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            VisualTypeObjectFigurInventoryData newData = new VisualTypeObjectFigurInventoryData();
            WriteDataObject(_advsyscontext, newData);
            return newData;
        }

        protected override void WriteDataObject(AdvSystemContext _advsyscontext,
            ObjectBaseData _dataobj)
        {
            base.WriteDataObject(_advsyscontext, _dataobj);
            if (!(_dataobj is VisualTypeObjectFigurInventoryData))
            {
                throw new Exception("Wrong parameter type");
            }
            VisualTypeObjectFigurInventoryData _dataObj =
                (VisualTypeObjectFigurInventoryData)_dataobj;
            // The icon token is a constant, so it is written out but never read back.
            // RelocateFromDataObject restores only the icon rectangle.
            _dataObj.mGfxInventoryIconToken = mIconGfxToken;
            _dataObj.mInventoryIconPosition = mInventoryIconPosition;
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext,
            ObjectBaseData _dataobj)
        {
            base.RelocateFromDataObject(_advsyscontext, _dataobj);
            if (!(_dataobj is VisualTypeObjectFigurInventoryData))
            {
                throw new Exception("Wrong parameter type");
            }
            VisualTypeObjectFigurInventoryData _dataObj =
                (VisualTypeObjectFigurInventoryData)_dataobj;
            mInventoryIconPosition = _dataObj.mInventoryIconPosition;
        }
    }

    [Serializable]
    public class VisualTypeObjectFigurInventoryData : VisualTypeObjectData
    {
        public string mGfxInventoryIconToken;

        public Rectangle2D<int> mInventoryIconPosition;

        public VisualTypeObjectFigurInventoryData()
            : base()
        {
            mObjectType = TypeObjectType.VisualFigurInventorySackIcon;
            mGfxInventoryIconToken = "not-set";
            mInventoryIconPosition = new Rectangle2D<int>();
        }

        public VisualTypeObjectFigurInventoryData(string _token, bool _active, int _timeinterval,
      string _gfxtoken, string _frametoken,
      int _balkx, int _balky, int _balkw, int _balkh,
      int _balk2x, int _balk2y, int _balk2w, int _balk2h)
      : base(_token, _active, _timeinterval, _gfxtoken)
        {
            mObjectType = TypeObjectType.VisualFigurInventorySackIcon;
            // The frame token parameter becomes the icon token, while the first four parameters go
            // to the base data constructor.
            mGfxInventoryIconToken = _frametoken;
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            TypeObjectManager mgr = _mObjectMgrReference as TypeObjectManager;

            VisualTypeObject original = mgr.CreateNewVisualTypeObject(
                TypeObjectType.VisualFigurInventorySackIcon);
            return original;
        }
    }

}

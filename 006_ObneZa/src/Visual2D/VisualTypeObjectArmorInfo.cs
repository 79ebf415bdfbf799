/*
 * Draws a small info panel for an armor item, showing its short description and its combat value,
 * and saves or restores it through a matching data class. Initialize ties the panel to the armor
 * object and calls Update, which marks it for redraw. RenderGfx then rebuilds the bitmap while the
 * dirty flag is set, and Remove disposes the old bitmap before a new one is made. The data class
 * carries no fields of its own and asks the TypeObjectManager for a new panel of this type when an
 * object is rebuilt from saved data.
 */
using System;
using ObneZa.AdvSys;
using ObneZa.Visual;
using ObneZa.AdvObjects;
using Phase.NET.GfxBase;
using ObneZa.libfunc;
using Phase.NET.Base;
using Phase.NET.Modules;
using ObneZa.AdvType;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectArmorInfo : VisualTypeObject
    {
        /// <summary>
        /// Armor whose description and combat value are drawn, set by Initialize.
        /// </summary>
        protected AdvObjectItemRustung mReferenceArmor;
        protected String mReferenceToken;
        private IDrawableBitmap2D mArmorInfoBitmap;

        public IDrawableBitmap2D ArmorInfoBitmap
        {
            set
            {
                mArmorInfoBitmap = value;
            }
            get
            {
                return mArmorInfoBitmap;
            }
        }

        /// ==========================================================
        public VisualTypeObjectArmorInfo(VisualManagerContext _visualcontext,
            ObjectBaseManager _objmgrref) :
            base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualArmorInfo;

            // Placeholder until Initialize stores the real token.
            mReferenceToken = "not-set";
        }

         public VisualTypeObjectArmorInfo(VisualTypeObjectArmorInfo _obj) : base(_obj)
        {
            mObjectType = TypeObjectType.VisualArmorInfo;

            mReferenceToken = _obj.mReferenceToken;
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectArmorInfo(this);
        }

        public override void Initialize(ObjectBase _refobj, String _referencetoken)
        {
            if (mInitialized)
            {
                BLLog.Warning("VisualTypeObjectArmorInfo.Initialize(): already initialized. ");
                return;
            }
            // The cast runs before the base call, so a reference object of any other type throws
            // InvalidCastException and the panel stays uninitialized.
            mReferenceArmor = (AdvObjectItemRustung)_refobj;
            base.Initialize(_refobj, _referencetoken);

            mReferenceToken = _referencetoken;

            // Marks the panel dirty so the first RenderGfx draws it.
            Update(0);


            mInitialized = true;
        }

        public override void Update(double _frameTime)
        {
            // Every Update marks the panel dirty, so the next RenderGfx builds the bitmap again.
            RenderMarkDirty();
        }

        public override void RenderGfx()
        {
            if (!mRenderDirty)
            {
                return;
            }

            // Disposes the previous bitmap before a new one replaces it.
            Remove();
            // The panel is 330 by 125 pixels and is cleared to black at 40 percent alpha.
            mArmorInfoBitmap = VisualContext.GfxSys.CreateDrawableBitmap(330, 125);
            mArmorInfoBitmap.Clear(new ColorHDR(0, 0, 0, 0.4f));

            IBitmapFont font = VisualContext.TextMgr.GetFont(TextManager.FontType.Display20);

            // The title row spans x 5 to 325, one font height tall, centred horizontally.
            mArmorInfoBitmap.PrintEx(font, 5,5, 320, font.FontHeight,
                VisualContext.TexidMgr.GetTextForToken(mReferenceArmor.GetShortDescription()), FontAlign.CenterH);

            int x = 10;
            // The stats row begins two font heights down, so with a 20-pixel font y is 7 + 40 =
            // 47.
            int y = 7 + font.FontHeight * 2;

            String text = VisualContext.TexidMgr.GetTextForToken(
              "TXT_UI_ARMOR");

            // The label is right-aligned within a 160-pixel box starting at x 10. The value goes
            // in a 155-pixel box starting at x 160, so the two meet near the middle.
            mArmorInfoBitmap.PrintEx(font, x,
                y,160, font.FontHeight, text + ": ", FontAlign.RightV);


            mArmorInfoBitmap.PrintEx(font, 
                160, y,155, font.FontHeight,
              mReferenceArmor.KampfInfoData.mKampfValue.ToString(), FontAlign.RightV);

            y+=font.FontHeight;

            
            base.RenderGfx();
        }

        public override void Remove()
        {
            if (mArmorInfoBitmap != null)
            {
                mArmorInfoBitmap.Dispose();
            }
            mArmorInfoBitmap = null;
        }

        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            VisualTypeObjectDataArmorInfo newData = new VisualTypeObjectDataArmorInfo();
            WriteDataObject(_advsyscontext, newData);
            return newData;
        }

        protected override void WriteDataObject(AdvSystemContext _advsyscontext,
            ObjectBaseData _dataobj)
        {
            base.WriteDataObject(_advsyscontext, _dataobj);
            // The base fields are written first. Any data object that is not a
            // VisualTypeObjectDataArmorInfo then raises an exception, because this type adds no
            // fields of its own.
            if (!(_dataobj is VisualTypeObjectDataArmorInfo))
            {
                throw new Exception("Wrong parameter type");
            }
            VisualTypeObjectDataArmorInfo _dataObj =
                (VisualTypeObjectDataArmorInfo)_dataobj;
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext,
            ObjectBaseData _dataobj)
        {
            base.RelocateFromDataObject(_advsyscontext, _dataobj);
            if (!(_dataobj is VisualTypeObjectDataArmorInfo))
            {
                throw new Exception("Wrong parameter type");
            }
            VisualTypeObjectDataArmorInfo _dataObj =
                (VisualTypeObjectDataArmorInfo)_dataobj;
        }
    }

    [Serializable]
    public class VisualTypeObjectDataArmorInfo : VisualTypeObjectData
    {
        public VisualTypeObjectDataArmorInfo()
            : base()
        {
            mObjectType = TypeObjectType.VisualArmorInfo;
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            // A manager that is not a TypeObjectManager leaves mgr null, and the next call then
            // throws.
            TypeObjectManager mgr = _mObjectMgrReference as TypeObjectManager;

            VisualTypeObject original = mgr.CreateNewVisualTypeObject(
                TypeObjectType.VisualArmorInfo);
            return original;
        }
    }
}

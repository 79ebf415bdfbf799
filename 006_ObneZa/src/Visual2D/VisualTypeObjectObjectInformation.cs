/*
 * Holds the layout of an object information panel (a headline position, a frame and text token for
 * info text, and a frame and token for an info graphic) and moves that layout between the live
 * visual and its serializable data class. CopyMe goes through the copy constructor.
 * CreateDataObject builds a fresh data object and fills it through WriteDataObject, and
 * RelocateFromDataObject reads the same five fields back. Initialize and Remove only store the
 * referenced object and toggle mInitialized, and IsShowing reports that flag, so a panel counts as
 * showing exactly between those two calls.
 */
using System;

using Phase.NET;
using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;

using ObneZa.AdvObjects;

using ObneZa.Visual;
using ObneZa;
using ObneZa.AdvSys;
using ObneZa.AdvType;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectObjectInformation : VisualTypeDynamic
    {
        /// <summary>
        /// Layout values are public and are copied field by field in the copy constructor,
        /// WriteDataObject and RelocateFromDataObject. A new layout field has to be added to all
        /// three, and to the data class, to survive copying and saving.
        /// </summary>
        public Position2D<int> mHeadlineTextPos;
        
        public Rectangle2D<int> mInfoTextFrame;
        public string mInfoTextToken;
        
        public Rectangle2D<int> mInfoGfxFrame;
        public string mInfoGfxToken;

        public Phase.NET.GfxBase.ITextObject mHeadlineTextObject;
        public Phase.NET.GfxBase.ITextObject mInfoTextObject;

        /// <summary>
        /// Set by Initialize with an as-cast, so it is null when the referenced object is not an
        /// AdvObject.
        /// </summary>
        private AdvObject mRefObject;
        public AdvObject RefObject
        {
            get
            {
                return mRefObject;
            }
        }

        public bool IsShowing
        {
            get
            {
                return mInitialized;
            }
        }

        public VisualTypeObjectObjectInformation(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualObjectInformation;
            mHeadlineTextPos = new Position2D<int>();
            mInfoGfxFrame = new Rectangle2D<int>();
            // Tokens start as null here, while the data class defaults them to "not-set". A visual
            // built with this constructor therefore holds different token values from one restored
            // from a default data object.
            mInfoGfxToken = null;
            mInfoTextFrame = new Rectangle2D<int>();
            mInfoTextToken = null;
        }

        public VisualTypeObjectObjectInformation(VisualTypeObjectObjectInformation _obj)
            : base(_obj)
        {
            mObjectType = TypeObjectType.VisualObjectInformation;
            // Each position and frame is rebuilt through its copy constructor, so the copy holds
            // its own Position2D and Rectangle2D instances rather than the source's. The token
            // strings are assigned directly.
            mHeadlineTextPos = new Position2D<int>(_obj.mHeadlineTextPos);
            mInfoTextFrame = new Rectangle2D<int>(_obj.mInfoTextFrame);
            mInfoTextToken = _obj.mInfoTextToken;
            mInfoGfxFrame = new Rectangle2D<int>(_obj.mInfoGfxFrame);
            mInfoGfxToken = _obj.mInfoGfxToken;
        }
        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectObjectInformation(this);
        }

        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {
            // A second Initialize only logs a warning and returns, so the first reference object
            // stays in place until Remove clears the flag.
            if (mInitialized == true)
            {
                BLLog.Warning("VisualTypeObjectObjectInformation.Initialize(): already initialized.");
                return;
            }
            base.Initialize(_refobj, _referencetoken);
            mRefObject = _refobj as AdvObject;
            mInitialized = true;
        }

        

        /// <summary>
        /// Remove clears only the flag. mRefObject keeps its value until a later Initialize
        /// overwrites it.
        /// </summary>
        public override void Remove()
        {
            if (mInitialized == false) return;
            
            mInitialized = false;
        }

        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            VisualTypeObjectObjectInformationData vtood = new VisualTypeObjectObjectInformationData();
            WriteDataObject(_advsyscontext, vtood);
            return vtood;
        }
        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // The base class writes its fields first and the type check follows, so a wrong data
            // object type raises the exception after the base part has already been written.
            base.WriteDataObject(_advsyscontext, _dataobj);

            if ((_dataobj is VisualTypeObjectObjectInformationData) == false) throw new Exception("Wrong parameter type");
            VisualTypeObjectObjectInformationData pdata = (VisualTypeObjectObjectInformationData)_dataobj;

            pdata.mHeadlineTextPos = new Position2D<int>(mHeadlineTextPos);
            pdata.mInfoTextFrame = new Phase.NET.Modules.Rectangle2D<int>(mInfoTextFrame);
            pdata.mInfoTextToken = mInfoTextToken;
            pdata.mInfoGfxFrame = new Phase.NET.Modules.Rectangle2D<int>(mInfoGfxFrame);
            pdata.mInfoGfxToken = mInfoGfxToken;
        }
        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if ((_dataobj is VisualTypeObjectObjectInformationData) == false) throw new Exception("Wrong parameter type");
            VisualTypeObjectObjectInformationData pdata = (VisualTypeObjectObjectInformationData)_dataobj;

            // New position and frame instances are built from the data object's values, so this
            // visual does not hold the data object's own instances.
            mHeadlineTextPos = new Position2D<int>(pdata.mHeadlineTextPos);
            mInfoTextFrame = new Phase.NET.Modules.Rectangle2D<int>(pdata.mInfoTextFrame);
            mInfoTextToken = pdata.mInfoTextToken;
            mInfoGfxFrame = new Phase.NET.Modules.Rectangle2D<int>(pdata.mInfoGfxFrame);
            mInfoGfxToken = pdata.mInfoGfxToken;
        }
    }

    [Serializable]
    public class VisualTypeObjectObjectInformationData : VisualTypeObjectData
    {
        public Position2D<int> mHeadlineTextPos;
        
        public Rectangle2D<int> mInfoTextFrame;
        public string mInfoTextToken;
     
        public Rectangle2D<int> mInfoGfxFrame;
        public string mInfoGfxToken;

        /// <summary>
        /// Both tokens default to "not-set", and the position and frames start empty. The
        /// mObjectType tag is what ties this data back to VisualObjectInformation.
        /// </summary>
        public VisualTypeObjectObjectInformationData()
            : base()
        {
            mObjectType = TypeObjectType.VisualObjectInformation;
            mHeadlineTextPos = new Position2D<int>();
            mInfoTextFrame = new Rectangle2D<int>();
            mInfoTextToken = "not-set";
            mInfoGfxFrame = new Rectangle2D<int>();
            mInfoGfxToken = "not-set";
        }

        public VisualTypeObjectObjectInformationData(string _token, bool _active, int _timeinterval, string _gfxtoken,
            Position2D<int> _headtextpos, Rectangle2D<int> _infotextpos, string _texttoken,
            Rectangle2D<int> _gfxpos, string _infogfxtoken)
            : base(_token, _active, _timeinterval, _gfxtoken)
        {
            mObjectType = TypeObjectType.VisualObjectInformation;
            mHeadlineTextPos = new Position2D<int>(_headtextpos);
            mInfoTextFrame = new Rectangle2D<int>(_infotextpos);
            mInfoTextToken = _texttoken;
            mInfoGfxFrame = new Rectangle2D<int>(_gfxpos);
            mInfoGfxToken = _infogfxtoken;
        }

        /// <summary>
        /// Returns a new VisualObjectInformation object from the TypeObjectManager. None of this
        /// data's fields are applied here; the layout reaches an object only through
        /// RelocateFromDataObject.
        /// </summary>
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            TypeObjectManager totm = _mObjectMgrReference as TypeObjectManager;
            if (totm != null)
            {
                VisualManagerContext vmc = totm.VisualContextDefaultRef;
            }
            return totm.CreateNewVisualTypeObject(TypeObjectType.VisualObjectInformation);
        }
    }
}

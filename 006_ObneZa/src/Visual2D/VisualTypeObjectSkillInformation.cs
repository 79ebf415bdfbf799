/*
 * A skill-information visual type object that carries layout data (a headline position, an info
 * text frame and an info graphic frame, with their tokens) and keeps a reference to the AdvObject
 * it is shown for. Initialize and Remove only switch the initialized flag, which IsShowing
 * exposes, so the object counts as showing between those two calls. Its layout travels to and from
 * VisualTypeObjectSkillInformationData through WriteDataObject and RelocateFromDataObject, which
 * copy the same five fields in each direction.
 */
using System;
using System.Windows.Forms;

using Phase.NET.Base;
using Phase.NET.GUI;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using ObneZa.libfunc;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using ObneZa.AdvType;
using ObneZa.Visual;

using ObneZa.misc;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectSkillInformation : VisualTypeDynamic
    {
        /// <summary>
        /// Layout values are public fields, and the IO methods below write and read them one field
        /// at a time.
        /// </summary>
        public Position2D<int> mHeadlineTextPos;
        public Rectangle2D<int> mInfoTextFrame;
        public string mInfoTextToken;
        public Rectangle2D<int> mInfoGfxFrame;
        public string mInfoGfxToken;

        public ITextObject mHeadlineTextObject;
        public ITextObject mInfoTextObject;

        /// <summary>
        /// Set by Initialize; it is null if the object passed in is not an AdvObject.
        /// </summary>
        private AdvObject mRefObject;

        /* Properties */

        public AdvObject RefObject
        {
            get { return mRefObject; }
        }

        /// <summary>
        /// Showing means initialized, so this becomes true in Initialize and false in Remove.
        /// </summary>
        public bool IsShowing
        {
            get { return mInitialized; }
        }

        /* Methods */

        public VisualTypeObjectSkillInformation(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualSkillInformation;

            mHeadlineTextPos = new Position2D<int>();

            mInfoGfxFrame = new Rectangle2D<int>();
            // Token fields start as null here, while the data class defaults them to "not-set".
            mInfoGfxToken = null;

            mInfoTextFrame = new Rectangle2D<int>();
            mInfoTextToken = null;
        }

        /// <summary>
        /// Copy.
        /// </summary>
        public VisualTypeObjectSkillInformation(VisualTypeObjectSkillInformation _obj)
            : base(_obj)
        {
            mObjectType = TypeObjectType.VisualSkillInformation;

            // New position and rectangle instances are built from the source's, so the copy and
            // the source do not share them; the reference object is not carried over.
            mHeadlineTextPos = new Position2D<int>(_obj.mHeadlineTextPos);

            mInfoTextFrame = new Rectangle2D<int>(_obj.mInfoTextFrame);
            mInfoTextToken = _obj.mInfoTextToken;

            mInfoGfxFrame = new Rectangle2D<int>(_obj.mInfoGfxFrame);
            mInfoGfxToken = _obj.mInfoGfxToken;
        }

        /// <summary>
        /// Definierte Kopierfunktion fuer Subklassen.
        /// </summary>
        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectSkillInformation(this);
        }

        /// <summary>
        /// Initialize AdvObject.
        /// Elternklasse muss nicht aufgerufen werden
        /// </summary>
        /// <param name="_refobj">AdvObject das dieses Visual Objekt benutzt.</param>
        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {

            // IF Initialized
            if (mInitialized)
            {
                // Fehlermeldung
                Phase.NET.Base.BLLog.Warning("VisualTypeObjecSkillInformation.Initialize(): already initialized.", new object[0] { });
                // A second Initialize only logs a warning and keeps the existing reference.
                return;
            }
            else
            {
                // Setzen der Ref
                base.Initialize(_refobj, _referencetoken);
                // The 'as' cast yields null instead of throwing for objects that are not an
                // AdvObject.
                mRefObject = _refobj as AdvObject;

                mInitialized = true;
            }

        }  // end of Initialize()

        /// <summary>
        ///  Beendet jegliche verwendungen dieses AdvObjects.
        /// </summary>
        public override void Remove()
        {
            // Calling Remove on an object that was never initialized, or calling it twice, does
            // nothing.
            if (!mInitialized)
            {
                return;
            }
            // Only the flag is cleared; the reference object and the layout values stay as they
            // were.
            mInitialized = false;
        }  // end of Remove()

        #region IO Operations

        /// <summary>
        /// Erzeugt ein Datenobjekt.
        /// </summary>
        /// <returns>Das Datenobjekt, welches initialisiert ist.</returns>
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            // Creating the matching data type here means the type check in WriteDataObject passes
            // on this path.
            VisualTypeObjectSkillInformationData obj = new VisualTypeObjectSkillInformationData();
            WriteDataObject(_advsyscontext, obj);
            return obj;
        } // end of CreateDataObject()

        /// <summary>
        /// Exportiert alle Daten dieses Objekts in das übergebene Datenobjekt, welches später ins file
        /// geschrieben werden kann. Überschreibt den Wert aus AdvObjectBaseData->WriteDataObject();
        /// </summary>
        /// <param name="_advsyscontext">Der Context</param>
        /// <param name="_dataobj">Das zu implementierende Datenobjekt.</param>
        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // The base part is written first; a wrong data type is detected only after that and
            // raises an exception.
            base.WriteDataObject (_advsyscontext, _dataobj );

            if (!(_dataobj is VisualTypeObjectSkillInformationData))
            {
                throw new Exception("Wrong parameter type");
            }
            VisualTypeObjectSkillInformationData typedataobject = (VisualTypeObjectSkillInformationData)_dataobj;
            // Each layout value gets a new instance, so later changes to this object do not alter
            // the exported data; strings are immutable and are shared directly.
            typedataobject.mHeadlineTextPos = new Position2D<int>(mHeadlineTextPos);
            typedataobject.mInfoTextFrame = new Rectangle2D<int>(mInfoTextFrame);
            typedataobject.mInfoTextToken = mInfoTextToken;
            typedataobject.mInfoGfxFrame = new Rectangle2D<int>(mInfoGfxFrame);
            typedataobject.mInfoGfxToken = mInfoGfxToken;
        } // end of WriteDataObject()

        /// <summary>
        /// Imports the specific properties from the data object.
        /// </summary>
        /// <param name="_advsyscontext">Das aktuelle AdvSystemContext Objekt</param>
        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Base fields are restored before the type check, so a wrong data type throws only
            // after the base import has already run.
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if (!(_dataobj is VisualTypeObjectSkillInformationData))
            {
                throw new Exception("Wrong parameter type");
            }

            // Mirrors WriteDataObject field for field, so a new layout field has to be added to
            // both methods and to the data class.
            VisualTypeObjectSkillInformationData typedataobject = (VisualTypeObjectSkillInformationData)_dataobj;
             // Values
            mHeadlineTextPos = new Position2D<int>(typedataobject.mHeadlineTextPos);
            mInfoTextFrame = new Rectangle2D<int>(typedataobject.mInfoTextFrame);
            mInfoTextToken = typedataobject.mInfoTextToken;
            mInfoGfxFrame = new Rectangle2D<int>(typedataobject.mInfoGfxFrame);
            mInfoGfxToken = typedataobject.mInfoGfxToken;
        } // end of RelocateDataObject()

        #endregion // IO Operations
    }
}

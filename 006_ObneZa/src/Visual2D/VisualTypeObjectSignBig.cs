/*
 * Large sign visual backing an AdvObjectSign. Initialize checks and stores the sign, runs the base
 * setup and then the three-argument Initialize, which only marks the object initialized, so
 * IsShowing reports that flag. Remove clears the sign's in-use flag and resets the flag, which
 * lets a later Initialize run again. The text-box frame is saved to VisualTypeObjectSignBigData
 * through CreateDataObject and WriteDataObject and restored by RelocateFromDataObject. SetPos does
 * nothing and both size getters report zero.
 */
using System;
//
using Phase.NET.Base;
using ObneZa.Visual;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using Phase.NET.Modules;

namespace ObneZa.Visual2D
{
    // describes a large textbox to describe short infos like:
    // entering a locked door....
    public class VisualTypeObjectSignBig : VisualTypeObject
    {
        /// <summary>
        /// Always replaced by a new Rectangle2D built from its source, in the copy constructor and
        /// in both data-object directions.
        /// </summary>
        protected Rectangle2D<int> mTextBoxFrameSize = new Rectangle2D<int>();

        /// <summary>
        /// Set by Initialize; Remove uses it to clear the in-use flag on the referenced sign.
        /// </summary>
        protected AdvObjectSign mReferenceSign;

        // ****************************************************************

        public bool IsShowing
        {
            // True from a completed Initialize until Remove.
            get { return mInitialized; }
        }
		
        // ****************************************************************

        public VisualTypeObjectSignBig(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            mObjectType = AdvType.TypeObjectType.VisualSignBig;
        }

        public VisualTypeObjectSignBig(VisualTypeObjectSignBig _fromobj)
            : base(_fromobj)
        {
            mObjectType = AdvType.TypeObjectType.VisualSignBig;
            mTextBoxFrameSize = new Rectangle2D<int>(_fromobj.mTextBoxFrameSize);
        }

        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectSignBig(this);
        }

        public override void Initialize(ObjectBase _refobj, string _referencetoken)
        {
            // Repeat calls only warn, so Remove must run before the sign can be initialized
            // afresh.
            if (mInitialized)
            {
                BLLog.Warning("VisualTypeObjectSignBig.Initialize(): already initialized. ");
                return;
            }

            // A reference of any other type throws before mReferenceSign or the base is touched.
            if (!(_refobj is AdvObjectSign))
            {
                throw new Exception("Wrong parameter for reference Object !");
            }

            mReferenceSign = (AdvObjectSign)_refobj;

            base.Initialize(_refobj, _referencetoken);

            // This overload is what sets mInitialized; its text argument is fixed to "not-set" and
            // its reference argument to null.
            Initialize(null, _referencetoken, "not-set");
        }

        public void Initialize(ObjectBase _refobj, string _referencetoken, string _signtext)
        {
			// Ignores all three arguments and only marks the object as initialized.
			mInitialized = true;
        }

        public override void Remove()
        {
            // Removing an uninitialized sign returns early, so repeated Remove calls do nothing.
            if (!mInitialized) {
                return;
            }

            if (mReferenceSign != null)
            {
                // Clears the in-use flag on the referenced sign when this visual goes away.
                mReferenceSign.mObjectIsInUse = false;
            }

            mInitialized = false;
        }

        public override void SetPos(float _xpos, float _ypos, float _zpos)
        {
        }

        /// <summary>
        /// Logs a warning and reports 0 regardless of whether the sign is initialized.
        /// </summary>
        public override int GetTotalWidth()
        {
            BLLog.Warning("VisualTypeObjectSignBig.GetTotalWidth(): was not initialized.");

            return 0;
        }

        public override int GetTotalHeight()
        {
            BLLog.Warning("VisualTypeObjectSignBig.GetTotalHeight(): was not initialized.");

            return 0;
        }

        // ****************************************************************

        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            // A fresh record is filled by WriteDataObject, which chains to the base before writing
            // the frame.
            VisualTypeObjectSignBigData dataobj = new VisualTypeObjectSignBigData();

            WriteDataObject(_advsyscontext, dataobj);

            return dataobj;
        }

        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // The base writes its fields before the type check below, so a record of another type
            // throws only after that.
            base.WriteDataObject(_advsyscontext, _dataobj);

            if (!(_dataobj is VisualTypeObjectSignBigData))
            {
                throw new Exception("Wrong parameter type");
            }

            VisualTypeObjectSignBigData sbigdataobj = (VisualTypeObjectSignBigData) _dataobj;

            sbigdataobj.mTextBoxFrameSize = new Rectangle2D<int>(mTextBoxFrameSize);
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Base state is restored first; a data object of another type then throws before the
            // frame is read.
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

			if (!(_dataobj is VisualTypeObjectSignBigData))
			{
				throw new Exception("Wrong parameter type");
			}
			
			VisualTypeObjectSignBigData sbigdataobj = (VisualTypeObjectSignBigData) _dataobj;

            mTextBoxFrameSize = new Rectangle2D<int>(sbigdataobj.mTextBoxFrameSize);
        }
    } // class

} // namespace

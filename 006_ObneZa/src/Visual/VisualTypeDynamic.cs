using System.Windows.Forms;
using System.Collections.Generic;

using Phase.NET.Base;
using Phase.NET.GUI;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using ObneZa.libfunc;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using ObneZa.AdvType;
using ObneZa.Visual;

namespace ObneZa.Visual
{
    /// <summary>
    /// Representation of a VisualObjekt in the TypeObjectManager.
    /// </summary>
    public class VisualTypeDynamic : VisualTypeObject
    {
        protected bool mDeleteme;

        /* Properties */

        public bool Deleteme
        {
            get { return mDeleteme; }
        }

        /* Methods */

        public VisualTypeDynamic(VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref)
            : base (_visualcontext, _objmgrref)
        {
            mObjectType = TypeObjectType.VisualDynamic;
        }

        /// <summary>
        /// The copy sets mObjectType again, so it reports VisualDynamic whatever the base copy
        /// assigns.
        /// </summary>
        public VisualTypeDynamic(VisualTypeDynamic _obj)
            : base (_obj)
        {
            mObjectType = TypeObjectType.VisualDynamic;
        }

        /// <summary>
        /// Subclasses must override this, or their copies come back as plain VisualTypeDynamic
        /// objects.
        /// </summary>
        public override ObjectBase CopyMe()
        {
            return new VisualTypeDynamic(this);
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
                Phase.NET.Base.BLLog.Warning("VisualTypeDynamic.Initialize(): already initialized. (Token: >>" + mGfxToken + "<<)", new object[0] { });
                return;
            }

            base.Initialize(_refobj, _referencetoken);

        }  // end of Initialize()

        /// <summary>
        /// Finish the usage of this AdvObject.
        /// </summary>
        public override void Remove()
        {
            // If something is wrong:
            // IF not Initialized
            if (!mInitialized)
            {
                // Fehlermeldung
                Phase.NET.Base.BLLog.Warning("VisualTypeDynamic.Remove(): was not initialized. (Token: >>" + mGfxToken + "<<)", new object[0] { });
                return;
            }

            base.Remove();

            // Cleared after base.Remove, so a second Remove hits the warning above instead of
            // running base.Remove twice.
            mInitialized = false;
        }  // end of Remove()
    }
}

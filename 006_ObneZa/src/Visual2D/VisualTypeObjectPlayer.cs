/*
 * Visual for NPCs. It reuses the living-object sprite setup, placement and removal unchanged. It
 * only marks itself VisualNPC, matches AdvObjectNPC as its main visual and saves into
 * VisualTypeObjectNPCData.
 */
using System.Collections.Generic;
using ObneZa.Visual;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.AdvObjects;
using Phase.NET.GfxBase;
using Phase.NET.Base;
using ObneZa.libfunc;
using Phase.NET.Modules;

namespace ObneZa.Visual2D
{
    public class VisualTypeObjectNPC : VisualTypeObjectLiving
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VisualTypeObjectNPC"/> class.
        /// </summary>
        public VisualTypeObjectNPC(VisualManagerContext _visualcontext, AdvSys.AdvObjectManager _objmgrref)
            : base(_visualcontext, _objmgrref)
        {
            // Runs after the base constructors, which set VisualBase and then VisualLiving, so
            // this value is the one kept.
            mObjectType = TypeObjectType.VisualNPC;
        }

        public VisualTypeObjectNPC(VisualTypeObjectNPC _fromobj)
            : base(_fromobj)
        {
            mObjectType = TypeObjectType.VisualNPC;
        }

        /// <summary>
        /// Copies through the constructor chain; the copy starts without a sprite or living
        /// reference.
        /// </summary>
        public override ObjectBase CopyMe()
        {
            return new VisualTypeObjectNPC(this);
        }
        public override void Initialize(ObjectBase _referenceobject, string _referencetoken)
        {
            base.Initialize(_referenceobject, _referencetoken);
        }
        public override void Update(double _frameTime)
        {
            base.Update(_frameTime);
        }

        public override void Remove()
        {
            base.Remove();
        }

        /// <summary>
        /// True for any AdvObjectNPC or subclass through the is-test, and false for every other
        /// object.
        /// </summary>
        public override bool CheckIfThisIsTheMainVisual(AdvObject _obj)
        {
            return _obj is AdvObjectNPC;
        }

        #region --- data- obj opeartions ---
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            // The write chain fills token, active flag, container data, meta information, object
            // type, process interval and gfx token; VisualTypeObjectNPCData.CreateOriginalObject
            // later builds a VisualNPC object from this type.
            VisualTypeObjectNPCData retvalue = new VisualTypeObjectNPCData();
            this.WriteDataObject(_advsyscontext, retvalue);
            return retvalue;
        }
        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
        {
            base.WriteDataObject(_advsyscontext, _objdata);
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _objdata)
        {
            base.RelocateFromDataObject(_advsyscontext, _objdata);
        }
        #endregion
    }
}

/*
 * Represents a reference that adds an integer ID and a Combine or Stack specification to the
 * object name held by the base class. The main constructor marks the reference type as TokenID,
 * and CopyMe duplicates the reference through the copy constructor.
 */
using System.Collections.Generic;

namespace ObneZa.AdvSys
{
    public class AdvReferenceID : AdvReferenceBase
    {
        public enum IDReferenceSpecification
        {
            Combine,
            Stack
        }

        public IDReferenceSpecification RefSpec { get; set; }

        public int ReferenceID { get; set; }

        public AdvReferenceID(string _objname, int _refid, IDReferenceSpecification _refspec) : base(_objname)
        {
            ReferenceType = AdvReferenceList.AdvReferenceType.TokenID;
            ReferenceID = _refid;
            RefSpec = _refspec;
        }

        /// <summary>
        /// ReferenceType and the name come from the base copy constructor; only the ID and the
        /// specification are copied here.
        /// </summary>
        public AdvReferenceID(AdvReferenceID _obj)
            : base(_obj)
        {
            ReferenceID = _obj.ReferenceID;
            RefSpec = _obj.RefSpec;
        }

        public override AdvReferenceBase CopyMe()
        {
            return new AdvReferenceID(this);
        }
    }   // class end
}   // namespace end

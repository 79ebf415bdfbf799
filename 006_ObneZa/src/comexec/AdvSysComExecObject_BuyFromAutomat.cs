/*
 * Records a purchase from an automat as a command object. Execute forwards the automat and the
 * chosen list position to BuyFromAutomat on the command executive.
 */
using System.Xml.Serialization;

using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.AI;
using ObneZa.midenor;
using ObneZa.combineengine;
using ObneZa.questengine;
using ObneZa.misc;

namespace ObneZa.comexec
{
    public class AdvSysComExecBuyFromAutomat : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public AdvObjectAutomat mAutomat;
        /// <summary>
        /// This is an index into the automat's item list. It is not range-checked here, so a
        /// negative or too-large value goes through as is.
        /// </summary>
        public int mItemListPosition;

        public AdvSysComExecBuyFromAutomat(AdvObjectAutomat _obj, int _listPos)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.BuyFromAutomat;
            this.mAutomat = _obj;
            this.mItemListPosition = _listPos;
        }

        public override void Execute()
        {
            this.mComExecReference.BuyFromAutomat(this.mAutomat, this.mItemListPosition);
        }
    }
}

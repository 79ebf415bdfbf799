/*
 * Serializable data classes that record which concrete runtime object to build when saved data is
 * turned back into an object: the decoration data builds an AdvObjectDecoration, and the
 * gravestone data inherits from it but builds an AdvObjectGravestone instead.
 */
#region ================== Namespaces

using System;

using ObneZa.AdvSys;
using ObneZa.Visual2D;
using Phase.NET.Base;

#endregion

namespace ObneZa.AdvObjects
{
    #region Base Data Classes

    [Serializable]
    public class AdvObjectDecorationData : AdvObjectData
    {
        public string mVisObjToken;

        public AdvObjectDecorationData()
        {
            // Every new decoration data object starts with this marker token until a real visual
            // object token is assigned.
            mVisObjToken = "not-set";
        }


        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
           	return new AdvObjectDecoration(_mObjectMgrReference);
        }
    }

    #endregion

    #region Individual Data Classes

    [Serializable]
    public class AdvObjectGravestoneData : AdvObjectDecorationData
    {
        public AdvObjectGravestoneData()
        {

        }

        /// <summary>
        /// Overriding the factory is the only thing that makes restored gravestone data come back
        /// as a gravestone rather than as a plain decoration.
        /// </summary>
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            return new AdvObjectGravestone(_mObjectMgrReference);
        }
    }

    #endregion
}

/*
 * Common base for the actions a combine result can react to. It exposes only a Type tag, which
 * receivers check before casting to the concrete action class.
 */
using System;
using Phase.NET.Base;
using ObneZa.AdvObjects;
using ObneZa.questengine;
using ObneZa.AI;
using ObneZa.AdvSys;
using Phase.NET.Modules;
using ObneZa.combineengine;

namespace ObneZa.combineengine
{
    public abstract class CombineActionBase
    {
        #region Fields

        protected CombineActionType mType;

        #endregion

        #region Properties

        public CombineActionType Type
        {
            get { return mType; }
        }

        #endregion

        #region Constructors

        public CombineActionBase()
        {
            // Concrete actions overwrite this in their own constructors.
            mType = CombineActionType.Unknown;
        }

        #endregion
    }
}

/*
 * Declares the abstract factory that builds a VisualTypeObject for a type object, with one shared
 * instance exposed through Instance.
 */
using Phase.NET.Modules;
using ObneZa.AdvType;
using ObneZa.AdvSys;

using ObneZa.Defines;
using ObneZa.Visual;

using ObneZa.AdvObjects;



namespace ObneZa.Interfaces
{
    public abstract class VisualFactory
    {
        #region Class members
        /// <summary>
        /// Stays null until a subclass assigns it, so Instance returns null before then.
        /// </summary>
        protected static VisualFactory mInstance = null;
        #endregion

        #region Constructors
        protected VisualFactory()
	    {
	    }
        #endregion

        #region Functions
        public abstract ObneZa.Visual.VisualTypeObject CreateVisualType(ObneZa.Visual.VisualManagerContext _context, ObneZa.AdvSys.ObjectBaseManager _mgr, ObneZa.AdvType.TypeObjectType _type);
        #endregion

        #region Properties
        public static VisualFactory Instance
        {
            get
            {
                return mInstance;
            }
        }
        #endregion
    }
}

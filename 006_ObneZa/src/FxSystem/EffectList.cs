namespace ObneZa.FxSystem
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// List of the sub effects or animators of an effect. Added effects get the owning
    /// effect as parent; with eSortMode.ByPredelay they are kept in the order of their PreDelay.
    /// </summary>
    [Serializable]
    public class EffectList<T> : Collection<T> where T : Effect
    {
        public enum eSortMode
        {
            None,
            ByPredelay
        }

        public enum eTimeMode
        {
            Parallel,
            Sequence
        }

        private Effect mParent;
        private eSortMode mSortMode;
        private eTimeMode mTimeMode;

        /// <summary>
        /// Constructor for the XmlSerializer; the owner sets the parents of the added effects itself.
        /// </summary>
        public EffectList()
            : this(null)
        {
        }

        public EffectList(Effect _parent)
        {
            this.mParent = _parent;
        }

        protected override void InsertItem(int _index, T _item)
        {
            // In ByPredelay mode the passed index is ignored, so Insert and Add both land at the
            // sorted place.
            if ((this.mSortMode == eSortMode.ByPredelay) && (_item != null))
            {
                // behind all entries that do not start later
                _index = 0;
                // The <= keeps equal PreDelays in insertion order. With PreDelays 0, 1, 1, 2, a
                // new 1 goes to index 3.
                while ((_index < base.Count) && (base[_index].PreDelay <= _item.PreDelay))
                {
                    _index++;
                }
            }
            base.InsertItem(_index, _item);
            // Null items are stored but get no parent.
            if ((this.mParent != null) && (_item != null))
            {
                _item.Parent = this.mParent;
            }
        }

        /// <summary>
        /// Order in which added effects are kept.
        /// </summary>
        public eSortMode SortMode
        {
            get
            {
                return this.mSortMode;
            }
            set
            {
                this.mSortMode = value;
            }
        }

        /// <summary>
        /// Whether the owner runs the effects of the list one after another or all at once.
        /// </summary>
        public eTimeMode TimeMode
        {
            get
            {
                return this.mTimeMode;
            }
            set
            {
                this.mTimeMode = value;
            }
        }
    }
}

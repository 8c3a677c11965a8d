using System;
using System.Linq;
using C1.Win.Design;
using C1.Win.FlexReport.Design;
using System.ComponentModel;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// Represents the ordered collection of <see cref="ChartDataGroup"/>.
    /// </summary>
    [Editor(typeof(ChartDataGroupsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class ChartDataGroupsCollection : ChartObjectCollection<ChartDataGroup>
    {
        private readonly ChartData _parent;
        private bool _onSerializeAdd;
        /// <summary>
        /// Selects the "CategoryGroup" or "SeriesGroup" part of generated names, so the two
        /// collections of one chart do not produce the same names.
        /// </summary>
        private bool _isCategoryGroups;

        internal ChartDataGroupsCollection(ChartData parent, bool isCategoryGroups)
        {
            _parent = parent;
            _isCategoryGroups = isCategoryGroups;
        }

        private void InitGroup(ChartDataGroup group)
        {
            // Groups added while loading keep their saved names as they are, even empty ones; only
            // groups added in code get generated names.
            if (_onSerializeAdd)
                return;

            if (string.IsNullOrEmpty(group.Name))
                group.Name = GetUniqueName();
        }

        private string GetUniqueName()
        { 
            // For example, for chart "Chart1" the category groups get "Chart1_CategoryGroup0",
            // then "Chart1_CategoryGroup1", and so on.
            string baseName = string.Format("{0}_{1}", Parent.Chart.Name, _isCategoryGroups ? "CategoryGroup" : "SeriesGroup");

            // Names are compared by hash code, so a different existing name with the same hash
            // also makes a candidate count as taken, and the next number is tried.
            var names = (from g in this where g.Name != null select g.Name.GetHashCode()).ToList();    

            int i = 0;
            // The loop ends because the collection holds a limited number of names, so some index
            // is always free.
            while (true)
            {
                string name = baseName + i.ToString();
                if (!names.Contains(name.GetHashCode()))
                    return name;
                i++;
            }
        }

	    internal ChartData Parent { get { return _parent; } }

	    internal override void SerializeAdd(object obj)
	    {
            // The flag is set only for the duration of one add; if InternalAdd throws, it stays
            // true and later adds would also skip naming.
            _onSerializeAdd = true;
	        var group = (ChartDataGroup)obj;
	        InternalAdd(group);
	        _onSerializeAdd = false;
	    }
      
        internal override void OnInsertComplete(int index, ChartDataGroup group)
        {
            // A group can belong to only one collection at a time; it must be removed from its old
            // owner before it is inserted here.
            if (group.Parent != null)
                throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "Group"));

            base.OnInsertComplete(index, group);
            // Parent is set before naming, because naming reads Parent.Chart through the
            // collection.
            group.Parent = this;
            InitGroup(group);  
        }

        internal override void OnRemove(int index, ChartDataGroup group)
        {
            base.OnRemove(index, group);
            group.Parent = null;
        }

        internal override void OnClear()
        {
            base.OnClear();
            // Parents are cleared only for the groups still enumerated after base.OnClear has run.
            foreach (var group in this)
                group.Parent = null;
        }

        #region Methods
        /// <summary>
		/// Adds a group to the collection.
		/// </summary>
		/// <param name="group">The <see cref="ChartDataGroup"/> to add.</param>
        public void Add(ChartDataGroup group)
		{
			InternalAdd(group);
        }

		/// <summary>
        /// Adds a new <see cref="ChartDataGroup"/> to the collection using the parameter as its <see cref="ChartDataGroup.GroupExpression"/>.
		/// </summary>
		/// <param name="groupExpression">Group expression for the new object.</param>
		/// <returns>Reference to the object added to the collection.</returns>
		public ChartDataGroup AddNewGroup(string groupExpression)
        {
            var group = new ChartDataGroup() { GroupExpression = groupExpression };
           Add(group);
            return group;
        }

        /// <summary>
        /// Adds a new <see cref="ChartDataGroup"/> to the collection.
        /// </summary>
        /// <returns>Reference to the <see cref="ChartDataGroup"/> added to the collection.</returns>
        public ChartDataGroup AddNewGroup()
        {
            var group = new ChartDataGroup();
            Add(group);
            return group;
        }

        /// <summary>
        /// Removes the item at the specified index from the collection.
		/// </summary>
		/// <param name="index">The index to the <see cref="ChartDataGroup"/> to remove.</param>
        public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
        }

		/// <summary>
        /// Removes an item from the collection.
		/// </summary>
		/// <param name="group">The item to remove.</param>
        public void Remove(ChartDataGroup group)
        {
            var index = IndexOf(group);
            if (index >= 0) RemoveAt(index);
        }
        
        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
		{
			InternalClear();
        }
		#endregion
    }
}

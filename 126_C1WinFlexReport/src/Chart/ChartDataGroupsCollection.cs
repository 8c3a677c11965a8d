using System;
using System.ComponentModel;
using System.Collections.Generic;
using SB = System.Text.StringBuilder;
using SW = System.IO.StringWriter;
using ST = System.Text;
using C1.Win.Interop;
using C1.Chart;
using C1.Win.FlexChart;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using SmartAssembly.Attributes;
using System.Linq;

namespace C1.Win.FlexReport.Chart
{
    /// <summary>
    /// A collection of <see cref="ChartDataGroup"/> objects.
    /// </summary>
    [System.ComponentModel.Editor(typeof(Design.ChartDataGroupsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class ChartDataGroupsCollection : ChartObjectCollection<ChartDataGroup>
	{
		private readonly ChartData _parent;
		/// <summary>
		/// True only while an item is added during loading, so names read from the definition are
		/// kept and no new ones are generated.
		/// </summary>
		private bool _onSerializeAdd;
		private bool _isCategoryGroups;

		internal ChartDataGroupsCollection(ChartData parent, bool isCategoryGroups)
		{
			_parent = parent;
			_isCategoryGroups = isCategoryGroups;
		}

		private void InitGroup(ChartDataGroup group)
		{
			if (_onSerializeAdd)
				return;
			if (String.IsNullOrEmpty(group.Name))
				group.Name = GetUniqueName();
		}

		private string GetUniqueName()
		{
			// Names look like "<chart name>_CategoryGroup0", "<chart name>_SeriesGroup1" and so
			// on; the lowest free index is used.
			string prefix = string.Format("{0}_{1}", Parent.Chart.Name, _isCategoryGroups ? "CategoryGroup" : "SeriesGroup");
			// Only hash codes are compared, so a candidate whose hash matches a different existing
			// name is skipped too; the result is still never equal to an existing name.
			List<int> names = (from ChartDataGroup g in this where g.Name != null select g.Name.GetHashCode()).ToList();
			// Ends because at most Count names are taken, so one of the first Count + 1 indices is
			// free.
			for (int i = 0;;i ++)
			{
				string name = prefix + i.ToString();
				if (!names.Contains(name.GetHashCode()))
					return name;
			}
		}

		internal ChartData Parent { get { return _parent; } }

		internal override void SerializeAdd(object obj)
		{
			// The flag is cleared after InternalAdd; an exception there would leave it set and
			// stop later names being generated.
			_onSerializeAdd = true;
			ChartDataGroup group = (ChartDataGroup)obj;
			InternalAdd(group);
			_onSerializeAdd = false;
		}

		internal override void OnInsertComplete(int index, ChartDataGroup group)
		{
			// A group can belong to only one collection; it must be removed from its old one
			// before being added here.
			if (group.Parent != null)
				throw new ArgumentException(String.Format(Strings.ChartFieldExceptionItemNotBelong, "Group"));
			base.OnInsertComplete(index, group);
			// The parent is set before InitGroup, since naming goes through Parent.Chart.Name.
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
			// Runs after base.OnClear; the loop detaches whatever this enumeration still yields so
			// the groups can be added elsewhere.
			foreach (ChartDataGroup group in this)
				group.Parent = null;
		}

		/// <summary>
		/// Adds the <see cref="ChartDataGroup"/> object to the end of the collection.
		/// </summary>
		/// <param name="group">A <see cref="ChartDataGroup"/> object to add to the collection</param>
		public void Add(ChartDataGroup group)
		{
			InternalAdd(group);
		}

		/// <summary>
		/// Creates and returns a designated new <see cref="ChartDataGroup"/> object which is presented by the <see cref="ChartDataGroup.GroupExpression"/> 
		/// and adds it to the end of the collection.
		/// </summary>
		/// <param name="groupExpression">The expression used to group series.</param>
		public ChartDataGroup AddNewGroup(string groupExpression)
		{
			ChartDataGroup group = new ChartDataGroup()
			{
				GroupExpression = groupExpression
			};
			Add(group);
			return group;
		}

		/// <summary>
		/// Creates and returns a new <see cref="ChartDataGroup"/> object and adds it to the end of the collection.
		/// </summary>
		public ChartDataGroup AddNewGroup()
		{
			ChartDataGroup group = new ChartDataGroup();
			Add(group);
			return group;
		}

		/// <summary>
		/// Removes the object of the specified index from the collection.
		/// </summary>
		/// <param name="index">The index of the collection,index must be between 0 and count of the collection</param>
		public void RemoveAt(int index)
		{
			InternalRemoveAt(index);
		}

		/// <summary>
		/// Removes the specified object from the collection.
		/// </summary>
		/// <param name="group">The object to be removed from the collection.</param>
		public void Remove(ChartDataGroup group)
		{
			// A group not in the collection is ignored rather than raising an error.
			int index = IndexOf(group);
			if (index >= 0)
				RemoveAt(index);
		}

		/// <summary>
		/// Removes all <see cref="ChartDataGroup"/> objects of the <see cref="ChartDataGroupsCollection"/> object.
		/// </summary>
		public void Clear()
		{
			InternalClear();
		}
	}
}

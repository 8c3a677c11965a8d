using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;

namespace C1.Win.C1Chart3D
{

	using Size = System.Drawing.Size;


	/// <summary>
	/// This collection provides a list of chart chartGroup objects.
	/// </summary>
	[Editor(typeof(Chart3DGroupsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DGroupsCollection : System.Collections.ReadOnlyCollectionBase
	{
		/// <summary>
		/// Because this derives from ReadOnlyCollectionBase, IList callers cannot add items. Add is
		/// hidden from the designer and from IntelliSense.
		/// </summary>
		internal Chart3DGroupsCollection()
		{
		}

		private Chart3DGroups m_parent;
		/// <summary>
		/// Called by Chart ControlDesigner.
		/// </summary>
		internal Chart3DGroups Parent
		{
			get {return this.m_parent;} 
			set 
			{
				// Reparenting reruns setOwner on each group, which rebinds its sub-objects to the
				// new chart.
				this.m_parent = value; 
				foreach(Chart3DGroup c in this)
				{
					c.Parent = this.m_parent;
				}
			}
		}

		/// <summary>
		/// We are now maintaining only one ChartGroup per Chart.
		/// Called by Chart ControlDesigner.
		/// </summary>
		internal void initDefaultGroup()
		{
			// This runs only when the collection is empty. m_parent must already be set, because
			// the group constructor reads its chart. TrimToSize keeps the capacity equal to the
			// single item.
			if (Count == 0)
			{
				this.InnerList.AddRange(new Chart3DGroup[]{
													new Chart3DGroup(this.m_parent, "Group1")
												});
				this.InnerList.TrimToSize();
			}
		}

		/// <summary>
		/// Gets chart group with the specified index.
		/// </summary>
		public Chart3DGroup this[int index]
		{
			get 	
			{ 
				// Reading any index from an empty collection first creates the default group, so
				// index 0 is always valid. Other indexes still throw.
				if (Count == 0)
				{
					initDefaultGroup();
				}
				return (Chart3DGroup)this.InnerList[index]; 
			}
			set 
			{
				this.InnerList[index] = value;
			}
		}


		/// <summary>
		/// Adds new chard chartGroup to the collection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public int Add(Chart3DGroup group)
		{
			// The group is stored before its Parent is set. Setting Parent runs setOwner and binds
			// it to this chart.
			int rtn = this.InnerList.Add(group);
			this.InnerList.TrimToSize();
			group.Parent = this.Parent;
			return rtn;
		}

		/// <summary>
		/// Removes all chard chartGroup from the collection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		internal void Clear()
		{
			// The groups are removed without being detached. The next indexed read recreates the
			// default group.
			this.InnerList.Clear();
		}

		/// <summary>
		/// Determines whether the specified Group exists in the collection.
		/// </summary>
		/// <param name="grp">Chart grp to locate in the collection.</param>
		/// <returns>true if group is contained in the collection, otherwise, returns false.</returns>
		public bool Contains(Chart3DGroup grp)
		{
			return this.InnerList.Contains(grp);
		}

		/// <summary>
		/// Copies contained groups to specified one-dimensional Array.
		/// </summary>
		/// <param name="array">Destination one-dimensional Array.</param>
		/// <param name="index">Index of Array.</param>
		public void CopyTo(Chart3DGroup[] array, int index)
		{
			this.InnerList.CopyTo(array, index);
		}

		/// <summary>
		/// Determines the index of a specific chard group in the collection.
		/// </summary>
		/// <param name="grp">Group to locate in the collection.</param>
		/// <returns>The index of item if found in the list; otherwise, -1.</returns>
		public int IndexOf(Chart3DGroup grp)
		{
			return this.InnerList.IndexOf(grp);
		}

	}


	/// <summary>
	/// This is a CollectionBase counterpart of the groups collection. Setting Parent here does not
	/// rebind groups that are already stored.
	/// </summary>
	public class Chart3DGroupsCollectionSerializer : System.Collections.CollectionBase
	{

		internal Chart3DGroupsCollectionSerializer()
		{
		}

		private Chart3DGroups m_parent;
		/// <summary>
		/// Called by Chart ControlDesigner.
		/// </summary>
		internal Chart3DGroups Parent
		{
			get {return this.m_parent;} 
			set 
			{
				this.m_parent = value; 
			}
		}

		/// <summary>
		/// We are now maintaining only one ChartGroup per Chart.
		/// Called by Chart ControlDesigner.
		/// </summary>
		internal void initDefaultGroup()
		{
			// This runs only when the collection is empty. Parent must be set first, because the
			// group constructor reads its chart.
			if (Count == 0)
			{
				this.InnerList.AddRange(new Chart3DGroup[]{
														  new Chart3DGroup(this.m_parent, "Group1")
													  });
				this.InnerList.TrimToSize();
			}
		}

		
		/// <summary>
		/// Gets chart group with the specified index.
		/// </summary>
		internal Chart3DGroup this[int index]
		{
			get 	
			{ 
				// As in the read-only collection, reading from an empty list creates the default
				// group first.
				if (Count == 0)
				{
					initDefaultGroup();
				}
				return (Chart3DGroup)this.InnerList[index]; 
			}
			set 
			{
				this.InnerList[index] = value;
			}
		}


		/// <summary>
		/// Adds new chard chartGroup to the collection.
		/// </summary>
		internal int Add(Chart3DGroup group)
		{
			// The group is stored first, and then setting Parent binds it to this collection's
			// parent.
			int rtn = this.InnerList.Add(group);
			this.InnerList.TrimToSize();
			group.Parent = this.Parent;
			return rtn;
		}

		/// <summary>
		/// Removes all chard chartGroup from the collection.
		/// </summary>
		internal void Clear()
		{
			this.InnerList.Clear();
		}

	}
}

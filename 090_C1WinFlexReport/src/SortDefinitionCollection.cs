using System;
using System.ComponentModel;

using C1.Win.Document;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Collection of <see cref="SortDefinition"/> items.
	/// </summary>
	public class SortDefinitionCollection : ReportOwnedCollection<SortDefinition>
	{
		
		internal SortDefinitionCollection(DataSource owner)
		{
			((IOwnedObject)this).Owner = owner;
		}
		
		/// <summary>
		/// True when at least one item has a non-empty expression; an empty collection, or one
		/// whose expressions are all blank, means no sorting.
		/// </summary>
		internal bool IsSortingSpecified()
		{
			foreach (var item in this)
				if (!String.IsNullOrEmpty(item.Expression))
					return true;
			return false;
		}

		/// <summary>
		/// Gets <see cref="DataSource"/> which is owner of this collection. 
		/// </summary>
		public DataSource Owner
		{
			get { return (DataSource)base.Owner; }
		}

		/// <summary>
		/// Gets the report which <see cref="DataSource"/> is owner of this collection belongs to.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override C1FlexReport Report
		{
			get
			{
				// Goes through the owning data source, so a collection whose source is not yet in
				// a report gives null.
				return (Owner != null) ? Owner.ParentReport : null;
			}
		}
	}
}

using System;
using System.Collections;

namespace C1.Win.Layout
{
	/// <summary>
	/// Represents an Item Container.
	/// </summary>
	public class DashboardItem
	{
		string _id;

		/// <summary>
		/// Initializes a new instance of the <see cref="DashboardItem" /> class.
		/// </summary>
		/// <param name="layout">The layout the item belongs to.</param>
		/// <param name="itemContainer">The item container which the item is associated with.</param>
		/// <param name="id">A unique identifier of the item.</param>
		/// <param name="items">The items that will be set as data source for the item container.</param>
		public DashboardItem(ILayout layout, Object itemContainer, String id, IList items)
		{
			// Layout is assigned before Id so that the Id setter can pass the id to the layout
			// through SetId.
			this.Layout = layout;
			this.ItemContainer = itemContainer;
			this.Id = id;
			this.Items = items;
		}

		internal ILayout Layout { get; private set; }
		
		internal DashboardItem() { }

		/// <summary>
		/// Gets item unique identifier.
		/// </summary>
		public string Id
		{
			get
			{
				// Once the item has a layout, the id is read from the layout. _id is used only
				// when Layout is null, as for items built by the internal constructor.
				if (this.Layout == null)
				{
					return this._id;
				}
				else
				{
					return this.Layout.GetId(this.ItemContainer);
				}
			}
			set
			{
				// _id is written in both cases but is read back only while Layout is null.
				this._id = value;
				Layout?.SetId(this.ItemContainer, value);
			}
		}

		/// <summary>
		/// Get item container which is associated with the item.
		/// </summary>
		public virtual Object ItemContainer { get; private set; }

		/// <summary>
		/// Get the list of items that are set as data source for the item container.
		/// </summary>
		public virtual IList Items { get; internal set; }

		/// <summary>
		/// Gets or sets the item container caption.
		/// </summary>
		public virtual string Caption { get; set; }

		/// <summary>
		/// Gets value that indicates whether the item container is maximized.
		/// </summary>
		public virtual bool IsMaximized { get; private set; }

		/// <summary>
		/// Gets value that indicates whether the item container is hidden.
		/// </summary>
		public virtual bool IsHidden { get; private set; }
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.TrueDBGrid.Localization;


namespace C1.Win.TrueDBGrid.BaseGrid
{
	/// <summary>
	/// The ViewRowList encapsulates the row virtualization methods in a View object. This provides 
	/// functions for standard rows, header rows and custom-defined (inherited) rows.
	/// Use this class to manage custom rows.
	/// </summary>
	public class ViewRowList : CollectionBase
	{
		View m_owner;

		/// <summary>
		/// The linked View whose rows are managed by this instance of the ViewRowList.
		/// </summary>
		public View Owner
		{
			get { return m_owner; }
		}

		void SetOwner(View v)
		{
			m_owner = v;
			OnListChanged();
		}

		void OnListChanged()
		{
			if (m_owner != null)
				m_owner.ResetTopBottomRow();
		}

		internal ViewRowList(View v)
		{
			SetOwner(v);
		}

		/// <summary>
		/// Rows are deep-copied through Clone, so the two lists never share ViewRow objects.
		/// </summary>
		internal ViewRowList(View v, ViewRowList other)
		{
			SetOwner(v);

			for (int i = 0; i < other.Count; i++)
				this.Add(other[i].Clone());
		}

		internal void OnVisibilityChanged(ViewRow vr)
		{
			if (m_owner != null)
				m_owner.RowVisibilityChanged(vr);
		}

		internal void RowSizeChanged()
		{
			if (m_owner != null)
			{
				m_owner.OnSize(false);
				m_owner.InvalidateClientRect();
			}
		}

		/// <summary>
		/// Clears the list of ViewRows.
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear();
			OnListChanged();
		}

		/// <summary>
		/// Removes a ViewRow object from the list of ViewRows.
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			base.OnRemove(index, value);
			OnListChanged();
		}

		/// <summary>
		/// Gets or sets a ViewRow object in the list of ViewRows.
		/// </summary>
		public ViewRow this[int index]
		{
			get
			{
				// An index past the end reads as null and a write there is ignored; a negative
				// index reaches InnerList and throws.
				if (index < InnerList.Count)
                    return (ViewRow)InnerList[index];
                return null;
			}
			set
			{
				if (index < InnerList.Count)
					InnerList[index] = value;
			}
		}

		/// <summary>
		/// Adds a ViewRow object to the list of ViewRows.
		/// </summary>
		internal int Add(ViewRow vr)
		{
			// Owner and reset are done before the add; Add goes straight to InnerList, so
			// CollectionBase's OnInsert hooks do not run.
			vr.m_owner = this;
			OnListChanged();
			return InnerList.Add(vr);
		}

		/// <summary>
		/// Inserts the rows of a ViewRowList into the list of ViewRows.
		/// </summary>
		internal void InsertList(int index, ViewRowList vrs)
		{
			for (int i = 0; i < vrs.Count; i++)
				vrs[i].m_owner = this;

			// The moved rows now point to this list, but vrs still holds them.
			InnerList.InsertRange(index, vrs.InnerList);
			OnListChanged();
		}

		/// <summary>
		/// Inserts a ViewRow into the list of ViewRows.
		/// </summary>
		internal void Insert(int index, ViewRow vr)
		{
			vr.m_owner = this;
			InnerList.Insert(index, vr);
			OnListChanged();
		}

		/// <summary>
		/// Returns the index of the given row.
		/// </summary>
		internal int IndexOf(ViewRow vr)
		{
			return InnerList.IndexOf(vr);
		}

		internal void AutoSize(ViewRow vr)
		{
			if (m_owner != null)
				m_owner.AutoSizeRow(IndexOf(vr));
		}
	}

	/// <summary>
	/// The ViewRow encapsulates the row or standard row in a View object. This provides 
	/// functions for standard rows and header rows.
	/// </summary>
	public class ViewRow
	{
		internal ViewRowList m_owner;
		object m_tag;
		bool m_selected;
		bool m_visible = true;
		/// <summary>
		/// -1 marks a size not yet set.
		/// </summary>
		internal Size m_size = new Size(-1, -1);
		Point m_location = new Point(0, 0);
		/// <summary>
		/// -1 until a row or child index is set.
		/// </summary>
		int m_ordinal = -1;

		/// <summary>
		/// Default constructor.
		/// </summary>
		internal ViewRow()
		{
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="other">ViewRow instance to copy from.</param>
		internal ViewRow(ViewRow other)
		{
			// Location and list owner are not copied; the copy gets a new owner when it is added.
			m_tag = other.m_tag;
			m_visible = other.m_visible;
			m_selected = other.m_selected;
			m_size = other.m_size;
			m_ordinal = other.m_ordinal;
		}

		/// <summary>
		/// Internal clone method.
		/// </summary>
		internal virtual ViewRow Clone()
		{
			return new ViewRow(this);
		}

		/// <summary>
		/// Gets or sets an associated object.
		/// </summary>
		internal object Tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		}

		/// <summary>
		/// Internal set only version.
		/// </summary>
		internal bool internalVisible
		{
			get { return m_visible; }
			set { m_visible = value; }
		}

		/// <summary>
		/// Gets or sets whether the row is visible.
		/// </summary>
		public bool Visible
		{
			get { return m_visible; }
			set
			{
				if (m_visible != value)
				{
					m_visible = value;
					if (m_owner != null)
						m_owner.OnVisibilityChanged(this);
				}
			}
		}

		/// <summary>
		/// Controls the Visual datarow Type. Designates the intended visual rendering through CellRendering.
		/// The rendering classes know how to paint themselves based on the setting of this.  This leave a path open
		/// for the user to create a specialized row for customized rendering of a specific dataview (rowtype)
		/// </summary>
		[C1Description("ViewRow.RowType", "Type of row that this object represents")]
		public virtual RowTypeEnum RowType
		{
			get { return RowTypeEnum.DataRow; }
		}

		internal bool Selected
		{
			get { return m_selected; }
			set { m_selected = value; }
		}

		/// <summary>
		/// Gets or sets the height of the row.
		/// </summary>
		public int Height
		{
			get { return m_size.Height; }
			set
			{
				if (m_size.Height != value)
				{
					m_size.Height = value;
					if (m_owner != null)
						m_owner.RowSizeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of the row.
		/// </summary>
		public int Width
		{
			get { return m_size.Width; }
			set
			{
				if (m_size.Width != value)
				{
					m_size.Width = value;
					if (m_owner != null)
						m_owner.RowSizeChanged();
				}
			}
		}

		/// <summary>
		/// Gets the index of the data row. Returns the row of the datasource based on the 
		/// visual datagrid row index. 
		/// </summary>
		public int DataRowIndex
		{
			get
			{
				// Needs a list; GroupByView rows and rows without an owning View give their
				// ordinal instead of a data source index.
				if (m_owner.Owner != null && !(m_owner.Owner is GroupByView))
				{
					int idx = m_owner.IndexOf(this);
					return m_owner.Owner.GetDataRowIndex(idx);
				}
				return ordinal;
			}
		}

		internal int Left
		{
			get { return m_location.X; }
			set { m_location.X = value; }
		}

		internal int Top
		{
			get { return m_location.Y; }
			set { m_location.Y = value; }
		}

		// row index or header/caption childindex for child rows
		internal int ordinal
		{
			get { return m_ordinal; }
			set { m_ordinal = value; }
		}

		/// <summary>
		/// Automatically resizes the ViewRow to a size based on the content.
		/// </summary>
		public void AutoSize()
		{
			if (m_owner != null)
				m_owner.AutoSize(this);
		}
	}
}

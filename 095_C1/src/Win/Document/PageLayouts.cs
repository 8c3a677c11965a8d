using System;
using System.ComponentModel;

namespace C1.Win.Document
{
	/// <summary>
	/// Used by the <see cref="RenderSection"/> class to describe page properties depending on the page
	/// number (differs for the first page, last page, or even odd pages).
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageLayouts : OwnedObject, IDocumentObjectOwner
	{
		/// <summary>
		/// Indexed by the integer value of PageLayoutKindEnum. An unused kind holds null.
		/// </summary>
		private PageLayout[] _layouts;

		/// <summary>
		/// Creates a new instance of the <b>PageLayouts</b> class.
		/// </summary>
		public PageLayouts()
		{
			// The array length equals the number of enum members. The indexer therefore assumes
			// the member values run from 0 to Count-1. For example, 5 members need values 0
			// through 4.
			_layouts = new PageLayout[Enum.GetValues(typeof(PageLayoutKindEnum)).Length];
			// Only Default exists after construction. FirstPage, LastPage, EvenPages and OddPages
			// start as null.
			this[PageLayoutKindEnum.Default] = new PageLayout();
		}

		#region OwnedObject
		/// <summary>
		/// Creates an empty object of the same runtime type.
		/// </summary>
		/// <returns>New object.</returns>
		public override object CreateSame()
		{
			return new PageLayouts();
		}

		/// <summary>
		/// Copies properties of the source object to the current instance.
		/// </summary>
		/// <param name="source">Original object.</param>
		public override void AssignFrom(object source)
		{
			PageLayouts src = source as PageLayouts;
			if (src != null)
			{
				// The loop mirrors the source slot by slot. A null in the source detaches and
				// clears the slot here, including Default.
				for (int i = 0; i < src._layouts.Length; i++)
				{
					PageLayout pl = src._layouts[i];
					if (pl == null)
					{
						if (_layouts[i] != null)
						{
							_layouts[i].Owner = null;
							_layouts[i] = null;
						}
					}
					else
					{
						if (_layouts[i] == null)
							this[(PageLayoutKindEnum)i] = new PageLayout();
						// The copy covers page settings and columns only. Header, footer and
						// watermark of the source layout are not copied.
						this[(PageLayoutKindEnum)i].AssignFrom(pl);
					}
				}
			}
		}
		#endregion

		#region IRenderObjectOwner interface
		/// <summary>
		/// Searches for the render object within this <b>PageLayouts</b> collection, which has the specified name.
		/// The method does recursive search and returns first <see cref="RenderObject"/> with the specified
		/// name or null if no such <see cref="RenderObject"/> exists.
		/// </summary>
		/// <param name="name">Name of the <see cref="RenderObject"/> to find.</param>
		/// <returns>Found <see cref="RenderObject"/> or null if no object with such name exists.</returns>
		public RenderObject FindRenderObject(string name)
		{
			// Slots are searched in enum order, and the first match wins.
			for (int i = 0; i < _layouts.Length; i++)
			{
				if (_layouts[i] != null)
				{
					RenderObject ro = _layouts[i].FindRenderObject(name);
					if (ro != null) return ro;
				}
			}
			return null;
		}
		#endregion

		/// <summary>
		/// Gets <see cref="C1Document"/> owning this <b>PageLayouts</b> object.
		/// </summary>
		public C1Document Document
		{
			get { return Owner != null ? Owner.Document : null; }
		}

		/// <summary>
		/// Gets or sets an object owning this <b>PageLayouts</b> object.
		/// </summary>
		public new RenderSection Owner
		{
			get { return (RenderSection)base.Owner; }
			internal set { base.Owner = value; }
		}
		/// <summary>
		/// Gets or sets the layout, which describes page properties for the specified print
		/// layout kind.
		/// </summary>
		public PageLayout this[PageLayoutKindEnum kind]
		{
			// An out-of-range kind throws IndexOutOfRangeException, because no bounds check is
			// made.
			get { return _layouts[(int)kind]; }
			set
			{
				// Compared by reference, so assigning the same layout again does not detach and
				// reattach it.
				if (_layouts[(int)kind] == value) return;
				// The previous layout is released before the slot is replaced, so it can be reused
				// elsewhere.
				if (_layouts[(int)kind] != null) _layouts[(int)kind].Owner = null;
				_layouts[(int)kind] = value;
				if (_layouts[(int)kind] != null) _layouts[(int)kind].Owner = this;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="PageLayout"/> object describing a layout of the first page in the document.
		/// </summary>
		public PageLayout FirstPage
		{
			get { return this[PageLayoutKindEnum.FirstPage]; }
			set { this[PageLayoutKindEnum.FirstPage] = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="PageLayout"/> object describing a layout of the last page in the document.
		/// </summary>
		public PageLayout LastPage
		{
			get { return this[PageLayoutKindEnum.LastPage]; }
			set { this[PageLayoutKindEnum.LastPage] = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="PageLayout"/> object describing a layout of the even pages in the document.
		/// </summary>
		public PageLayout EvenPages
		{
			get { return this[PageLayoutKindEnum.EvenPages]; }
			set { this[PageLayoutKindEnum.EvenPages] = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="PageLayout"/> object describing a layout of the odd pages in the document.
		/// </summary>
		public PageLayout OddPages
		{
			get { return this[PageLayoutKindEnum.OddPages]; }
			set { this[PageLayoutKindEnum.OddPages] = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="PageLayout"/> object describing a layout of the document pages by default.
		/// </summary>
		public PageLayout Default
		{
			get { return this[PageLayoutKindEnum.Default]; }
			set { this[PageLayoutKindEnum.Default] = value; }
		}
	}
}

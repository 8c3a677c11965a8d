using System;
using System.ComponentModel;

namespace C1.Win.Document
{
	/// <summary>
	/// Describes page layout (margins, settings, header, footer, columns).
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageLayout : OwnedObject, IRenderObjectOwner, IDocumentObjectOwner
	{
		private C1PageSettings _pageSettings;
		private PageColumnCollection _columns;
		private RenderObject _pageHeader, _pageFooter, _watermark;

		/// <summary>
		/// Creates a new instance of the <b>PageLayout</b>.
		/// </summary>
		public PageLayout()
		{
		}

		/// <summary>
		/// Creates a new instance of the <b>PageLayout</b> and initializes it
		/// with the specified <see cref="C1.Win.Document.C1PageSettings"/> object.
		/// </summary>
		/// <param name="pageSettings">The associated page settings.</param>
		public PageLayout(C1PageSettings pageSettings)
		{
			PageSettings = pageSettings;
		}

		#region implementation
		/// <summary>
		/// Rejects a render object that already has an owner, or that is already used as this
		/// layout's header, footer or watermark. Assigning the current value again is a no-op and
		/// passes.
		/// </summary>
		private void CheckRenderObject(RenderObject curValue, RenderObject newValue)
		{
			// Compared as object references so that any equality operator defined on RenderObject
			// cannot change the outcome.
			if ((object)curValue == (object)newValue) return;
			if (newValue != null && newValue.Owner != null)
				throw new ArgumentException(Strings.ObjectAlreadyAddedToDocument);
			if (newValue != null)
			{
				// A single object cannot fill two slots, for example header and footer at once.
				// Detaching it from one slot and attaching it to the other would leave the first
				// slot pointing at an object owned elsewhere.
				if (
					(object)newValue == (object)_pageHeader ||
					(object)newValue == (object)_pageFooter ||
					(object)newValue == (object)_watermark)
					throw new ArgumentException(Strings.ObjectAlreadyAddedToDocument);
			}
		}
		#endregion

		#region OwnedObject
		/// <summary>
		/// Creates an empty object of the same runtime type.
		/// </summary>
		/// <returns>New object.</returns>
		public override object CreateSame()
		{
			return new PageLayout();
		}

		/// <summary>
		/// Copies properties of the source object to the current instance.
		/// </summary>
		/// <param name="source">Original object.</param>
		public override void AssignFrom(object source)
		{
			// A source that is not a PageLayout is ignored and this instance is left unchanged.
			PageLayout src = source as PageLayout;
			if (src != null)
			{
				#region _pageSettings
				// Page settings are cloned or copied field by field, so afterwards the two layouts
				// never share one settings instance.
				if (src._pageSettings == null) _pageSettings = null;
				else if (_pageSettings == null) _pageSettings = src._pageSettings.Clone();
				else _pageSettings.AssignFrom(src._pageSettings);
				#endregion

				#region _columns
				// Only page settings and columns are copied. Header, footer and watermark are not
				// touched, because each render object may have only one owner.
				if (src._columns == null)
				{
					_columns = null;
				}
				else
				{
					// Reading Columns creates an empty collection first if this layout has none,
					// so the copy always lands in a live collection.
					Columns.Clear();
					foreach (PageColumn pc in src.Columns)
					{
						// Each PageColumn instance is added itself rather than a copy, so source
						// and target collections hold the same column objects.
						Columns.Add(pc);
					}
				}
				#endregion
			}
		}
		#endregion

		#region IRenderObjectOwner interface
		/// <summary>
		/// Searches for the render object within this <b>PageLayout</b>, which has the specified name.
		/// The method does recursive search and returns first <see cref="RenderObject"/> with the specified
		/// name or null if no such <see cref="RenderObject"/> exists.
		/// </summary>
		/// <param name="name">Name of the <see cref="RenderObject"/> to find.</param>
		/// <returns>Found <see cref="RenderObject"/> or null if no object with such name exists.</returns>
		public RenderObject FindRenderObject(string name)
		{
			// Search order is header, then footer, then watermark, each checked by its own name
			// and then by its children. The first match wins when names repeat.
			if (_pageHeader != null)
			{
				if (_pageHeader.Name == name) return _pageHeader;
				RenderObject ro = _pageHeader.FindChildObject(name);
				if (ro != null) return ro;
			}
			if (_pageFooter != null)
			{
				if (_pageFooter.Name == name) return _pageFooter;
				RenderObject ro = _pageFooter.FindChildObject(name);
				if (ro != null) return ro;
			}
			if (_watermark != null)
			{
				if (_watermark.Name == name) return _watermark;
				RenderObject ro = _watermark.FindChildObject(name);
				if (ro != null) return ro;
			}
			return null;
		}
		#endregion

		/// <summary>
		/// Gets <see cref="C1Document"/> owning this <b>PageLayout</b> object.
		/// </summary>
		public C1Document Document
		{
			get { return Owner != null ? Owner.Document : null; }
		}

		/// <summary>
		/// Gets or sets an object owning this <b>PageLayout</b> object.
		/// </summary>
		public new IDocumentObjectOwner Owner
		{
			// The declared type is IDocumentObjectOwner, but the getter casts to PageLayouts. Any
			// other kind of owner throws InvalidCastException on read.
			get { return (PageLayouts)base.Owner; }
			internal set { base.Owner = value; }
		}
		/// <summary>
		/// Gets or sets the page layout's page header.
		/// </summary>
		public RenderObject PageHeader
		{
			get { return _pageHeader; }
			set
			{
				// Validation runs before the old value is detached. If it throws, the current
				// header keeps its owner and stays in place.
				CheckRenderObject(_pageHeader, value);
				// The old object is released before the new one is attached, so it can then be
				// assigned to another layout or slot.
				if (_pageHeader != null) _pageHeader.Owner = null;
				_pageHeader = value;
				if (_pageHeader != null) _pageHeader.Owner = this;
			}
		}

		/// <summary>
		/// Gets or sets the page layout's page footer.
		/// </summary>
		public RenderObject PageFooter
		{
			get { return _pageFooter; }
			set
			{
				// Follows the same check, detach and attach order as PageHeader.
				CheckRenderObject(_pageFooter, value);
				if (_pageFooter != null) _pageFooter.Owner = null;
				_pageFooter = value;
				if (_pageFooter != null) _pageFooter.Owner = this;
			}
		}

		/// <summary>
		/// Gets or sets the render object used as a watermark.
		/// The watermark is rendered in the background of each page.
		/// </summary>
		public RenderObject Watermark
		{
			get { return _watermark; }
			set
			{
				// Follows the same check, detach and attach order as PageHeader.
				CheckRenderObject(_watermark, value);
				if (_watermark != null) _watermark.Owner = null;
				_watermark = value;
				if (_watermark != null) _watermark.Owner = this;
			}
		}

		/// <summary>
		/// Gets or sets the page settings associated with the page layout.
		/// </summary>
		public C1PageSettings PageSettings
		{
			get { return _pageSettings; }
			// Page settings are stored by reference with no ownership tracking. Null is accepted.
			set { _pageSettings = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the current <see cref="Document"/> has
		/// any columns specified.
		/// </summary>
		public bool HasColumns
		{
			// Checks the field directly, so this property never creates the columns collection the
			// way Columns does.
			get { return _columns != null && _columns.Count > 0; }
		}

		/// <summary>
		/// Gets columns collection for the page layout object.
		/// If columns collection is empty, the page layout will not use columns.
		/// </summary>
		public PageColumnCollection Columns
		{
			// The collection is created lazily on first access. Once read, Columns is never null,
			// but it may be empty.
			get { if (_columns == null) _columns = new PageColumnCollection(); return _columns; }
		}
	}
}

/*
 * Describes the layout of one kind of page: its page settings, an optional list of columns, and up
 * to three render objects that it owns (header, footer and watermark). Each of the three setters
 * checks the new value first, then detaches the object it replaces and makes this layout the new
 * object's Owner. A PageLayouts instance owns the layout, and Document is reached through that
 * owner. AssignFrom copies settings and columns but leaves header, footer and watermark unchanged.
 */
using System;
using System.ComponentModel;

namespace BELVIVAN.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageLayout : OwnedObject, IRenderObjectOwner, IDocumentObjectOwner
	{
		private C1PageSettings _pageSettings;
		private PageColumnCollection _columns;
		private RenderObject _pageHeader;
		private RenderObject _pageFooter;
		private RenderObject _watermark;

		public PageLayout() { }
		public PageLayout(C1PageSettings pageSettings)
		{
			PageSettings = pageSettings;
		}

		/// <summary>
		/// Assigning the current value again returns early, and null always passes, so a setter can
		/// clear its slot. Any other value that already has an owner is rejected.
		/// </summary>
		private void CheckRenderObject(RenderObject curValue, RenderObject newValue)
		{
			if (curValue == newValue)
				return;

			if (newValue != null && newValue.Owner != null)
				throw new ArgumentException(Strings.ObjectAlreadyAddedToDocument);

			if (newValue != null)
				if (newValue == _pageHeader || newValue == _pageFooter || newValue == _watermark)
					throw new ArgumentException(Strings.ObjectAlreadyAddedToDocument);
		}

		public override object CreateSame()
		{
			return new PageLayout();
		}

		public override void AssignFrom(object source)
		{
			PageLayout layout = source as PageLayout;
			if (layout != null)
			{
				// If the source has no settings, ours are cleared. Otherwise existing settings are
				// updated in place through AssignFrom, and Clone is called only when this layout
				// has none yet.
				if (layout._pageSettings == null)
					_pageSettings = null;
				else
				{
					if (_pageSettings == null)
						_pageSettings = layout._pageSettings.Clone();
					else
						_pageSettings.AssignFrom(layout._pageSettings);
				}

				// A source with no column collection clears ours. Otherwise our collection is
				// created if needed, emptied, and refilled in the source's order.
				if (layout._columns == null)
					_columns = null;
				else
				{
					Columns.Clear();
					foreach (PageColumn c in layout.Columns)
						Columns.Add(c);
				}
			}
		}

		/// <summary>
		/// Search order is header, then footer, then watermark. For each, the root's Name is
		/// compared before FindChildObject is called, so the first match in that order wins.
		/// Returns null when nothing matches or all three are null.
		/// </summary>
		public RenderObject FindRenderObject(string name)
		{
			if (_pageHeader != null)
			{
				if (_pageHeader.Name == name)
					return _pageHeader;

				RenderObject ro = _pageHeader.FindChildObject(name);
				if (ro != null)
					return ro;
			}

			if (_pageFooter != null)
			{
				if (_pageFooter.Name == name)
					return _pageFooter;

				RenderObject ro = _pageFooter.FindChildObject(name);
				if (ro != null)
					return ro;
			}

			if (_watermark != null)
			{
				if (_watermark.Name == name)
					return _watermark;

				RenderObject ro = _watermark.FindChildObject(name);
				if (ro != null)
					return ro;
			}
			return null;
		}

		public BELVIVAN.Document.C1Document Document
		{
			get
			{
				if (Owner != null)
					return Owner.Document;
				else
					return null;
			}
		}
		public new IDocumentObjectOwner Owner
		{
			get
			{
				return (PageLayouts)base.Owner;
			}
			internal set
			{
				base.Owner = value;
			}
		}
		public RenderObject PageHeader
		{
			get
			{
				return _pageHeader;
			}
			set
			{
				CheckRenderObject(_pageHeader, value);
				if (_pageHeader != null) _pageHeader.Owner = null;
				_pageHeader = value;
				if (_pageHeader != null) _pageHeader.Owner = this;
			}
		}
		public RenderObject PageFooter
		{
			get
			{
				return _pageFooter;
			}
			set
			{
				CheckRenderObject(_pageFooter, value);
				if (_pageFooter != null) _pageFooter.Owner = null;
				_pageFooter = value;
				if (_pageFooter != null) _pageFooter.Owner = this;
			}
		}
		public RenderObject Watermark
		{
			get
			{
				return _watermark;
			}
			set
			{
				CheckRenderObject(_watermark, value);
				if (_watermark != null) _watermark.Owner = null;
				_watermark = value;
				if (_watermark != null) _watermark.Owner = this;
			}
		}
		public C1PageSettings PageSettings
		{
			get
			{
				return _pageSettings;
			}
			set
			{
				_pageSettings = value;
			}
		}
		/// <summary>
		/// Reports false both when no collection exists and when it exists but is empty, so reading
		/// Columns alone does not change the result.
		/// </summary>
		public Boolean HasColumns
		{
			get
			{
				return (_columns != null && _columns.Count > 0);
			}
		}
		/// <summary>
		/// Creates the collection on first read, so callers can add to it without checking for
		/// null.
		/// </summary>
		public PageColumnCollection Columns
		{
			get
			{
				if (_columns == null)
					_columns = new PageColumnCollection();

				return _columns;
			}
		}
	}
}

using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using C1.FenleVel.NativeSerialization;

namespace C1.FenleVel
{
	#region PageResolvedInfo

	/// <summary>
	/// Class that contains <see cref="ResolvedPage"/> resolved info.
	/// </summary>
	public class PageResolvedInfo
	{
		private ResolvedPage _resolvedPage;

		internal PageResolvedInfo(ResolvedPage resolvedPage)
		{
			_resolvedPage = resolvedPage;
		}

		/// <summary>
		/// <b>C1Page</b> for which resolution performed.
		/// </summary>
		public C1Page Page
		{
			get { return _resolvedPage.Page; }
		}
		/// <summary>
		/// Full page size.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This size value defines the maximum area on the paper sheet that design-time C1Page can occupy. 
		/// Paper sheet default orientation depends on a printer. 
		/// So in case the paper is rotated on 90° clockwise the origin points to the right-top corner and 
		/// the axes will be directed left and bottom.
		/// </para>
		/// </remarks>
		public SizeD PageSize
		{
			get { return new SizeD(_resolvedPage.FullWidth, _resolvedPage.FullHeight); }
		}
		/// <summary>
		/// Actual rectangular <see cref="C1Page"/> occupies on the paper sheet.
		/// It's a <see cref="C1Page"/> area without margins, header and footer.
		/// </summary>
		public RectangleD PageBounds
		{
			get { return _resolvedPage.Bounds; }
		}
		/// <summary>
		/// The values defining the margins - difference between <see cref="PageSize"/> and <see cref="PageBounds"/>.
		/// </summary>
		public OffsetsD PageMargins
		{
			get
			{
				// Margins are the gaps between the bounds and the full page size. For example, a
				// width of 8.5 with bounds from 1 to 7.5 gives left 1 and right 1.
				return new OffsetsD
				{
					Left = _resolvedPage.Bounds.Left,
					Top = _resolvedPage.Bounds.Top,
					Right = _resolvedPage.FullWidth - _resolvedPage.Bounds.Right,
					Bottom = _resolvedPage.FullHeight - _resolvedPage.Bounds.Bottom
				};
			}
		}
		/// <summary>
		/// Columns count on the <see cref="C1Page"/>.
		/// </summary>
		public int ColumnCount
		{
			get { return _resolvedPage.Body.ColumnCount; }
		}
		/// <summary>
		/// The areas the column occupy on the <see cref="C1Page"/>.
		/// </summary>
		public RectangleD[] ColumnBounds
		{
			get
			{
				// Builds a new array on each read, so changes to it do not reach the page.
				RectangleD[] ar = new RectangleD[_resolvedPage.Body.ColumnCount];
				for(int i = 0; i < ar.Length; i++)
					ar[i] = _resolvedPage.Body[i].Bounds;
				return ar;
			}
		}
		/// <summary>
		/// The area the page header occupies on the page.
		/// </summary>
		public RectangleD PageHeaderBounds
		{
			get { return _resolvedPage.Header.Bounds; }
		}
		/// <summary>
		/// The area the page footer occupies on the page.
		/// </summary>
		public RectangleD PageFooterBounds
		{
			get { return _resolvedPage.Footer.Bounds; }
		}
	}

	#endregion


	#region PageAreaBase

    /// <summary>
    /// Represents a class that defines a rectangular area on the page (margins or content).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	[C1ClassSerialization(true)]
	public abstract class PageAreaBase : IC1NativeSerializable
    {
		#region serialization

		[XmlAttribute("Bounds")]
		private RectangleD m_Bounds;

		// native serialization ids
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		private const int c_pidBounds = c_pidFirst;

		internal virtual void NS_Serialize(C1WriterBase writer)
		{
			// Empty bounds are not written; on load the field then keeps its default value.
			writer.WriteRectangleDPropIfNotEmpty(c_pidBounds, m_Bounds);
		}

		internal virtual void NS_Deserialize(C1ReaderBase reader)
		{
			// Reads properties until the stream reports no more; subclasses override
			// NS_DeserializeProp to handle their own ids.
			while(reader.ReadProp())
				NS_DeserializeProp(reader);
		}
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			// Ids that are not recognised are skipped, which lets newer property ids pass through
			// older readers.
			if(reader.PropId == c_pidBounds)
				m_Bounds = reader.ReadRectangleD();
		}

		
		/// <summary>
		/// Clears temporary runtime information.
		/// </summary>
		internal virtual void InternalClearTemporaryInfo()
		{
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}

		internal virtual void ClearTemporaryInfo()
		{
			InternalClearTemporaryInfo();
		}


		internal void SetBounds(double x, double y, double width, double height) 
		{
			m_Bounds = new RectangleD(x, y, width, height);
		}


		#endregion

        /// <summary>
        /// <b>C1Page</b> to which area belongs.
        /// </summary>
        public abstract C1Page Page { get;}
        /// <summary>
        /// Assotiated with <see cref="Page"/> <see cref="C1PrintDocument"/>.
        /// </summary>
        public C1PrintDocument Document { get { return Page.Document; } }
        /// <summary>
        /// The rectangle defined by the indents from the page to the <see cref="PageAreaBase"/>.
        /// </summary>
        public RectangleD Bounds { get { return m_Bounds; } }
    }

	#endregion

	#region PageArea

    /// <summary>
    /// Used for base usage only.
    /// Represents a class that defines a rectangular area on the page (margins or content).
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class PageArea : PageAreaBase
	{
        internal PageArea() : base() { }

		/// <summary>
		/// Columns count.
		/// </summary>
        public virtual int ColumnCount { get { return 0; } }
		/// <summary>
		/// A <see cref="PageColumn"/> for the specified index.
		/// </summary>
		/// <param name="index">zero-based index</param>
        public virtual PageColumn this[int index] { get { throw new ArgumentException("index"); } }
	}

	#endregion

	#region ChildPageArea

    /// <summary>
    /// Represents a class that defines a rectangular area on the page (margins or content)
    /// that is location relatively to another <see cref="PageArea"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public class ChildPageArea : PageArea
	{
		[C1ParentReference]
		private PageArea _parent;

		//native serialization properties ids:
		[EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1001;

        internal ChildPageArea() : base() { }
		/// <summary>
		/// Creates an instance of <see cref="ChildPageArea"/> class.
		/// </summary>
		/// <param name="parent">The reference to parent <see cref="PageArea"/></param>
        public ChildPageArea(PageArea parent)
            : base()
		{
			_parent = parent;
		}

		#region native serialization

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
		}

		internal override void NS_Deserialize(C1ReaderBase reader)
		{
			// The parent is taken from the serializer context before the base reads properties, so
			// it is set while the properties load.
			_parent = (PageArea)reader.Serializer.ParentObject;
			base.NS_Deserialize(reader);
		}

		#endregion

		/// <summary>
		/// Gets <see cref="ResolvedPage"/> to which this area belongs.
		/// </summary>
		public ResolvedPage ResolvedPage
		{
			get
			{
				// Walks up the parent chain until it reaches a ResolvedPage; it returns null if
				// the chain ends at another kind of area, and Page then throws.
				ResolvedPage rp = _parent as ResolvedPage;
				if(rp != null)
					return rp;
				ChildPageArea ca = _parent as ChildPageArea;
				if(ca != null)
					return ca.ResolvedPage;
				return null;
			}
		}
		/// <summary>
		/// <b>C1Page</b> to which area belongs.
		/// </summary>
		/// <remarks>
		/// An overrideable property. Is overriden in <see cref="ResolvedPage"/>.
		/// </remarks>
		public override C1Page Page { get { return this.ResolvedPage.Page; } }
		/// <summary>
		/// Parent <see cref="PageArea"/> for this one.
		/// </summary>
		public PageArea Parent { get { return _parent; } }
	}

	#endregion
}

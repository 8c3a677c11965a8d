using C1.Win.Document.Serialization;
using C1.Win.Interop;

namespace C1.Win.Document
{
	/// <summary>
	/// Defines a location in a specified page of a document to jump to.
	/// </summary>
	public class C1LinkTargetPage : C1LinkTargetBase
	{
		private C1DocumentAction _documentAction;
		private int _pageIndex;
		private Rect _pageBounds;

		/// <summary>
		/// Used by deserialization, which fills the fields through the props table.
		/// </summary>
		internal C1LinkTargetPage()
		{
		}

		/// <summary>
		/// Creates an instance of link target for specified page defined with its index and bounds.
		/// </summary>
		/// <param name="documentAction">The document action to navigate on.</param>
		/// <param name="pageIndex">The index of the page to jump to.</param>
		/// <param name="pageBounds">The bounds of a region on the specified page to jump to.</param>
		public C1LinkTargetPage(C1DocumentAction documentAction, int pageIndex, Rect pageBounds)
		{
			_documentAction = documentAction;
			_pageIndex = pageIndex;
			_pageBounds = pageBounds;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#region equalities

		/// <summary>
		/// Determines whether the specified <see cref="object"/> instance is equal to the current instance.
		/// </summary>
		/// <param name="obj">The other object to be compared with the current instance.</param>
		/// <returns>True if the specified object is equal to the current instance.
		/// Otherwise false.</returns>
		public override bool Equals(object obj)
		{
			C1LinkTargetPage other = obj as C1LinkTargetPage;
			// Two targets are equal only if the action, the page index and the bounds all match.
			return other != null && base.Equals(other)
				&& _pageIndex == other._pageIndex && _pageBounds == other._pageBounds;
		}

		/// <summary>
		/// Return the hash code value of the current instance.
		/// </summary>
		/// <returns>The hash code as an Int32.</returns>
		public override int GetHashCode()
		{
			// XOR of the parts, where the page index serves as its own hash. For example, index 0
			// contributes nothing.
			return base.GetHashCode() ^ _pageIndex ^ _pageBounds.GetHashCode();
		}

		#endregion

		#region public properties

		/// <summary>
		/// Gets the document action of the link target.
		/// </summary>
		public override C1DocumentAction DocumentAction { get { return _documentAction; } }

		/// <summary>
		/// Gets the index of the page to jump to.
		/// </summary>
		public int PageIndex { get { return _pageIndex; } }

		/// <summary>
		/// Gets the bounds of a region of the specifed page to jump to.
		/// </summary>
		public Rect PageBounds { get { return _pageBounds; } }

		#endregion

		#region serialization

		class PropsTable : C1LinkTargetBase.PropsTable<C1LinkTargetPage>
		{
			private const string c_DocumentAction = "DA";
			private const string c_PageIndex = "P";
			/// <summary>
			/// Keys are local to each type's table. Here "B" holds the bounds, while in
			/// C1LinkTarget it holds the bookmark.
			/// </summary>
			private const string c_PageBounds = "B";

			public PropsTable()
			{
				RegisterProp(c_DocumentAction,
					delegate(C1WriterBase w, C1LinkTargetPage o)
					{
						if (o._documentAction != null)
							w.WriteObject(c_DocumentAction, o._documentAction);
					},
					delegate(C1ReaderBase r, C1LinkTargetPage o)
					{
						o._documentAction = (C1DocumentAction)r.ReadObject(null);
					});
				RegisterProp(c_PageIndex,
					delegate(C1WriterBase w, C1LinkTargetPage o)
					{
						// The index and the bounds are always written, even when they are zero.
						w.WriteInt(c_PageIndex, o._pageIndex);
					},
					delegate(C1ReaderBase r, C1LinkTargetPage o)
					{
						o._pageIndex = r.ReadInt();
					});
				RegisterProp(c_PageBounds,
					delegate(C1WriterBase w, C1LinkTargetPage o) 
					{
						w.WriteRect(c_PageBounds, o._pageBounds);
					},
					delegate(C1ReaderBase r, C1LinkTargetPage o) 
					{
						o._pageBounds = r.ReadRect();
					});
			}
		}

		/// <summary>
		/// One table is shared by all instances.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		#endregion
	}
}

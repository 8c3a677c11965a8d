using C1.Win.Document.Serialization;

namespace C1.Win.Document
{
	public class C1LinkTarget : C1LinkTargetBase
	{
		private C1DocumentAction _documentAction;
		private string _bookmark;

		/// <summary>
		/// Used by deserialization, which then fills the fields through the props table.
		/// </summary>
		internal C1LinkTarget()
		{
		}

		/// <summary>
		/// Creates an instance of the link target.
		/// </summary>
		/// <param name="documentAction">The document action to navigate on.</param>
		/// <param name="bookmark">A bookmark in the document to navigate to.</param>
		public C1LinkTarget(C1DocumentAction documentAction, string bookmark)
		{
			_documentAction = documentAction;
			_bookmark = bookmark;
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
			C1LinkTarget other = obj as C1LinkTarget;
			// Bookmarks compare with string equality, so a null bookmark and an empty bookmark are
			// not equal.
			return other != null && base.Equals(other) && _bookmark == other._bookmark;
		}

		/// <summary>
		/// Return the hash code value of the current instance.
		/// </summary>
		/// <returns>The hash code as an Int32.</returns>
		public override int GetHashCode()
		{
			// XOR combines the base hash with the bookmark hash. A null bookmark contributes 0.
			return base.GetHashCode() ^ (_bookmark == null ? 0 : _bookmark.GetHashCode());
		}

		#endregion

		#region public properties

		/// <summary>
		/// Gets the document action of the link target.
		/// </summary>
		public override C1DocumentAction DocumentAction { get { return _documentAction; } }

		/// <summary>
		/// Gets a bookmark in the document to navigate to.
		/// </summary>
		public string Bookmark { get { return _bookmark; } }

		#endregion

		#region serialization

		class PropsTable : C1LinkTargetBase.PropsTable<C1LinkTarget>
		{
			private const string c_DocumentAction = "DA";
			private const string c_Bookmark = "B";

			public PropsTable()
			{
				RegisterProp(c_DocumentAction,
					delegate(C1WriterBase w, C1LinkTarget o)
					{
						// A null action is not written, so on reading it stays null.
						if (o._documentAction != null)
							w.WriteObject(c_DocumentAction, o._documentAction);
					},
					delegate(C1ReaderBase r, C1LinkTarget o)
					{
						o._documentAction = (C1DocumentAction)r.ReadObject(null);
					});
				RegisterProp(c_Bookmark,
					delegate(C1WriterBase w, C1LinkTarget o)
					{
						// Null and empty bookmarks are both omitted, so an empty bookmark reads
						// back as unset.
						w.WriteIfNotNullOrEmpty(c_Bookmark, o._bookmark);
					},
					delegate(C1ReaderBase r, C1LinkTarget o)
					{
						o._bookmark = r.ReadString();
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

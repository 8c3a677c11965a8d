namespace C1.Win.Document
{
	/// <summary>
	/// Represents a collection of <see cref="Style"/> objects owned by a parent style.
	/// </summary>
	public class StyleCollection : OwnedCollection<Style>, IStyleOwner
	{
		/// <summary>
		/// Creates a new instance of the <see cref="StyleCollection"/> class.
		/// </summary>
		public StyleCollection()
		{
		}

		/// <summary>
		/// Gets the style that owns this collection.
		/// </summary>
		public new Style Owner
		{
			// The base owner is cast, so only a Style owner is expected here.
			get { return (Style)base.Owner; }
			internal set { base.Owner = value; }
		}

		/// <summary>
		/// The owning style is the ambient parent for styles in this collection, and is null while
		/// the collection has no owner.
		/// </summary>
		Style IStyleOwner.GetAmbientParentStyle()
		{
			return Owner;
		}

		Style IStyleOwner.Style
		{
			get { return Owner; }
		}

		Dictionary IStyleOwner.Dictionary
		{
			get
			{
				// Without an owner there is no dictionary to reach, so null is returned.
				if (Owner != null)
					return ((IStyleOwner)Owner).Dictionary;
				return null;
			}
		}
	}
}

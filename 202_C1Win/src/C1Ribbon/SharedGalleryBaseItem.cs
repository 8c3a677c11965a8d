using C1.Win.C1Ribbon;


namespace C1.Win.C1Ribbon
{
	// Base class for RibbonGalleryItem and RibbonGalleryLabel
	internal abstract class SharedGalleryBaseItem : SharedItem
	{
		private string _text = string.Empty;

		/// <summary>
		/// RibbonGalleryBaseItem class constructor
		/// </summary>
		/// <param name="firstElement"></param>
		internal SharedGalleryBaseItem(XRibbonGalleryBaseItem firstElement) : base(firstElement)
		{
		}

		/// <summary>
		/// Append a new RibbonGalleryBaseItem
		/// </summary>
		/// <param name="newElement"></param>
		/// <exclude/>
		internal override void Append(XRibbonElement newElement)
		{
			((XRibbonGalleryBaseItem)newElement).Text = _text;

			base.Append(newElement);
		}

		/// <summary>
		/// Gets or sets the text associated with base item
		/// </summary>
		internal string Text
		{
			get
			{
				return _text;
			}
			set
			{
				// Null is stored as an empty string, so Text never returns null and every copy
				// gets a non-null value.
				if (value == null)
				{
					value = string.Empty;
				}

				if (_text != value)
				{
					_text = value;

					// Every synced element, the one being edited included, receives the new text.
					foreach (XRibbonGalleryBaseItem xElem in SyncElements)
					{
						xElem.Text = value;
					}
				}
			}
		}
	}
}

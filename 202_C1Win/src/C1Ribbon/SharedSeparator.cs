namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Shared Separator class.
	/// This class encapsulates features of XRibbonSeparator regarding sharing algorithms.
	/// Instance of a shared item has only one representative instance of element in the ReferenceElement.
	/// Other attached instances of element are called synchronized.
	/// </summary>
	internal class SharedSeparator : SharedItem
	{
		private bool _hiddenMode;

		internal SharedSeparator(XRibbonSeparator firstElement)
			: base(firstElement)
		{
		}

		/// <summary>
		/// Attach element.
		/// </summary>
		internal override void Append(XRibbonElement newElement)
		{
			XRibbonSeparator element = (XRibbonSeparator)newElement;

			// custom fields
			element.SetHiddenMode(_hiddenMode);

			base.Append(newElement);
		}

		internal bool HiddenMode
		{
			get { return this._hiddenMode; }
			set
			{
				if (this._hiddenMode != value)
				{
					this._hiddenMode = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonSeparator)xElement).SetHiddenMode(value);
					}
				}
			}
		}
	}
}

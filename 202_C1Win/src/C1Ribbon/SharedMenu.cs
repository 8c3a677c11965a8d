namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Shared Menu class.
	/// This class encapsulates features of XRibbonMenu regarding sharing algorithms.
	/// Instance of a shared item has only one representative instance of element in the ReferenceElement.
	/// Other attached instances of element are called synchronized.
	/// </summary>
	internal class SharedMenu : SharedDropDown
	{
		private string _text = string.Empty;
		private int _largeItemDropDownWidth;
		private int _maxDropDownItems;
		private bool _arrowVisible = true;
		private bool _gripHandleVisible = false;

		internal SharedMenu(XRibbonMenu firstElement)
			: base(firstElement)
		{ }

		/// <summary>
		/// Attach element.
		/// </summary>
		internal override void Append(XRibbonElement newElement)
		{
			XRibbonMenu element = (XRibbonMenu)newElement;

			// custom fields
			element.Text = this._text;
			element.LargeItemDropDownWidth = this._largeItemDropDownWidth;
			element.MaxDropDownItems = this._maxDropDownItems;
			element.GripHandleVisible = this._gripHandleVisible;
			element.ArrowVisible = this._arrowVisible;

			base.Append(newElement);
		}

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		internal string Text
		{
			get
			{
				return this._text;
			}
			set
			{
				if (this._text != value)
				{
					this._text = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonMenu)xElement).Text = value;
					}					
				}
			}
		}

		/// <summary>
		/// Gets or sets the width of floating group bar in pixels.
		/// </summary>
		internal int LargeItemDropDownWidth
		{
			get
			{
				return this._largeItemDropDownWidth;
			}
			set
			{
				// Values above 2000 are clamped; negative values pass through unchanged.
				if (value > 2000) value = 2000;
				if (this._largeItemDropDownWidth != value)
				{
					this._largeItemDropDownWidth = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonMenu)xElement).LargeItemDropDownWidth = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets maximum number of items that will be displayed without scrolling of
		/// drop-down menu.
		/// </summary>
		internal int MaxDropDownItems
		{
			get { return this._maxDropDownItems; }
			set
			{
				// Negative counts are clamped to zero.
				if (value < 0) value = 0;
				if (this._maxDropDownItems != value)
				{
					this._maxDropDownItems = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonMenu)xElement).MaxDropDownItems = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the grip control on the popup.
		/// </summary>
		internal bool GripHandleVisible
		{
			get
			{
				return this._gripHandleVisible;
			}
			set
			{
				if (this._gripHandleVisible != value)
				{
					this._gripHandleVisible = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonMenu)xElement).GripHandleVisible = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to show the drop arrow or not.
		/// </summary>
		internal bool ArrowVisible
		{
			get { return this._arrowVisible; }
			set
			{
				if (this._arrowVisible != value)
				{
					this._arrowVisible = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonMenu)xElement).ArrowVisible = value;
					}
				}
			}
		}
	}
}

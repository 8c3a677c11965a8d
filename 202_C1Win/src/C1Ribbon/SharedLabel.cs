namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Shared label class.
	/// This class encapsulates features of XRibbonLabel regarding sharing algorithms.
	/// Instance of a shared item has only one representative instance of element in the ReferenceElement.
	/// Other attached instances of element are called synchronized.
	/// </summary>
	internal class SharedLabel : SharedItem
	{
		private string _text = string.Empty;
		private int _minTextWidth;
		private int _maxTextWidth;

		internal SharedLabel(XRibbonLabel firstElement)
			: base(firstElement)
		{}

		/// <summary>
		/// Attach element.
		/// </summary>
		internal override void Append(XRibbonElement newElement)
		{
			XRibbonLabel element = (XRibbonLabel)newElement;

			// custom fields
			element.Text = this._text;
			element.MinTextWidth = this._minTextWidth;
			element.MaxTextWidth = this._maxTextWidth;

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
						((XRibbonLabel)xElement).Text = value;
					}					
				}
			}
		}

		/// <summary>
		/// Gets or sets minimum allowed width of text area in drop-down mode.
		/// </summary>
		internal int MinTextWidth
		{
			get { return this._minTextWidth; }
			set
			{
				if (this._minTextWidth != value && value >= 0)
				{
					// Raising the minimum above a non-zero maximum pulls the maximum up to match;
					// zero on either side means no limit is enforced. Example: max 50, min set to
					// 80 gives max 80.
					if (value != 0 && this.MaxTextWidth != 0 && value > this.MaxTextWidth)
						this.MaxTextWidth = value;

					this._minTextWidth = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonLabel)xElement).MinTextWidth = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets maximum allowed width of text area in drop-down mode.
		/// </summary>
		internal int MaxTextWidth
		{
			get { return this._maxTextWidth; }
			set
			{
				if (this._maxTextWidth != value && value >= 0)
				{
					// Lowering the maximum below a non-zero minimum pulls the minimum down first,
					// so the pair never ends up inverted.
					if (value != 0 && this.MinTextWidth != 0 && value < this.MinTextWidth)
						this.MinTextWidth = value;

					this._maxTextWidth = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonLabel)xElement).MaxTextWidth = value;
					}
				}
			}
		}	
	}
}

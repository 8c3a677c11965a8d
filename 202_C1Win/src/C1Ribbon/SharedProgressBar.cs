namespace C1.Win.C1Ribbon
{
	using System;

	/// <summary>
	/// Shared ProgressBar class.
	/// This class encapsulates features of XRibbonProgressBar regarding sharing algorithms.
	/// Instance of a shared item has only one representative instance of element in the ReferenceElement.
	/// Other attached instances of element are called synchronized.
	/// </summary>
	internal class SharedProgressBar : SharedItem
	{
		private int _minimum = 0;
		private int _maximum = 100;
		private int _value = 0;
		private int _step = 10;

		private int _height = 14;
		private int _width = 100;

		internal SharedProgressBar(XRibbonProgressBar firstElement)
			: base(firstElement)
		{ }

		/// <summary>
		/// Attach element.
		/// </summary>
		internal override void Append(XRibbonElement newElement)
		{
			XRibbonProgressBar element = (XRibbonProgressBar)newElement;

			// custom fields
			element.Minimum = this._minimum;
			element.Maximum = this._maximum;
			element.Value = this._value;
			// Height and width are kept unscaled here and scaled for each copy, so Append and the
			// setters stay consistent.
			element.BarHeight = Util.Scale(this._height);
			element.BarWidth = Util.Scale(this._width);

			base.Append(newElement);
		}

		/// <summary>
		/// Gets or sets the lower bound of the range this ProgressBar is working with.
		/// </summary>
		internal int Minimum
		{
			get
			{
				return this._minimum;
			}
			set
			{
				// No check against Maximum or Value is done here; each copy receives the raw
				// value.
				this._minimum = value;

				// synchronize other
				foreach (XRibbonElement xElement in this.SyncElements)
				{
					((XRibbonProgressBar)xElement).Minimum = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the upper bound of the range this ProgressBar is working with.
		/// </summary>
		internal int Maximum
		{
			get
			{
				return this._maximum;
			}
			set
			{
				this._maximum = value;

				// synchronize other
				foreach (XRibbonElement xElement in this.SyncElements)
				{
					((XRibbonProgressBar)xElement).Maximum = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value this progress bar is currently displaying.
		/// </summary>
		internal int Value
		{
			get
			{
				return this._value;
			}
			set
			{
				this._value = value;

				// synchronize other
				foreach (XRibbonElement xElement in this.SyncElements)
				{
					((XRibbonProgressBar)xElement).Value = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the amount by which the current value is advanced in one step.
		/// </summary>
		internal int Step
		{
			get
			{
				return this._step;
			}
			set
			{
				// Kept only on the shared item; it is never pushed to the copies.
				this._step = value;
			}
		}

		internal int Height
		{
			get { return this._height; }
			set
			{
				if (this._height != value)
				{
					this._height = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonProgressBar)xElement).BarHeight = Util.Scale(value);
					}
				}
			}
		}

		internal int Width
		{
			get { return this._width; }
			set
			{
				if (this._width != value)
				{
					this._width = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonProgressBar)xElement).BarWidth = Util.Scale(value);
					}
				}
			}
		}

		#region Private
		internal event EventHandler ValueChanged;

		internal EventHandler GetValueChangedHandler()
		{
			return this.ValueChanged;
		}
		#endregion Private
	}
}

/*
 * Keeps one copy of a numeric box's settings, value and event subscriptions, and copies each
 * setting to every element in SyncElements. Append pushes the stored state onto a newly attached
 * element and then runs the base Append. Each property setter stores the value and then loops over
 * the attached elements to assign it. The value has two parts: a null flag and a stored decimal.
 * Event handlers are held here and handed back as delegates through the Get...Handler methods.
 */
namespace C1.Win.C1Ribbon
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Shared numeric box class.
	/// This class encapsulates features of XRibbonNumericBox regarding sharing algorithms.
	/// Instance of a shared item has only one representative instance of element in the ReferenceElement.
	/// Other attached instances of element are called synchronized.
	/// </summary>
	internal class SharedNumericBox : SharedItem
	{
		private string _label = string.Empty;
		private string _keyTip = string.Empty;
		/// <summary>
		/// Stored unscaled. -1 means no width is set, and elements get it unchanged; positive
		/// widths are passed through Util.Scale each time they are pushed.
		/// </summary>
		private int _labelWidth = -1;
		private int _gapBeforeTextArea;
		private int _textAreaWidth = 60;

		private string _cueBanner = string.Empty;
		private HorizontalAlignment _textAlign = HorizontalAlignment.Left;
		private ContextMenuStrip _contextMenuStrip = null;
		private bool _readOnly = false;

		/// <summary>
		/// Starts true, so a new element is attached with ValueIsNull set rather than with _value.
		/// _value is kept while null so it can be pushed again later.
		/// </summary>
		private bool _valueIsNull = true;
		private decimal _value = 0;

		private decimal _minimum = 0;
		private decimal _maximum = 100;
		private decimal _increment = 1;

		private string _format = string.Empty;
		private int _decimalPlaces = -1;
		private string _currencySymbol = string.Empty;
		private int _positivePattern = -1;
		private int _negativePattern = -1;
		private int _spinButtonPressDelay = 500;
		private int _spinButtonPressInterval = 150;

		/// <summary>
		/// Field initializers run before the base constructor calls Append, so the first element
		/// already receives these defaults, such as a TextAreaWidth of 60.
		/// </summary>
		internal SharedNumericBox(XRibbonNumericBox firstElement)
			: base(firstElement)
		{ }

		/// <summary>
		/// Attach element.
		/// </summary>
		internal override void Append(XRibbonElement newElement)
		{
			XRibbonNumericBox element = (XRibbonNumericBox)newElement;

			// custom fields
			element.Label = this._label;
			// 0 and -1 are copied as they are, while a stored 50 becomes Util.Scale(50). This
			// matches what the LabelWidth setter pushes to elements already attached.
			element.LabelWidth = (this._labelWidth <= 0) ? this._labelWidth : Util.Scale(this._labelWidth);
			element.KeyTip = this._keyTip;
			element.GapBeforeTextArea = this._gapBeforeTextArea;
			element.TextAreaWidth = this._textAreaWidth;

			element.CueBanner = this._cueBanner;
			element.TextAlign = this._textAlign;
			element.TextBox.ContextMenuStrip = this._contextMenuStrip;
			element.ReadOnly = this._readOnly;

			// Only the null-or-value step runs with the element's TextUpdating flag raised; the
			// flag is lowered again before the range and format fields are copied.
			element.TextUpdating = true;

			if (this._valueIsNull)
				element.ValueIsNull = true;
			else
				element.Value = this._value;

			element.TextUpdating = false;

			element.Minimum = this._minimum;
			element.Maximum = this._maximum;
			element.Increment = this._increment;

			element.Format = this._format;
			element.DecimalPlaces = this._decimalPlaces;
			element.CurrencySymbol = this._currencySymbol;
			element.PositivePattern = this._positivePattern;
			element.NegativePattern = this._negativePattern;
			element.SpinButtonPressDelay = this._spinButtonPressDelay;
			element.SpinButtonPressInterval = this._spinButtonPressInterval;

			base.Append(newElement);
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets a short text displayed with sub-label widget (optionaly).
		/// </summary>
		internal string Label
		{
			get { return this._label; }
			set
			{
				if (value == null)
					value = string.Empty;
				if (this._label != value)
				{
					this._label = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonNumericBox)xElement).Label = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a minimum width of sub-label widget.
		/// </summary>
		internal int LabelWidth
		{
			get { return this._labelWidth; }
			set
			{
				// Any negative width collapses to -1. For example, after -5 has been stored as -1,
				// a later -3 compares equal and nothing is pushed again.
				if (value < 0)
					value = -1;
				if (this._labelWidth != value)
				{
					this._labelWidth = value;

					// Only the local copy is scaled, after the unscaled width has been stored. The
					// getter therefore returns what the caller set, while elements get the scaled
					// width.
					if (value > 0)
						value = Util.Scale(value);

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonNumericBox)xElement).LabelWidth = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a short text which will be shown in keytip decorator next to the item.
		/// </summary>
		internal string KeyTip
		{
			get
			{
				return this._keyTip;
			}
			set
			{
				// Key tips are stored in upper case, using the current culture, so "h" and "H"
				// count as the same value; null becomes an empty string.
				if (value != null)
					value = value.ToUpper(System.Globalization.CultureInfo.CurrentCulture);
				else
					value = string.Empty;

				if (this._keyTip != value)
				{
					this._keyTip = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonNumericBox)xElement).KeyTip = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a gap between the sub-label widget and the text area widget.
		/// </summary>
		internal int GapBeforeTextArea
		{
			get { return this._gapBeforeTextArea; }
			set
			{
				if (this._gapBeforeTextArea != value)
				{
					// The allowed range of 0 to 80 is checked through the Util helpers before the
					// value is stored, and only when the value actually changes.
					if (value < 0) Util.ConstraintGE("RibbonNumericBox.GapBeforeTextArea", value, 0);
					if (value > 80) Util.ConstraintLE("RibbonNumericBox.GapBeforeTextArea", value, 80);

					this._gapBeforeTextArea = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonNumericBox)xElement).GapBeforeTextArea = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets an exact width of text box.
		/// </summary>
		internal int TextAreaWidth
		{
			get { return this._textAreaWidth; }
			set
			{
				if (this._textAreaWidth != value)
				{
					// The allowed range of 1 to 2000 is checked in the same way as
					// GapBeforeTextArea.
					if (value < 1) Util.ConstraintGE("RibbonNumericBox.TextAreaWidth", value, 1);
					if (value > 2000) Util.ConstraintLE("RibbonNumericBox.TextAreaWidth", value, 2000);

					this._textAreaWidth = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonNumericBox)xElement).TextAreaWidth = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the hint text which will be shown inside text box if Text property
		/// value is empty.
		/// </summary>
		internal string CueBanner
		{
			get { return this._cueBanner; }
			set
			{
				if (value == null)
					value = string.Empty;

				if (this._cueBanner != value)
				{
					this._cueBanner = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonNumericBox)xElement).CueBanner = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of the text in the text box.
		/// </summary>
		internal HorizontalAlignment TextAlign
		{
			get { return this._textAlign; }
			set
			{
				if (this._textAlign != value)
				{
					this._textAlign = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonNumericBox)xElement).TextAlign = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the shortcut menu for the textbox area.
		/// </summary>
		internal ContextMenuStrip ContextMenuStrip
		{
			get { return this._contextMenuStrip; }
			set
			{
				// The menu goes to each element's inner TextBox rather than to the element itself,
				// just as in Append.
				if (this._contextMenuStrip != value)
				{
					this._contextMenuStrip = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonNumericBox)xElement).TextBox.ContextMenuStrip = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the text in the text box is read-only.
		/// </summary>
		internal bool ReadOnly
		{
			get { return this._readOnly; }
			set
			{
				if (this._readOnly != value)
				{
					this._readOnly = value;

					// synchronize other
					foreach (XRibbonElement xElement in this.SyncElements)
					{
						((XRibbonNumericBox)xElement).ReadOnly = value;
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Synchronize inner text by xBox.
		/// </summary>
		internal void SetInnerText(XRibbonNumericBox xBox)
		{
			// Copies the source box's text into every other attached box. The source is skipped
			// because it already holds the text.
			string innerText = xBox.Text;
			bool internalTextChange;

			// The foreach casts every attached element to XRibbonNumericBox, so only numeric boxes
			// may ever be appended to this shared item.
			foreach (XRibbonNumericBox xElement in this.SyncElements)
			{
				if (!object.ReferenceEquals(xElement, xBox))
				{
					// The element's own InternalTextChange flag is saved and restored instead of
					// being reset to false, so a change that was already marked internal stays
					// marked after the copy.
					internalTextChange = xElement.InternalTextChange;
					xElement.InternalTextChange = true;
					xElement.TextBox.Text = innerText;
					xElement.InternalTextChange = internalTextChange;
				}
			}
		}

		internal decimal Value
		{
			get { return this._value; }
			// There is no equality check, so every assignment reaches all elements, even when the
			// value is unchanged. Setting a value also clears the null state.
			set
			{
				this._valueIsNull = false;
				this._value = value;

				// synchronize other
				foreach (XRibbonNumericBox xElement in this.SyncElements)
				{
					xElement.Value = value;
				}
			}
		}

		/// <summary>
		/// It sets only _value and does not synchronize other elements.
		/// It is using in ForceXBoxValueByReference mode.
		/// </summary>
		internal void SetInnerValue(decimal value)
		{
			// Neither the null flag nor the attached elements are touched, so the null state and
			// the displayed values stay as they were.
			this._value = value;
		}

		/// <summary>
		/// Reset value.
		/// </summary>
		/// <returns></returns>
		internal bool ResetValue()
		{
			// Returns true if at least one attached element had a pending change; CancelChanges is
			// called on each such element, and elements without changes are left alone.
			bool resetAll = false;
			foreach (XRibbonNumericBox xElement in this.SyncElements)
			{
				if (xElement.ValueChanged)
				{
					xElement.CancelChanges();
					resetAll = true;
				}
			}
			return resetAll;
		}

		internal bool ValueIsNull
		{
			get { return this._valueIsNull; }
			set
			{
				// Clearing the null state pushes the stored _value back out. For example, set
				// Value to 5, then ValueIsNull to true, then to false: every element shows 5
				// again.
				if (value)
				{
					this._valueIsNull = true;
					foreach (XRibbonNumericBox xElement in this.SyncElements)
					{
						xElement.ValueIsNull = true;
					}
				}
				else
				{
					this._valueIsNull = false;

					foreach (XRibbonNumericBox xElement in this.SyncElements)
					{
						xElement.Value = this._value;
					}
				}
			}
		}

		internal decimal Minimum
		{
			get { return this._minimum; }
			set
			{
				// Unlike Increment, Minimum, Maximum and the format settings below have no
				// equality check and are pushed to every element on every assignment.
				this._minimum = value;

				// synchronize other
				foreach (XRibbonNumericBox xElement in this.SyncElements)
				{
					xElement.Minimum = value;
				}
			}
		}

		internal decimal Maximum
		{
			get { return this._maximum; }
			set
			{
				this._maximum = value;

				foreach (XRibbonNumericBox xElement in this.SyncElements)
				{
					xElement.Maximum = value;
				}
			}
		}

		internal decimal Increment
		{
			get { return this._increment; }
			set
			{
				// Only an actual change is pushed to the elements.
				if (this._increment != value)
				{
					this._increment = value;

					// synchronize other
					foreach (XRibbonNumericBox xElement in this.SyncElements)
					{
						xElement.Increment = value;
					}
				}
			}
		}

		internal string Format
		{
			get { return this._format; }
			set
			{
				this._format = value;

				foreach (XRibbonNumericBox xElement in this.SyncElements)
				{
					xElement.Format = value;
				}
			}
		}

		internal int DecimalPlaces
		{
			get { return this._decimalPlaces; }
			set
			{
				this._decimalPlaces = value;

				foreach (XRibbonNumericBox xElement in this.SyncElements)
				{
					xElement.DecimalPlaces = value;
				}
			}
		}

		internal string CurrencySymbol
		{
			get { return this._currencySymbol; }
			set
			{
				this._currencySymbol = value;

				foreach (XRibbonNumericBox xElement in this.SyncElements)
				{
					xElement.CurrencySymbol = value;
				}
			}
		}

		internal int PositivePattern
		{
			get { return this._positivePattern; }
			set
			{
				this._positivePattern = value;

				foreach (XRibbonNumericBox xElement in this.SyncElements)
				{
					xElement.PositivePattern = value;
				}
			}
		}

		internal int NegativePattern
		{
			get { return this._negativePattern; }
			set
			{
				this._negativePattern = value;

				foreach (XRibbonNumericBox xElement in this.SyncElements)
				{
					xElement.NegativePattern = value;
				}
			}
		}

		internal int SpinButtonPressDelay
		{
			get { return this._spinButtonPressDelay; }
			set
			{
				this._spinButtonPressDelay = value;
				foreach (XRibbonNumericBox xElement in this.SyncElements)
				{
					xElement.SpinButtonPressDelay = value;
				}
			}
		}

		internal int SpinButtonPressInterval
		{
			get { return this._spinButtonPressInterval; }
			set
			{
				this._spinButtonPressInterval = value;
				foreach (XRibbonNumericBox xElement in this.SyncElements)
				{
					xElement.SpinButtonPressInterval = value;
				}
			}
		}

		#region Private
		/// <summary>
		/// Subscriptions are kept on the shared item rather than on each element. The matching
		/// Get...Handler method returns the delegate so that callers can invoke it, and it returns
		/// null when nothing is subscribed.
		/// </summary>
		internal event EventHandler GotFocus;
		internal event EventHandler LostFocus;
		internal event KeyEventHandler KeyDown;
		internal event KeyPressEventHandler KeyPress;
		internal event KeyEventHandler KeyUp;
		internal event EventHandler TextChanged;
		internal event EventHandler ChangeCommitted;
		internal event EventHandler ChangeCanceled;
		internal event EventHandler ValueChanged;
		internal event PrepareNumberFormatEventHandler PrepareNumberFormat;
		internal event EventHandler FormatChanged;
		internal event SpinButtonClickEventHandler SpinButtonClick;

		internal EventHandler GetGotFocusHandler()
		{
			return this.GotFocus;
		}

		internal EventHandler GetLostFocusHandler()
		{
			return this.LostFocus;
		}

		internal KeyEventHandler GetKeyDownHandler()
		{
			return this.KeyDown;
		}

		internal KeyPressEventHandler GetKeyPressHandler()
		{
			return this.KeyPress;
		}

		internal KeyEventHandler GetKeyUpHandler()
		{
			return this.KeyUp;
		}

		internal EventHandler GetTextChangedHandler()
		{
			return this.TextChanged;
		}

		internal EventHandler GetChangeCommittedHandler()
		{
			return this.ChangeCommitted;
		}

		internal EventHandler GetChangeCanceledHandler()
		{
			return this.ChangeCanceled;
		}

		internal EventHandler GetValueChangedHandler()
		{
			return this.ValueChanged;
		}

		internal PrepareNumberFormatEventHandler GetPrepareNumberFormatHandler()
		{
			return this.PrepareNumberFormat;
		}

		internal EventHandler GetFormatChangedHandler()
		{
			return this.FormatChanged;
		}

		internal SpinButtonClickEventHandler GetSpinButtonClickHandler()
		{
			return this.SpinButtonClick;
		}
		#endregion Private
	}
}

using System;
using C1.Win.C1Ribbon.Localization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using System.Globalization;
using System.Drawing;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a RibbonNumericBox in the ribbon's collection that can be displayed on a RibbonGroup.
	/// </summary>
	[DefaultEvent("ValueChanged")]
	public class RibbonNumericBox : RibbonItem
	{
		/// <summary>
		/// Initializes a new instance of the RibbonNumericBox class.
		/// </summary>
		public RibbonNumericBox()
		{
		}

		#region Public Properties

		/// <summary>
		/// Indicates if item can be added to quick access toolbar via run time user interaction.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override bool CanBeAddedToQat
		{
			get
			{
				return base.CanBeAddedToQat;
			}
			set
			{
				base.CanBeAddedToQat = value;
			}
		}

		/// <summary>
		/// Gets or sets the label used to identify this RibbonNumericBox.
		/// </summary>		
		[C1Category("Appearance")]
		[C1Description("RibbonNumericBox.Label", "Gets or sets the label used to identify this RibbonNumericBox.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string Label
		{
			get
			{
				return SharedNumericBox.Label;
			}
			set
			{
				SharedNumericBox.Label = value;
			}
		}

		/// <summary>
		/// The width of the text label. Set to -1 to let the label calculate width automatically.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonNumericBox.LabelWidth", "The width of the text label. Set to -1 to let the label calculate width automatically.")]
		[DefaultValue(-1)]
		[Localizable(true)]
		public int LabelWidth
		{
			get
			{
				return SharedNumericBox.LabelWidth;
			}
			set
			{
				SharedNumericBox.LabelWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets the KeyTip providing keyboard access to a RibbonNumericBox.
		/// </summary>		
		[C1Category("Behavior")]
		[C1Description("RibbonNumericBox.KeyTip", "Gets or sets the KeyTip providing keyboard access to a RibbonNumericBox.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string KeyTip
		{
			get
			{
				return SharedNumericBox.KeyTip;
			}
			set
			{
				SharedNumericBox.KeyTip = value;
			}
		}

		/// <summary>
		/// Gets or sets the gap between the label and text area when this RibbonNumericBox appears on a RibbonGroup.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonNumericBox.GapBeforeTextArea", "Gets or sets the gap between the label and text area when this RibbonNumericBox appears on a RibbonGroup.")]
		[DefaultValue(0)]
		[Localizable(true)]
		public int GapBeforeTextArea
		{
			get
			{
				return SharedNumericBox.GapBeforeTextArea;
			}
			set
			{
				SharedNumericBox.GapBeforeTextArea = value;
			}
		}

		/// <summary>
		/// Gets or sets the width of RibbonNumericBox's text area.
		/// </summary>		
		[C1Category("Appearance")]
		[C1Description("RibbonNumericBox.TextAreaWidth", "Gets or sets the width of RibbonNumericBox's text area.")]
		[DefaultValue(60)]
		[Localizable(true)]
		public int TextAreaWidth
		{
			get
			{
				return SharedNumericBox.TextAreaWidth;
			}
			set
			{
				SharedNumericBox.TextAreaWidth = value;
			}
		}

		/// <summary>
		/// Textual cue, or tip, to prompt the user for information.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonNumericBox.CueBanner", "Textual cue, or tip, to prompt the user for information.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string CueBanner
		{
			get
			{
				return SharedNumericBox.CueBanner;
			}
			set
			{
				SharedNumericBox.CueBanner = value;
			}
		}

		/// <summary>
		/// Gets or sets how text is aligned in the RibbonNumericBox.
		/// </summary>		
		[C1Category("Appearance")]
		[C1Description("RibbonNumericBox.TextAlign", "Gets or sets how text is aligned in the RibbonNumericBox.")]
		[DefaultValue(HorizontalAlignment.Left)]
		[Localizable(true)]
		public HorizontalAlignment TextAlign
		{
			get
			{
				return SharedNumericBox.TextAlign;
			}
			set
			{
				SharedNumericBox.TextAlign = value;
			}
		}

		/// <summary>
		/// Gets or sets the contents of the edit field as text.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(false)]
		[Localizable(false)]
		public string Text
		{
			get
			{
				return XRibbonNumericBox.Text;
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				// Text changes are applied to the element first with TextUpdating set, so the
				// element can parse and clamp the text without pushing the change back through
				// this setter; the resulting value is then pushed through Value or ValueIsNull so
				// that ValueChanged is raised once here.
				if (Text != value)
				{
					XRibbonNumericBox ribbonBox = XRibbonNumericBox;
					bool oldIsNull = SharedNumericBox.ValueIsNull;
					decimal oldValue = SharedNumericBox.Value;
					// TextUpdating brackets only the text assignment and the bounds check; keep
					// CheckBounds inside it so clamping happens while the element still treats the
					// text as in progress.
					ribbonBox.TextUpdating = true;
					ribbonBox.Text = value;
					ribbonBox.CheckBounds();
					ribbonBox.TextUpdating = false;
					// The element's own ValueChanged flag is cleared because the change is
					// reported below through Value or ValueIsNull, not by the element.
					ribbonBox.ValueChanged = false;
					bool newIsNull = ribbonBox.ValueIsNull;
					decimal newValue = ribbonBox.Value;
					// A change counts if the null state flipped, or if both states are non-null
					// and the number differs. Two null states never count, whatever Value holds
					// underneath. For example, typing "5" into an empty box makes oldIsNull true
					// and newIsNull false, so Value is set to 5.
					if (oldIsNull != newIsNull || !oldIsNull && (oldValue != newValue))
					{
						if (newIsNull)
						{
							// Goes through the ValueIsNull setter, which raises ValueChanged only
							// when the null state actually changes.
							ValueIsNull = true;
						}
						else
						{
							Value = newValue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Called by the element after the user edits the text; it copies the element's text into
		/// the shared item and then raises TextChanged.
		/// </summary>
		internal void SetTextInner(XRibbonNumericBox xBox)
		{
			SharedNumericBox.SetInnerText(xBox);
			RaiseTextChanged();
		}

		/// <summary>
		/// The current Decimal value in the component.
		/// </summary>
		[C1Category("Data")]
		[C1Description("RibbonNumericBox.Value", "The current Decimal value in the component.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Bindable(true)]
		public decimal Value
		{
			get
			{
				return SharedNumericBox.Value;
			}
			set
			{
				// Out-of-range values are passed to Util.ConstraintGE and Util.ConstraintLE with
				// the property name; the setter does not clamp them itself.
				if (value < Minimum)
				{
					Util.ConstraintGE("RibbonNumericBox.Value", value, Minimum);
				}
				if (value > Maximum)
				{
					Util.ConstraintLE("RibbonNumericBox.Value", value, Maximum);
				}
				// A null box always takes the assignment, even when the stored Value already
				// equals the new number, so setting Value clears the null state and raises
				// ValueChanged.
				if (SharedNumericBox.ValueIsNull || (SharedNumericBox.Value != value))
				{
					SetValueInner(false, value);
				}
				else
				{
					// Assigning the value already shown still asks the shared item to reset;
					// ChangeCanceled is raised only when that reset reports that something was
					// undone, such as pending edited text.
					if (SharedNumericBox.ResetValue())
					{
						RaiseChangeCanceled();
					}
				}
			}
		}

		/// <summary>
		/// Stores either the null state or a number, then always raises ValueChanged. Callers must
		/// check first that the state really changed.
		/// </summary>
		internal void SetValueInner(bool isNull, decimal value)
		{
			if (isNull)
			{
				SharedNumericBox.ValueIsNull = true;
			}
			else
			{
				SharedNumericBox.Value = value;
			}
			RaiseValueChanged();
		}

		/// <summary>
		/// Determines whether Value will be serialized.
		/// </summary>
		protected bool ShouldSerializeValue()
		{
			// A null value is written neither to the designer nor to XML; on load, a missing
			// "value" attribute is turned back into a null value.
			return !ValueIsNull;
		}

		/// <summary>
		/// Resets the Value property to its default value.
		/// </summary>
		protected void ResetValue()
		{
			// The default for Value is the null state, not zero.
			ValueIsNull = true;
		}

		/// <summary>
		/// Indicates whether the current value is null.
		/// </summary>
		[C1Category("Data")]
		[C1Description("RibbonNumericBox.ValueIsNull", "Indicates whether the current value is null.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(true)]
		public bool ValueIsNull
		{
			get
			{
				return SharedNumericBox.ValueIsNull;
			}
            set
            {
                // ValueChanged is raised only on a real flip of the null state; the stored number
                // is left unchanged.
                if (SharedNumericBox.ValueIsNull != value)
                {
                    SharedNumericBox.ValueIsNull = value;
                    RaiseValueChanged();
                }
            }
		}

		/// <summary>
		/// The minimum value accepted by the component.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonNumericBox.Minimum", "The minimum value accepted by the component.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public decimal Minimum
		{
			get
			{
				return SharedNumericBox.Minimum;
			}
			set
			{
				// Raising Minimum pulls Maximum up to match, so Minimum <= Maximum holds after any
				// single assignment. For example, with the range 0..100, setting Minimum to 150
				// gives 150..150.
				if (SharedNumericBox.Minimum != value)
				{
					SharedNumericBox.Minimum = value;
					if (Maximum < value)
					{
						SharedNumericBox.Maximum = value;
					}
					// Value is checked even when it is null, because a null box still keeps an
					// underlying number. A null box is only moved quietly through SetInnerValue,
					// so it stays null and no event is raised. A non-null box is clamped up to the
					// new Minimum and raises ValueChanged.
					if (Value < value)
					{
						if (ValueIsNull)
						{
							SharedNumericBox.SetInnerValue(value);
						}
						else
						{
							SetValueInner(false, value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether Minimum will be serialized.
		/// </summary>
		protected bool ShouldSerializeMinimum()
		{
			// The defaults here (0 for Minimum, 100 for Maximum, 1 for Increment) must match the
			// Reset methods and the fallbacks used in Load.
			return (Minimum != 0);
		}

		/// <summary>
		/// Resets the Minimum property to its default value.
		/// </summary>
		protected void ResetMinimum()
		{
			Minimum = 0;
		}

		/// <summary>
		/// The maximum value accepted by the component.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonNumericBox.Maximum", "The maximum value accepted by the component.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public decimal Maximum
		{
			get
			{
				return SharedNumericBox.Maximum;
			}
			set
			{
				// This mirrors the Minimum setter: lowering Maximum below Minimum pulls Minimum
				// down with it, and a value above the new Maximum is clamped down.
				if (SharedNumericBox.Maximum != value)
				{
					SharedNumericBox.Maximum = value;
					if (Minimum > value)
					{
						SharedNumericBox.Minimum = value;
					}
					// A null box only has its underlying number clamped, without raising an event;
					// a non-null box is clamped and raises ValueChanged.
					if (Value > value)
					{
						if (ValueIsNull)
						{
							SharedNumericBox.SetInnerValue(value);
						}
						else
						{
							SetValueInner(false, value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether Maximum will be serialized.
		/// </summary>
		protected bool ShouldSerializeMaximum()
		{
			return (Maximum != 100);
		}

		/// <summary>
		/// Resets the Maximum property to its default value.
		/// </summary>
		protected void ResetMaximum()
		{
			Maximum = 100;
		}

		/// <summary>
		/// The amount by which the Value property changes when the users presses the up and down keys.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonNumericBox.Increment", "The amount by which the Value property changes when the users presses the up and down keys.")]
		public decimal Increment
		{
			get
			{
				return SharedNumericBox.Increment;
			}
			set
			{
				SharedNumericBox.Increment = value;
			}
		}

		/// <summary>
		/// Determines whether Increment will be serialized.
		/// </summary>
		protected bool ShouldSerializeIncrement()
		{
			return (Increment != 1);
		}

		/// <summary>
		/// Resets the Increment property to its default value.
		/// </summary>
		protected void ResetIncrement()
		{
			Increment = 1;
		}

		/// <summary>
		/// Gets the NumberFormatInfo used to display values in this RibbonNumericBox.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NumberFormatInfo NumberFormat
		{
			get
			{
				return XRibbonNumericBox.NumberFormat;
			}
		}

		/// <summary>
		/// The format of the value dispalyed in the RibbonNumericBox.
		/// </summary>		
		[C1Category("Format")]
		[C1Description("RibbonNumericBox.Format", "The format of the value dispalyed in the RibbonNumericBox.")]
		[DefaultValue("")]
		[RefreshProperties(RefreshProperties.All)]
		[Localizable(true)]
		public string Format
		{
			get
			{
				return SharedNumericBox.Format;
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				if (Format != value)
				{
					SharedNumericBox.Format = value;
					RaiseFormatChanged();
				}
			}
		}

		/// <summary>
		/// Sets the standard numeric format.
		/// </summary>		
		[C1Category("Format")]
		[C1Description("RibbonNumericBox.StandardFormat", "Sets the standard numeric format.")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonNumberFormat StandardFormat
		{
			get
			{
				// Each standard format may carry a one- or two-digit precision, so up to two
				// trailing digits are removed before the letter is matched. For example, "N2"
				// becomes "N" and gives Number, "C10" becomes "C" and gives Currency, and "N123"
				// stays four characters long and gives Custom.
				string f = Format;
				int len = f.Length;
				if ((len == 3) && f[2] >= '0' && f[2] <= '9')
				{
					f = f.Substring(0, 2);
					len = 2;
				}
				if ((len == 2) && f[1] >= '0' && f[1] <= '9')
				{
					f = f.Substring(0, 1);
					len = 1;
				}
				if (len < 2)
				{
					// An empty format string is treated as General, so General and an empty Format
					// mean the same thing.
					if ((len == 0) || (f == "g") || (f == "G"))
					{
						return RibbonNumberFormat.General;
					}
					else if ((f == "c") || (f == "C"))
					{
						return RibbonNumberFormat.Currency;
					}
					else if ((f == "d") || (f == "D"))
					{
						return RibbonNumberFormat.Decimal;
					}
					else if ((f == "e") || (f == "E"))
					{
						return RibbonNumberFormat.Scientific;
					}
					else if ((f == "f") || (f == "F"))
					{
						return RibbonNumberFormat.FixedPoint;
					}
					else if ((f == "n") || (f == "N"))
					{
						return RibbonNumberFormat.Number;
					}
					else if ((f == "p") || (f == "P"))
					{
						return RibbonNumberFormat.Percent;
					}
					else if ((f == "X") || (f == "x"))
					{
						// The letter matching ignores case for every format, but the setter always
						// writes lowercase letters except "X". For Hexadecimal, "x" and "X"
						// produce different letter case in the output.
						return RibbonNumberFormat.Hexadecimal;
					}
				}
				return RibbonNumberFormat.Custom;
			}
			set
			{
				// Setting the format that is already in effect does nothing, so a precision suffix
				// such as "N2" survives assigning Number again. Any real change resets the numeric
				// patterns and drops the precision. Custom has no branch here, so assigning Custom
				// only resets the patterns and leaves Format as it was.
				if (value != StandardFormat)
				{
					XRibbonNumericBox.ResetNumericPatterns();
					if (value == RibbonNumberFormat.Currency)
					{
						Format = "c";
					}
					else if (value == RibbonNumberFormat.Decimal)
					{
						Format = "d";
					}
					else if (value == RibbonNumberFormat.Scientific)
					{
						Format = "e";
					}
					else if (value == RibbonNumberFormat.FixedPoint)
					{
						Format = "f";
					}
					else if (value == RibbonNumberFormat.General)
					{
						Format = string.Empty;
					}
					else if (value == RibbonNumberFormat.Number)
					{
						Format = "n";
					}
					else if (value == RibbonNumberFormat.Percent)
					{
						Format = "p";
					}
					else if (value == RibbonNumberFormat.Hexadecimal)
					{
						Format = "X";
					}
				}
			}
		}

		/// <summary>
		/// Determines whether StandardFormat will be serialized.
		/// </summary>
		protected bool ShouldSerializeStandardFormat()
		{
			// Cannot rely on this property anymore because converter might rewrite formats.
			return false;
		}

		/// <summary>
		/// The number of decimal places to display in the RibbonNumericBox.
		/// </summary>		
		[C1Category("Format")]
		[C1Description("RibbonNumericBox.DecimalPlaces", "The number of decimal places to display in the RibbonNumericBox.")]
		[DefaultValue(-1)]
		[Localizable(true)]
		public int DecimalPlaces
		{
			get
			{
				return SharedNumericBox.DecimalPlaces;
			}
			set
			{
				// Any negative value is stored as -1, which means "not set". Values above 29 are
				// capped at 29, the largest number of decimal places a decimal can carry.
				if (value < 0)
				{
					value = -1;
				}
				if (value > 29)
				{
					value = 29;
				}
				if (DecimalPlaces != value)
				{
					SharedNumericBox.DecimalPlaces = value;
					RaiseFormatChanged();
				}
			}
		}

		/// <summary>
		/// The string to use as the currency symbol.
		/// </summary>		
		[C1Category("Format")]
		[C1Description("RibbonNumericBox.CurrencySymbol", "The string to use as the currency symbol.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string CurrencySymbol
		{
			get
			{
				return SharedNumericBox.CurrencySymbol;
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				if (CurrencySymbol != value)
				{
					SharedNumericBox.CurrencySymbol = value;
					RaiseFormatChanged();
				}
			}
		}

		/// <summary>
		/// The format pattern for positive values. The meaning depends on the StandardFormat.
		/// </summary>		
		[C1Category("Format")]
		[C1Description("RibbonNumericBox.PositivePattern", "The format pattern for positive values. The meaning depends on the StandardFormat.")]
		[DefaultValue(-1)]
		[TypeConverter(typeof(PositivePatternConverter))]
		[Localizable(true)]
		public int PositivePattern
		{
			get
			{
				return SharedNumericBox.PositivePattern;
			}
			set
			{
				// Any negative pattern value is collapsed to -1, the "not set" value that is also
				// the default and is left out of XML.
				if (value < 0)
				{
					value = -1;
				}
				if (PositivePattern != value)
				{
					SharedNumericBox.PositivePattern = value;
					RaiseFormatChanged();
				}
			}
		}

		/// <summary>
		/// The format pattern for negative values. The meaning depends on the StandardFormat.
		/// </summary>		
		[C1Category("Format")]
		[C1Description("RibbonNumericBox.NegativePattern", "The format pattern for negative values. The meaning depends on the StandardFormat.")]
		[DefaultValue(-1)]
		[TypeConverter(typeof(NegativePatternConverter))]
		[Localizable(true)]
		public int NegativePattern
		{
			get
			{
				return SharedNumericBox.NegativePattern;
			}
			set
			{
				if (value < 0)
				{
					value = -1;
				}
				if (NegativePattern != value)
				{
					SharedNumericBox.NegativePattern = value;
					RaiseFormatChanged();
				}
			}
		}

		/// <summary>
		/// The interval before the spin buttons start firing click events, in milliseconds.
		/// </summary>		
		[C1Category("Behavior")]
		[C1Description("RibbonNumericBox.SpinButtonPressDelay", "The interval before the spin buttons start firing click events, in milliseconds.")]
		[DefaultValue(500)]
		public int SpinButtonPressDelay
		{
			get
			{
				return SharedNumericBox.SpinButtonPressDelay;
			}
			set
			{
				// Negative delays are stored as 0 rather than rejected.
				if (value < 0)
				{
					value = 0;
				}
				SharedNumericBox.SpinButtonPressDelay = value;
			}
		}

		/// <summary>
		/// The interval between clicks when the spin buttons are kept pressed, in milliseconds.
		/// </summary>		
		[C1Category("Behavior")]
		[C1Description("RibbonNumericBox.SpinButtonPressInterval", "The interval between clicks when the spin buttons are kept pressed, in milliseconds.")]
		[DefaultValue(150)]
		public int SpinButtonPressInterval
		{
			get
			{
				return SharedNumericBox.SpinButtonPressInterval;
			}
			set
			{
				if (value < 0)
				{
					value = 0;
				}
				SharedNumericBox.SpinButtonPressInterval = value;
			}
		}

		/// <summary>
		/// Indicates whether the contents of the component can be changed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonNumericBox.ReadOnly", "Indicates whether the contents of the component can be changed.")]
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				return SharedNumericBox.ReadOnly;
			}
			set
			{
				SharedNumericBox.ReadOnly = value;
			}
		}

		/// <summary>
		/// Gets or sets the shortcut menu associated with the RibbonNumericBox.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return SharedNumericBox.ContextMenuStrip;
			}
			set
			{
				SharedNumericBox.ContextMenuStrip = value;
			}
		}

		/// <summary>
		/// Gets a reference to the internal textbox rendered by the item.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public TextBox TextBox
		{
			get
			{
				return XRibbonNumericBox.TextBox;
			}
		}

		/// <summary>
		/// Gets or sets the image that is displayed on the RibbonNumericBox when it appears on the quick access toolbar. If the
		/// image (and the text) are too wide, the text is clipped.
		/// This property is not used and always null.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Drawing.Image LargeImage
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the image list index value of the image that is displayed on the item when it appears on the quick access toolbar. If the
		/// image (and the text) are too wide, the text is clipped.
		/// This property is not used and always -1.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int LargeImageIndex
		{
			get
			{
				return -1;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the key accessor for the image in the ImageList that is displayed on the item when it appears on the quick access toolbar.
		/// This property is not used and always an empty string.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override string LargeImageKey
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		/// <summary>
		/// Gets or sets the position of text and image relative to each other.
		/// This property is not used and always TextImageRelation.Automatic.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override C1.Win.C1Ribbon.TextImageRelation TextImageRelation
		{
			get
			{
				return C1.Win.C1Ribbon.TextImageRelation.Automatic;
			}
			set
			{
			}
		}

		#endregion

		#region Focus Events

		/// <summary>
		/// Occurs when the RibbonNumericBox receives focus.
		/// </summary>
		[C1Category("Focus")]
		[C1Description("RibbonNumericBox.GotFocus", "Occurs when the RibbonNumericBox receives focus.")]
		public event EventHandler GotFocus
		{
			add
			{
				SharedNumericBox.GotFocus += value;
			}
			remove
			{
				// The null check lets handlers be removed safely after the shared item is gone,
				// for example during disposal. Adding a handler has no such check and needs the
				// shared item to exist.
				if (SharedNumericBox != null)
					SharedNumericBox.GotFocus -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="GotFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnGotFocus(EventArgs e)
		{
			// Handlers are stored on the shared item, so they are fetched from there and invoked
			// with this item as the sender, not the shared item.
			EventHandler eh = SharedNumericBox.GetGotFocusHandler();
			if (eh != null)
			{
				eh(this, e);
			}
		}

		internal void RaiseGotFocus()
		{
			// After disposal no events are raised. Focus and change events are also forwarded to
			// the ribbon as RibbonEvents, but key, format and spin events are not.
			if (!IsDisposed)
			{
				OnGotFocus(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.GotFocus);
			}
		}

		/// <summary>
		/// Occurs when the RibbonNumericBox loses focus.
		/// </summary>
		[C1Category("Focus")]
		[C1Description("RibbonNumericBox.LostFocus", "Occurs when the RibbonNumericBox loses focus.")]
		public event EventHandler LostFocus
		{
			add
			{
				SharedNumericBox.LostFocus += value;
			}
			remove
			{
				if (SharedNumericBox != null)
					SharedNumericBox.LostFocus -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="LostFocus"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnLostFocus(EventArgs e)
		{
			EventHandler eh = SharedNumericBox.GetLostFocusHandler();
			if (eh != null)
			{
				eh(this, e);
			}
		}

		internal void RaiseLostFocus()
		{
			if (!IsDisposed)
			{
				OnLostFocus(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.LostFocus);
			}
		}

		#endregion

		#region Key Events

		/// <summary>
		/// Occurs when a key is first pressed.
		/// </summary>
		[C1Category("Key")]
		[C1Description("RibbonNumericBox.KeyDown", "Occurs when a key is first pressed.")]
		public event KeyEventHandler KeyDown
		{
			add
			{
				SharedNumericBox.KeyDown += value;
			}
			remove
			{
				if (SharedNumericBox != null)
					SharedNumericBox.KeyDown -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="KeyDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			KeyEventHandler eh = SharedNumericBox.GetKeyDownHandler();
			if (eh != null)
			{
				eh(this, e);
			}
		}

		internal void RaiseKeyDown(KeyEventArgs e)
		{
			if (!IsDisposed)
			{
				OnKeyDown(e);
			}
		}

		/// <summary>
		/// Occurs when the user presses and releases a key.
		/// </summary>
		[C1Category("Key")]
		[C1Description("RibbonNumericBox.KeyPress", "Occurs when the user presses and releases a key.")]
		public event KeyPressEventHandler KeyPress
		{
			add
			{
				SharedNumericBox.KeyPress += value;
			}
			remove
			{
				if (SharedNumericBox != null)
					SharedNumericBox.KeyPress -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="KeyPress"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyPressEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyPress(KeyPressEventArgs e)
		{
			KeyPressEventHandler eh = SharedNumericBox.GetKeyPressHandler();
			if (eh != null)
			{
				eh(this, e);
			}
		}

		internal void RaiseKeyPress(KeyPressEventArgs e)
		{
			if (!IsDisposed)
			{
				OnKeyPress(e);
			}
		}

		/// <summary>
		/// Occurs when a key is released.
		/// </summary>
		[C1Category("Key")]
		[C1Description("RibbonNumericBox.KeyUp", "Occurs when a key is released.")]
		public event KeyEventHandler KeyUp
		{
			add
			{
				SharedNumericBox.KeyUp += value;
			}
			remove
			{
				if (SharedNumericBox != null)
					SharedNumericBox.KeyUp -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="KeyUp"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected virtual void OnKeyUp(KeyEventArgs e)
		{
			KeyEventHandler eh = SharedNumericBox.GetKeyUpHandler();
			if (eh != null)
			{
				eh(this, e);
			}
		}

		internal void RaiseKeyUp(KeyEventArgs e)
		{
			if (!IsDisposed)
			{
				OnKeyUp(e);
			}
		}

		#endregion

		#region Change Events

		/// <summary>
		/// Event raised when the text is changed.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed")]
		[C1Description("RibbonNumericBox.TextChanged", "Event raised when the text is changed.")]
		public event EventHandler TextChanged
		{
			add
			{
				SharedNumericBox.TextChanged += value;
			}
			remove
			{
				if (SharedNumericBox != null)
					SharedNumericBox.TextChanged -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="TextChanged"/> event.
		/// </summary>
		/// <param name="e">Standard EventArgs that contains the event's information.</param>
		protected virtual void OnTextChanged(EventArgs e)
		{
			EventHandler eh = SharedNumericBox.GetTextChangedHandler();
			if (eh != null)
			{
				eh(this, e);
			}
		}

		internal void RaiseTextChanged()
		{
			if (!IsDisposed)
			{
				OnTextChanged(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.TextChanged);
			}
		}

		/// <summary>
		/// Occurs when the user commits changes to the RibbonNumericBox.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonNumericBox.ChangeCommitted", "Occurs when the user commits changes to the RibbonNumericBox.")]
		public event EventHandler ChangeCommitted
		{
			add
			{
				SharedNumericBox.ChangeCommitted += value;
			}
			remove
			{
				if (SharedNumericBox != null)
					SharedNumericBox.ChangeCommitted -= value;
			}
		}

		/// <summary>
		/// Raises the RibbonNumericBox.ChangeCommitted event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data. </param>
		protected virtual void OnChangeCommitted(EventArgs e)
		{
			EventHandler eh = SharedNumericBox.GetChangeCommittedHandler();

			if (eh != null)
				eh(this, e);
		}

		internal void RaiseChangeCommitted()
		{
			if (!IsDisposed)
			{
				OnChangeCommitted(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.ChangeCommitted);
			}
		}

		/// <summary>
		/// Occurs when the user cancels changes to the RibbonNumericBox.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonNumericBox.ChangeCanceled", "Occurs when the user cancels changes to the RibbonNumericBox.")]
		public event EventHandler ChangeCanceled
		{
			add
			{
				SharedNumericBox.ChangeCanceled += value;
			}
			remove
			{
				if (SharedNumericBox != null)
					SharedNumericBox.ChangeCanceled -= value;
			}
		}

		/// <summary>
		/// Raises the RibbonNumericBox.ChangeCanceled event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data. </param>
		protected virtual void OnChangeCanceled(EventArgs e)
		{
			EventHandler eh = SharedNumericBox.GetChangeCanceledHandler();
			if (eh != null)
			{
				eh(this, e);
			}
		}

		internal void RaiseChangeCanceled()
		{
			if (!IsDisposed)
			{
				OnChangeCanceled(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.ChangeCanceled);
			}
		}

		/// <summary>
		/// Fires when the Value property changes.
		/// </summary>
		[C1Category("Action")]
		[C1Description("RibbonNumericBox.ValueChanged", "Fires when the Value property changes.")]
		public event EventHandler ValueChanged
		{
			add
			{
				SharedNumericBox.ValueChanged += value;
			}
			remove
			{
				if (SharedNumericBox != null)
					SharedNumericBox.ValueChanged -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="ValueChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data. </param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			EventHandler eh = SharedNumericBox.GetValueChangedHandler();
			if (eh != null)
			{
				eh(this, e);
			}
		}

		internal void RaiseValueChanged()
		{
			if (!IsDisposed)
			{
				OnValueChanged(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.ValueChanged);
			}
		}

		/// <summary>
		/// Fires when the NumberFormat property is recreated.
		/// </summary>
		[C1Category("Format")]
		[C1Description("RibbonNumericBox.PrepareNumberFormat", "Fires when the NumberFormat property is recreated.")]
		public event PrepareNumberFormatEventHandler PrepareNumberFormat
		{
			add
			{
				SharedNumericBox.PrepareNumberFormat += value;
			}
			remove
			{
				if (SharedNumericBox != null)
					SharedNumericBox.PrepareNumberFormat -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="PrepareNumberFormat"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PrepareNumberFormatEventArgs"/> that contains the event data.</param>
		protected virtual void OnPrepareNumberFormat(PrepareNumberFormatEventArgs e)
		{
			PrepareNumberFormatEventHandler eh = SharedNumericBox.GetPrepareNumberFormatHandler();
			if (eh != null)
			{
				eh(this, e);
			}
		}

		internal void RaisePrepareNumberFormat()
		{
			if (!IsDisposed)
			{
				// A new event-args object wraps the live NumberFormat, so handlers can change the
				// format info in place before it is used.
				OnPrepareNumberFormat(new PrepareNumberFormatEventArgs(NumberFormat));
			}
		}

		/// <summary>
		/// Fires when the Format property changes.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed")]
		[C1Description("RibbonNumericBox.FormatChanged", "Fires when the Format property changes.")]
		public event EventHandler FormatChanged
		{
			add
			{
				SharedNumericBox.FormatChanged += value;
			}
			remove
			{
				if (SharedNumericBox != null)
					SharedNumericBox.FormatChanged -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="FormatChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data. </param>
		protected virtual void OnFormatChanged(EventArgs e)
		{
			EventHandler eh = SharedNumericBox.GetFormatChangedHandler();
			if (eh != null)
			{
				eh(this, e);
			}
		}

		internal void RaiseFormatChanged()
		{
			if (!IsDisposed)
			{
				OnFormatChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires when the up/down buttons are clicked, before their built-in processing.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonNumericBox.SpinButtonClick", "Fires when the up/down buttons are clicked, before their built-in processing.")]
		public event SpinButtonClickEventHandler SpinButtonClick
		{
			add
			{
				SharedNumericBox.SpinButtonClick += value;
			}
			remove
			{
				if (SharedNumericBox != null)
					SharedNumericBox.SpinButtonClick -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="SpinButtonClick"/> event.
		/// </summary>
		/// <param name="e">An <see cref="SpinButtonClickEventArgs"/> that contains the event data. </param>
		protected virtual void OnSpinButtonClick(SpinButtonClickEventArgs e)
		{
			SpinButtonClickEventHandler eh = SharedNumericBox.GetSpinButtonClickHandler();
			if (eh != null)
			{
				eh(this, e);
			}
		}

		internal void RaiseSpinButtonClick(SpinButtonClickEventArgs e)
		{
			if (!IsDisposed)
			{
				OnSpinButtonClick(e);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Increments the specified amount for the box.
		/// </summary>
		public void UpButton()
		{
			// The step runs only when the element can be clicked, as decided by
			// RibbonUtil.CanClick; otherwise the call does nothing.
			if (RibbonUtil.CanClick(_xElement))
			{
				XRibbonNumericBox.IncValueEx();
			}
		}

		/// <summary>
		/// Decrements the specified amount for the box.
		/// </summary>
		public void DownButton()
		{
			if (RibbonUtil.CanClick(_xElement))
			{
				XRibbonNumericBox.DecValueEx();
			}
		}

		#endregion

		#region Element and Shared Item Creation

		internal override void CreateElement()
		{
			// The element must be created before the shared item, because CreateSharedItem passes
			// the element to the SharedNumericBox constructor.
			_xElement = new XRibbonNumericBox(this);
		}

		internal override void CreateSharedItem()
		{
			_sharedItem = new SharedNumericBox(XRibbonNumericBox);
		}

		#endregion

		#region Initialization

		internal override void InitializeNew(RibbonItemCollection collection)
		{
			// New items get the localized default label; this is also why Label's designer default
			// of "" differs from a freshly added box.
			Label = Strings.MiscStrings.NumericBox;
        }

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.NumericBox;
		}

		#endregion

		#region Label and Image

		internal override string GetTextLabel()
		{
			return Label;
		}

		#endregion

		#region Load/Save Xml State

		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			// The order of loading matters. Minimum and Maximum are set before Value, so the
			// loaded value is checked against the loaded range and not the previous one. A missing
			// attribute resets the property to its default instead of keeping the current value.
			LoadCommonProperties(node);
			string val = XmlUtil.Read(node, "minimum", string.Empty);
			if (val.Length > 0)
			{
				// Numbers are stored in the invariant culture, so the file reads the same on any
				// locale; Save uses the same culture.
				Minimum = decimal.Parse(val, CultureInfo.InvariantCulture);
			}
			else
			{
				ResetMinimum();
			}
			val = XmlUtil.Read(node, "maximum", string.Empty);
			if (val.Length > 0)
			{
				Maximum = decimal.Parse(val, CultureInfo.InvariantCulture);
			}
			else
			{
				ResetMaximum();
			}
			val = XmlUtil.Read(node, "value", string.Empty);
			if (val.Length > 0)
			{
				Value = decimal.Parse(val, CultureInfo.InvariantCulture);
			}
			else
			{
				// A missing "value" attribute means the saved box was null.
				ResetValue();
			}
			val = XmlUtil.Read(node, "increment", string.Empty);
			if (val.Length > 0)
			{
				Increment = decimal.Parse(val, CultureInfo.InvariantCulture);
			}
			else
			{
				ResetIncrement();
			}
			Label = XmlUtil.Read(node, "label", string.Empty);
			LabelWidth = XmlUtil.Read(node, "labelWidth", -1);
			KeyTip = XmlUtil.Read(node, "keyTip", string.Empty);
			CueBanner = XmlUtil.Read(node, "cueBanner", string.Empty);
			GapBeforeTextArea = XmlUtil.Read(node, "gapBeforeTextArea", 0);
			TextAreaWidth = XmlUtil.Read(node, "textAreaWidth", 60);
			ReadOnly = XmlUtil.Read(node, "readOnly", false);
			val = XmlUtil.Read(node, "textAlign", string.Empty);
			if (val.Length > 0)
			{
				// Enum.Parse is case-sensitive here and throws on an unknown name; Save writes the
				// name produced by TextAlign.ToString().
				TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), val);
			}
			else
			{
				TextAlign = HorizontalAlignment.Left;
			}
			// Format is loaded before the format details that follow; each of these setters raises
			// FormatChanged when its value differs.
			Format = XmlUtil.Read(node, "format", string.Empty);
			DecimalPlaces = XmlUtil.Read(node, "decimalPlaces", -1);
			CurrencySymbol = XmlUtil.Read(node, "currencySymbol", string.Empty);
			PositivePattern = XmlUtil.Read(node, "positivePattern", -1);
			NegativePattern = XmlUtil.Read(node, "negativePattern", -1);
			SpinButtonPressDelay = XmlUtil.Read(node, "spinButtonPressDelay", 500);
			SpinButtonPressInterval = XmlUtil.Read(node, "spinButtonPressInterval", 150);
			LoadImageProperties(node);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("numericBox");
			SaveCommonProperties(writer);
			// Attributes that hold their default value are left out of the file; Load restores
			// those same defaults when an attribute is missing.
			if (ShouldSerializeMinimum())
			{
				writer.WriteAttributeString("minimum",
					Minimum.ToString(CultureInfo.InvariantCulture));
			}
			if (ShouldSerializeMaximum())
			{
				writer.WriteAttributeString("maximum",
					Maximum.ToString(CultureInfo.InvariantCulture));
			}
			if (ShouldSerializeValue())
			{
				writer.WriteAttributeString("value",
					Value.ToString(CultureInfo.InvariantCulture));
			}
			if (ShouldSerializeIncrement())
			{
				writer.WriteAttributeString("increment",
					Increment.ToString(CultureInfo.InvariantCulture));
			}
			XmlUtil.Write(writer, "label", Label, string.Empty);
			XmlUtil.Write(writer, "labelWidth", LabelWidth, -1);
			XmlUtil.Write(writer, "keyTip", KeyTip, string.Empty);
			XmlUtil.Write(writer, "cueBanner", CueBanner, string.Empty);
			XmlUtil.Write(writer, "gapBeforeTextArea", GapBeforeTextArea, 0);
			XmlUtil.Write(writer, "textAreaWidth", TextAreaWidth, 60);
			XmlUtil.Write(writer, "readOnly", ReadOnly, false);
			if (TextAlign != HorizontalAlignment.Left)
			{
				writer.WriteAttributeString("textAlign", TextAlign.ToString());
			}
			XmlUtil.Write(writer, "format", Format, string.Empty);
			XmlUtil.Write(writer, "decimalPlaces", DecimalPlaces, -1);
			XmlUtil.Write(writer, "currencySymbol", CurrencySymbol, string.Empty);
			XmlUtil.Write(writer, "positivePattern", PositivePattern, -1);
			XmlUtil.Write(writer, "negativePattern", NegativePattern, -1);
			XmlUtil.Write(writer, "spinButtonPressDelay", SpinButtonPressDelay, 500);
			XmlUtil.Write(writer, "spinButtonPressInterval", SpinButtonPressInterval, 150);
			SaveImageProperties(writer);
			writer.WriteEndElement();
		}

		#endregion

		#region Privates

		private XRibbonNumericBox XRibbonNumericBox
		{
			get
			{
				return (XRibbonNumericBox)_xElement;
			}
		}

		private SharedNumericBox SharedNumericBox
		{
			get
			{
				return (SharedNumericBox)_sharedItem;
			}
		}

		#endregion
	}
}

// InputNumericBox: the component of XInputNumericBox (a box for numbers with spin buttons), which no
// part holds; written from its callers (the element, the panel's binding, XML loading).
using System;
using System.Xml;
using C1.Framework;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
    /// <summary>An input box for numbers in a format, with spin buttons, inside an input panel.</summary>
    [DefaultEvent("ValueChanged")]
    public class InputNumericBox : InputComponent
    {
        public InputNumericBox()
        {
        }

        /// <summary>The number shown; see <see cref="ValueIsNull"/> for no number.</summary>
        [C1Category("Behavior"), C1Description("InputNumericBox.Value", "The current value of the component.")]
        public decimal Value
        {
            get { return XInputNumericBox.Value; }
            set { XInputNumericBox.Value = value; }
        }

        /// <summary>Whether the box holds no number.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ValueIsNull
        {
            get { return XInputNumericBox.ValueIsNull; }
            set { XInputNumericBox.ValueIsNull = value; }
        }

        [C1Category("Behavior"), C1Description("InputNumericBox.Minimum", "The minimum value of the component.")]
        public decimal Minimum
        {
            get { return XInputNumericBox.Minimum; }
            set { XInputNumericBox.Minimum = value; }
        }

        [C1Category("Behavior"), C1Description("InputNumericBox.Maximum", "The maximum value of the component.")]
        public decimal Maximum
        {
            get { return XInputNumericBox.Maximum; }
            set { XInputNumericBox.Maximum = value; }
        }

        /// <summary>The .NET numeric format string the value is shown in ("N2", "0", "C"...).</summary>
        [C1Category("Appearance"), C1Description("InputNumericBox.Format", "The format string used to show the value.")]
        [DefaultValue("")]
        public string Format
        {
            get { return XInputNumericBox.Format; }
            set { XInputNumericBox.Format = value; }
        }

        /// <summary>The digits after the decimal point that a format without its own count ("n") shows; -1: not set.</summary>
        [C1Category("Appearance"), C1Description("InputNumericBox.DecimalPlaces", "The number of decimal places to display.")]
        [DefaultValue(-1)]
        public int DecimalPlaces
        {
            get { return XInputNumericBox.DecimalPlaces; }
            set { XInputNumericBox.DecimalPlaces = value; }
        }

        [C1Category("Behavior"), C1Description("InputNumericBox.ReadOnly", "Indicates whether the value can be changed.")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return XInputElement.ElementReadOnly; }
            set
            {
                if (XInputElement.ElementReadOnly != value)
                {
                    XInputElement.ElementReadOnly = value;
                    UpdateReadOnly();
                }
            }
        }

        /// <summary>The number as data: the value, or DBNull when there is none.</summary>
        public override object BoundValue
        {
            get { return ValueIsNull ? (object)DBNull.Value : Value; }
            set
            {
                if (value == null || value is DBNull)
                {
                    if (!ValueIsNull)
                        ValueIsNull = true;
                }
                else
                {
                    decimal d = Convert.ToDecimal(value, CultureInfo.CurrentCulture);
                    if (ValueIsNull || d != Value)
                        Value = d;
                }
            }
        }

        public event EventHandler ValueChanged;
        public event EventHandler FormatChanged;
        public event SpinButtonClickEventHandler SpinButtonClick;
        public event PrepareNumberFormatEventHandler PrepareNumberFormat;

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        internal void RaiseValueChanged()
        {
            if (IsDisposed)
                return;
            OnValueChanged(EventArgs.Empty);
            RaiseBoundValueChanged(EventArgs.Empty);
        }

        internal void RaiseFormatChanged()
        {
            if (!IsDisposed && FormatChanged != null)
                FormatChanged(this, EventArgs.Empty);
        }

        internal void RaiseSpinButtonClick(SpinButtonClickEventArgs e)
        {
            if (!IsDisposed && SpinButtonClick != null)
                SpinButtonClick(this, e);
        }

        internal void RaisePrepareNumberFormat()
        {
            if (!IsDisposed && PrepareNumberFormat != null)
                PrepareNumberFormat(this, new PrepareNumberFormatEventArgs(XInputNumericBox.NumberFormat));
        }

        internal override void Load(XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.Text);
            Format = XmlUtil.Read(node, "format", string.Empty);
            Minimum = XmlUtil.Read(node, "minimum", InputConst.NumericBox_DefaultMinimum);
            Maximum = XmlUtil.Read(node, "maximum", InputConst.NumericBox_DefaultMaximum);
            ReadOnly = XmlUtil.Read(node, "readOnly", false);
            // A missing value loads as no number.
            if (node.Attributes["value"] != null)
                Value = XmlUtil.Read(node, "value", decimal.Zero);
            else
                ValueIsNull = true;
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("numericBox");
            SaveCommonProperties(writer, ExcludedProperties.Text);
            XmlUtil.Write(writer, "format", Format, string.Empty);
            XmlUtil.Write(writer, "minimum", Minimum, InputConst.NumericBox_DefaultMinimum);
            XmlUtil.Write(writer, "maximum", Maximum, InputConst.NumericBox_DefaultMaximum);
            XmlUtil.Write(writer, "readOnly", ReadOnly, false);
            if (!ValueIsNull)
                writer.WriteAttributeString("value", Value.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputNumericBox(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputNumericBox;
        }

        internal override Control ContainedControl
        {
            get { return XInputNumericBox.TextBoxControl; }
        }

        internal override void UpdateReadOnly()
        {
            XInputNumericBox.ReadOnly = IsReadOnly;
        }

        internal XInputNumericBox XInputNumericBox
        {
            get { return (XInputNumericBox)XInputElement; }
        }
    }
}

// InputDatePicker: the component of XInputDatePicker, which no part holds; written from its
// callers (the element, the panel's binding, XML loading).
using System;
using System.Xml;
using C1.Framework;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
    /// <summary>An input box for a date in a format inside an input panel.</summary>
    [DefaultEvent("ValueChanged")]
    public class InputDatePicker : InputDropDown
    {
        public InputDatePicker()
        {
        }

        /// <summary>The date shown; see <see cref="ValueIsNull"/> for none.</summary>
        [C1Category("Behavior"), C1Description("InputDatePicker.Value", "The current value of the component.")]
        public DateTime Value
        {
            get { return XInputDatePicker.Value; }
            set { XInputDatePicker.Value = value; }
        }

        /// <summary>Whether the box holds no value.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ValueIsNull
        {
            get { return XInputDatePicker.ValueIsNull; }
            set { XInputDatePicker.ValueIsNull = value; }
        }

        /// <summary>The .NET date and time format string the value is shown in; empty for the default.</summary>
        [C1Category("Appearance"), C1Description("InputDatePicker.Format", "The format string used to show the value.")]
        [DefaultValue("")]
        public string Format
        {
            get { return XInputDatePicker.Format; }
            set { XInputDatePicker.Format = value; }
        }

        /// <summary>The value as data: the date, or DBNull when there is none.</summary>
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
                    DateTime d = Convert.ToDateTime(value, CultureInfo.CurrentCulture);
                    if (ValueIsNull || d != Value)
                        Value = d;
                }
            }
        }

        public event EventHandler ValueChanged;
        public event EventHandler FormatChanged;
        public event PrepareDateTimeFormatEventHandler PrepareDateFormat;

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

        internal void RaisePrepareDateFormat()
        {
            if (!IsDisposed && PrepareDateFormat != null)
                PrepareDateFormat(this, new PrepareDateTimeFormatEventArgs(XInputDatePicker.DateFormat));
        }

        /// <summary>Fires when a day of the drop-down calendar is clicked.</summary>
        public event EventHandler DateClick;

        internal void RaiseDateClick()
        {
            if (!IsDisposed && DateClick != null)
                DateClick(this, EventArgs.Empty);
        }

        internal override void Load(XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.Text);
            Format = XmlUtil.Read(node, "format", string.Empty);
            // A missing value loads as none.
            if (node.Attributes["value"] != null)
                Value = XmlUtil.ReadDateTime(node, "value");
            else
                ValueIsNull = true;
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("datePicker");
            SaveCommonProperties(writer, ExcludedProperties.Text);
            XmlUtil.Write(writer, "format", Format, string.Empty);
            if (!ValueIsNull)
                XmlUtil.WriteDateTime(writer, "value", Value);
            writer.WriteEndElement();
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputDatePicker(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputDatePicker;
        }

        internal override Control ContainedControl
        {
            get { return XInputDatePicker.TextBoxControl; }
        }

        internal override void UpdateReadOnly()
        {
            XInputDatePicker.ReadOnly = IsReadOnly;
        }

        internal XInputDatePicker XInputDatePicker
        {
            get { return (XInputDatePicker)XInputElement; }
        }
    }
}

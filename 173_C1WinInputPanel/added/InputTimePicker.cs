// InputTimePicker: the component of XInputTimePicker, which no part holds; written from its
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
    /// <summary>An input box for a time in a format inside an input panel.</summary>
    [DefaultEvent("ValueChanged")]
    public class InputTimePicker : InputComponent
    {
        public InputTimePicker()
        {
        }

        /// <summary>The time shown; see <see cref="ValueIsNull"/> for none.</summary>
        [C1Category("Behavior"), C1Description("InputTimePicker.Value", "The current value of the component.")]
        public DateTime Value
        {
            get { return XInputTimePicker.Value; }
            set { XInputTimePicker.Value = value; }
        }

        /// <summary>Whether the box holds no value.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ValueIsNull
        {
            get { return XInputTimePicker.ValueIsNull; }
            set { XInputTimePicker.ValueIsNull = value; }
        }

        /// <summary>The .NET date and time format string the value is shown in; empty for the default.</summary>
        [C1Category("Appearance"), C1Description("InputTimePicker.Format", "The format string used to show the value.")]
        [DefaultValue("")]
        public string Format
        {
            get { return XInputTimePicker.Format; }
            set { XInputTimePicker.Format = value; }
        }

        /// <summary>The value as data: the time, or DBNull when there is none.</summary>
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
        public event PrepareDateTimeFormatEventHandler PrepareTimeFormat;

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

        internal void RaisePrepareTimeFormat()
        {
            if (!IsDisposed && PrepareTimeFormat != null)
                PrepareTimeFormat(this, new PrepareDateTimeFormatEventArgs(XInputTimePicker.TimeFormat));
        }

        public event SpinButtonClickEventHandler SpinButtonClick;

        internal void RaiseSpinButtonClick(SpinButtonClickEventArgs e)
        {
            if (!IsDisposed && SpinButtonClick != null)
                SpinButtonClick(this, e);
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
            writer.WriteStartElement("timePicker");
            SaveCommonProperties(writer, ExcludedProperties.Text);
            XmlUtil.Write(writer, "format", Format, string.Empty);
            if (!ValueIsNull)
                XmlUtil.WriteDateTime(writer, "value", Value);
            writer.WriteEndElement();
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputTimePicker(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputTimePicker;
        }

        internal override Control ContainedControl
        {
            get { return XInputTimePicker.TextBoxControl; }
        }

        internal override void UpdateReadOnly()
        {
            XInputTimePicker.ReadOnly = IsReadOnly;
        }

        internal XInputTimePicker XInputTimePicker
        {
            get { return (XInputTimePicker)XInputElement; }
        }
    }
}

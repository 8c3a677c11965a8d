// InputProgressBar: the component of XInputProgressBar, which no part holds; written from the element's calls
// and the panel's binding (the value is bound as a number).
using System;
using System.Xml;
using C1.Framework;
using System.ComponentModel;
using System.Globalization;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
    /// <summary>A progressbar inside an input panel, showing a value between Minimum and Maximum.</summary>
    [DefaultEvent("ValueChanged")]
    public class InputProgressBar : InputComponent
    {
        public InputProgressBar()
        {
        }

        [C1Category("Behavior"), C1Description("InputProgressBar.Value", "The current value of the component.")]
        public int Value
        {
            get { return XInputProgressBar.Value; }
            set { XInputProgressBar.Value = value; }
        }

        [C1Category("Behavior"), C1Description("InputProgressBar.Minimum", "The minimum value of the component.")]
        public int Minimum
        {
            get { return XInputProgressBar.Minimum; }
            set { XInputProgressBar.Minimum = value; }
        }

        [C1Category("Behavior"), C1Description("InputProgressBar.Maximum", "The maximum value of the component.")]
        public int Maximum
        {
            get { return XInputProgressBar.Maximum; }
            set { XInputProgressBar.Maximum = value; }
        }

        public event EventHandler ValueChanged;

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

        internal override void Load(XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.Text);
            Minimum = XmlUtil.Read(node, "minimum", 0);
            Maximum = XmlUtil.Read(node, "maximum", 100);
            Value = XmlUtil.Read(node, "value", 0);
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("progressBar");
            SaveCommonProperties(writer, ExcludedProperties.Text);
            XmlUtil.Write(writer, "minimum", Minimum, 0);
            XmlUtil.Write(writer, "maximum", Maximum, 100);
            XmlUtil.Write(writer, "value", Value, 0);
            writer.WriteEndElement();
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputProgressBar(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputProgressBar;
        }

        internal XInputProgressBar XInputProgressBar
        {
            get { return (XInputProgressBar)XInputElement; }
        }
    }
}

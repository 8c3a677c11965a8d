// InputTrackBar: the component of XInputTrackBar, which no part holds; written from the element's calls
// and the panel's binding (the value is bound as a number).
using System;
using System.Xml;
using C1.Framework;
using System.ComponentModel;
using System.Globalization;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
    /// <summary>A trackbar inside an input panel, showing a value between Minimum and Maximum.</summary>
    [DefaultEvent("ValueChanged")]
    public class InputTrackBar : InputComponent
    {
        public InputTrackBar()
        {
        }

        [C1Category("Behavior"), C1Description("InputTrackBar.Value", "The current value of the component.")]
        public int Value
        {
            get { return XInputTrackBar.Value; }
            set { XInputTrackBar.Value = value; }
        }

        [C1Category("Behavior"), C1Description("InputTrackBar.Minimum", "The minimum value of the component.")]
        public int Minimum
        {
            get { return XInputTrackBar.Minimum; }
            set { XInputTrackBar.Minimum = value; }
        }

        [C1Category("Behavior"), C1Description("InputTrackBar.Maximum", "The maximum value of the component.")]
        public int Maximum
        {
            get { return XInputTrackBar.Maximum; }
            set { XInputTrackBar.Maximum = value; }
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

        /// <summary>Fires when the thumb is moved by the mouse or the keyboard.</summary>
        public event EventHandler Scroll;

        internal void RaiseScroll()
        {
            if (!IsDisposed && Scroll != null)
                Scroll(this, EventArgs.Empty);
        }

        internal override void Load(XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.Text);
            Minimum = XmlUtil.Read(node, "minimum", 0);
            Maximum = XmlUtil.Read(node, "maximum", InputConst.TrackBar_DefaultMaximum);
            Value = XmlUtil.Read(node, "value", 0);
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("trackBar");
            SaveCommonProperties(writer, ExcludedProperties.Text);
            XmlUtil.Write(writer, "minimum", Minimum, 0);
            XmlUtil.Write(writer, "maximum", Maximum, InputConst.TrackBar_DefaultMaximum);
            XmlUtil.Write(writer, "value", Value, 0);
            writer.WriteEndElement();
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputTrackBar(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputTrackBar;
        }

        internal XInputTrackBar XInputTrackBar
        {
            get { return (XInputTrackBar)XInputElement; }
        }
    }
}

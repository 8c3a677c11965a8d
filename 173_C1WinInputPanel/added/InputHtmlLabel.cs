// InputHtmlLabel: the component of XInputHtmlLabel (a label showing HTML text), which no part holds;
// written from its callers (the element, the panel's accelerators).
using System;
using System.Xml;
using C1.Framework;
using System.ComponentModel;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
    /// <summary>A label of an input panel whose text is a small HTML subset.</summary>
    public class InputHtmlLabel : InputComponent, ISupportAccelerator
    {
        public InputHtmlLabel()
        {
        }

        [C1Category("Appearance"), C1Description("InputHtmlLabel.Text", "The HTML text of the label.")]
        [DefaultValue("")]
        public override string Text
        {
            get { return XInputHtmlLabel.Text ?? string.Empty; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (Text != value)
                {
                    XInputHtmlLabel.Text = value;
                    RaiseTextChanged();
                }
            }
        }

        internal override void Load(XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.None);
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("htmlLabel");
            SaveCommonProperties(writer, ExcludedProperties.None);
            writer.WriteEndElement();
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputHtmlLabel(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputHtmlLabel;
        }

        internal XInputHtmlLabel XInputHtmlLabel
        {
            get { return (XInputHtmlLabel)XInputElement; }
        }
    }
}

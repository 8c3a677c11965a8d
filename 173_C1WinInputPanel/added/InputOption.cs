// InputOption: an item of a combo box's list (XInputOption), which no part holds; written from its
// callers (the combo box, its item collection, the panel's binding).
using System;
using System.Xml;
using C1.Framework;
using System.ComponentModel;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
    /// <summary>An item of an <see cref="InputComboBox"/>'s list.</summary>
    public class InputOption : InputComponent
    {
        public InputOption()
        {
        }

        /// <summary>An item showing the given text.</summary>
        public InputOption(string text)
        {
            Text = text;
        }

        [C1Category("Appearance"), C1Description("InputOption.Text", "The text of the item.")]
        [DefaultValue("")]
        public override string Text
        {
            get { return XInputOption.Text; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (XInputOption.Text != value)
                {
                    XInputOption.Text = value;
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
            writer.WriteStartElement("option");
            SaveCommonProperties(writer, ExcludedProperties.None);
            writer.WriteEndElement();
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputOption(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputOption;
        }

        internal XInputOption XInputOption
        {
            get { return (XInputOption)XInputElement; }
        }
    }
}

// InputGroupHeader: the component of XInputGroupHeader (a caption line over a group of items, which
// can collapse the group), which no part holds; written from its callers (the element, the panel's
// binding).
using System;
using System.Xml;
using C1.Framework;
using System.ComponentModel;
using System.Drawing;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
    /// <summary>A header over a group of items of an input panel.</summary>
    public class InputGroupHeader : InputComponent
    {
        public InputGroupHeader()
        {
        }

        [C1Category("Appearance"), C1Description("InputGroupHeader.Text", "The text of the header.")]
        [DefaultValue("")]
        public override string Text
        {
            get { return XInputGroupHeader.Text; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (XInputGroupHeader.Text != value)
                {
                    XInputGroupHeader.Text = value;
                    RaiseTextChanged();
                }
            }
        }

        /// <summary>The header's background; Color.Empty for the theme's.</summary>
        [C1Category("Appearance"), C1Description("InputGroupHeader.BackColor", "The background color of the header.")]
        public Color BackColor
        {
            get { return XInputGroupHeader.BackColor; }
            set { XInputGroupHeader.BackColor = value; }
        }

        [C1Category("Behavior"), C1Description("InputGroupHeader.Collapsed", "Indicates whether the items below the header are hidden.")]
        [DefaultValue(false)]
        public bool Collapsed
        {
            get { return XInputGroupHeader.Collapsed; }
            set { XInputGroupHeader.Collapsed = value; }
        }

        public event EventHandler BackColorChanged;
        public event EventHandler CollapsedChanged;

        internal void RaiseBackColorChanged()
        {
            if (!IsDisposed && BackColorChanged != null)
                BackColorChanged(this, EventArgs.Empty);
        }

        internal void RaiseCollapsedChanged()
        {
            if (!IsDisposed && CollapsedChanged != null)
                CollapsedChanged(this, EventArgs.Empty);
        }

        internal override void Load(XmlNode node)
        {
            LoadCommonProperties(node, ExcludedProperties.None);
            Collapsed = XmlUtil.Read(node, "collapsed", false);
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("groupHeader");
            SaveCommonProperties(writer, ExcludedProperties.None);
            XmlUtil.Write(writer, "collapsed", Collapsed, false);
            writer.WriteEndElement();
        }

        internal override void CreateElement()
        {
            XInputElement = new XInputGroupHeader(this);
        }

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputGroupHeader;
        }

        internal XInputGroupHeader XInputGroupHeader
        {
            get { return (XInputGroupHeader)XInputElement; }
        }
    }
}

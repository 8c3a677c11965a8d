// The separator item (RibbonItemTypeCode.Separator, XML "separator"), in no file of this edition: the ribbon's
// collections list it among their new item types and the XML loader and the color picker create it. Written from
// those callers in the pattern of RibbonLabel; its view (XRibbonSeparator) and sharing (SharedSeparator) are the part's.
using System.ComponentModel;
using System.Xml;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents a line that separates the items of a group, a menu or a toolbar.
    /// </summary>
    [ToolboxItem(false)]
    public partial class RibbonSeparator : RibbonItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonSeparator"/> class.
        /// </summary>
        public RibbonSeparator()
            : base()
        {
        }

        internal override void CreateElement()
        {
            _xElement = new XRibbonSeparator(this);
        }

        internal override void CreateSharedItem()
        {
            _sharedItem = new SharedSeparator((XRibbonSeparator)_xElement);
        }

        internal override RibbonItemTypeCode GetRibbonItemTypeCode()
        {
            return RibbonItemTypeCode.Separator;
        }

        internal override string GetTextLabel()
        {
            return "Separator";
        }

        internal override void Load(XmlNode node, IRibbonControl rc)
        {
            LoadCommonProperties(node);
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("separator");
            SaveCommonProperties(writer);
            writer.WriteEndElement();
        }
    }
}

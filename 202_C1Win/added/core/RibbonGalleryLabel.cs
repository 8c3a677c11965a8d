// The gallery's group caption item (RibbonItemTypeCode.GalleryLabel), in no file of this edition; written from its
// callers (RibbonGalleryItemCollection.AddLabel, the gallery's new-item types and layout) in the pattern of
// RibbonGalleryItem. Its view (XRibbonGalleryLabel) and sharing (SharedGalleryLabel) are the part's.
using System.ComponentModel;
using System.Xml;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Represents a caption that starts a group of items in a gallery's drop-down.
    /// </summary>
    [ToolboxItem(false)]
    public class RibbonGalleryLabel : RibbonGalleryBaseItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGalleryLabel"/> class.
        /// </summary>
        public RibbonGalleryLabel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RibbonGalleryLabel"/> class with the given text.
        /// </summary>
        public RibbonGalleryLabel(string text)
        {
            this.Text = text;
        }

        internal override void CreateElement()
        {
            _xElement = new XRibbonGalleryLabel(this);
        }

        internal override void CreateSharedItem()
        {
            _sharedItem = new SharedGalleryLabel((XRibbonGalleryLabel)_xElement);
        }

        internal override void InitializeNew(RibbonItemCollection collection)
        {
            Text = Strings.MiscStrings.Label;
        }

        internal override RibbonItemTypeCode GetRibbonItemTypeCode()
        {
            return RibbonItemTypeCode.GalleryLabel;
        }

        internal override void Load(XmlNode node, IRibbonControl rc)
        {
            LoadCommonProperties(node);
            Text = XmlUtil.Read(node, "text", string.Empty);
        }

        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("galleryLabel");
            SaveCommonProperties(writer);
            XmlUtil.Write(writer, "text", Text, string.Empty);
            writer.WriteEndElement();
        }
    }
}

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using C1.Framework;
using C1.Win.InputPanel.Localization;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// Provides a menu button that can drop down a child menu.
    /// </summary>
    [DefaultEvent("DropDown")]
    public class InputMenu : InputDropDown, ISupportAccelerator
    {
        InputComponentCollection _items;

        /// <summary>
        /// Initializes a new instance of the InputMenu class.
        /// </summary>
        public InputMenu()
        {
        }

        // creates a visual element
        internal override void CreateElement()
        {
            XInputElement = new XInputMenu(this);
        }

        // creates internal collection
        internal override void CreateCollection()
        {
            _items = new InputComponentCollection(this);
        }

        // clear internal collection
        internal override void ClearCollection()
        {
            _items.Clear(true);
        }

        // clears collection in Visual Mode
        internal override void ClearCollectionOnDesignSurface(IComponentChangeService changeService)
        {
            foreach (InputComponent item in _items)
                item.ClearCollectionOnDesignSurface(changeService);

            // The "Items" descriptor is passed to the change service so the designer records this
            // clear as a change to that property. Nested menus are emptied first through the loop
            // above, so every level notifies its own Items change.
            PropertyDescriptor pd = TypeDescriptor.GetProperties(this).Find("Items", false);

            // OnComponentChanging must come before the clear and OnComponentChanged after it. Undo
            // and designer serialization rely on this bracketing.
            changeService.OnComponentChanging(this, pd);
            _items.Clear(true);
            changeService.OnComponentChanged(this, pd, null, null);

        }

        // initializes a new component
        internal override void InitializeNewItem(InputComponentCollection collection)
        {
            // These are the defaults for a menu newly added in the designer: the default image and
            // the localized "Menu" caption.
            Image = InputUtil.GetDefaultImage();
            Text = Strings.Menu;
        }

        // gets internal collection of components owned by this component
        internal override InputComponentCollection GetComponents()
        {
            return _items;
        }

        // gets internal collection of the visual elements
        internal override ElementList GetElements()
        {
            // The visual children live in the drop-down pane, not on the menu button element
            // itself.
            return XInputMenu.DropDownPane.GetElements();
        }

        // gets new component types supported by this component in design mode
        internal override NewItemType[] GetEditorNewTypes()
        {
            // These are the child types the design-time collection editor can add to a menu.
            return new NewItemType[] 
				{ 
					NewItemType.InputGroupHeader, 
					NewItemType.InputButton, 
					NewItemType.InputMenu, 
					NewItemType.InputSeparator, 
					NewItemType.InputSplitButton
				};
        }

        // gets a default new type index to be used for this component collection in design mode
        internal override int GetDefaultNewTypeIndex()
        {
            // This index points into GetEditorNewTypes. Index 1 there is InputButton, so
            // reordering that array changes the default new item.
            return 1;
        }

        // gets the name of the InputMenuCollectionEditor
        internal override string GetEditorCaption()
        {
            return C1.Win.InputPanel.Localization.DesignStrings.Misc.MenuCollectionEditor;
        }

        // loads a component from xml node
        internal override void Load(XmlNode node)
        {
            // Clearing first makes Load replace the items rather than append to them. Loading the
            // same node twice still gives one copy of each child.
            _items.Clear(true);

            LoadCommonProperties(node, ExcludedProperties.Data);

            // appearance
            AutoEllipsis = XmlUtil.Read(node, "autoEllipsis", true);
            MaxDropDownItems = XmlUtil.Read(node, "maxDropDownItems", 0);
            GripHandleVisible = XmlUtil.Read(node, "gripHandleVisible", false);

            // image
            TypeConverter tcSize = TypeDescriptor.GetConverter(typeof(Size));

            // "-1, -1" is the same default that Save omits and that DefaultValue declares. A
            // missing attribute therefore round-trips to the default ImageSize.
            string strVal = XmlUtil.Read(node, "imageSize", "-1, -1");
            // The invariant culture keeps the separator fixed, so a file written under one locale
            // parses under any other.
            ImageSize = (Size)(tcSize.ConvertFromString(null,
                System.Globalization.CultureInfo.InvariantCulture, strVal));

            strVal = XmlUtil.Read(node, "imageAlign", string.Empty);

            // An empty string means the attribute was absent, because Save omits it for
            // MiddleCenter. Enum.Parse throws on a name that is not an InputImageAlignment member.
            if (strVal.Length > 0)
                ImageAlign = (InputImageAlignment)Enum.Parse(
                    typeof(InputImageAlignment), strVal);
            else
                ImageAlign = InputImageAlignment.MiddleCenter;

            strVal = XmlUtil.Read(node, "imageScaling", string.Empty);

            // This follows the same absent-means-default rule as imageAlign, with Scale as the
            // default. An unknown name makes Enum.Parse throw.
            if (strVal.Length > 0)
                ImageScaling = (InputImageScaling)Enum.Parse(
                    typeof(InputImageScaling), strVal);
            else
                ImageScaling = InputImageScaling.Scale;

            ImageIndex = XmlUtil.Read(node, "imageIndex", -1);
            ImageKey = XmlUtil.Read(node, "imageKey", string.Empty);
            Image = XmlUtil.ReadImage(node, "image");

            // items
            foreach (XmlNode child in node.ChildNodes)
            {
                // Text, whitespace and comment nodes are skipped. Only elements describe child
                // components.
                if (child.NodeType == XmlNodeType.Element)
                {
                    InputComponent c = InputComponent.Create(child, null);

                    // The child is added before its Load runs, so it already belongs to this
                    // collection while loading. Keep this order when changing it.
                    _items.Add(c);
                    c.Load(child);
                }
            }

        }

        // saves a component to xml
        internal override void Save(XmlWriter writer)
        {
            // Save wraps the content in a "menu" element. SaveMenuInternals writes the same
            // content without the wrapper, so other callers can put it under their own element.
            writer.WriteStartElement("menu");
            SaveMenuInternals(writer);
            writer.WriteEndElement();
        }

        internal void SaveMenuInternals(XmlWriter writer)
        {
            // All attributes are written before any child item. XmlWriter does not accept
            // attributes once child content has started, so properties must stay ahead of the
            // items loop.
            SaveCommonProperties(writer, ExcludedProperties.Data);

            // appearance
            XmlUtil.Write(writer, "autoEllipsis", AutoEllipsis, true);
            // Values equal to the given default are not written, and Load falls back to that same
            // default. The defaults in both methods must stay in step.
            XmlUtil.Write(writer, "maxDropDownItems", MaxDropDownItems, 0);
            XmlUtil.Write(writer, "gripHandleVisible", GripHandleVisible, false);

            // images
            TypeConverter tcSize = TypeDescriptor.GetConverter(typeof(Size));
            string strVal = tcSize.ConvertToString(null,
                System.Globalization.CultureInfo.InvariantCulture, ImageSize);
            XmlUtil.Write(writer, "imageSize", strVal, "-1, -1");

            // The default alignment is omitted, and Load restores MiddleCenter when the attribute
            // is missing.
            if (ImageAlign != InputImageAlignment.MiddleCenter)
                writer.WriteAttributeString("imageAlign", ImageAlign.ToString());

            // The default scaling is omitted, and Load restores Scale when the attribute is
            // missing.
            if (ImageScaling != InputImageScaling.Scale)
                writer.WriteAttributeString("imageScaling", ImageScaling.ToString());

            XmlUtil.Write(writer, "imageIndex", ImageIndex, -1);
            XmlUtil.Write(writer, "imageKey", ImageKey, string.Empty);
            XmlUtil.WriteImage(writer, "image", Image);

            // items
            foreach (InputComponent item in _items)
            {
                // Each child writes its own element, which gives one element per item. Load reads
                // these back in the same order.
                item.Save(writer);
            }
        }

        /// <summary>
        /// Gets the collection of items contained in this menu.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMenu.Items", "Collection of items in this InputMenu."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        ]
        public InputComponentCollection Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// Determines whether to serialize the 'Items' property or not.
        /// </summary>
        /// <returns><b>True</b> to serialize the 'Items' property, <b>false</b> otherwise.</returns>
        protected bool ShouldSerializeItems()
        {
            // By the ShouldSerialize naming convention, the designer writes Items only when the
            // menu has at least one child.
            return _items.Count > 0;
        }

        /// <summary>
        /// Gets or sets the text to be displayed on the menu button.
        /// </summary>
        [
        Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(UITypeEditor)),
        ]
        public override string Text
        {
            get
            {
                return XInputMenu.Text;
            }
            set
            {
                // Null is stored as an empty string, so Text never holds null.
                if (value == null)
                    value = string.Empty;

                // The value is assigned and TextChanged raised only on a real change. Setting the
                // same text again raises no event.
                if (this.Text != value)
                {
                    XInputMenu.Text = value;
                    this.RaiseTextChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text is automatically
        /// truncated with an ellipsis ("...") where the text would otherwise
        /// wrap.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMenu.AutoEllipsis", "Enables the automatic handling of text " +
        "that extends beyond the width of the component."),
        DefaultValue(true)
        ]
        public bool AutoEllipsis
        {
            get
            {
                return XInputMenu.AutoEllipsis;
            }
            set
            {
                if (this.AutoEllipsis != value)
                {
                    XInputMenu.AutoEllipsis = value;

                    // InputPanel is null until the menu is hosted. In that case only the stored
                    // value changes and nothing is repainted.
                    if (InputPanel != null)
                        InputPanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the maximum number of items to be displayed in the drop-down.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("InputMenu.MaxDropDownItems", "Gets or sets the maximum number " +
        "of items to display in the drop-down list."),
        DefaultValue(0),
        ]
        public int MaxDropDownItems
        {
            get
            {
                return XInputMenu.MaxDropDownItems;
            }
            set
            {
                // The accepted range is 0 to 100 inclusive, with 0 as the declared default. The
                // checks run only when the value is out of range.
                if (value < 0)
                    InputUtil.ConstraintGE(value, 0, "MaxDropDownItems");

                if (value > 100)
                    InputUtil.ConstraintLE(value, 100, "MaxDropDownItems");

                // Values inside 0 to 100 are passed on unchanged.
                XInputMenu.MaxDropDownItems = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the drop down can be resized.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("InputMenu.GripHandleVisible", "Gets or sets a value indicating " +
        "whether the drop-down can be resized."),
        DefaultValue(false)
        ]
        public bool GripHandleVisible
        {
            get
            {
                return XInputMenu.GripHandleVisible;
            }
            set
            {
                XInputMenu.GripHandleVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the drop-down menu popup should
        /// be kept open when the InputMenu's drop-down list item is clicked.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public bool NoHideOnItemClick
        {
            get
            {
                return XInputMenu.NoHideOnItemClick;
            }
            set
            {
                XInputMenu.NoHideOnItemClick = value;
            }
        }

        /// <summary>
        /// The image associated with the menu.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("InputMenu.Image", "The image associated with the menu."),
        DefaultValue(null),
        Bindable(true),
        Localizable(true)
        ]
        public System.Drawing.Image Image
        {
            get
            {
                return XInputMenu.Image;
            }
            set
            {
                XInputMenu.Image = value;
            }
        }

        /// <summary>
        /// The image list containing the custom image - a shortcut to InputPanel.ImageList.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        ]
        public ImageList ImageList
        {
            get
            {
                // With no host panel there is no image list, so null is returned.
                if (this.InputPanel == null)
                    return null;

                return this.InputPanel.ImageList;
            }
        }

        /// <summary>
        /// The index of the image in the ImageList.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("InputMenu.ImageIndex", "The index of the image in the ImageList."),
        RefreshProperties(RefreshProperties.Repaint),
        RelatedImageList("ImageList"),
        TypeConverter(typeof(ImageIndexConverter)),
        Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(-1),
        Localizable(true)
        ]
        public int ImageIndex
        {
            get
            {
                return XInputMenu.ImageIndex;
            }
            set
            {
                XInputMenu.ImageIndex = value;
            }
        }

        /// <summary>
        /// The image key in the ImageList.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("InputMenu.ImageKey", "The image key in the ImageList."),
        RefreshProperties(RefreshProperties.Repaint),
        RelatedImageList("ImageList"),
        TypeConverter(typeof(ImageKeyConverter)),
        Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        Localizable(true)
        ]
        public string ImageKey
        {
            get
            {
                return XInputMenu.ImageKey;
            }
            set
            {
                // Null is stored as an empty string, which matches the DefaultValue("") used for
                // serialization.
                XInputMenu.ImageKey = value != null ? value : string.Empty;
            }
        }

        /// <summary>
        /// The size of the image that will be displayed on the menu button.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("InputMenu.ImageSize", "The size of the image that will be displayed on the menu button."),
        DefaultValue(typeof(Size), "-1, -1"),
        Localizable(true)
        ]
        public Size ImageSize
        {
            get
            {
                return XInputMenu.ImageSize;
            }
            set
            {
                XInputMenu.ImageSize = value;
            }
        }

        /// <summary>
        /// The alignment of the image within the bounds specified by the ImageSize property.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("InputMenu.ImageAlign", "The alignment of the image within the bounds specified by the ImageSize property."),
        DefaultValue(InputImageAlignment.MiddleCenter),
        Localizable(true)
        ]
        public InputImageAlignment ImageAlign
        {
            get
            {
                return XInputMenu.ImageAlign;
            }
            set
            {
                XInputMenu.ImageAlign = value;
            }
        }

        /// <summary>
        /// Specifies how the image will be scaled to fit within 'ImageSize'.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("InputMenu.ImageScaling", "Specifies how the image will be scaled to fit within 'ImageSize'."),
        DefaultValue(InputImageScaling.Scale),
        Localizable(true)
        ]
        public InputImageScaling ImageScaling
        {
            get
            {
                return XInputMenu.ImageScaling;
            }
            set
            {
                XInputMenu.ImageScaling = value;
            }
        }

        #region Data Binding

        /// <summary>
        /// Gets or sets the BoundValue of this component.
        /// </summary>
        [
        Bindable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false),
        ]
        public override object BoundValue
        {
            get
            {
                return base.BoundValue;
            }
            set
            {
                ;
            }
        }


        /// <summary>
        /// Gets or sets the data source that this component should bind to.
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false),
        ]
        public override object DataSource
        {
            get
            {
                return base.DataSource;
            }
            set
            {
                ;
            }
        }


        /// <summary>
        /// Gets or sets the data field that this component should bind to.
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false),
        ]
        public override string DataField
        {
            get
            {
                return base.DataField;
            }
            set
            {
                ;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether to disable this component if there is no data.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false),
        ]
        public override bool DisableOnNoData
        {
            get
            {
                return base.DisableOnNoData;
            }
            set
            {
                ;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// The BoundValueChanged event is triggered when the BoundValue is changed.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        ]
        public event EventHandler BoundValueChanged;

        /// <summary>
        /// The ChangeCommitted event is triggered when a change is committed.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        ]
        public event EventHandler ChangeCommitted;

        /// <summary>
        /// The ChangeCanceled event is triggered when a change is canceled.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        ]
        public event EventHandler ChangeCanceled;

        #endregion

        #region Helpers

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputMenu;
        }

        /// <summary>
        /// The menu does not attach binding events.
        /// </summary>
        internal override bool ShouldAttachBindingEvents
        {
            get { return false; }
        }

        internal XInputMenu XInputMenu
        {
            // The "as" cast yields null if XInputElement is not an XInputMenu. Every property
            // above dereferences this getter, so CreateElement must run first.
            get { return XInputElement as XInputMenu; }
        }

        #endregion
    }
}

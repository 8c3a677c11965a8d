using C1.Framework;
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1Ribbon.Localization;
using C1.Util.Win;

namespace C1.Win.C1Ribbon
{
    /// <summary>
    /// Specifies the base class for all C1Ribbon gallery items.
    /// </summary>
    public abstract class RibbonGalleryBaseItem : RibbonItem
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of the RibbonGalleryBaseItem class.
        /// </summary>
        protected RibbonGalleryBaseItem()
        {
        }

        #endregion

        #region Overrides

        internal override string GetTextLabel()
        {
            return this.Text;
        }

        #endregion

        #region Public

        /// <summary>
        /// Gets or sets the text associated with the gallery Item.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RibbonGalleryBaseItem.Text", "Gets or sets the text associated with the gallery Item.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string Text
        {
            get { return SharedGalleryBaseItem.Text; }
            set { SharedGalleryBaseItem.Text = value; }
        }

        /// <include file='Doc/RibbonItem.xml' path='doc/TextImageRelation/*'/>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TextImageRelation TextImageRelation
        {
            // Gallery items always lay out text and image automatically, so a set value is
            // dropped.
            get { return TextImageRelation.Automatic; }
            set { /*nop*/ }
        }

        /// <include file='Doc/RibbonItem.xml' path='doc/SupportedGroupSizing/*'/>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override SupportedGroupSizing SupportedGroupSizing
        {
            // Gallery items ignore group sizing, so a set value is dropped.
            get { return SupportedGroupSizing.Any; }
            set { /*nop*/ }
        }

        #endregion

        #region Internal and privates

        private SharedGalleryBaseItem SharedGalleryBaseItem
        {
            get { return (SharedGalleryBaseItem)_sharedItem; }
        }

        #endregion
    }

	/// <summary>
	/// Represents an item in the gallery drop-down menu.
	/// </summary>
	[DefaultEvent("Click")]
	public class RibbonGalleryItem : RibbonGalleryBaseItem
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of the RibbonGalleryItem class.
		/// </summary>
		public RibbonGalleryItem()
		{
		}

		/// <summary>
		/// Creates a new instance of the RibbonGalleryItem class.
		/// </summary>
		/// <param name="text">The text associated with the GalleryItem.</param>
		public RibbonGalleryItem(string text)
			: this(text, null)
		{
		}

		/// <summary>
		/// Creates a new instance of the RibbonGalleryItem class.
		/// </summary>
		/// <param name="text">The text associated with the GalleryItem.</param>
		/// <param name="largeImage">The image associated with the GalleryItem.</param>
		public RibbonGalleryItem(string text, Image largeImage)
		{
			this.Text = text;
			this.LargeImage = largeImage;
		}
		#endregion

		#region Overrides

        internal override void CreateElement()
        {
			_xElement = new XRibbonGalleryItem(this);
        }

        internal override void CreateSharedItem()
        {
            _sharedItem = new SharedGalleryItem(XRibbonGalleryItem);
        }

		internal override void InitializeNew(RibbonItemCollection collection)
		{
            LargeImage = ImageUtil.DefaultLargeImage;
			Text = Strings.MiscStrings.GalleryItem;
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.GalleryItem;
		}

		internal override void Load(XmlNode node, IRibbonControl rc)
		{
            // Missing text or layout attributes fall back to the defaults that Save leaves out.
            LoadCommonProperties(node);

            Text = XmlUtil.Read(node, "text", string.Empty);
            VerticalLayout = XmlUtil.Read(node, "verticalLayout", true);

            LoadImageProperties(node);
		}

		internal override void Save(XmlWriter writer)
		{
            writer.WriteStartElement("galleryItem");
            SaveCommonProperties(writer);

            XmlUtil.Write(writer, "text", Text, string.Empty);
            XmlUtil.Write(writer, "verticalLayout", VerticalLayout, true);

            SaveImageProperties(writer);

            writer.WriteEndElement();
		}

		#endregion

		#region Public

		/// <summary>
		/// Indicates whether the text should appear below the image.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonGalleryItem.VerticalLayout", "Indicates whether the text should appear below the image.")]
		[DefaultValue(true)]
		public bool VerticalLayout
		{
            get { return SharedGalleryItem.VerticalLayout; }
			set { SharedGalleryItem.VerticalLayout = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this item is selected in its RibbonGallery.
		/// </summary>
		/// <remarks>
		/// Set this property to true to select this item in its RibbonGallery.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Selected
		{
			get 
			{
				// The cast throws if the owner is some other item type.
				RibbonGallery gallery = (RibbonGallery)this._owner;
				if ((RibbonItem)gallery != null)
				{
					// Matches by reference, so a gallery that holds the same item more than once
					// still finds this exact item.
					int index = gallery.Items.IndexOfRef(this);
					if (index >= 0 && gallery.SelectedIndex == index)			
						return true;
				}
				return false;
			}
			set
			{
				RibbonGallery gallery = (RibbonGallery)this._owner;
				if ((RibbonItem)gallery != null)
				{
					if (value)
					{
						// If the item is not in Items, IndexOfRef gives a negative index and the
						// selection is cleared.
						gallery.SelectedIndex = gallery.Items.IndexOfRef(this);
					}
					else if (Selected)
					{
						gallery.SelectedIndex = -1;
					} 
				}
			}
		}

		/// <summary>
		/// Occurs when the item is clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("RibbonGalleryItem.Click", "Occurs when the item is clicked.")]
		public event EventHandler Click
		{
            add { SharedGalleryItem.Click += value; }
            remove { if (SharedGalleryItem != null) SharedGalleryItem.Click -= value; }
		}

		/// <summary>
		/// Raises the Click event when the item is clicked.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnClick(EventArgs e)
		{
            var eh = SharedGalleryItem.GetClickHandler();
            if (eh != null) eh(this, e);
		}

		internal void RaiseClick()
		{
            if (!IsDisposed)
            {
                // Mouse capture is released before the click is handled, so handlers that open
                // windows or menus get mouse input normally.
                Win32.ReleaseCapture();

                RibbonGallery gallery = (RibbonGallery)_owner;
                if (gallery != null)
                {
                    // Selection is set before Click runs, so handlers see this item as selected,
                    // and SelectedIndexChanged fires first.
                    gallery.SelectedIndex = gallery.Items.IndexOfRef(this);
                }
            }

            // Checked again because the selection-change handlers can dispose this item.
            if (!IsDisposed)
            {
                OnClick(EventArgs.Empty);
                RaiseRibbonEvent(RibbonEventType.Click);
            }
		}

		/// <include file='Doc/RibbonGalleryItem.xml' path='doc/ShowContextMenu/*'/>
		[C1Category("Behavior")]
		[C1Description("RibbonGalleryItem.ShowContextMenu", "Occurs when the context menu should be displayed.")]
		public event MouseEventHandler ShowContextMenu
		{
            add { SharedGalleryItem.ShowContextMenu += value; }
            remove { if (SharedGalleryItem != null) SharedGalleryItem.ShowContextMenu -= value; }
		}

		/// <include file='Doc/RibbonGalleryItem.xml' path='doc/OnShowContextMenu/*'/>
		protected virtual void OnShowContextMenu(MouseEventArgs e)
		{
            var eh = SharedGalleryItem.GetShowContextMenu();
            if (eh != null) eh(this, e);
		}

		internal void RaiseShowContextMenu(MouseEventArgs e)
		{
			if (!IsDisposed)
			{						
				this.OnShowContextMenu(e);
			}
		}

		/// <include file='Doc/RibbonGalleryItem.xml' path='doc/SmallImage/*'/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override Image SmallImage
		{
			// Gallery items show only the large image; every small-image setting is ignored and
			// reads back as empty.
			get { return null; }
			set { /*nop*/ }
		}

		/// <include file='Doc/RibbonGalleryItem.xml' path='doc/SmallImageIndex/*'/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int SmallImageIndex
		{
			get { return -1; }
			set { /*nop*/ }
		}

		/// <include file='Doc/RibbonGalleryItem.xml' path='doc/SmallImageKey/*'/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string SmallImageKey
		{
			get { return string.Empty; }
			set { /*nop*/ }
		}

		/// <include file='Doc/RibbonGalleryItem.xml' path='doc/TextImageRelation/*'/>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override TextImageRelation TextImageRelation
		{
			get { return TextImageRelation.Automatic; }
			set { /*nop*/ }
		}

        /// <include file='Doc/RibbonGalleryItem.xml' path='doc/SupportedGroupSizing/*'/>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override SupportedGroupSizing SupportedGroupSizing
        {
            get { return SupportedGroupSizing.Any; }
            set { /*nop*/ }
        }

        #endregion

        #region Internal and private
        internal XRibbonGalleryItem XRibbonGalleryItem
        {
            get { return (XRibbonGalleryItem)_xElement; }
        }

		private SharedGalleryItem SharedGalleryItem
		{
			get { return (SharedGalleryItem)_sharedItem; }
		}

		#endregion
	}
}

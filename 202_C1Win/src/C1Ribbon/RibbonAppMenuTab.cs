using System;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using C1.Framework;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a tab in the application menu which toggles separate panes of content.
	/// </summary>
	public class RibbonAppMenuTab : RibbonItem
	{
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the RibbonAppMenuTab class.
        /// </summary>
        public RibbonAppMenuTab() 
        {
        }
        /// <summary>
        /// Initializes a new instance of the RibbonAppMenuTab class with specified text.
        /// </summary>
        /// <param name="text">Text of the RibbonAppmenuTab.</param>
        public RibbonAppMenuTab(string text)
            : this(text, null, null)
        { }
        /// <summary>
        /// Initializes a new instance of the RibbonAppMenuTab class with specified text and small image.
        /// </summary>
        /// <param name="text">Text of the RibbonAppmenuTab.</param>
        /// <param name="smallImage">Small image of the RibbonAppmenuTab.</param>
        public RibbonAppMenuTab(string text, Image smallImage)
            : this(text, smallImage, null)
        { }

        /// <summary>
        /// Initializes a new instance of the RibbonAppMenuTab class with specified small image.
        /// </summary>
        /// <param name="smallImage">Small image of the RibbonAppmenuTab.</param>
        public RibbonAppMenuTab(Image smallImage)
            : this(string.Empty, smallImage, null)
        { }

        /// <summary>
        /// Initializes a new instance of the RibbonAppMenuTab class with specified text, small image and large image.
        /// </summary>
        /// <param name="text">Text of the RibbonAppmenuTab.</param>
        /// <param name="smallImage">Small image of the RibbonAppmenuTab.</param>
        /// <param name="largeImage">Large image of the RibbonAppmenuTab.</param>
        public RibbonAppMenuTab(string text, Image smallImage, Image largeImage)
        {
            // The other constructors all pass null for the images they do not take, so null is a
            // normal value for both images.
            Text = text;
            SmallImage = smallImage;
            LargeImage = largeImage;
        }

        #endregion

        /// <summary>
        /// Creates new <see cref="XRibbonElement"/> associated with this <see cref="RibbonItem"/>.
        /// </summary>
        internal override void CreateElement()
        {
            _xElement = new XRibbonAppMenuTab(this);
        }

        internal override void CreateSharedItem()
        {
            // Properties and events live on the shared item. It wraps the element, so
            // CreateElement must run before this method.
            _sharedItem = new SharedAppMenuTab(XRibbonAppMenuTab);
        }

        /// <summary>
        /// Initializes image for a new created item.
        /// </summary>
        /// <param name="collection">Collection owner of this item.</param>
        internal override void InitializeNew(RibbonItemCollection collection)
        {
            InitializeImage(collection);
            // A newly created tab gets a localized default caption. Items loaded from XML get
            // their text from Load instead.
            Text = Strings.MiscStrings.Tab;
        }

        /// <summary>
        /// Gets type code of this item.
        /// </summary>
        internal override RibbonItemTypeCode GetRibbonItemTypeCode()
        {
            return RibbonItemTypeCode.AppMenuTab;
        }

        /// <summary>
        /// Reads xml node and updates items' properties. Is used to load state.
        /// </summary>
        /// <param name="node">Xml node.</param>
        internal override void Load(XmlNode node, IRibbonControl rc)
        {
            LoadCommonProperties(node);
            LoadAppMenuTabProperties(node);
            LoadImageProperties(node);
        }

        internal void LoadAppMenuTabProperties(XmlNode node)
        {
            Text = XmlUtil.Read(node, "text", string.Empty);
            KeyTip = XmlUtil.Read(node, "keyTip", string.Empty);
            Selected = XmlUtil.Read(node, "selected", false);
            string str = XmlUtil.Read(node, "canDepress", string.Empty);
            // The XML attribute is named canDepress but maps to CanRelease. A missing attribute
            // means false. A value other than true or false makes bool.Parse throw.
            if (str.Length > 0)
                CanRelease = bool.Parse(str);
            else
                CanRelease = false;
        }

        /// <summary>
        /// Writes xml node for the item. Is used to save state.
        /// </summary>
        /// <param name="writer">Xml writer.</param>
        internal override void Save(XmlWriter writer)
        {
            writer.WriteStartElement("appmenutab");
            SaveCommonProperties(writer);
            SaveAppMenuTabProperties(writer);
            SaveImageProperties(writer);
            writer.WriteEndElement();
        }

        internal void SaveAppMenuTabProperties(XmlWriter writer)
        {
            XmlUtil.Write(writer, "selected", Selected, false);
            // Written only when true, because Load reads a missing attribute as false.
            if (CanRelease) 
                writer.WriteAttributeString("canDepress", CanRelease.ToString());
            XmlUtil.Write(writer, "text", Text, string.Empty);
            XmlUtil.Write(writer, "keyTip", KeyTip, string.Empty);
        }

        #region Public
        /// <summary>
        /// Gets or sets the control that is displayed on this tab.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control Control
        {
            get { return SharedAppMenuTab.Control; }
            set
            {
                SharedAppMenuTab.Control = value;
            }
        }


        /// <summary>
        /// Specifies whether this <see cref="RibbonAppMenuTab"/> control is selected.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Selected
        {
            get { return SharedAppMenuTab.Selected; }
            set
            {
                if (SharedAppMenuTab.Selected != value)
                {
                    // Other tabs are deselected first, so at most one tab is selected and the
                    // Deselect events fire before this tab's Select. If the tab is not on a
                    // ribbon, this step is skipped.
                    if (value)
                        XRibbonAppMenuTab.XRibbon?.AppMenu.XRibbonAppMenuPane.DeselectAllTabs();

                    SharedAppMenuTab.Selected = value;
                    if (value)
                        RaiseSelect();
                    else
                        RaiseDeselect();
                }
            }
        }

        /// <summary>
        /// Indicates whether the second click releases the <see cref="RibbonAppMenuTab"/>.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonAppMenuTab.CanRelease", "Indicates whether the second click releases the RibbonAppMenuTab.")]
        [DefaultValue(false)]
        public bool CanRelease
        {
            get { return SharedAppMenuTab.CanRelease; }
            set { SharedAppMenuTab.CanRelease = value; }
        }


        /// <summary>
        /// Gets or sets the text associated with the <see cref="RibbonAppMenuTab"/>.
        /// </summary>
		[Localizable(true)]
        [C1Category("Appearance")]
        [C1Description("RibbonAppMenuTab.Text", "Gets or sets the text associated with the RibbonAppMenuTab.")]
        [DefaultValue("")]
        public string Text
        {
            get { return SharedAppMenuTab.Text; }
            set
            {
                SharedAppMenuTab.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the KeyTip providing keyboard access to the <see cref="RibbonAppMenuTab"/>.
        /// </summary>
		[Localizable(true)]
		[C1Category("Behavior")]
        [C1Description("RibbonAppMenuTab.KeyTip", "Gets or sets the KeyTip providing keyboard access to the RibbonAppMenuTab.")]
        [DefaultValue("")]
        public string KeyTip
        {
            get { return SharedAppMenuTab.KeyTip; }
            set { SharedAppMenuTab.KeyTip = value; }
        }

        #endregion

        #region public events
        /// <summary>
		/// Event raised after a tab on the <see cref="RibbonAppMenuTab"/> is clicked.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonAppMenuTab.Select", "Occurs after a RibbonAppMenuTab is selected.")]
		public new event EventHandler Select
		{
			add { SharedAppMenuTab.Select += value; }
			remove
			{
				// Removal checks for null because the shared item may already be gone when
				// handlers detach during disposal. Adding assumes it exists.
				if (SharedAppMenuTab != null)
					SharedAppMenuTab.Select -= value;
			}
		}
		/// <summary>
		/// Raises the <see cref="RibbonAppMenuTab.Select"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"/> that contains 
		/// the event data.</param>
		protected virtual void OnSelect(EventArgs e)
		{
            // Handlers are kept on the shared item but are called with this tab as the sender.
            EventHandler evt = SharedAppMenuTab.GetSelectHandler();
            if (evt != null)
				evt(this, e);
		}

        internal void RaiseSelect()
        {
            // A disposed tab raises no events, even if its selection state still changes.
            if (IsDisposed)
                return;
            OnSelect(EventArgs.Empty);
            RaiseRibbonEvent(RibbonEventType.SelectTab);
        }

        /// <summary>
        /// Event raised when deselecting a tab.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RibbonAppMenuTab.Deselect", "Occurs after a RibbonAppMenuTab is deselected.")]
        public event EventHandler Deselect
        {
            add { SharedAppMenuTab.Deselect += value; }
            remove
            {
                if (SharedAppMenuTab != null)
                    SharedAppMenuTab.Deselect -= value;
            }
        }
        /// <summary>
        /// Raises the <see cref="RibbonAppMenuTab.Deselect"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.EventArgs"/> that contains 
        /// the event data.</param>
        protected virtual void OnDeselect(EventArgs e)
        {
            EventHandler evt = SharedAppMenuTab.GetDeselectHandler();
            if (evt != null)
                evt(this, e);
        }

        internal void RaiseDeselect()
        {
            if (IsDisposed)
                return;
            OnDeselect(EventArgs.Empty);
            RaiseRibbonEvent(RibbonEventType.DeselectTab);
        }
		#endregion

		#region Private

        internal XRibbonAppMenuTab XRibbonAppMenuTab
        {
            get { return (XRibbonAppMenuTab)_xElement; }
        }

        internal SharedAppMenuTab SharedAppMenuTab
        {
            get { return (SharedAppMenuTab)_sharedItem; }
        }

        #endregion
	}

}

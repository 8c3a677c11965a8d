namespace C1.Win.C1Ribbon
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Xml;

	using C1.Win.C1Ribbon.Localization;
	using C1.Win.C1Ribbon.Design;

	/// <summary>
	/// Represents a split button on the ribbon.
	/// </summary>
	/// <remarks>
	/// The split button has two parts: a button and a drop-down. The button and the drop-down portion can
	/// fire different events. The split button may also be a toggle button (it remains pressed when the user
	/// clicks it). The Click event can only be fired when the split button element isn't
	/// toggled.
	/// </remarks>
	[DefaultEvent("Click")]
	public class RibbonSplitButton : RibbonDropDownBase
	{
		/// <summary>
		/// Initializes a new instance of the RibbonSplitButton class.
		/// </summary>
		public RibbonSplitButton()
		{
		}

		/// <summary>
		/// Initializes a new instance of the RibbonSplitButton class and sets the value of the Text property.
		/// </summary>
		/// <param name="text">A string which is the value of the Text property.</param>
		public RibbonSplitButton(string text) :
			this(text, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the RibbonSplitButton class. Sets the values of the Text and SmallImage properties.
		/// </summary>
		/// <param name="text">A string which is the value of the Text property.</param>
		/// <param name="smallImage">An Image which is the value of the SmallImage property.</param>
		public RibbonSplitButton(string text, Image smallImage) :
			this(text, smallImage, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the RibbonSplitButton class. Sets the values of the Text, SmallImage, and LargeImage properties.
		/// </summary>
		/// <param name="text">A string which is the value of the Text property.</param>
		/// <param name="smallImage">An Image which is the value of the SmallImage property.</param>
		/// <param name="largeImage">An Image which is the value of the LargeImage property.</param>
		public RibbonSplitButton(string text, Image smallImage, Image largeImage)
		{
			Text = text;
			SmallImage = smallImage;
			LargeImage = largeImage;
		}

		internal override void CreateElement()
		{
			// The element and the shared item are created as a pair; the SharedSplitButton
			// constructor expects XRibbonSplitButton to be set already.
			_xElement = new XRibbonSplitButton(this);
		}

		internal override void CreateSharedItem()
		{
			_sharedItem = new SharedSplitButton(this.XRibbonSplitButton);
		}

		internal override void InitializeNew(RibbonItemCollection collection)
		{
			base.InitializeImage(collection);
			// New items get the localized default caption, not an empty text, so they are visible
			// in the designer.
			this.Text = Strings.MiscStrings.SplitButton;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the RibbonSplitButton and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">If true, it releases both managed and unmanaged resources. If false, it only releases unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// The shortcut is registered against the shared item, which several synchronized
			// elements can share; it is removed only when this is the last element attached to it,
			// so disposing one copy (for example a Quick Access Toolbar copy) keeps the shortcut
			// working for the others.
			if (!_disposed && _sharedItem.SyncElements.Count == 1 && ShortcutKeys != Keys.None &&
				_ribbonControl != null)
				this._ribbonControl.RemoveShortcut(this._sharedItem);
			base.Dispose(disposing);
		}
		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.SplitButton;
		}
		internal override bool SetRibbonControl(IRibbonControl ribbonControl)
		{
			// The shortcut is registered only after the base call accepts the new ribbon control;
			// if it returns false, nothing is added and the method reports false.
			if (base.SetRibbonControl(ribbonControl))
			{
				if (this.ShortcutKeys != Keys.None)
					ribbonControl.AddShortcut(_sharedItem, this.ShortcutKeys);
				return true;
			}
			return false;
		}

		internal override string GetEditorCaption(ItemListType listType)
		{
			// Only the List editor gets a caption; every other list type returns null.
			if (listType == ItemListType.List)
				return Strings.MiscStrings.SplitButtonItemsCE;
			return null;
		}
		internal override string GetTextLabel()
		{
			return Text;
		}
		#region Serialization

		internal override void Load(XmlNode node, IRibbonControl rc)
		{
			base.Load(node, rc);
			// Pressed images are read after the base load, because the checks for image support
			// use the element created at that stage.
			LoadPressedImageProperties(node);
		}

		internal override void LoadDropDownProperties(XmlNode node)
		{
			this.Text = C1.Framework.XmlUtil.Read(node, "text", String.Empty);
			this.KeyTip = C1.Framework.XmlUtil.Read(node, "keyTip", String.Empty);
			string keys = C1.Framework.XmlUtil.Read(node, "shortcutKey", String.Empty);
			// An empty or missing shortcutKey attribute resets the shortcut to Keys.None, so it
			// does not keep a value left over from earlier.
			if (keys.Length != 0)
				ShortcutKeys = Util.ParseKeys(keys);
			else
				ShortcutKeys = Keys.None;

			string align = C1.Framework.XmlUtil.Read(node, "dropDownAlign", string.Empty);
			// A missing dropDownAlign attribute means Default, since Save omits this attribute
			// when the value is Default. A name Enum.Parse does not recognize throws.
			if (align.Length > 0)
				DropDownAlign = (DropDownAlignment)Enum.Parse(typeof(DropDownAlignment), align);
			else
				DropDownAlign = DropDownAlignment.Default;
			// Each attribute falls back to the same default that SaveDropDownProperties omits, so
			// writing a layout and reading it back gives the same values.
			LargeItemDropDownWidth = C1.Framework.XmlUtil.Read(node, "largeItemDropDownWidth", 0);
			MaxDropDownItems = C1.Framework.XmlUtil.Read(node, "maxDropDownItems", 0);
			GripHandleVisible = C1.Framework.XmlUtil.Read(node, "gripHandleVisible", false);

			ButtonEnabled = C1.Framework.XmlUtil.Read(node, "buttonEnabled", true);
			ToggleOnClick = C1.Framework.XmlUtil.Read(node, "toggleOnClick", false);
			// Pressed is loaded after ToggleOnClick, and its setter raises PressedChanged when the
			// loaded value differs from the current one.
			Pressed = C1.Framework.XmlUtil.Read(node, "pressed", false);
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("splitButton");
			base.Save(writer);
			// Pressed images are written inside the splitButton element after the base properties,
			// which mirrors the order Load reads them.
			SavePressedImageProperties(writer);
			writer.WriteEndElement();
		}

		internal override void SaveDropDownProperties(XmlWriter writer)
		{
			C1.Framework.XmlUtil.Write(writer, "text", this.Text, String.Empty);
			C1.Framework.XmlUtil.Write(writer, "keyTip", this.KeyTip, String.Empty);
			// Keys.None is written as an empty string, and an empty string is the omitted default,
			// so an unset shortcut leaves out the attribute.
			string keys = string.Empty;
			if (ShortcutKeys != Keys.None)
				keys = Util.FormatKeys(ShortcutKeys);
			C1.Framework.XmlUtil.Write(writer, "shortcutKey", keys, String.Empty);
			if (this.DropDownAlign != DropDownAlignment.Default)
				writer.WriteAttributeString("dropDownAlign", DropDownAlign.ToString());
			C1.Framework.XmlUtil.Write(writer, "largeItemDropDownWidth", LargeItemDropDownWidth, 0);
			C1.Framework.XmlUtil.Write(writer, "maxDropDownItems", MaxDropDownItems, 0);
			C1.Framework.XmlUtil.Write(writer, "gripHandleVisible", GripHandleVisible, false);

			C1.Framework.XmlUtil.Write(writer, "buttonEnabled", ButtonEnabled, true);
			C1.Framework.XmlUtil.Write(writer, "toggleOnClick", ToggleOnClick, false);
			C1.Framework.XmlUtil.Write(writer, "pressed", Pressed, false);
		}

		internal void LoadPressedImageProperties(XmlNode node)
		{
			// If the element does not support images, nothing is read and the pressed-image
			// properties keep their current values.
			if (_xElement.SupportsImageProperty())
			{
				SmallPressedImageIndex = C1.Framework.XmlUtil.Read(node, "smallPressedImageIndex", -1);
				SmallPressedImageKey = C1.Framework.XmlUtil.Read(node, "smallPressedImageKey", String.Empty);
				// Large pressed index, key and image are read only when the element supports large
				// images, matching the guards in their setters.
				if (_xElement.SupportsLargeImage())
				{
					LargePressedImageIndex = C1.Framework.XmlUtil.Read(node, "largePressedImageIndex", -1);
					LargePressedImageKey = C1.Framework.XmlUtil.Read(node, "largePressedImageKey", String.Empty);
				}
				// The pressed image is read even when no image node was written; it is assigned
				// whatever ReadImage returns for a missing node.
				SmallPressedImage = C1.Framework.XmlUtil.ReadImage(node, "pressedImage");
				if (_xElement.SupportsLargeImage())
					LargePressedImage = C1.Framework.XmlUtil.ReadImage(node, "largePressedImage");
			}
		}

		internal void SavePressedImageProperties(XmlWriter writer)
		{
			if (_xElement.SupportsImageProperty())
			{
				C1.Framework.XmlUtil.Write(writer, "smallPressedImageIndex", SmallPressedImageIndex, -1);
				C1.Framework.XmlUtil.Write(writer, "smallPressedImageKey", SmallPressedImageKey, String.Empty);
				if (_xElement.SupportsLargeImage())
				{
					C1.Framework.XmlUtil.Write(writer, "largePressedImageIndex", LargePressedImageIndex, -1);
					C1.Framework.XmlUtil.Write(writer, "largePressedImageKey", LargePressedImageKey, String.Empty);
				}
				// Images are written only when set, so a null image adds no node to the layout.
				if (this.SmallPressedImage != null)
					C1.Framework.XmlUtil.WriteImage(writer, "pressedImage", SmallPressedImage);
				if (_xElement.SupportsLargeImage() &&
					this.LargePressedImage != null)
					C1.Framework.XmlUtil.WriteImage(writer, "largePressedImage", LargePressedImage);
			}
		}
		#endregion Serialization
		/// <summary>
		/// Gets or sets the small image of pressed state.
		/// </summary>
		/// <remarks>
		/// The pressed state small image to support high and low resolution monitors, set both the SmallPressedImage and
		/// LargePressedImage, if the property is set, it overloads the SmallPressedImageIndex and SmallPressedImageKey.
		/// </remarks>
		[
		C1Category("Appearance"),
		C1Description("RibbonItem.SmallPressedImage", "Gets or sets the small image of pressed state."),
		DefaultValue(null),
		RefreshProperties(RefreshProperties.Repaint),
		Editor("C1.Win.C1Ribbon.Design.SmallPressedImageUITypeEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))
		]
		public Image SmallPressedImage
		{
			get
			{
				return SharedSplitButton.SmallPressedImage;
			}
			set
			{
				// On elements without image support the assignment is dropped silently, and the
				// getter keeps returning the shared value.
				if (this.XRibbonSplitButton.SupportsImageProperty())
					SharedSplitButton.SmallPressedImage = value;
			}
		}
		/// <summary>
		/// Gets or sets the index of the pressed state small image in the SmallImageList.
		/// </summary>
		/// <remarks>
		/// The pressed state small image to support high and low resolution monitors, set both the SmallPressedImage and
		/// LargePressedImage, if the property is set, it overloads the SmallPressedImageIndex and SmallPressedImageKey.
		/// </remarks>
		[
		C1Category("Appearance"),
		C1Description("RibbonItem.SmallPressedImageIndex", "The index of the pressed state small image in the SmallImageList."),
		RefreshProperties(RefreshProperties.Repaint),
		RelatedImageList("SmallImageList"),
		TypeConverter(typeof(ImageIndexConverter)),
		Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor)),
		DefaultValue(-1),
		Localizable(true),
		]
		public int SmallPressedImageIndex
		{
			get
			{
				return SharedSplitButton.SmallPressedImageIndex;
			}
			set
			{
				if (_xElement.SupportsImageProperty())
					SharedSplitButton.SmallPressedImageIndex = value;
			}
		}
		/// <summary>
		/// Gets or sets the pressed state small image key in the SmallImageList.
		/// </summary>
		/// <remarks>
		/// The pressed state small image to support high and low resolution monitors, set both the SmallPressedImage and
		/// LargePressedImage, if the property is set, it overloads the SmallPressedImageIndex and SmallPressedImageKey.
		/// </remarks>
		[
		C1Category("Appearance"),
		C1Description("RibbonItem.SmallPressedImageKey", "The pressed state small image key in the SmallImageList."),
		RefreshProperties(RefreshProperties.Repaint),
		RelatedImageList("SmallImageList"),
		TypeConverter(typeof(ImageKeyConverter)),
		Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor)),
		DefaultValue(""),
		Localizable(true),
		]
		public string SmallPressedImageKey
		{
			get
			{
				return SharedSplitButton.SmallPressedImageKey;
			}
			set
			{
				// A null key is stored as an empty string, the same value as the default, so the
				// getter never returns null for a key set here.
				if (value == null) value = string.Empty;
				if (_xElement.SupportsImageProperty())
					SharedSplitButton.SmallPressedImageKey = value;
			}
		}
		/// <summary>
		/// Gets or sets the large image of pressed state.
		/// </summary>
		/// <remarks>
		/// The pressed state small image to support high and low resolution monitors, set both the SmallPressedImage and
		/// LargePressedImage, if the property is set, it overloads the SmallPressedImageIndex and SmallPressedImageKey.
		/// </remarks>
		[
		C1Category("Appearance"),
		C1Description("RibbonItem.LargePressedImage", "Gets or sets the large image of pressed state."),
		DefaultValue(null),
		RefreshProperties(RefreshProperties.Repaint),
		Editor("C1.Win.C1Ribbon.Design.LargePressedImageUITypeEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))
		]
		public Image LargePressedImage
		{
			get
			{
				return SharedSplitButton.LargePressedImage;
			}
			set
			{
				// Large pressed images need both general image support and large-image support;
				// otherwise the value is ignored.
				if (_xElement.SupportsImageProperty() && _xElement.SupportsLargeImage())
					SharedSplitButton.LargePressedImage = value;
			}
		}
		/// <summary>
		/// Gets or sets the index of the pressed state large image in the LargeImageList.
		/// </summary>
		/// <remarks>
		/// The pressed state small image to support high and low resolution monitors, set both the SmallPressedImage and
		/// LargePressedImage, if the property is set, it overloads the SmallPressedImageIndex and SmallPressedImageKey.
		/// </remarks>
		[
		C1Category("Appearance"),
		C1Description("RibbonItem.LargePressedImageIndex", "The index of the pressed state large image in the LargeImageList."),
		RefreshProperties(RefreshProperties.Repaint),
		RelatedImageList("LargeImageList"),
		TypeConverter(typeof(ImageIndexConverter)),
		Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor)),
		DefaultValue(-1),
		Localizable(true),
		]
		public int LargePressedImageIndex
		{
			get
			{
				return SharedSplitButton.LargePressedImageIndex;
			}
			set
			{
				if (_xElement.SupportsImageProperty() && _xElement.SupportsLargeImage())
					SharedSplitButton.LargePressedImageIndex = value;
			}
		}
		/// <summary>
		/// Gets or sets the pressed state large image key in the LargeImageList.
		/// </summary>
		/// <remarks>
		/// The pressed state small image to support high and low resolution monitors, set both the SmallPressedImage and
		/// LargePressedImage, if the property is set, it overloads the SmallPressedImageIndex and SmallPressedImageKey.
		/// </remarks>
		[
		C1Category("Appearance"),
		C1Description("RibbonItem.LargePressedImageKey", "The pressed state large image key in the LargeImageList."),
		RefreshProperties(RefreshProperties.Repaint),
		RelatedImageList("LargeImageList"),
		TypeConverter(typeof(ImageKeyConverter)),
		Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor)),
		DefaultValue(""),
		Localizable(true),
		]
		public string LargePressedImageKey
		{
			get
			{
				return SharedSplitButton.LargePressedImageKey;
			}
			set
			{
				// A null key is stored as an empty string, the same value as the default.
				if (value == null) value = string.Empty;
				if (_xElement.SupportsImageProperty() && _xElement.SupportsLargeImage())
					SharedSplitButton.LargePressedImageKey = value;
			}
		}

		/// <summary>
		/// Indicates whether the RibbonSplitButton element can be added to the RibbonQuickAccessToolbar.
		/// </summary>
		/// <remarks>
		/// Bring icons up front into the quick access toolbar area to always have them visible. This is
		/// accomplished with the CanBeAddedToQat property in regards to elements on a Ribbon tab.
		/// </remarks>
		[
		EditorBrowsable(EditorBrowsableState.Advanced)
		]
		public override bool CanBeAddedToQat
		{
			get { return base.CanBeAddedToQat; }
			set { base.CanBeAddedToQat = value; }
		}

		/// <summary>
		/// Gets or sets the text associated with the split button.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("RibbonSplitButton.Text", "Gets or sets the text associated with the split button."),
		DefaultValue(""),
		Localizable(true)
		]
		public string Text
		{
			get
			{
				return SharedSplitButton.Text;
			}
			set
			{
				SharedSplitButton.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the KeyTip providing keyboard access to a RibbonSplitButton.
		/// </summary>
		/// <remarks>
		/// You can use keyboard navigation (via keys, known as KeyTips), without using dialog box 
		/// triggers('X'). The ‘Keytip’ property allows you to set the keyboard access code for the 
		/// RibbonSplitButton.
		/// </remarks>
		[
		C1Category("Behavior"),
		C1Description("RibbonSplitButton.KeyTip", "Gets or sets the KeyTip providing keyboard access to a RibbonSplitButton."),
		DefaultValue(""),
		Localizable(true)
		]
		public string KeyTip
		{
			get
			{
				return SharedSplitButton.KeyTip;
			}
			set
			{
				SharedSplitButton.KeyTip = value;
			}
		}

		/// <summary>
		/// The shortcut keys associated with the split button.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("RibbonSplitButton.ShortcutKeys", "The shortcut keys associated with the split button."),
		DefaultValue(Keys.None),
		Localizable(true)
		]
		public Keys ShortcutKeys
		{
			get
			{
				return SharedSplitButton.ShortcutKeys;
			}
			set
			{
				// Assigning the current value again does nothing, so the shortcut is neither
				// validated nor registered a second time.
				if (ShortcutKeys != value)
				{
					string keyString = Util.FormatKeys(value);
					// Keys.None is always accepted and clears the shortcut; any other combination
					// must pass the Windows Forms shortcut check, or the setter throws before the
					// shared item is changed.
					if (value != Keys.None && !ToolStripManager.IsValidShortcut(value))
						throw new InvalidEnumArgumentException(string.Format(
							Strings.MiscStrings.KeysNotShortcut, keyString));

					SharedSplitButton.ShortcutKeys = value;
					// The shortcut is registered only when the owner is already attached to a
					// ribbon control; otherwise SetRibbonControl registers it later from the
					// stored value.
					if (_owner != null && _owner.RibbonControl != null)
						_owner.RibbonControl.AddShortcut(_sharedItem, value);
				}
			}
		}

		/// <summary>
		/// Alignment of the drop-down portion relative to this component.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("RibbonDropDownBase.DropDownAlign", "Alignment of the drop-down portion relative to this component."),
		DefaultValue(DropDownAlignment.Default),
		Localizable(true)
		]
		public DropDownAlignment DropDownAlign
		{
			get
			{
				return SharedSplitButton.DropDownAlign;
			}
			set
			{
				SharedSplitButton.DropDownAlign = value;
			}
		}

		/// <summary>
		/// Specifies the width of a drop-down menu with large items if the value is greater than 100. Large items (buttons 
		/// and menus) show the Description text.
		/// </summary>
		/// <remarks>
		/// If a ribbon drop-down menu contains large item buttons, setting this property specifies the drop-down menu width. 
		/// The property has no effect for regular buttons, borders, horizontal bars, and popup menus. 
		/// </remarks>
		[
		C1Category("Behavior"),
		C1Description("RibbonSplitButton.LargeItemDropDownWidth", "Specifies the width of a drop-down menu with large items if the value is greater than 100. Large items (buttons and menus) show the Description text."),
		DefaultValue(0),
		]
		public int LargeItemDropDownWidth
		{
			get
			{
				return SharedSplitButton.LargeItemDropDownWidth;
			}
			set
			{
				SharedSplitButton.LargeItemDropDownWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of items to display in the drop-down list.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("RibbonSplitButton.MaxDropDownItems", "Gets or sets the maximum number of items to display in the drop-down list."),
		DefaultValue(0)
		]
		public virtual int MaxDropDownItems
		{
			get
			{
				return this.SharedSplitButton.MaxDropDownItems;
			}
			set
			{
				this.SharedSplitButton.MaxDropDownItems = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the drop-down can be resized.
		/// </summary>
		/// <remarks>
		/// Setting the GripHandleVisible property to true will show the grip handle for a RibbonSplitButton when the 
		/// popup is shown.
		/// </remarks>
		[
		C1Category("Appearance"),
		C1Description("RibbonSplitButton.GripHandleVisible", "Gets or sets a value indicating whether the drop-down can be resized."),
		DefaultValue(false)
		]
		public virtual bool GripHandleVisible
		{
			get
			{
				return this.SharedSplitButton.GripHandleVisible;
			}
			set
			{
				this.SharedSplitButton.GripHandleVisible = value;
			}
		}
	
		/// <summary>
		/// Indicates whether the button portion of the split button is enabled or disabled. It doesn't affect the state of 
		/// the drop-down.
		/// </summary>
		/// <remarks>
		/// Set the button state through this property, then the RibbonSplitButton will show the appropriate color appearance. 
		/// The button portion can be programmatically disabled, for example a check-box unchecked.
		/// </remarks>
		[
		C1Category("Behavior"),
		C1Description("RibbonSplitButton.ButtonEnabled", "Indicates whether the button portion of the split button is enabled or disabled. It doesn't affect the state of the drop-down."),
		DefaultValue(true)
		]
		public bool ButtonEnabled
		{
			get
			{
				return SharedSplitButton.ButtonEnabled;
			}
			set
			{
				this.SharedSplitButton.ButtonEnabled = value;
			}
		}

		/// <summary>
		/// Indicates whether the split button should remain in pressed state after clicking on it.
		/// </summary>
		/// <remarks>
		/// Set the ToggleOnClick to true, so that the RibbonSplitButton will stay in the checked states. Typically, this 
		/// may also involve setting the Pressed property to act as a RibbonCheckButton.
		/// </remarks>
		[
		C1Category("Behavior"),
		C1Description("RibbonSplitButton.ToggleOnClick", "Indicates whether the split button should remain in pressed state after clicking on it."),
		DefaultValue(false)
		]
		public bool ToggleOnClick
		{
			get
			{
                return SharedSplitButton.ToggleOnClick;
			}
			set
			{
                this.SharedSplitButton.ToggleOnClick = value;
			}
		}

		/// <summary>
		/// Indicates whether the split button is pressed (toggled).
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("RibbonSplitButton.Pressed", "Indicates whether the split button is pressed (toggled)."),
		DefaultValue(false)
		]
		public bool Pressed
		{
			get
			{
                return this.SharedSplitButton.Pressed;
			}
			set
			{
                // PressedChanged is raised only on a real change, so setting the current value
                // again raises no event.
                if (this.SharedSplitButton.Pressed != value)
				{
                    this.SharedSplitButton.Pressed = value;
					RaisePressedChanged();
				}
			}
		}

		/// <summary>
		/// Occurs when the button is clicked.
		/// </summary>
		[
		C1Category("Action"),
		C1Description("RibbonSplitButton.Click", "Occurs when the button is clicked.")
		]
        public event System.EventHandler Click
		{
			add
			{
                this.SharedSplitButton.Click += value;
			}
			remove
			{
                // The shared item is checked for null on removal because handlers may be detached
                // during teardown, after the shared item is gone; adding assumes it exists.
                if (this.SharedSplitButton != null)
                this.SharedSplitButton.Click -= value;
			}
		}
		/// <summary>
		/// Raises the Click event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnClick(EventArgs e)
		{
            // Handlers are stored on the shared item, so every element synchronized with it
            // invokes the same list, and this element is passed as the sender.
            System.EventHandler handler = this.SharedSplitButton.GetClickHandler();
			if (handler != null)
				handler(this, e);
		}
		internal void RaiseClick()
		{
			// After disposal, Click and the ribbon event are both suppressed.
			if (!IsDisposed)
			{
				// Mouse capture is released before handlers run, so a handler that opens a dialog
				// or a message box does not leave the ribbon holding the mouse.
				C1.Util.Win.Win32.ReleaseCapture();
				this.OnClick(EventArgs.Empty);
				this.RaiseRibbonEvent(RibbonEventType.Click);
			}
		}

		/// <summary>
		/// Occurs when the Pressed property is changed.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("RibbonToggleButton.PressedChanged", "Occurs whenever the Pressed property is changed.")
		]
        public event System.EventHandler PressedChanged
		{
			add
			{
                this.SharedSplitButton.PressedChanged += value;
			}
			remove
			{
                // As with Click, removal tolerates a missing shared item during teardown.
                if (this.SharedSplitButton != null)
                this.SharedSplitButton.PressedChanged -= value;
			}
		}
		/// <summary>
		/// Raises the PressedChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnPressedChanged(EventArgs e)
		{
            System.EventHandler handler = this.SharedSplitButton.GetPressedChangedHandler();
			if (handler != null)
				handler(this, e);
		}
		internal void RaisePressedChanged()
		{
			// After disposal, neither PressedChanged nor the ribbon event is raised.
			if (!IsDisposed)
			{
				this.OnPressedChanged(EventArgs.Empty);
				RaiseRibbonEvent(RibbonEventType.PressedChanged);
			}
		}
		/// <summary>
		/// RibbonSplitButton control.
		/// </summary>
		internal XRibbonSplitButton XRibbonSplitButton 
		{ 
			get 
			{ 
				// This returns null if the element is not an XRibbonSplitButton, so callers such
				// as the SmallPressedImage setter depend on CreateElement having run.
				return _xElement as XRibbonSplitButton; 
			} 
		}
		/// <summary>
		/// SharedSplitButton control.
		/// </summary>
		internal SharedSplitButton SharedSplitButton
		{
			get
			{
				// All public properties forward to this shared item, so a value set through any
				// element synchronized with it is seen by all of them.
				return _sharedItem as SharedSplitButton;
			}
		}
	}
}

/*
 * Implements a two-state ribbon button whose pressed state, images, CanDepress flag, group name
 * and event handlers live in a shared item, so several button instances that share that item stay
 * in sync. GetButtonsInGroup finds the peers: every toggle button in the same RibbonToggleGroup,
 * or the buttons with the same ToggleGroupName among the owner's items and inside toolbars there.
 * The Pressed setter uses that peer list to release the other pressed peers, notifies the designer
 * when one is attached, and then raises the change events. CanDepress and ToggleGroupName defer to
 * a hosting RibbonToggleGroup and ignore writes while hosted.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

using C1.Framework;
using C1.Win.C1Ribbon.Localization;
namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a ribbon button with 2 states (depressed or not).
	/// </summary>
	/// <remarks>
	/// There are two ways to group toggle buttons: via ToggleGroupName and placing them into RibbonToggleGroup
	/// (or RibbonQat). In the first case, a ToggleGroupName is used when searching for other buttons,
	/// while the second case defines search scope as container items.
	/// </remarks>
	public class RibbonToggleButton : RibbonButton
	{
		/// <summary>
		/// Descriptors cached once per type so designer change notifications for peers can name the
		/// exact property that changed.
		/// </summary>
		static PropertyDescriptor _pd_CanDepress;
		static PropertyDescriptor _pd_Pressed;

		/// <summary>
		/// Looks up the descriptors by property name, so renaming CanDepress or Pressed would leave
		/// these null.
		/// </summary>
		static RibbonToggleButton()
		{
			PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(typeof(RibbonToggleButton));
			_pd_CanDepress = pdc.Find("CanDepress", false);
			_pd_Pressed = pdc.Find("Pressed", false);
		}

		#region ** constructors
		/// <summary>
		/// Creates a new instance of the <see cref="RibbonToggleButton"/> class.
		/// </summary>
		public RibbonToggleButton()
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="RibbonToggleButton"/> class with the specified small image.
		/// </summary>
		public RibbonToggleButton(Image smallImage)
		{
			this.SmallImage = smallImage;
		}
		#endregion

		#region ** IRibbonItem methods
		/// <summary>
		/// The element and the shared item are built as a pair.
		/// </summary>
		internal override void CreateElement()
		{
			_xElement = new XRibbonToggleButton(this);
		}

		/// <summary>
		/// Hands the element created by CreateElement to the new shared state, so it relies on
		/// CreateElement having run first.
		/// </summary>
		internal override void CreateSharedItem()
		{
			_sharedItem = new SharedToggleButton(this.XRibbonToggleButton);
		}

		/// <summary>
		/// Gives a button newly added in the editor a default image and the localized default
		/// caption.
		/// </summary>
		internal override void InitializeNew(RibbonItemCollection collection)
		{
			InitializeImage(collection);
			this.Text = Strings.MiscStrings.ToggleButton;
		}

		internal override RibbonItemTypeCode GetRibbonItemTypeCode()
		{
			return RibbonItemTypeCode.ToggleButton;
		}

		/// <summary>
		/// Reads the attributes written by Save, then the shared button, image and pressed-image
		/// attributes.
		/// </summary>
		internal override void Load(System.Xml.XmlNode node, IRibbonControl rc)
		{
			this.LoadCommonProperties(node);

			// Assigning Pressed goes through the full setter, so loading a pressed button can
			// release peers that are already loaded and raise events.
			this.Pressed = Framework.XmlUtil.Read(node, "pressed", false);
			string canDepress = Framework.XmlUtil.Read(node, "canDepress", string.Empty);
			// A missing attribute means the default; Save writes canDepress only when it is false,
			// so an absent value resets to true.
			if (canDepress.Length > 0)
				this.CanDepress = bool.Parse(canDepress);
			else
				ResetCanDepress();
			this.ToggleGroupName = Framework.XmlUtil.Read(node, "toggleGroupName", string.Empty);
			this.LoadButtonProperties(node);
			this.LoadImageProperties(node);
			this.LoadPressedImageProperties(node);
		}

		/// <summary>
		/// Writes a "toggleButton" element whose attributes mirror Load; canDepress and
		/// toggleGroupName are written only when they are not defaults and the button is not inside
		/// a toggle group.
		/// </summary>
		internal override void Save(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("toggleButton");

			this.SaveCommonProperties(writer);

			Framework.XmlUtil.Write(writer, "pressed", this.Pressed, false);
			if (this.ShouldSerializeCanDepress())
				writer.WriteAttributeString("canDepress", CanDepress.ToString());
			if (this.ShouldSerializeToggleGroupName())
				writer.WriteAttributeString("toggleGroupName", ToggleGroupName);
			this.SaveButtonProperties(writer);
			this.SaveImageProperties(writer);
			this.SavePressedImageProperties(writer);

			writer.WriteEndElement();
		}

		/// <summary>
		/// Pressed-image attributes are read only for elements that support images, and the large
		/// variants only when large images are supported, matching what SavePressedImageProperties
		/// writes.
		/// </summary>
		internal void LoadPressedImageProperties(System.Xml.XmlNode node)
		{
			if (_xElement.SupportsImageProperty())
			{
				this.SmallPressedImageIndex = Framework.XmlUtil.Read(node, "smallPressedImageIndex", -1);
				this.SmallPressedImageKey = Framework.XmlUtil.Read(node, "smallPressedImageKey", string.Empty);
				if (_xElement.SupportsLargeImage())
				{
					this.LargePressedImageIndex = Framework.XmlUtil.Read(node, "largePressedImageIndex", -1);
					this.LargePressedImageKey = Framework.XmlUtil.Read(node, "largePressedImageKey", string.Empty);
				}

				this.SmallPressedImage = Framework.XmlUtil.ReadImage(node, "pressedImage");
				if (_xElement.SupportsLargeImage())
					this.LargePressedImage = Framework.XmlUtil.ReadImage(node, "largePressedImage");
			}
		}

		/// <summary>
		/// Writes index and key attributes for each pressed image, and embeds an image only when
		/// one is set.
		/// </summary>
		internal void SavePressedImageProperties(System.Xml.XmlWriter writer)
		{
			if (_xElement.SupportsImageProperty())
			{
				Framework.XmlUtil.Write(writer, "smallPressedImageIndex", this.SmallPressedImageIndex, -1);
				Framework.XmlUtil.Write(writer, "smallPressedImageKey", this.SmallPressedImageKey, string.Empty);
				if (_xElement.SupportsLargeImage())
				{
					Framework.XmlUtil.Write(writer, "largePressedImageIndex", this.LargePressedImageIndex, -1);
					Framework.XmlUtil.Write(writer, "largePressedImageKey", this.LargePressedImageKey, string.Empty);
				}

				if (this.SmallPressedImage != null)
					Framework.XmlUtil.WriteImage(writer, "pressedImage", this.SmallPressedImage);
				if (_xElement.SupportsLargeImage() && this.LargePressedImage != null)
					Framework.XmlUtil.WriteImage(writer, "largePressedImage", this.LargePressedImage);
			}
		}
		#endregion

		#region ** Image
		/// <summary>
		/// Gets or sets the small image of pressed state.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonItem.SmallPressedImage", "Gets or sets the small image of pressed state.")]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.Repaint), Editor("C1.Win.C1Ribbon.Design.SmallPressedImageUITypeEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
		public Image SmallPressedImage
		{
			get { return this.SharedToggleButton.SmallPressedImage; }
			set
			{
				// When the element does not support images the assignment is silently dropped and
				// the getter keeps its old value.
				if (this.XRibbonToggleButton.SupportsImageProperty())
					this.SharedToggleButton.SmallPressedImage = value;
			}
		}

		/// <summary>
		/// The index of the small image in the SmallImageList.
		/// </summary>
		/// <remarks>
		/// The image will be used when the control will be in pressed state.
		/// </remarks>
		[Localizable(true), RelatedImageList("SmallImageList")]
		[C1Category("Appearance")]
		[C1Description("RibbonItem.SmallPressedImageIndex", "The index of the pressed state small image in the SmallImageList.")]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[TypeConverter(typeof(System.Windows.Forms.ImageIndexConverter))]
		[DefaultValue(-1), RefreshProperties(RefreshProperties.Repaint)]
		public int SmallPressedImageIndex
		{
			get { return this.SharedToggleButton.SmallPressedImageIndex; }
			set
			{
				if (_xElement.SupportsImageProperty())
					this.SharedToggleButton.SmallPressedImageIndex = value;
			}
		}

		/// <summary>
		/// The small image key in the SmallImageList.
		/// </summary>
		/// <remarks>
		/// The image will be used when the control will be in pressed state.
		/// </remarks>
		[Localizable(true), RelatedImageList("SmallImageList")]
		[C1Category("Appearance")]
		[C1Description("RibbonItem.SmallPressedImageKey", "The pressed state small image key in the SmallImageList.")]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[TypeConverter(typeof(System.Windows.Forms.ImageKeyConverter))]
		[DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string SmallPressedImageKey
		{
			get { return this.SharedToggleButton.SmallPressedImageKey; }
			set
			{
				// A null key is stored as an empty string, so the getter never returns null from
				// this setter.
				if (value == null) value = string.Empty;
				if (_xElement.SupportsImageProperty())
					this.SharedToggleButton.SmallPressedImageKey = value;
			}
		}

		/// <summary>
		/// Gets or sets the large image of pressed state.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonItem.LargePressedImage", "Gets or sets the large image of pressed state.")]
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.Repaint), Editor("C1.Win.C1Ribbon.Design.LargePressedImageUITypeEditor, C1.Win.C1Ribbon", typeof(UITypeEditor))]
		public Image LargePressedImage
		{
			get { return this.SharedToggleButton.LargePressedImage; }
			set
			{
				// Large pressed images need both image support and large-image support; otherwise
				// the value is ignored.
				if (_xElement.SupportsImageProperty() && _xElement.SupportsLargeImage())
					this.SharedToggleButton.LargePressedImage = value;
			}
		}

		/// <summary>
		/// The index of the large image in the LargeImageList.
		/// </summary>
		/// <remarks>
		/// The image will be used when the control will be in pressed state.
		/// </remarks>
		[Localizable(true), RelatedImageList("LargeImageList")]
		[C1Category("Appearance")]
		[C1Description("RibbonItem.LargePressedImageIndex", "The index of the pressed state large image in the LargeImageList.")]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[TypeConverter(typeof(System.Windows.Forms.ImageIndexConverter))]
		[DefaultValue(-1), RefreshProperties(RefreshProperties.Repaint)]
		public int LargePressedImageIndex
		{
			get { return this.SharedToggleButton.LargePressedImageIndex; }
			set
			{
				if (_xElement.SupportsImageProperty() && _xElement.SupportsLargeImage())
					this.SharedToggleButton.LargePressedImageIndex = value;
			}
		}

		/// <summary>
		/// The large image key in the LargeImageList.
		/// </summary>
		/// <remarks>
		/// The image will be used when the control will be in pressed state.
		/// </remarks>
		[Localizable(true), RelatedImageList("LargeImageList")]
		[C1Category("Appearance")]
		[C1Description("RibbonItem.LargePressedImageKey", "The pressed state large image key in the LargeImageList.")]
		[Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor))]
		[TypeConverter(typeof(System.Windows.Forms.ImageKeyConverter))]
		[DefaultValue(""), RefreshProperties(RefreshProperties.Repaint)]
		public string LargePressedImageKey
		{
			get { return this.SharedToggleButton.LargePressedImageKey; }
			set
			{
				if (value == null) value = string.Empty;
				if (_xElement.SupportsImageProperty() && _xElement.SupportsLargeImage())
					this.SharedToggleButton.LargePressedImageKey = value;
			}
		}
		#endregion

		#region ** Pressed
		/// <summary>
		/// Indicates whether the button is pressed.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RibbonToggleButton.Pressed", "Indicates whether the button is pressed.")]
        [DefaultValue(false)]
		public bool Pressed
		{
			get { return this.SharedToggleButton.Pressed; }
			set
			{
				// Nothing happens when the value is unchanged, so no events fire for redundant
				// assignments.
				if (this.SharedToggleButton.Pressed != value)
				{
					SharedToggleButton.Pressed = value;
					// Peers are collected after this button's own state is updated; the list may
					// contain this button or a copy sharing its state.
					ArrayList peers = GetButtonsInGroup();
					ArrayList changed = new ArrayList();
					changed.Add(this);
					// Only pressing enforces mutual exclusion; releasing a button never presses
					// another one, and a lone button has no peers to release.
					if (value && peers.Count > 1)
					{
						IRibbonClientDesigner cd = null;
						if (_ribbonControl != null)
							cd = _ribbonControl.ClientDesigner;
						if (cd == null)
						{
							// Peers are released by writing their shared state directly instead of
							// through Pressed, which avoids recursing into this setter and firing
							// group events once per peer.
							foreach (RibbonToggleButton peer in peers)
							{
								// Peers are compared by shared item, so copies of this same button
								// are never released.
								if (!object.ReferenceEquals(peer._sharedItem, _sharedItem) && peer.SharedToggleButton.Pressed)
								{
									peer.SharedToggleButton.Pressed = false;
									changed.Add(peer);
								}
							}
						}
						else
						{
							foreach (RibbonToggleButton peer in peers)
							{
								// Under a designer a peer is changed only if Changing allows it,
								// and OnComponentChanged reports the true-to-false change so it
								// can be undone.
								if (!object.ReferenceEquals(peer._sharedItem, _sharedItem) && peer.SharedToggleButton.Pressed && cd.Changing(peer, _pd_Pressed))
								{
									peer.SharedToggleButton.Pressed = false;
									cd.ChangeService.OnComponentChanged(peer, _pd_Pressed, true, false);
									changed.Add(peer);
								}
							}
						}
					}
					// PressedChanged fires only after all state changes are done, first for this
					// button and then for each peer released.
					foreach (RibbonToggleButton b in changed)
						b.RaisePressedChanged();

					// The hosting toggle group, if any, gets one PressedButtonChanged per change.
					RibbonToggleGroup tg = GetToggleGroup();
					if (tg != null)
						tg.RaisePressedButtonChanged();
					// Every peer, this button included, gets PressedButtonChanged even if its own
					// Pressed did not change.
					foreach (RibbonToggleButton peer in peers)
						peer.RaisePressedButtonChanged();
				}
			}
		}
		#endregion

		#region ** CanDepress
		/// <summary>
		/// Indicates whether the second click depresses the button.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonToggleButton.CanDepress", "Indicates whether the second click depresses the button.")]
		public bool CanDepress
		{
			// Inside a toggle group the group's AllowAllButtonsUp wins over the button's own flag.
			get
			{
				RibbonToggleGroup tg = this.GetToggleGroup();
				if (tg != null)
					return tg.AllowAllButtonsUp;
				return this.SharedToggleButton.CanDepress;
			}
			set
			{
				// Writes are ignored while the button sits in a toggle group, because the getter
				// would report the group's value anyway.
				if (!HostedInToggleGroup)
				{
					if (this.SharedToggleButton.CanDepress != value)
					{
						SharedToggleButton.CanDepress = value;

						// The new value spreads to every other button with the same group name, so
						// a named group keeps a single CanDepress setting.
						ArrayList buttons = GetButtonsInGroup();
						if (buttons.Count > 1)
						{
							IRibbonClientDesigner cd = null;
							if (_ribbonControl != null)
								cd = _ribbonControl.ClientDesigner;
							// no designer - just iterate through
							if (cd == null)
							{
								foreach (RibbonToggleButton b in buttons)
								{
									// Without a designer, copies sharing this button's state are
									// skipped because they already hold the new value.
									if (!object.ReferenceEquals(b._sharedItem, _sharedItem))
										b.SharedToggleButton.CanDepress = value;
								}
							}
							else
							{
								foreach (RibbonToggleButton b in buttons)
								{
									// Under a designer only buttons whose value really differs are
									// changed, each reported as a change from !value to value.
									if (b.SharedToggleButton.CanDepress != value
										&& cd.Changing(b, _pd_CanDepress))
									{
										b.SharedToggleButton.CanDepress = value;
										cd.ChangeService.OnComponentChanged(b, _pd_CanDepress, !value, value);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// True only for a free-standing button whose flag is false, because true is the default
		/// restored by ResetCanDepress.
		/// </summary>
		protected bool ShouldSerializeCanDepress()
		{
			return !HostedInToggleGroup && !this.SharedToggleButton.CanDepress;
		}

		/// <summary>
		/// Goes through the setter, so resetting also spreads true to the other buttons in the
		/// named group.
		/// </summary>
		protected void ResetCanDepress()
		{
			this.CanDepress = true;
		}
		#endregion

		#region ** ToggleGroupName
		/// <summary>
		/// Allows to create a group of mutually exclusive toggle buttons.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonToggleButton.ToggleGroupName", "Allows to create a group of mutually exclusive toggle buttons.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string ToggleGroupName
		{
			// Inside a toggle group the group's Name is reported, so GetButtonsInGroup name
			// matching sees group members as one name.
			get
			{
				RibbonToggleGroup tg = this.GetToggleGroup();
				if (tg != null)
					return tg.Name;
				return this.SharedToggleButton.ToggleGroupName;
			}
			set
			{
				if (value == null) value = string.Empty;
				// Writes are ignored while hosted in a toggle group; a null value first becomes an
				// empty string.
				if (!HostedInToggleGroup)
				{
					if (this.SharedToggleButton.ToggleGroupName != value)
					{
						SharedToggleButton.ToggleGroupName = value;

						ArrayList buttons = GetButtonsInGroup();
						if (buttons.Count > 1)
						{
							// On joining a named group, this button takes on the CanDepress value
							// of the first member that differs from it, instead of pushing its own
							// value onto the group. Example: this is true and the group members
							// are false; the loop meets a false member, flips canDepress to false
							// and breaks, so only this button changes.
							bool canDepress = this.SharedToggleButton.CanDepress;
							bool needsChange = false;
							foreach (RibbonToggleButton b in buttons)
							{
								if (b.SharedToggleButton.CanDepress != canDepress)
								{
									canDepress = !canDepress;
									needsChange = true;
									break;
								}
							}

							if (needsChange)
							{
								IRibbonClientDesigner cd = null;
								if (_ribbonControl != null)
									cd = _ribbonControl.ClientDesigner;
								// no designer - just iterate through
								if (cd == null)
								{
									// Only this button is updated, by writing its shared state
									// directly rather than through the CanDepress setter, so no
									// other member is changed.
									this.SharedToggleButton.CanDepress = canDepress;
								}
								else
								{
									if (cd.Changing(this, _pd_CanDepress))
									{
										this.SharedToggleButton.CanDepress = canDepress;
										cd.ChangeService.OnComponentChanged(this, _pd_CanDepress, !canDepress, canDepress);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Serialized only when set and not hosted, since a hosting group supplies the name.
		/// </summary>
		protected bool ShouldSerializeToggleGroupName()
		{
			return !HostedInToggleGroup && this.SharedToggleButton.ToggleGroupName.Length > 0;
		}

		protected void ResetToggleGroupName()
		{
			this.ToggleGroupName = string.Empty;
		}
		#endregion

		#region ** hide inherited properties
		/// <summary>
		/// Gets or sets the currently pressed button or none if the value is null.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RibbonToggleButton PressedButton
		{
			// Returns the first pressed peer, or null when none is pressed; with mutual exclusion
			// at most one is normally pressed.
			get
			{
				ArrayList buttons = GetButtonsInGroup();
				foreach (RibbonToggleButton b in buttons)
				{
					if (b.Pressed)
						return b;
				}
				return null;
			}
			set
			{
				// Pressing the given button releases its peers through the Pressed setter; null
				// releases whichever peer is pressed now.
				if (value != null)
					value.Pressed = true;
				else
				{
					RibbonToggleButton b = PressedButton;
					if (b != null) b.Pressed = false;
				}
			}
		}

		/// <summary>
		/// Auto-repeat does not apply to a toggle button: these always report fixed values and
		/// ignore writes.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int RepeatPressDelay
		{
			get { return 0; }
			set { }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override int RepeatPressInterval
		{
			get { return 150; }
			set { }
		}
		#endregion

		#region ** events
		/// <summary>
		/// Occurs whenever the <see cref="Pressed"/> property is changed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonToggleButton.PressedChanged", "Occurs whenever the Pressed property is changed.")]
		public event EventHandler PressedChanged
		{
			// Handlers are stored on the shared item, so they fire no matter which copy of the
			// button changes.
			add { this.SharedToggleButton.PressedChanged += value; }
			remove
			{
				// Removal is skipped when there is no shared item.
				if (SharedToggleButton != null)
					this.SharedToggleButton.PressedChanged -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="PressedChanged" /> event.
		/// </summary>
		protected virtual void OnPressedChanged(EventArgs e)
		{
			// Handlers are read from the shared item but invoked with this instance as sender.
			EventHandler pressedChangedHandler = this.SharedToggleButton.GetPressedChangedHandler();
			if (pressedChangedHandler != null)
				pressedChangedHandler(this, e);
		}

		internal void RaisePressedChanged()
		{
			// Disposed buttons raise nothing; otherwise both the .NET event and the ribbon-level
			// event fire.
			if (!IsDisposed)
			{
				this.OnPressedChanged(EventArgs.Empty);
				this.RaiseRibbonEvent(RibbonEventType.PressedChanged);
			}
		}

		/// <summary>
		/// Occurs when the <see cref="Pressed"/> property is changed for some button that belongs to the same toggle group.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RibbonToggleButton.PressedButtonChanged", "Occurs when the Pressed property is changed for some button that belongs to the same toggle group.")]
		public event EventHandler PressedButtonChanged
		{
			add { this.SharedToggleButton.PressedButtonChanged += value; }
			remove
			{
				if (SharedToggleButton != null)
					this.SharedToggleButton.PressedButtonChanged -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="PressedButtonChanged" /> event.
		/// </summary>
		protected virtual void OnPressedButtonChanged(EventArgs e)
		{
			EventHandler pressedButtonChangedHandler = this.SharedToggleButton.GetPressedButtonChangedHandler();
			if (pressedButtonChangedHandler != null)
				pressedButtonChangedHandler(this, e);
		}

		internal void RaisePressedButtonChanged()
		{
			if (!IsDisposed)
			{
				this.OnPressedButtonChanged(EventArgs.Empty);
				this.RaiseRibbonEvent(RibbonEventType.PressedButtonChanged);
			}
		}

		/// <summary>
		/// DoubleClick is hidden and its accessors discard handlers, so subscribers are never
		/// called.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		new public event EventHandler DoubleClick
		{
			add { }
			remove { }
		}
		#endregion

		#region ** private methods
		internal XRibbonToggleButton XRibbonToggleButton
		{
			get { return (XRibbonToggleButton)_xElement; }
		}

		/// <summary>
		/// State shared by every copy of this button; the Pressed, CanDepress and group-name logic
		/// reads and writes through it.
		/// </summary>
		internal SharedToggleButton SharedToggleButton
		{
			get { return (SharedToggleButton)_sharedItem; }
		}

		/// <summary>
		/// True when any placed copy of this button belongs to a RibbonToggleGroup.
		/// </summary>
		internal bool HostedInToggleGroup
		{
			get
			{
				bool result = false;
				foreach (XRibbonElement xe in _sharedItem.SyncElements)
				{
					if (xe.Parent != null && xe.RibbonItem.Owner is RibbonToggleGroup)
					{
						result = true;
						break;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Uses the first placed copy whose owner is not the Quick Access Toolbar. Its owner is
		/// returned only if it is a toggle group, so a copy placed in any other container yields
		/// null.
		/// </summary>
		internal RibbonToggleGroup GetToggleGroup()
		{
			RibbonToggleGroup result = null;
			foreach (XRibbonElement xe in _sharedItem.SyncElements)
			{
				IRibbonItem owner = xe.RibbonItem.Owner;
				if (xe.Parent != null && owner != null && !(owner is RibbonQat))
				{
					result = owner as RibbonToggleGroup;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Picks a representative copy: first a placed copy outside the Quick Access Toolbar, and
		/// failing that any copy with an owner.
		/// </summary>
		internal ArrayList GetButtonsInGroup()
		{
			IRibbonItem first = null;
			bool found = false;
			foreach (XRibbonElement xe in _sharedItem.SyncElements)
			{
				first = xe.RibbonItem;
				if (xe.Parent != null && first.Owner != null && !(first.Owner is RibbonQat))
				{
					found = true;
					break;
				}
			}

			if (!found)
			{
				foreach (XRibbonElement xe in _sharedItem.SyncElements)
				{
					first = xe.RibbonItem;
					if (first.Owner != null)
					{
						found = true;
						break;
					}
				}
			}

			ArrayList result = new ArrayList();
			if (found)
			{
				IRibbonItem parent = first.Owner;
				RibbonItemCollectionBase buttons = parent.GetItems(ItemListType.Items);
				RibbonToggleButton tb = (RibbonToggleButton)first;
				// Finds which of the owner's lists holds the button, trying Items, then
				// ExtraItems, then RightPaneItems; if none holds it, no peers are collected.
				if (buttons == null || !buttons.Contains(tb))
				{
					buttons = parent.GetItems(ItemListType.ExtraItems);
					if (buttons == null || !buttons.Contains(tb))
					{
						buttons = parent.GetItems(ItemListType.RightPaneItems);
						if (buttons != null && !buttons.Contains(tb))
							buttons = null;
					}
				}
				if (buttons != null)
				{
					// In a toggle group every toggle button in the list is a peer, whatever its
					// ToggleGroupName.
					if (parent is RibbonToggleGroup)
					{
						// we're done - auto group items
						ArrayList buttonList = buttons.GetInnerList();
						for (int i = 0; i < buttonList.Count; i++)
						{
							tb = buttonList[i] as RibbonToggleButton;
							if (tb != null && !ContainsButton(result, tb))
								result.Add(tb);
						}
					}
					else
					{
						// check for possible toolbar
						if (parent is RibbonToolBar && parent.Owner != null)
							buttons = parent.Owner.GetItems(ItemListType.Items);
						// Outside a toggle group, peers are matched by the representative's group
						// name. Before this, a button inside a toolbar searches the toolbar
						// owner's items, so buttons in sibling toolbars can be peers.
						string tg = tb.SharedToggleButton.ToggleGroupName;
						// An empty name means no named group, so the result stays empty here.
						if (tg.Length > 0)
						{
							foreach (RibbonItem item in buttons)
							{
								tb = item as RibbonToggleButton;
								if (tb != null)
								{
									if (tb.ToggleGroupName == tg && !ContainsButton(result, tb))
										result.Add(tb);
								}
								else if (item is RibbonToolBar) // some toggle buttons might be placed into a toolbar
								{
									// Looks one level into toolbars; toolbars nested deeper are
									// not searched.
									foreach (RibbonItem sub in item.GetItems(ItemListType.Items))
									{
										tb = sub as RibbonToggleButton;
										if (tb != null && tb.ToggleGroupName == tg && !ContainsButton(result, tb))
											result.Add(tb);
									}
								}
							}
						}
					}
				}
			}
			// The list is never empty: a button without peers counts as its own only member.
			if (result.Count == 0)
				result.Add(this);
			return result;
		}

		private static bool ContainsButton(ArrayList buttonList, RibbonToggleButton b0)
		{
			bool result = false;
			// Duplicates are detected by shared item, not by instance identity.
			foreach (RibbonToggleButton b1 in buttonList)
			{
				// we should compare the shared items, for the same RibbonToggleButton is shared between a few QAT items.
				if (object.ReferenceEquals(b1._sharedItem, b0._sharedItem))
				{
					result = true;
					break;
				}
			}
			return result;
		}
		#endregion
	}
}

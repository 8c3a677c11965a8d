/*
 * Builds and restyles the element tree behind one ribbon button: a button element holding an image
 * element, a main text element and a second text element used for the wrapped second line of a
 * label. ApplyStyleSet or ApplyTheme picks styles and sizes from where the item is hosted (ribbon
 * group, top bar, toolbar, menus, application menu, combo box, status bar, list item, bottom
 * pane). For menu, application menu, submenu, combo box and status bar hosts, a Setup…Mode method
 * first rebuilds the child layout. Small and large images are read from the item's sources and
 * resized to a scaled 16 or 32 when their size differs, and the Dispose flags record which copies
 * this element created and must release. Changing the text sets NeedWrapText, so the next
 * Layout(Graphics) or Render splits the label across the two text elements. With OwnerDraw set,
 * sizing and painting go to the RibbonButton's MeasureItem and DrawItem events instead.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonButton : XRibbonElement, IMnemonicElement, IKeyTipOwner
	{
		/// <summary>
		/// Layout parts for the menu, application menu, combo box and status bar modes; only the
		/// Setup…Mode methods create them, so each stays null until its mode is first set up and
		/// replaced by new objects on every later setup.
		/// </summary>
		protected RowPanel _imagePanel;
		protected RowPanel _imageCell;
		protected RowPanel _textCell;
		protected RowPanel _descriptionCell;
		protected ParagraphElement _descriptionElement;
		protected RowPanel _rightPanel;
		protected RowPanel _shortcutCell;
		protected TextElement _shortcutElement;
		protected RowPanel _arrowCell;
		protected DockPanel _dockPanel;
		/// <summary>
		/// Root of the visible tree, made once by CreateButton in Initialize; each mode change
		/// replaces its children but keeps this object.
		/// </summary>
		protected ButtonElement _button;
		protected ImageElement _imageElement;
		/// <summary>
		/// Holds the whole label, or only its first line once the label has been wrapped for the
		/// large vertical layout.
		/// </summary>
		protected AeroTextElement _textElement;
		/// <summary>
		/// Holds the second line of a wrapped label; hidden outside the large vertical layout.
		/// </summary>
		protected TextElement _text2Element;

		/// <summary>
		/// Description last written into _descriptionElement, so the paragraph is rebuilt only when
		/// the description actually changes.
		/// </summary>
		protected string _lastDescription = String.Empty;
		/// <summary>
		/// Either the image from the item's source or a resized copy made here; DisposeSmallImage
		/// is true only for a copy this element owns and must dispose.
		/// </summary>
		private Image _smallImage;
		/// <summary>
		/// Same rule as _smallImage, with DisposeLargeImage telling whether this element owns the
		/// image.
		/// </summary>
		private Image _largeImage;
		private TextImageRelation _textImageRelation;
		/// <summary>
		/// Can only become true while hosted in a group and not initializing; see the
		/// VerticalLayout setter.
		/// </summary>
		private bool _verticalLayout;
		/// <summary>
		/// Full label as set, hotkey prefix included; the two text elements may each hold only part
		/// of it after wrapping.
		/// </summary>
		private string _text = String.Empty;
		private string _keyTip = String.Empty;
		private Keys _shortcutKeys;
		/// <summary>
		/// Takes precedence over _shortcutKeys when it is non-empty; see UpdateShortcutText.
		/// </summary>
		private string _shortcutKeyDisplayString = String.Empty;

		internal XRibbonButton(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
		}

		#region Initialization code

		/// <summary>
		/// Calls the base first, then builds the default tree: image, main text and second text as
		/// direct children of the button. The image and second text start hidden until a style pass
		/// decides whether they are needed.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			_button = CreateButton();
			_imageElement = new ImageElement();
			_imageElement.Visible = false;
			_textElement = new AeroTextElement(null);
			_text2Element = new TextElement();
			_text2Element.Visible = false;

			_button.Children.Add(_imageElement);
			_button.Children.Add(_textElement);
			_button.Children.Add(_text2Element);

			Children.Add(_button);
		}

		/// <summary>
		/// Releases only the images this element made itself. Each flag is cleared before its
		/// dispose, so later calls to this method or to the Update…Image methods do not dispose the
		/// same image again; source images are left alone.
		/// </summary>
		internal override void Dispose()
		{
			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				_smallImage.Dispose();
				_smallImage = null;
			}
			if (DisposeLargeImage)
			{
				DisposeLargeImage = false;
				_largeImage.Dispose();
				_largeImage = null;
			}
			base.Dispose();
		}

		internal override bool CanBeAddedToQat
		{
			get
			{
				// Combo box options are the only buttons kept out of the Quick Access Toolbar.
				return !IsHostedInComboBox;
			}
		}

		internal override bool SupportsImageProperty()
		{
			return true;
		}
		internal override bool SupportsLargeImage()
		{
			return true;
		}

		/// <summary>
		/// Clicks through the button element and always reports the mnemonic as handled.
		/// </summary>
		bool IMnemonicElement.HandleMnemonic()
		{
			Button.PerformClick();
			return true;
		}


		#endregion

		#region IKeyTipOwner implementations

		string IKeyTipOwner.GetKeyTip()
		{
			return GetFinalKeyTip();
		}

		Point IKeyTipOwner.GetLocation(Size size, Rectangle rc)
		{
			return GetKeyTipLocation(size, rc);
		}

		/// <summary>
		/// Clicks the button, then, when the parent is a list item shown in an application menu
		/// popup, makes that list item the popup's selection. It always returns null and never a
		/// nested key tip generator.
		/// </summary>
		IKeyTipGenerator IKeyTipOwner.PerformAction()
		{
			Button.PerformClick();

			XRibbonListItem listItem = this.Parent as XRibbonListItem;
			if (listItem != null)
			{
				if (listItem.HostDropDownForm is AppMenuPopupForm)
				{
					((AppMenuPopupForm)listItem.HostDropDownForm).SelectedItem = listItem;
				}
			}
			return null;
		}

		internal string KeyTip
		{
			get { return _keyTip; }
			set { _keyTip = value; }
		}

		#endregion

		#region User accessible


		/// <summary>
		/// Returns the key tip exactly as stored, which may be empty.
		/// </summary>
		internal override string GetItemKeyTip()
		{
			return _keyTip;
		}

		/// <summary>
		/// The key label is the raw Text, hotkey prefix included.
		/// </summary>
		internal override string GetItemKeyLabel()
		{
			return Text;
		}

		#endregion

		#region Accessibility code

		/// <summary>
		/// The combo box test comes first, so an item that is also counted as hosted in a menu
		/// still reports ListItem.
		/// </summary>
		protected override AccessibleRole AccRole
		{
			get
			{
				if (IsHostedInComboBox)
					return AccessibleRole.ListItem;
				if (IsHostedInMenu || IsHostedInAppMenu)
					return AccessibleRole.MenuItem;
				return AccessibleRole.PushButton;
			}
		}

		protected override string AccName
		{
			get
			{
				string name = Text;
				// An empty Text falls back to the base name; otherwise the hotkey prefix marker is
				// stripped before the name is exposed.
				name = (name.Length > 0) ? Util.RemoveHotKeyPrefix(name) : base.AccName;
				return name;
			}
		}

		protected override AccessibleStates AccState
		{
			get
			{
				AccessibleStates states = base.AccState;
				// Assumes the item owner is a RibbonComboBox whenever the item is hosted in a
				// combo box; the Selected state is added only when that combo's selected item is
				// this element.
				if (IsHostedInComboBox && ((RibbonComboBox)RibbonItem.Owner).XRibbonComboBox.SelectedItem == this)
					states |= AccessibleStates.Selected;
				return states;
			}
		}

		/// <summary>
		/// Follows the same host order as AccRole, so the action word matches the role.
		/// </summary>
		protected override string AccDefaultAction
		{
			get
			{
				if (IsHostedInComboBox)
					return "Click";
				if (IsHostedInMenu || IsHostedInAppMenu)
					return "Execute";
				return "Press";
			}
		}

		protected override void DoAccDefaultAction()
		{
			// Auto-hidden items still react to the default action as long as they are enabled.
			if (IsEnabled && (IsVisible || AutoHidden))
				DoClick();
		}

		#endregion

		#region Internal methods and properties

		internal ButtonElement Button
		{
			get { return _button; }
		}
		internal RowPanel ImageCell
		{
			get { return _imageCell; }
		}
		/// <summary>
		/// Write-only; has an effect only when CreateButton returned a RibbonButtonElement, and is
		/// silently ignored otherwise.
		/// </summary>
		internal int RepeatPressDelay
		{
			set
			{
				RibbonButtonElement button = this.Button as RibbonButtonElement;
				if (button != null)
				{
					button.RepeatDelay = value;
				}
			}
		}
		/// <summary>
		/// Same rule as RepeatPressDelay: ignored unless the button is a RibbonButtonElement.
		/// </summary>
		internal int RepeatPressInterval
		{
			set
			{
				RibbonButtonElement button = this.Button as RibbonButtonElement;
				if (button != null)
				{
					button.RepeatInterval = value;
				}
			}
		}

		/// <summary>
		/// Stored even when no shortcut element exists yet; SetupMenuItemMode applies the stored
		/// value later.
		/// </summary>
		internal string ShortcutKeyDisplayString
		{
			get
			{
				return _shortcutKeyDisplayString;
			}
			set
			{
				_shortcutKeyDisplayString = value;
				UpdateShortcutText();
			}
		}
		/// <summary>
		/// Used only when ShortcutKeyDisplayString is empty; assigning it refreshes the shortcut
		/// text in menu mode.
		/// </summary>
		internal Keys ShortcutKeys
		{
			get
			{
				return _shortcutKeys;
			}
			set
			{
				_shortcutKeys = value;
				UpdateShortcutText();
			}
		}

		/// <summary>
		/// Does nothing when the value is unchanged. Otherwise it puts the whole label in the main
		/// element, clears the second line, and in vertical layout without a custom style hides or
		/// shows the text elements, then flags a rewrap and relayout. For example, setting "" in
		/// vertical layout hides both text elements.
		/// </summary>
		internal string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;
					_textElement.Text = value;
					_text2Element.Text = String.Empty;
					if (!CustomStyle && VerticalLayout)
						UpdateHiddenMode(value);
					RewrapText();
					UpdateControlLayout();
				}
			}
		}

		internal Image Image
		{
			get { return _imageElement.Image; }
			set
			{
				_imageElement.Image = value;
				// In combo box, menu and application menu hosts the image element stays visible
				// even when the image is null; elsewhere it is visible only when there is an
				// image.
				_imageElement.Visible = value != null || IsHostedInComboBox || IsHostedInMenu || IsHostedInAppMenu;
			}
		}

		internal Image SmallImage
		{
			get { return _smallImage; }
		}
		internal Image LargeImage
		{
			get { return _largeImage; }
		}

		/// <summary>
		/// A change reruns group sizing and layout only while hosted in a group; elsewhere the
		/// value is just stored for the next style pass.
		/// </summary>
		internal override TextImageRelation TextImageRelation
		{
			set
			{
				if (_textImageRelation != value)
				{
					_textImageRelation = value;
					if (IsHostedInGroup)
					{
						UpdateGroupSizing(base.GroupSizing);
						UpdateControlLayout();
					}
				}
			}
			get
			{
				return _textImageRelation;
			}
		}

		/// <summary>
		/// Turning the layout off always takes effect: the text is unwrapped and the button goes
		/// horizontal. Turning it on happens only while the item is not initializing and is hosted
		/// in a group; otherwise the request is ignored and the field stays false. Turning it on
		/// does not wrap the text at once; it only sets NeedWrapText for the next layout or render.
		/// </summary>
		internal override bool VerticalLayout
		{
			get
			{
				return _verticalLayout;
			}
			set
			{
				if (VerticalLayout != value)
				{
					if (!value)
					{
						UnwrapText();
						_button.Orientation = Orientation.Horizontal;
						_verticalLayout = false;
					}
					else if (!RibbonItem.Initializing && IsHostedInGroup)
					{
						NeedWrapText = true;
						_button.Orientation = Orientation.Vertical;
						_verticalLayout = true;
					}
				}
			}
		}

		/// <summary>
		/// Sets InternalHotChange on the host drop-down form while the hot state changes, then
		/// restores its earlier value, so nested changes keep the outer setting. Removing the
		/// highlight also clears the pressed state.
		/// </summary>
		internal void SetHighlighted(bool highlight)
		{
			bool orgState = false;
			if (HostDropDownForm != null)
			{
				orgState = HostDropDownForm.InternalHotChange;
				HostDropDownForm.InternalHotChange = true;
			}

			if (highlight)
				SetHotWithoutCheck(_button, true);
			else
			{
				_button.IsPressed = false;
				SetHotWithoutCheck(_button, false);
			}

			if (HostDropDownForm != null)
			{
				HostDropDownForm.InternalHotChange = orgState;
			}
		}

		/// <summary>
		/// Invalidates only when the value actually changes.
		/// </summary>
		internal void SetOwnerDraw(bool value)
		{
			if (this.OwnerDraw != value)
			{
				this.OwnerDraw = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Wrapping is flagged only for the vertical layout outside super image mode; the split
		/// itself happens in Layout(Graphics) or Render.
		/// </summary>
		internal void RewrapText()
		{
			if (VerticalLayout && !SuperImageMode)
				NeedWrapText = true;
		}

		/// <summary>
		/// If a wrap is still pending the text was never split, so cancelling the flag is enough.
		/// Otherwise the whole label is moved back into the main element and the second line is
		/// cleared, except in super image mode.
		/// </summary>
		internal void UnwrapText()
		{
			if (NeedWrapText)
				NeedWrapText = false;
			else
			{
				if (!SuperImageMode)
				{
					_textElement.Text = _text;
					_text2Element.Text = String.Empty;
				}
			}
		}

		#endregion


		#region Protected methods and properties

		/// <summary>
		/// Factory called once from Initialize; a subclass returning something other than
		/// RibbonButtonElement loses the repeat-press settings.
		/// </summary>
		protected virtual ButtonElement CreateButton()
		{
			return new RibbonButtonElement();
		}

		/// <summary>
		/// Only in menu-style modes, where _imageCell exists, the hot state is copied to the image
		/// cell so it can be styled with the row.
		/// </summary>
		protected virtual void ProcessHotChanged()
		{
			if ((IsAppMenuItem || IsAppSubMenuItem || IsMenuItem))
				_imageCell.IsHot = IsHot;
		}

		internal virtual void OnPressedChanged()
		{
			ProcessPressedChanged();
		}

		/// <summary>
		/// Same as ProcessHotChanged for the pressed state.
		/// </summary>
		protected virtual void ProcessPressedChanged()
		{
			if ((IsAppMenuItem || IsAppSubMenuItem || IsMenuItem))
				_imageCell.IsPressed = IsPressed;
		}

		/// <summary>
		/// Refetches the small image, releasing any copy owned here first. It returns true in
		/// custom mode or when the image went from absent to present or back. Otherwise it picks
		/// the displayed image for the host itself and returns false.
		/// </summary>
		internal override bool UpdateSmallImage()
		{
			if (CustomMode)
				return true;

			Image oldSmallImage = _smallImage;
			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				oldSmallImage.Dispose();
				_smallImage = null;
			}
			_smallImage = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);
			// Example: old image null and new image set gives true ^ false = true, so the method
			// returns before changing the displayed image.
			if ((oldSmallImage == null) ^ (_smallImage == null))
				return true;

			if (IsHostedInGroup)
			{
				// The MediumToCG flag means medium sizing shows the small image, but a
				// LargeImageOnly item never takes that path.
				bool medCG = (GroupSizing & GroupSizing.MediumToCG) != 0;
				if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
					medCG = false;
				// Example: both images set and medCG true, so the small image is shown; with no
				// large image the small one is always used.
				if (_largeImage == null || (_smallImage != null && medCG))
					SwitchToSmallImage();
			}
			else if (IsAppMenuItem || IsAppSubMenuItem)
			{
				// Application menu items show the small image only when there is no large one.
				if (_largeImage == null)
					Image = _smallImage;
			}
			else
				SwitchToSmallImage();
			return false;
		}

		internal override bool UpdateLargeImage()
		{
			if (CustomMode)
				return true;

			Image oldLargeImage = _largeImage;
			if (DisposeLargeImage)
			{
				DisposeLargeImage = false;
				oldLargeImage.Dispose();
				_largeImage = null;
			}
			// The last argument is true for every application menu host, including the whole-form
			// menu.
			_largeImage = GetSourceLargeImage(null, StyleImagePalette.RibbonItem, IsHostedInAppMenu || IsHostedInAppSubMenu || IsHostedInAppMenuWholeForm);
			if ((oldLargeImage == null) ^ (_largeImage == null))
				return true;

			if (IsHostedInGroup)
			{
				bool medCG = (GroupSizing & GroupSizing.MediumToCG) != 0;
				if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
					medCG = false;
				// The large image is used when there is no small image or the group is not at
				// medium size. In super image mode or with SuperLargeImage the method returns true
				// without switching.
				if (_largeImage != null && (_smallImage == null || !medCG))
				{
					if (SuperImageMode || SuperLargeImage)
						return true;

					SwitchToLargeImage();
				}
			}
			else if (IsAppMenuItem || IsAppSubMenuItem)
			{
				if (_largeImage != null)
					Image = _largeImage;
			}
			else
			{
				// In other hosts a small image that was an owned copy is released, fetched again
				// from its source and resized, so it follows the new large image.
				if (DisposeSmallImage)
				{
					DisposeSmallImage = false;
					_smallImage.Dispose();
					_smallImage = null;
					_smallImage = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);
					SwitchToSmallImage();
				}
			}
			return false;
		}

		/// <summary>
		/// Target side is Util.Scale(16). An existing small image of a different size is replaced
		/// by a resized copy, and the old one is disposed only if it was itself a copy. Without a
		/// small image, one is made from the large image. The result, possibly null, becomes the
		/// displayed Image.
		/// </summary>
		internal override void SwitchToSmallImage()
		{
			int size = Util.Scale(16);
			if (_smallImage != null)
			{
				int w = _smallImage.Width;
				int h = _smallImage.Height;
				if (w != size || h != size)
				{
					Image newImage = _smallImage;
					_smallImage = ResizeImage(newImage, w, h, size, size);
					// The image being replaced is disposed only when this element owned it; a
					// source image is never disposed here.
					if (DisposeSmallImage)
						newImage.Dispose();
					DisposeSmallImage = true;
				}
			}
			else if (_largeImage != null)
			{
				int w = _largeImage.Width;
				int h = _largeImage.Height;
				if (w != size || h != size)
				{
					_smallImage = ResizeImage(_largeImage, w, h, size, size);
					DisposeSmallImage = true;
				}
				else
					_smallImage = _largeImage;
			}
			Image = _smallImage;
		}

		/// <summary>
		/// Same as SwitchToSmallImage with a target of Util.Scale(32), but there is no fallback: a
		/// null large image leaves Image null.
		/// </summary>
		internal virtual void SwitchToLargeImage()
		{
			int size = Util.Scale(32);
			if (_largeImage != null)
			{
				int w = _largeImage.Width;
				int h = _largeImage.Height;
				if (w != size || h != size)
				{
					Image newImage = _largeImage;
					_largeImage = ResizeImage(newImage, w, h, size, size);
					if (DisposeLargeImage)
						newImage.Dispose();
					DisposeLargeImage = true;
				}
			}
			Image = _largeImage;
		}

		/// <summary>
		/// Lays out the item in a ribbon group for the given sizing using the style set, and always
		/// returns true. The first branch puts the text beside or under a small-layout image, the
		/// second builds either the large button with two centered text lines or the small button,
		/// which may show its icon alone.
		/// </summary>
		internal override bool UpdateGroupSizing(GroupSizing sizing, XStyleSet xss)
		{
			RibbonStyle rs = xss.RibbonStyle;
			bool medCG = (sizing & GroupSizing.MediumToCG) != 0;
			if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
				medCG = false;

			// Remove the item label from the item tooltip if set to do so
			if (LabelInToolTip)
			{
				ToolTip = String.Empty;
				LabelInToolTip = false;
			}

			// Taken when the relation is not Overlay, at least one image exists, and the item is
			// not collapsing to an icon only. Example: ImageAboveText with only a large image
			// gives a vertical button showing the large image.
			if (TextImageRelation != TextImageRelation.Overlay &&
				(LargeImage != null || SmallImage != null) &&
				(SmallImage == null || ((sizing & GroupSizing.SmallToCG) == 0) || SupportedGroupSizing != SupportedGroupSizing.Regular))
			{
				VerticalLayout = false;
				SetFlags(ElementFlags.HasText, true);
				SetDirty(true);
				if (TextImageRelation == TextImageRelation.ImageBeforeText)
				{
					_button.Orientation = Orientation.Horizontal;
					_button.Style = xss[XElementStyles.SmallButton];
				}
				else
				{
					_button.Orientation = Orientation.Vertical;
					_button.Style = xss[XElementStyles.VerticalButton];
				}
				_textElement.Style = xss[XCommonStyles.NormalText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				_textElement.Visible = true;
				_text2Element.Visible = false;
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				// Same large versus small choice as UpdateLargeImage: the large image wins unless
				// a small image exists and medium sizing applies.
				if (LargeImage != null && (SmallImage == null || !medCG))
				{
					int size = Util.Scale(32);
					_imageElement.Size = _imageElement.Style.Inflate(size, size);
					SwitchToLargeImage();
				}
				else
				{
					int size = Util.Scale(16);
					_imageElement.Size = _imageElement.Style.Inflate(size, size);
					SwitchToSmallImage();
				}
			}
			else
			{
				// Large vertical button: both text lines are centered and visible, so a wrapped
				// label can use two lines.
				if (LargeImage != null && (SmallImage == null || !medCG))
				{
					VerticalLayout = true;
					Height = xss.RibbonStyle.ConstSet[StyleConst.LargeItemHeight];
					_button.Style = xss[XElementStyles.LargeButton];
					_textElement.Style = xss[XCommonStyles.CenteredText];
					_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
					_text2Element.Style = xss[XCommonStyles.CenteredText];
					_text2Element.Height = _text2Element.Style.InflateHeight(xss.TextFontHeight);
					_textElement.Visible = true;
					_text2Element.Visible = true;
					_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.LargeImageRtl : XCommonStyles.LargeImage];
					int size = Util.Scale(32);
					_imageElement.Size = _imageElement.Style.Inflate(size, size);
					SwitchToLargeImage();
					return true;
				}
				VerticalLayout = false;
				Height = rs.ConstSet[StyleConst.SmallItemHeight];
				_button.Style = xss[XElementStyles.SmallButton];
				// Collapsed to an icon: happens only with the SmallToCG flag, a small image and
				// Regular sizing. The label is hidden and moved into the tooltip when no tooltip
				// is set.
				if ((sizing & GroupSizing.SmallToCG) != 0 && SmallImage != null && SupportedGroupSizing == SupportedGroupSizing.Regular)
				{
					_textElement.Visible = false;
					// Set the item label to the item tooltip if not set any
					if (ToolTip.Length == 0)
					{
						ToolTip = Util.RemoveHotKeyPrefix(Text);
						LabelInToolTip = true;
					}
				}
				else
				{
					_textElement.Style = xss[XCommonStyles.NormalText];
					_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
					_textElement.Visible = true;
				}
				_text2Element.Visible = false;
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.LargeImageRtl : XCommonStyles.LargeImage];
				int size1 = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size1, size1);
				SwitchToSmallImage();
			}
			return true;
		}

		/// <summary>
		/// Sets state-dependent brushes and colors for the dynamic style named ds.Name, usually
		/// with pressed tested before hot and disabled before both. It returns false only for names
		/// not listed here.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle ss = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet cs = ss.ColorSet;
			switch (ds.Name)
			{
				case "LargeButton":
				case "SmallButton":
				case "VerticalButton":
					if (IsPressed) // pressed is a check for hot
						ds.BackBrushProvider = ss.BrushSet.GetBrushProvider(StyleBrush.Pressed);
					else if (IsHot)
						ds.BackBrushProvider = ss.BrushSet.GetBrushProvider(StyleBrush.Hot);
					return true;

				case "ToolBarButton":
					if (IsPressed) // pressed is a check for hot
						ds.BackBrushProvider = ss.BrushSet.GetBrushProvider(StyleBrush.ToolBarPressed);
					else if (IsHot)
						ds.BackBrushProvider = ss.BrushSet.GetBrushProvider(StyleBrush.ToolBarHot);
					return true;

				case "BottomButton":
					// The bottom button always gets a scaled border of 1; only its color and
					// background change with state, and a disabled button uses the footer border
					// color.
					ds.Border = Util.ThickScale(1);
					if (IsPressed)
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.ButtonBoxPressedBorder);
						ds.BackBrushProvider = ss.BrushSet.GetBrushProvider(StyleBrush.Pressed);
					}
					else if (IsHot)
					{
						ds.BorderBrush = cs.GetBrush(StyleColor.ButtonBoxHotBorder);
						ds.BackBrushProvider = ss.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					else
						ds.BorderBrush = cs.GetBrush((IsEnabled) ? StyleColor.ButtonBoxBorder : StyleColor.ButtonBoxFooterBorder);
					return true;

				case "ComboItem":
					// Adds a one-unit border on one side when the combo pane forces its scroll
					// bars.
					if (((XRibbonComboBox)RibbonItem.Owner.ThisElement).ComboBoxPane.ScrollBarPanel.ForceScrollBars)
						ds.Border = Util.ThickScale(0, 0, 1, 0);
					if (IsHot)
						ds.BackBrushProvider = ss.BrushSet.GetBrushProvider(StyleBrush.DropDownHotItem);
					return true;

				case "ListItemButton":
					// Highlights only elements flagged as list item buttons; others keep the plain
					// style.
					if (GetFlags(ElementFlags.IsListItemButton))
					{
						if (IsPressed)
							ds.BackBrushProvider = ss.BrushSet.GetBrushProvider(StyleBrush.DropDownPressedItem);
						else if (IsHot)
							ds.BackBrushProvider = ss.BrushSet.GetBrushProvider(StyleBrush.DropDownHotItem);
					}
					return true;

				case "MenuItem":
					// The whole-form application menu uses its own hot brush; other menus use the
					// drop-down hot brush.
					if (IsHostedInAppMenuWholeForm)
					{
						if (IsHot)
							ds.BackBrushProvider = ss.BrushSet.GetBrushProvider(StyleBrush.AppMenuHotItem);
					}
					else
					{
						if (IsHot)
							ds.BackBrushProvider = ss.BrushSet.GetBrushProvider(StyleBrush.DropDownHotItem);
					}
					return true;

				case "StatusButton":
					if (IsPressed)
						ds.BackBrushProvider = ss.BrushSet.GetBrushProvider(StyleBrush.StatusBarPressedItem);
					else if (IsHot)
						ds.BackBrushProvider = ss.BrushSet.GetBrushProvider(StyleBrush.StatusBarHotItem);
					return true;

				case "BoldText":
					if (!IsEnabled)
						ds.ForeColor = cs[StyleColor.DropDownDisabledText];
					else if (IsHot)
						ds.ForeColor = cs[StyleColor.DropDownHotText];
					else
						ds.ForeColor = cs[StyleColor.MenuBoldText];
					return true;

				case "MenuText":
				case "ComboItemText":
				case "LabelText":
				case "DescriptionElement":
					// Text in the whole-form application menu uses the application menu colors;
					// all other menus use the drop-down colors.
					if (IsHostedInAppMenuWholeForm)
					{
						if (!IsEnabled)
							ds.ForeColor = cs[StyleColor.AppMenuItemDisabledText];
						else if (IsHot)
							ds.ForeColor = cs[StyleColor.AppMenuItemHotText];
						else
							ds.ForeColor = cs[StyleColor.AppMenuItemText];
					}
					else
					{
						if (!IsEnabled)
							ds.ForeColor = cs[StyleColor.DropDownDisabledText];
						else if (IsHot)
							ds.ForeColor = cs[StyleColor.DropDownHotText];
						else
							ds.ForeColor = cs[StyleColor.DropDownText];
					}
					return true;

				case "CenteredText":
				case "NormalText":
					if (!IsEnabled)
						ds.ForeColor = cs[StyleColor.DisabledText];
					else if (IsPressed)
						ds.ForeColor = cs[StyleColor.PressedText];
					else if (IsHot)
						ds.ForeColor = cs[StyleColor.HotText];
					else
						ds.ForeColor = cs[StyleColor.Text];
					return true;

				case "ConfigText":
					if (!IsEnabled)
						ds.ForeColor = cs[StyleColor.ToolBarDisabledText];
					else if (IsPressed)
						ds.ForeColor = cs[StyleColor.ToolBarPressedText];
					else if (IsHot)
						ds.ForeColor = cs[StyleColor.ToolBarHotText];
					else
						ds.ForeColor = cs[StyleColor.ToolBarText];
					return true;

				case "QatText":
					// Items in the chevron use the enhanced toolbar colors for normal and disabled
					// text; others use the top bar colors.
					if (!IsEnabled)
						ds.ForeColor = (IsHostedInShevron) ? cs[StyleColor.EnhancedToolBarDisabledText] : cs[StyleColor.TopBarDisabledText];
					else if (IsPressed)
						ds.ForeColor = cs[StyleColor.PressedText];
					else if (IsHot)
						ds.ForeColor = cs[StyleColor.HotText];
					else
						ds.ForeColor = (IsHostedInShevron) ? cs[StyleColor.EnhancedToolBarText] : cs[StyleColor.TopBarText];
					return true;

				case "OuterText":
				case "OuterTextWithHotKey":
					if (!IsEnabled)
						ds.ForeColor = cs[StyleColor.StatusBarDisabledText];
					else if (IsPressed)
						ds.ForeColor = cs[StyleColor.StatusBarPressedText];
					else if (IsHot)
						ds.ForeColor = cs[StyleColor.StatusBarHotText];
					else
						ds.ForeColor = cs[StyleColor.StatusBarText];
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// Releases any owned copies and refetches both images from their sources using the given
		/// style and palette. It does not change the displayed Image; callers follow with a Switch…
		/// call or group sizing.
		/// </summary>
		internal virtual void UpdateImages(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
		{
			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				_smallImage.Dispose();
				_smallImage = null;
			}
			_smallImage = GetSourceSmallImage(rs, pal);
			if (DisposeLargeImage)
			{
				DisposeLargeImage = false;
				_largeImage.Dispose();
				_largeImage = null;
			}
			_largeImage = GetSourceLargeImage(rs, pal, IsHostedInAppMenu || IsHostedInAppSubMenu || IsHostedInAppMenuWholeForm);
		}

		/// <summary>
		/// Clears aero text, glow and super image mode, then styles the item for its host. The
		/// tests run in a fixed order and only the first matching host is applied.
		/// </summary>
		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = xss.RibbonStyle;

			_textElement.AeroMode = false;
			_textElement.Glowing = false;
			Style = xss[XCommonStyles.SpreadContents];

			SuperImageMode = false;

			if (IsHostedInGroup)
			{
				UpdateImages(rs);
				// The second-line style is set before group sizing, since the large layout shows
				// that line.
				_text2Element.Style = xss[XCommonStyles.CenteredText];
				_text2Element.Height = _text2Element.Style.InflateHeight(xss.TextFontHeight);
				UpdateGroupSizing(base.GroupSizing, xss);
			}

			else if (IsHostedInTopBar)
			{
				UpdateImages(rs, StyleImagePalette.FormItem);
				Height = rs.ConstSet[StyleConst.QatItemHeight];
				if (IsHostedInOuterBar)
				{
					_button.Style = xss[XElementStyles.ToolBarButton];
					_textElement.Style = xss[XCommonStyles.ConfigText];
				}
				else
				{
					_button.Style = xss[XElementStyles.SmallButton];
					_textElement.Style = xss[XQatStyles.QatText];
				}
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				SwitchToSmallImage();
			}
			else if (IsHostedInToolConfigBar)
			{
				if (IsHostedInConfigBar)
				{
					UpdateImages(rs, StyleImagePalette.FormItem);
					_textElement.Style = xss[XCommonStyles.ConfigText];
					_button.Style = xss[XElementStyles.ToolBarButton];
				}
				else
				{
					UpdateImages(rs);
					_textElement.Style = xss[XCommonStyles.NormalText];
					_button.Style = xss[XElementStyles.SmallButton];
				}
				Height = rs.ConstSet[StyleConst.SmallItemHeight];
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.LargeImageRtl : XCommonStyles.LargeImage];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				SwitchToSmallImage();
			}
			else if (IsHostedInAppMenu)
			{
				// The layout is rebuilt only when the item is not already in application menu
				// mode, so repeated style passes keep the same cells.
				if (!IsAppMenuItem)
					SetupAppMenuItemMode();
				UpdateImages(rs, StyleImagePalette.DropDown);
				_imageElement.SetFlags(ElementFlags.HasImage, true);
				_imageElement.SetFlags(ElementFlags.HasText, true);
				// The large image is preferred; the small one is used only when there is no large
				// image.
				Image = GetLargeImage() == null ? GetSmallImage() : GetLargeImage();
				_button.Style = xss[XMenuStyles.MenuItem];
				_dockPanel.Style = xss[XCommonStyles.SpreadContents];
				_imageCell.Style = xss[XMenuStyles.MenuImageCell];
				int size = Util.Scale(32);
				_imageCell.Size = _imageCell.Style.Inflate(size, size);
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				_textCell.Style = xss[XMenuStyles.MenuLabelCell];
				_textElement.Style = xss[XMenuStyles.LabelText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				_arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
				_arrowCell.Size = _arrowCell.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));
			}
			else if (IsHostedInAppSubMenu)
			{
				if (!IsAppSubMenuItem)
					SetupAppSubMenuItemMode();
				UpdateImages(rs, StyleImagePalette.DropDown);
				_imageElement.SetFlags(ElementFlags.HasImage, true);
				_imageElement.SetFlags(ElementFlags.HasText, true);
				Image = GetLargeImage() == null ? GetSmallImage() : GetLargeImage();
				// The description paragraph is rebuilt only when the text differs from the last
				// one written.
				if (Description != _lastDescription)
				{
					_descriptionElement.Children.Clear();
					_descriptionElement.AddText(this.Description);
					_lastDescription = this.Description;
				}
				_button.Style = xss[XMenuStyles.MenuItem];
				// Inside a column panel the button is stretched to the parent's width.
				if (Parent is ColumnPanel)
					_button.Width = Parent.Width;
				_dockPanel.Style = xss[XCommonStyles.SpreadContents];
				_imagePanel.Style = xss[XMenuStyles.LargeImagePanel];
				_imageCell.Style = xss[XMenuStyles.MenuImageCell];
				int size = Util.Scale(32);
				_imageCell.Size = _imageCell.Style.Inflate(size, size);
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				_textCell.Style = xss[XMenuStyles.LargeLabelCell];
				_textElement.Style = xss[XMenuStyles.BoldText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.MenuBoldFontHeight);
				_descriptionCell.Style = xss[XMenuStyles.DescriptionCell];
				_descriptionElement.Style = xss[XMenuStyles.DescriptionElement];
				_arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
				_arrowCell.Size = _arrowCell.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));
			}
			else if (IsHostedInMenu)
			{
				if (!IsMenuItem)
					SetupMenuItemMode();
				UpdateImages(rs, StyleImagePalette.DropDown);
				SwitchToSmallImage();
				_button.Style = xss[XMenuStyles.MenuItem];
				_dockPanel.Style = xss[XCommonStyles.SpreadContents];
				_rightPanel.Style = xss[XCommonStyles.SpreadContents];
				_imageCell.Style = xss[XMenuStyles.MenuImageCell];
				int size = Util.Scale(16);
				_imageCell.Size = _imageCell.Style.Inflate(size, size);
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				_textCell.Style = xss[XMenuStyles.MenuLabelCell];
				_textElement.Style = xss[XMenuStyles.LabelText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				_shortcutCell.Style = xss[XMenuStyles.MenuShortcutCell];
				_shortcutElement.Style = xss[XMenuStyles.MenuText];
				_shortcutElement.Height = _shortcutElement.Style.InflateHeight(xss.TextFontHeight);
				_arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
				_arrowCell.Size = _arrowCell.Style.Inflate(rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow));
			}
			else if (IsHostedInQAT)
			{
				UpdateImages(rs, StyleImagePalette.FormItem);
				Height = rs.ConstSet[StyleConst.QatItemHeight];
				_button.Style = xss[XElementStyles.SmallButton];
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				SwitchToSmallImage();
				// On the Quick Access Toolbar a button with an image shows no text; text appears
				// only for buttons without an image.
				if (Image != null)
					_textElement.Visible = false;
				else
				{
					_textElement.Style = xss[XQatStyles.QatText];
					_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
					_textElement.Visible = true;
				}
				// Set the item label to the item tooltip if not set any
				if (LabelInToolTip || (ToolTip.Length == 0))
				{
					ToolTip = Util.RemoveHotKeyPrefix(Text);
					LabelInToolTip = true;
				}
			}
			else if (IsHostedInStatusBar)
			{
				if (!IsStatusBarItem)
					SetupStatusBarItemMode();
				UpdateImages(rs, StyleImagePalette.StatusBar);
				Height = rs.ConstSet[StyleConst.StatusBarHeight];
				_button.Style = xss[XStatusBarStyles.StatusButton];
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				_textCell.Style = xss[XCommonStyles.SpreadContents];
				C1StatusBar statusBar = RibbonItem.RibbonControl as C1StatusBar;
				// A status bar in AltMode uses the text style with a visible hotkey.
				if (statusBar != null && statusBar.AltMode)
					_textElement.Style = xss[XCommonStyles.OuterTextWithHotKey];
				else
					_textElement.Style = xss[XCommonStyles.OuterText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				SwitchToSmallImage();
			}
			else if (IsHostedInComboBox)
			{
				if (!IsComboBoxOption)
					SetupComboBoxOptionMode();
				UpdateImages(rs, StyleImagePalette.DropDown);
				_textElement.Style = xss[XDropDownStyles.ComboItemText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				_button.Style = xss[XDropDownStyles.ComboItem];
				_dockPanel.Style = xss[XCommonStyles.SpreadContents];
				// Without an image band in the combo box, the image cell is hidden and the label
				// uses the cell style for rows without images.
				if (!((XRibbonComboBox)RibbonItem.Owner.ThisElement).HasImageBand)
				{
					_textCell.Style = xss[XDropDownStyles.ComboLabelCell];
					_imageCell.Visible = false;
				}
				else
				{
					_textCell.Style = xss[XDropDownStyles.ComboLabel2Cell];
					_imageCell.Style = xss[XDropDownStyles.OptionalImageCell];
					int size = Util.Scale(16);
					_imageCell.Size = _imageCell.Style.Inflate(size, size);
					_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
					_imageElement.Size = _imageElement.Style.Inflate(size, size);
					_imageCell.Visible = true;
					SwitchToSmallImage();
				}
			}
			else if (IsInAppMenuBottomPane)
			{
				UpdateImages(rs, StyleImagePalette.DropDown);
				Height = rs.ConstSet[StyleConst.SmallItemHeight];
				_button.Style = xss[XAppMenuStyles.BottomButton];
				_textElement.Style = xss[XMenuStyles.LabelText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				SwitchToSmallImage();
			}
			else if (IsHostedInListItem)
			{
				UpdateImages(rs, StyleImagePalette.DropDown);
				SwitchToSmallImage();
				_button.Style = xss[XAppMenuStyles.ListItemButton];
				_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.SmallImageRtl : XCommonStyles.SmallImage];
				int size = Util.Scale(16);
				_imageElement.Size = _imageElement.Style.Inflate(size, size);
				_textElement.Style = xss[XMenuStyles.LabelText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
			}
		}

		/// <summary>
		/// Overridable hook for the image shown in application menu hosts.
		/// </summary>
		protected virtual Image GetLargeImage()
		{
			return LargeImage;
		}

		protected virtual Image GetSmallImage()
		{
			return SmallImage;
		}

		/// <summary>
		/// Same layout decisions as the style-set version, but styles come from the theme and
		/// images are assigned directly instead of through the Switch… methods. Only the large
		/// layout can enter super image mode.
		/// </summary>
		internal override bool UpdateGroupSizing(GroupSizing sizing, RibbonTheme theme)
		{
			bool medCG = (sizing & GroupSizing.MediumToCG) != 0;
			if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
				medCG = false;

			// Remove the item label from the item tooltip if set to do so
			if (LabelInToolTip)
			{
				ToolTip = String.Empty;
				LabelInToolTip = false;
			}

			if (TextImageRelation != TextImageRelation.Overlay &&
				(LargeImage != null || SmallImage != null) &&
				(SmallImage == null || ((sizing & GroupSizing.SmallToCG) == 0) || SupportedGroupSizing != SupportedGroupSizing.Regular))
			{
				#region Text will be on the right side of the item
				VerticalLayout = false;
				Style = theme[RibbonStyles.OuterElement];
				Style style = CustomizeInnerStyle(theme[RibbonStyles.ButtonInner]);
				_button.Style = style;
				if (TextImageRelation == TextImageRelation.ImageBeforeText)
					_button.Orientation = Orientation.Horizontal;
				else
				{
					_button.Orientation = Orientation.Vertical;
					// The vertical padding is copied into the hot, pressed and disabled states so
					// the button keeps the same padding in every state.
					style.Padding = Util.ThickScale(3, 1, 3, 0);
					style.Hot.Padding = style.Padding;
					style.Pressed.Padding = style.Padding;
					style.Disabled.Padding = style.Padding;
				}
				_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.SmallImageRtl : RibbonStyles.SmallImage];
				_textElement.Visible = true;
				_text2Element.Visible = false;
				SuperImageMode = false;
				if (LargeImage != null && (SmallImage == null || !medCG))
					Image = GetLargeImage();
				else
					Image = GetSmallImage();
				#endregion
			}
			else
			{
				#region Text on the bottom
				if (LargeImage != null && (SmallImage == null || !medCG))
				{
					VerticalLayout = true;
					Style = theme[RibbonStyles.LargeButtonOuter];
					_button.Style = CustomizeInnerStyle(theme[RibbonStyles.LargeButtonInner]);
					_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.LargeImageRtl : RibbonStyles.LargeImage];
					// Text visibility is set before SetSuperImageMode, which can then hide the
					// second line and give the main text that line's style.
					UpdateHiddenMode(Text);
					SetSuperImageMode(SuperLargeImage);
					Image = GetLargeImage();
				}
				else
				{
					VerticalLayout = false;
					_button.Orientation = Orientation.Horizontal;
					Style = theme[RibbonStyles.OuterElement];
					_button.Style = CustomizeInnerStyle(theme[RibbonStyles.ButtonInner]);
					_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.SmallImageRtl : RibbonStyles.SmallImage];
					if ((sizing & GroupSizing.SmallToCG) != 0 && SmallImage != null && SupportedGroupSizing == SupportedGroupSizing.Regular)
					{
						_textElement.Visible = false;
						// Set the item label to the item tooltip if not set any
						if (ToolTip.Length == 0)
						{
							ToolTip = Util.RemoveHotKeyPrefix(Text);
							LabelInToolTip = true;
						}
					}
					else
						_textElement.Visible = true;
					_text2Element.Visible = false;
					SuperImageMode = false;
					Image = GetSmallImage();
				}
				#endregion
			}
			return true;
		}

		/// <summary>
		/// Refetches images without a style, resets the image size and the height to -1, and clones
		/// the text styles so later edits such as FontPadding or HotkeyPrefix don't change the
		/// theme's shared styles. It then styles the item for its first matching host.
		/// </summary>
		internal override void ApplyTheme(RibbonTheme theme)
		{
			UpdateImages(null);
			_imageElement.Size = new Size(-1, -1);
			Height = -1;
			Style style = RibbonUtil.CustomizeContentStyle(theme, this).Clone();
			_textElement.Style = style;
			style = theme[RibbonStyles.Content2].Clone();
			_text2Element.Style = style;
			// All hosts except the application submenu get a fixed scaled text height of 20.
			if (!IsHostedInAppSubMenu)
			{
				_textElement.Height = Util.Scale(20);
				_text2Element.Height = Util.Scale(20);
				if (HasFontPadding)
				{
					_textElement.Style.FontPadding = true;
					_text2Element.Style.FontPadding = true;
				}
			}

			_textElement.AeroMode = false;
			_textElement.Glowing = false;
			Style = theme[RibbonStyles.OuterElement];

			if (IsHostedInGroup)
				UpdateGroupSizing(base.GroupSizing, theme);
			else if (IsHostedInStatusBar)
			{
				if (!IsStatusBarItem)
					SetupStatusBarItemMode();
				SwitchToSmallImage();
				_button.Style = CustomizeOuterStyle(theme[StatusBarStyles.ButtonInner]);
				_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.SmallImageRtl : RibbonStyles.SmallImage];
				_textCell.Style = theme[StatusBarStyles.TextCell];
			}
			else if (IsHostedInAppMenu)
			{
				if (!IsAppMenuItem)
					SetupAppMenuItemMode();
				_imageCell.SetFlags(ElementFlags.HasImage, true);
				_imageCell.SetFlags(ElementFlags.HasText, true);
				Image = GetLargeImage() == null ? GetSmallImage() : GetLargeImage();
				_button.Style = CustomizeMenuStyle(theme[AppMenuStyles.ButtonInner]);
				_dockPanel.Style = theme[RibbonStyles.OuterElement];
				_imageCell.Style = theme[AppMenuStyles.ImageCell];
				_imageElement.Style = theme[FlipImageRtl ? AppMenuStyles.ImageRtl : AppMenuStyles.Image];
				_textCell.Style = theme[AppMenuStyles.LabelCell];
				_imageElement.Size = Util.SizeScale(RibbonConst.AppMenuImageCell_Size);
				Size size = Util.SizeScale(RibbonConst.SubMenuArrow_Size);
				// The arrow cell width adds the arrow cell style's horizontal padding to the
				// scaled arrow size.
				Thickness pad = theme[AppMenuStyles.ArrowCell].Padding;
				size.Width += pad.Width;
				_arrowCell.Size = size;
			}
			else if (IsHostedInAppSubMenu)
			{
				if (!IsAppSubMenuItem)
					SetupAppSubMenuItemMode();
				_imageCell.SetFlags(ElementFlags.HasImage, true);
				_imageCell.SetFlags(ElementFlags.HasText, true);
				Image = GetLargeImage() == null ? GetSmallImage() : GetLargeImage();
				if (Description != _lastDescription)
				{
					_descriptionElement.Children.Clear();
					_descriptionElement.AddText(this.Description);
					_lastDescription = this.Description;
				}
				_button.Style = theme[AppSubMenuStyles.ButtonInner];
				if (Parent is ColumnPanel)
					_button.Width = Parent.Width;
				_dockPanel.Style = theme[RibbonStyles.OuterElement];
				_imagePanel.Style = theme[AppSubMenuStyles.ImagePanel];
				_imageCell.Style = theme[AppSubMenuStyles.ImageCell];
				_textCell.Style = CustomizeMenuBoldStyle(theme[AppSubMenuStyles.LabelCell]);
				_descriptionCell.Style = CustomizeMenuStyle(theme[AppSubMenuStyles.DescriptionCell]);
				_descriptionElement.Style = theme[AppSubMenuStyles.DescriptionElement];
				_imageElement.Style = theme[FlipImageRtl ? AppSubMenuStyles.ImageRtl : AppSubMenuStyles.Image];
				_imageElement.Size = Util.SizeScale(RibbonConst.AppMenuImageCell_Size);
				int subWidth = Util.Scale(RibbonConst.SubMenuArrow_Size.Width);
				subWidth += theme[AppSubMenuStyles.ArrowCell].Padding.Width;
				_arrowCell.Width = subWidth;
			}
			else if (IsHostedInComboBox)
			{
				if (!IsComboBoxOption)
					SetupComboBoxOptionMode();
				SwitchToSmallImage();
				_textElement.Style.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None; // combobox item element set only text without "&"
				_button.Style = CustomizeMenuStyle(theme[DropDownStyles.ButtonInner]);
				// Hot and pressed items use the same back image from the theme.
				_button.Style.Hot.BackImage = theme.ComboBoxItemHot;
				_button.Style.Pressed.BackImage = theme.ComboBoxItemHot;
				_dockPanel.Style = theme[RibbonStyles.OuterElement];
				_imageCell.Style = theme[DropDownStyles.OptionImageCell];
				_imageCell.Size = _imageCell.Style.Inflate(Util.SizeScale(RibbonConst.ComboBoxItemImageCell_Size));
				_textCell.Style = theme[DropDownStyles.OptionLabelCell];
				_imageElement.Style = theme[FlipImageRtl ? DropDownStyles.ImageRtl : DropDownStyles.Image];
			}
			else if (IsHostedInMenu)
			{
				if (!IsMenuItem)
					SetupMenuItemMode();
				SwitchToSmallImage();
				_button.Style = CustomizeMenuStyle(theme[DropDownStyles.ButtonInner]);
				_dockPanel.Style = theme[RibbonStyles.OuterElement];
				_rightPanel.Style = theme[RibbonStyles.OuterElement];
				style = theme[DropDownStyles.ImageCell];
				// The image cell is sized from the back image of its theme style, scaled.
				_imageCell.Size = Util.SizeScale(style.BackImage.Size);
				_imageCell.Style = style;
				_textCell.Style = theme[DropDownStyles.LabelCell];
				_shortcutCell.Style = theme[DropDownStyles.ShortcutCell];
				_arrowCell.Size = Util.SizeScale(RibbonConst.SubMenuArrow_Size);
				_imageElement.Style = theme[FlipImageRtl ? DropDownStyles.ImageRtl : DropDownStyles.Image];
			}
			else if (IsHostedInListItem)
			{
				SwitchToSmallImage();
				_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.SmallImageRtl : RibbonStyles.SmallImage];
				style = CustomizeMenuStyle(theme[ListItemStyles.Button]);
				// Only flagged list item buttons keep a hot style; the others never highlight.
				if (!GetFlags(ElementFlags.IsListItemButton))
					style.Hot = null;
				_button.Style = style;
			}
			else
			{
				SwitchToSmallImage();
				_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.SmallImageRtl : RibbonStyles.SmallImage];
				if (IsInAppMenuBottomPane)
				{
					// The bottom pane returns early, skipping the toolbar and outer bar handling
					// below.
					_button.Style = CustomizeInnerStyle(theme[AppMenuStyles.BottomButtonInner]);
					return;
				}
				if (IsHostedInToolBar)
				{
					if (IsOnNonBorderedToolBar)
						style = theme[RibbonStyles.ButtonInner];
					else
					{
						bool left, right;
						// Style by neighbors: left and right give ButtonCenter, left only gives
						// ButtonRight, right only gives ButtonLeft, neither gives the plain
						// toolbar Button.
						CheckItemPlace(out left, out right);
						if (left)
						{
							if (right)
								style = theme[ToolBarStyles.ButtonCenter];
							else
								style = theme[ToolBarStyles.ButtonRight];
						}
						else if (right)
							style = theme[ToolBarStyles.ButtonLeft];
						else
							style = theme[ToolBarStyles.Button];
					}
					_button.Style = CustomizeInnerStyle(style);
				}
				else if (IsHostedInOuterBar)
				{
					_button.Style = CustomizeOuterStyle(theme[OuterStyles.Button]);
					if (IsHostedInQAT)
					{
						if (Image != null)
							_textElement.Visible = false;
						else
						{
							// A text-only button on an aero Quick Access Toolbar takes the inner
							// button's fore brush and draws glowing aero text.
							if (IsOnAeroQAT)
							{
								_button.Style.ForeBrush = theme[RibbonStyles.ButtonInner].ForeBrush;
								_button.Style = CustomizeInnerStyle(_button.Style);
								_textElement.AeroMode = true;
								_textElement.Glowing = true;
							}
						}
						// Set the item label to the item tooltip if not set any
						if (LabelInToolTip || (ToolTip.Length == 0))
						{
							ToolTip = Util.RemoveHotKeyPrefix(Text);
							LabelInToolTip = true;
						}
					}
					else
					{
						if (IsOnAeroTopBar)
						{
							_button.Style.ForeBrush = theme[RibbonStyles.ButtonInner].ForeBrush;
							_button.Style = CustomizeInnerStyle(_button.Style);
							_textElement.AeroMode = true;
							_textElement.Glowing = true;
						}
						else if (IsOnAeroConfig)
						{
							_textElement.AeroMode = true;
						}
					}
				}
			}
		}

		#endregion

		#region Layout and rendering methods

		/// <summary>
		/// In owner-draw mode it opens a Graphics on the host control, disposed by the using block,
		/// raises MeasureItem with the current size and applies the returned height and width only
		/// when they differ. Otherwise the base layout runs.
		/// </summary>
		public override void Layout()
		{
			if (this.OwnerDraw)
			{
				using (Graphics g = HostControl.CreateGraphics())
				{
					Size sizeBefore = this.Size;
					RibbonButton item = this.RibbonItem as RibbonButton;
					MeasureItemEventArgs args = new MeasureItemEventArgs(g, item, sizeBefore.Height, sizeBefore.Width);
					item.RaiseMeasureItem(args);
					if (sizeBefore.Height != args.ItemHeight)
						this.Height = args.ItemHeight;
					if (sizeBefore.Width != args.ItemWidth)
						this.Width = args.ItemWidth;
				}
			}
			else
				base.Layout();
		}

		/// <summary>
		/// Any pending wrap is done first with the given Graphics, splitting the label across the
		/// two text elements. Owner-draw sizing comes next, but unlike Layout() the base layout
		/// still runs afterward.
		/// </summary>
		public override void Layout(Graphics g)
		{
			if (NeedWrapText)
			{
				NeedWrapText = false;
				Util.WrapText(g, _text, _textElement, _text2Element);
			}

			if (this.OwnerDraw)
			{
				Size sizeBefore = this.Size;
				RibbonButton item = this.RibbonItem as RibbonButton;
				MeasureItemEventArgs args = new MeasureItemEventArgs(g, item, sizeBefore.Height, sizeBefore.Width);
				item.RaiseMeasureItem(args);
				if (sizeBefore.Height != args.ItemHeight)
					this.Height = args.ItemHeight;
				if (sizeBefore.Width != args.ItemWidth)
					this.Width = args.ItemWidth;
			}
			if (!IsAppSubMenuItem)
				base.Layout(g);
			else
			{
				// for app menu
				int descWidth = _descriptionElement.Width;
				base.Layout(g);
				if (descWidth != 0)
				{
					if (descWidth != _descriptionElement.Width)
						_descriptionElement.SetDirty();
				}
			}
		}

		/// <summary>
		/// In owner-draw mode DrawItem gets hot mapped to HotLight and pressed to Selected. The
		/// font and color come from the text element under a custom style, otherwise from the
		/// ribbon item, falling back to the text element's color when that color has zero alpha.
		/// Otherwise any pending wrap runs before the base render.
		/// </summary>
		public override void Render(Graphics g, Rectangle r)
		{
			if (this.OwnerDraw)
			{
				RibbonButton item = this.RibbonItem as RibbonButton;

				DrawItemState state = DrawItemState.None;
				if (IsHot)
					state |= DrawItemState.HotLight;
				if (IsPressed)
					state |= DrawItemState.Selected;

				Font font;
				Color foreColor;
				if (CustomStyle)
				{
					font = Element.GetFont(_textElement);
					foreColor = Element.GetForeColor(_textElement, false);
				}
				else
				{
					font = RibbonUtil.GetFont(RibbonItem);
					foreColor = RibbonUtil.GetForeColorMenuItem(RibbonItem);
					if (foreColor.A == 0)
						foreColor = Element.GetForeColor(_textElement, false);
				}
				DrawItemEventArgs args = new DrawItemEventArgs(g, r, font, foreColor, item, state);
				item.RaiseDrawItem(args);
			}
			else
			{
				if (NeedWrapText)
				{
					NeedWrapText = false;
					Util.WrapText(g, _text, _textElement, _text2Element);
				}
				base.Render(g, r);
			}
		}

		/// <summary>
		/// Returns an empty rectangle when the main text is hidden, such as for icon-only buttons.
		/// </summary>
		internal override Rectangle GetTextRect(XView xView)
		{
			if (!_textElement.Visible)
				return Rectangle.Empty;
			else
				return xView.GetBounds(_textElement);
		}

		/// <summary>
		/// The click event is raised even when ClickElement skipped the element click for a
		/// read-only combo box.
		/// </summary>
		internal override void DoClick()
		{
			ClickElement();
			RaiseClick();
		}
		internal override void ClickElement()
		{
			// Element clicks are skipped only for options of a read-only combo box.
			if (!this.IsComboBoxOption || !((RibbonComboBox)RibbonItem.Owner).ReadOnly)
				base.ClickElement();
		}
		internal override void DoubleClickElement()
		{
			base.DoubleClickElement();
			RaiseDoubleClick();
		}

		/// <summary>
		/// Buttons inside list items never take focus through this element.
		/// </summary>
		public override void OnGotFocus(EventArgs e)
		{
			if (!this.IsHostedInListItem)
				base.OnGotFocus(e);
		}

		internal override void OnHotChanged()
		{
			// The menu image cell is updated before the base handles the hot change.
			ProcessHotChanged();
			base.OnHotChanged();
		}

		#endregion

		#region Private methods and properties

		/// <summary>
		/// Detaches every child from the button and from each cell created so far, then clears all
		/// mode flags. The image and text elements become detached too, so every Setup…Mode method
		/// must add them back.
		/// </summary>
		private void ClearOldLayout()
		{
			_button.Children.Clear();
			if (_dockPanel != null)
				_dockPanel.Children.Clear();
			if (_descriptionCell != null)
				_descriptionCell.Children.Clear();
			if (_imageCell != null)
				_imageCell.Children.Clear();
			if (_textCell != null)
				_textCell.Children.Clear();
			if (_shortcutCell != null)
				_shortcutCell.Children.Clear();
			if (_rightPanel != null)
				_rightPanel.Children.Clear();

			IsStatusBarItem = false;
			IsAppMenuItem = false;
			IsAppSubMenuItem = false;
			IsComboBoxOption = false;
			IsMenuItem = false;
		}

		/// <summary>
		/// Status bar layout: the image sits directly in the button, followed by a cell holding the
		/// text.
		/// </summary>
		protected void SetupStatusBarItemMode()
		{
			ClearOldLayout();

			_textCell = new RowPanel();
			_button.Children.Add(_imageElement);
			_button.Children.Add(_textCell);
			_textCell.Children.Add(_textElement);

			IsStatusBarItem = true;
		}

		/// <summary>
		/// The image cell docks left and the arrow cell right before the text cell is added last
		/// with Fill. The image cell takes the current pressed state at once.
		/// </summary>
		protected void SetupAppMenuItemMode()
		{
			ClearOldLayout();

			_dockPanel = new DockPanel();
			_imageCell = new RowPanel();
			_textCell = new RowPanel();
			_arrowCell = new RowPanel();

			_button.Children.Add(_dockPanel);
			_dockPanel.AddChild(_imageCell, DockStyle.Left);
			_dockPanel.AddChild(_arrowCell, DockStyle.Right);
			_dockPanel.AddChild(_textCell, DockStyle.Fill);
			_imageCell.Children.Add(_imageElement);
			_textCell.Children.Add(_textElement);

			IsAppMenuItem = true;
			_imageCell.IsPressed = IsPressed;
			_imageElement.Visible = true;
		}

		/// <summary>
		/// Like the application menu layout, but the image sits in its own panel, and the label
		/// docks at the top above a description paragraph that fills the rest.
		/// </summary>
		protected void SetupAppSubMenuItemMode()
		{
			ClearOldLayout();

			_dockPanel = new DockPanel();
			_imagePanel = new RowPanel();
			_imageCell = new RowPanel();
			_textCell = new RowPanel();
			_descriptionCell = new RowPanel();
			_descriptionElement = new ParagraphElement();
			_arrowCell = new RowPanel();

			_button.Children.Add(_dockPanel);
			_dockPanel.AddChild(_imagePanel, DockStyle.Left);
			_dockPanel.AddChild(_arrowCell, DockStyle.Right);
			_dockPanel.AddChild(_textCell, DockStyle.Top);
			_dockPanel.AddChild(_descriptionCell, DockStyle.Fill);
			_imagePanel.Children.Add(_imageCell);
			_imageCell.Children.Add(_imageElement);
			_textCell.Children.Add(_textElement);
			_descriptionCell.Children.Add(_descriptionElement);

			IsAppSubMenuItem = true;
			_imageCell.IsPressed = IsPressed;
			_imageElement.Visible = true;
		}

		/// <summary>
		/// Combo box layout: the image cell docks left and the text cell fills the rest; there is
		/// no arrow or shortcut cell.
		/// </summary>
		protected void SetupComboBoxOptionMode()
		{
			ClearOldLayout();

			_dockPanel = new DockPanel();
			_imageCell = new RowPanel();
			_textCell = new RowPanel();

			_button.Children.Add(_dockPanel);
			_dockPanel.AddChild(_imageCell, DockStyle.Left);
			_dockPanel.AddChild(_textCell, DockStyle.Fill);
			_imageCell.Children.Add(_imageElement);
			_textCell.Children.Add(_textElement);

			_imageElement.Visible = true;
			IsComboBoxOption = true;
		}

		/// <summary>
		/// Menu layout with a right panel holding the shortcut and submenu arrow cells. The
		/// shortcut element exists only after this call, so shortcut values stored earlier are
		/// applied at its end.
		/// </summary>
		protected void SetupMenuItemMode()
		{
			ClearOldLayout();

			_dockPanel = new DockPanel();
			_rightPanel = new RowPanel();
			_imageCell = new RowPanel();
			_textCell = new RowPanel();
			_shortcutCell = new RowPanel();
			_shortcutElement = new TextElement();
			_arrowCell = new RowPanel();

			_button.Children.Add(_dockPanel);
			_dockPanel.AddChild(_imageCell, DockStyle.Left);
			_dockPanel.AddChild(_rightPanel, DockStyle.Right);
			_dockPanel.AddChild(_textCell, DockStyle.Fill);
			_imageCell.Children.Add(_imageElement);
			_textCell.Children.Add(_textElement);
			_rightPanel.Children.Add(_shortcutCell);
			_rightPanel.Children.Add(_arrowCell);
			_shortcutCell.Children.Add(_shortcutElement);

			IsMenuItem = true;
			_imageCell.IsPressed = IsPressed;
			_imageElement.Visible = true;
			UpdateShortcutText();
		}

		/// <summary>
		/// Does nothing unless the item is a RibbonButton. In a list item whose button is not
		/// selectable, the click goes to the parent list item instead. When selectable inside a
		/// drop-down form, KeepAlive is set around the handler; in all other cases the event is
		/// raised plainly.
		/// </summary>
		internal virtual void RaiseClick()
		{
			RibbonButton ribbonButton = RibbonItem as RibbonButton;
			if (ribbonButton == null)
				return;

			if (IsHostedInListItem && !ribbonButton.SelectableInListItem)
			{
				Parent.OnClick(EventArgs.Empty);
				return;
			}

			BasePopupForm form = HostDropDownForm;
			if (!ribbonButton.SelectableInListItem || form == null)
			{
				ribbonButton.RaiseClick();
				return;
			}

			form.KeepAlive = true;
			ribbonButton.RaiseClick();
			form.KeepAlive = false;
		}

		/// <summary>
		/// Same routing as RaiseClick, without the KeepAlive step.
		/// </summary>
		internal virtual void RaiseDoubleClick()
		{
			RibbonButton ribbonButton = RibbonItem as RibbonButton;
			if (ribbonButton == null)
				return;

			if (IsHostedInListItem && !ribbonButton.SelectableInListItem)
			{
				Parent.OnDoubleClick(EventArgs.Empty);
				return;
			}

			ribbonButton.RaiseDoubleClick();
		}

		/// <summary>
		/// Only has an effect in menu mode. The display string wins, then the formatted keys,
		/// otherwise the text is empty; for example, an empty display string with Keys.Control |
		/// Keys.S shows Util.FormatKeys of those keys.
		/// </summary>
		private void UpdateShortcutText()
		{
			if (_shortcutElement != null)
			{
				if (_shortcutKeyDisplayString.Length > 0)
					_shortcutElement.Text = _shortcutKeyDisplayString;
				else if (_shortcutKeys != Keys.None)
					_shortcutElement.Text = Util.FormatKeys(_shortcutKeys);
				else
					_shortcutElement.Text = String.Empty;
			}
		}

		/// <summary>
		/// Empty text hides both lines; otherwise the main line is shown and the second line only
		/// outside super image mode.
		/// </summary>
		private void UpdateHiddenMode(string text)
		{
			if (text.Length == 0)
			{
				_textElement.Visible = false;
				_text2Element.Visible = false;
			}
			else
			{
				_textElement.Visible = true;
				_text2Element.Visible = !SuperImageMode;
			}
		}

		/// <summary>
		/// Turning super image mode on unwraps the text and hides the second line; turning it off
		/// shows the second line only for vertical layout with non-empty text and flags a rewrap.
		/// Whenever the requested value is on, even unchanged, the main text takes the second
		/// line's style if that style is set.
		/// </summary>
		private void SetSuperImageMode(bool value)
		{
			if (value != SuperImageMode)
			{
				if (value)
				{
					UnwrapText();
					_text2Element.Visible = false;
					SuperImageMode = true;
				}
				else
				{
					_text2Element.Visible = VerticalLayout && (this._text.Length > 0);
					SuperImageMode = false;
					RewrapText();
				}
			}
			if (value && _text2Element.Style != null)
				_textElement.Style = _text2Element.Style;
		}

		#endregion
	}
}

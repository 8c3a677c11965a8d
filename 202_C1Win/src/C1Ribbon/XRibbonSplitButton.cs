/*
 * Builds and styles the element tree for a ribbon split button. The tree has a main button with an
 * image and text, a drop-down part with a second text line and an arrow, and a layout that changes
 * with the host: ribbon group, toolbar, QAT, status bar, menu, app menu or app submenu. Two
 * styling paths exist. ApplyStyleSet sets CustomMode and styles through an XStyleSet, while
 * ApplyTheme clears CustomMode and styles through a RibbonTheme. The parameterless UpdateStyles
 * chooses between them from the ribbon's CustomStyle flag while holding RibbonUtil.RibbonLock.
 * Four cached images (small, large and their pressed variants) are fetched from the shared item or
 * the ribbon's image lists, rescaled, and shown through the Image property, with the pressed pair
 * used while Checked. The Dispose* flags mark the cached images created here, so they are released
 * when replaced and in Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;

using C1.Framework;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Split-button element whose children are MainButton and the inherited DropDownButton; the
	/// Setup*Mode methods rearrange those children when the item is hosted in a menu-like container
	/// or the status bar.
	/// </summary>
	internal class XRibbonSplitButton : XRibbonDropDownBase
	{
		// ** fields

		protected DockPanel _dockPanel;
		/// <summary>
		/// _buttonDockPanel is created only by SetupAppSubMenuItemMode and lays out the image,
		/// label and description inside the main button; _dockPanel, declared just above, is
		/// created by the three menu setup modes and docks the drop-down to the right of the main
		/// button.
		/// </summary>
		protected DockPanel _buttonDockPanel;
		/// <summary>
		/// Created only by the status bar and menu setup modes; in group, toolbar and QAT layouts
		/// it stays null, which is why ProcessHotChanged and ProcessPressedChanged touch it only in
		/// menu modes.
		/// </summary>
		protected RowPanel _imageCell;
		/// <summary>
		/// Wraps the label in the status bar and menu layouts; ClearOldLayout tests it for null
		/// because group layouts never create it.
		/// </summary>
		protected RowPanel _textCell;
		/// <summary>
		/// Holds the description paragraph and exists only in app submenu mode.
		/// </summary>
		protected RowPanel _descriptionCell;
		/// <summary>
		/// Paragraph rebuilt from Description only when Description differs from _lastDescription,
		/// so unchanged text is not re-added on every style pass.
		/// </summary>
		protected ParagraphElement _descriptionElement;
		/// <summary>
		/// Holds the submenu arrow in the three menu modes.
		/// </summary>
		protected RowPanel _arrowCell;
		/// <summary>
		/// Starts hidden; the Image setter decides visibility from the image and the host.
		/// </summary>
		protected ImageElement _imageElement;
		/// <summary>
		/// Main label. In vertical layout it moves from index 1 of MainButton to index 0 of
		/// DropDownButton, and back again when vertical layout ends.
		/// </summary>
		protected AeroTextElement _textElement;
		/// <summary>
		/// Second text line: receives the wrapped remainder in vertical layout, or the whole label
		/// in SuperImageMode, where the main label is hidden.
		/// </summary>
		protected TextElement _text2Element;
		/// <summary>
		/// Drop-down arrow, returned by GetDropDownSpot. Theme styling sets its Image directly,
		/// while style-set styling clears Image and draws the glyph as a style back image.
		/// </summary>
		protected ImageElement _arrowElement;
		/// <summary>
		/// Row under the drop-down part that places the second text line beside the arrow;
		/// Initialize puts it at index 0 of DropDownButton.
		/// </summary>
		protected RowPanel _bottomCell;

		/// <summary>
		/// Receives clicks for the button part; Checked and the hot and pressed states used
		/// throughout styling are read from it.
		/// </summary>
		private RibbonSplitButtonElement _mainButton;
		/// <summary>
		/// Last description text written into _descriptionElement; it starts empty, so a blank
		/// Description never triggers a rebuild.
		/// </summary>
		private string _lastDescription = string.Empty;
		/// <summary>
		/// Unwrapped label text; the elements hold copies or wrapped pieces of it, and
		/// Util.WrapText and UnwrapText rebuild those pieces from here.
		/// </summary>
		private string _text = string.Empty;
		/// <summary>
		/// Menu pane set by CreateDropDownPane; EnumerateKeyTipElements reads its items, so the
		/// pane has to exist before key tips are enumerated.
		/// </summary>
		private XRibbonMenuPane _pane;
		private int _largeItemDropDownWidth;
		private int _maxDropDownItems;
		/// <summary>
		/// Cached normal small image: straight from the source when DisposeSmallImage is false, or
		/// an instance made here (resized, monochrome or color-picker adjusted) when the flag is
		/// true.
		/// </summary>
		private Image _smallImage;
		/// <summary>
		/// Cached normal large image; DisposeLargeImage marks whether it was created here.
		/// </summary>
		private Image _largeImage;
		/// <summary>
		/// Backing field for TextImageRelation; Overlay makes UpdateGroupSizing skip the
		/// text-beside-image layouts.
		/// </summary>
		private TextImageRelation _textImageRelation;
		/// <summary>
		/// True only after the setter has moved the label into the drop-down part; the setter never
		/// sets it while initializing or outside a group.
		/// </summary>
		private bool _verticalLayout;
		/// <summary>
		/// Pressed-state images, shown instead of the normal ones while Checked; they follow the
		/// same ownership flags as the normal pair.
		/// </summary>
		private Image _smallPressedImage;
		private Image _largePressedImage;

		// ** initialization

		internal XRibbonSplitButton(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
		}

		/// <summary>
		/// Builds the default group layout: MainButton holds [image, text] and DropDownButton holds
		/// [bottom cell [second text, arrow]]. The VerticalLayout setter depends on these child
		/// positions.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();

			// MainButton is created with this element as its owner before any child is added to
			// it.
			_mainButton = new RibbonSplitButtonElement(this);
			_imageElement = new ImageElement();
			_imageElement.Visible = false;
			// Label element; its constructor argument is passed as null.
			_textElement = new AeroTextElement(null);

			_arrowElement = new ImageElement();
			_text2Element = new TextElement();
			_bottomCell = new RowPanel();
			// The bottom cell goes in first, so it sits at index 0 until vertical layout inserts
			// the label ahead of it.
			DropDownButton.Children.Add(_bottomCell);

			// Image at index 0 and text at index 1; the VerticalLayout setter removes and
			// reinserts the text at index 1.
			MainButton.Children.Add(_imageElement);
			MainButton.Children.Add(_textElement);
			// Main part first, drop-down part second; AccChildren reports them in the same order.
			Children.Add(MainButton);
			Children.Add(DropDownButton);

			_bottomCell.Children.Add(_text2Element);
			_bottomCell.Children.Add(_arrowElement);
		}


		/// <summary>
		/// Releases only the cached images whose Dispose flag is set, clearing each flag and field
		/// first. Images taken directly from the shared item or an image list have no flag and are
		/// left alone. The base class is disposed last.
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

			if (DisposeSmallPressedImage)
			{
				DisposeSmallPressedImage = false;
				_smallPressedImage.Dispose();
				_smallPressedImage = null;
			}

			if (DisposeLargePressedImage)
			{
				DisposeLargePressedImage = false;
				_largePressedImage.Dispose();
				_largePressedImage = null;
			}

			base.Dispose();
		}
		internal override bool CanBeAddedToQat { get { return true; } }

		/// <summary>
		/// Popups stick to the side border only in the menu, app menu and app submenu modes.
		/// </summary>
		internal override bool StickPopupToSideBorder
		{
			get
			{
				return IsMenuItem || IsAppMenuItem || IsAppSubMenuItem;
			}
		}

		// ** ICustomRibbonItemInitializer
		internal override bool SupportsImageProperty()
		{
			return true;
		}
		internal override bool SupportsLargeImage()
		{
			// Every host supports an image, but the color picker variant gets no large image.
			return !IsColorPicker;
		}

		// ** accessibility support

		// overriden
		internal override void EnumerateKeyTipElements(List<IKeyTipOwner> list)
		{
			// Key tips come from the items of the drop-down pane, so _pane must already have been
			// set by CreateDropDownPane.
			RibbonUtil.EnumKeyTipElements(list, _pane.GetElements(ItemListType.Items));
		}

		// overriden
		protected override AccessibleRole AccRole
		{
			// Grouping role, because accessibility clients reach the two clickable parts through
			// AccChildren.
			get { return AccessibleRole.Grouping; }
		}

		protected override string AccName
		{
			get
			{
				string s = Text;
				// Uses the label without its hotkey prefix; an empty label falls back to the base
				// name.
				s = s.Length > 0 ? Util.RemoveHotKeyPrefix(s) : base.AccName;
				return s;
			}
		}

		// overriden
		protected override AccessibleStates AccState
		{
			// Clears the HasPopup bit from the state the base class reports; every other state bit
			// passes through.
			get { return base.AccState & (~AccessibleStates.HasPopup); }
		}

		// overriden
		protected override ArrayList AccChildren
		{
			// Creates a new list on each call: main button first, then the drop-down part.
			get { return new ArrayList { _mainButton, DropDownButton }; }
		}

		// overriden
		protected override string AccDefaultAction
		{
			// The container has no default action of its own, so the action string is empty and
			// DoAccDefaultAction does nothing.
			get { return string.Empty; }
		}

		// overriden
		protected override void DoAccDefaultAction()
		{
		}

		internal bool IsColorPicker
		{
			get
			{
				// True when the wrapped ribbon item reports the ColorPicker type code;
				// UpdateImages also gives color pickers their default-image treatment.
				return RibbonItem.TypeCode == RibbonItemTypeCode.ColorPicker;
			}
		}

		internal RibbonSplitButtonElement MainButton { get { return _mainButton; } }

		internal bool Checked
		{
			get { return _mainButton.Checked; }
			// The checked state lives on the main button, which style updates read through
			// MainButton.
			set { _mainButton.Checked = value; }
		}

		internal Image Image
		{
			get { return _imageElement.Image; }
			set
			{
				_imageElement.Image = value;
				// In menu and app-menu hosts the image element stays visible even when value is
				// null; elsewhere a null image hides it.
				_imageElement.Visible = value != null || IsHostedInMenu || IsHostedInAppMenu;
			}
		}

		internal RowPanel ImageCell
		{
			get { return _imageCell; }
		}

		/// <summary>
		/// The setter does nothing when the value is unchanged; otherwise it stores the text and
		/// routes it to the elements that match the current mode.
		/// </summary>
		internal string Text
		{
			get { return _text; }
			set
			{
				if (_text != value)
				{
					_text = value;
					// In SuperImageMode the label is drawn only by the second text line, so the
					// whole text goes there.
					if (SuperImageMode)
					{
						_text2Element.Text = value;
					}
					else
					{
						// Otherwise the main label gets the full text and the second line is
						// cleared; in vertical layout RewrapText then schedules the split for the
						// next Layout or Render.
						_textElement.Text = value;
						_text2Element.Text = string.Empty;
						RewrapText();
					}
					// Runs after any text change, in both modes.
					UpdateControlLayout();
				}
			}
		}

		internal Image SmallImage{ get{ return _smallImage; } }
		internal Image LargeImage{ get{ return _largeImage; } }
		internal Image SmallPressedImage { get { return _smallPressedImage; } }
		internal Image LargePressedImage { get { return _largePressedImage; } }

		/// <summary>
		/// A change re-runs group sizing and layout only inside a ribbon group; in other hosts the
		/// value is just stored and takes effect on the next style pass.
		/// </summary>
		internal override TextImageRelation TextImageRelation
		{
			get { return _textImageRelation; }
			set
			{
				if (_textImageRelation != value)
				{
					_textImageRelation = value;
					if (IsHostedInGroup)
					{
						UpdateGroupSizing(GroupSizing);
						UpdateControlLayout();
					}
				}
			}
		}

		/// <summary>
		/// Moves the label between the main button and the drop-down part. Turning it off always
		/// applies; turning it on applies only inside a group and outside item initialization, so a
		/// refused request leaves _verticalLayout false and a later call retries.
		/// </summary>
		internal override bool VerticalLayout
		{
			get { return _verticalLayout; }
			set
			{
				if (VerticalLayout != value)
				{
					if (!value)
					{
						// UnwrapText runs before the move so that the main label carries the whole
						// text again when it returns to the main button.
						UnwrapText();
						// Index 0 of the drop-down part holds the label in vertical layout,
						// because the insert below put it ahead of the bottom cell.
						DropDownButton.Children.RemoveAt(0);
						MainButton.Children.Insert(1, _textElement);
						DropDownButton.Orientation = Orientation.Horizontal;
						Orientation = Orientation.Horizontal;
						_verticalLayout = false;
					}
					else
					{
						if (!RibbonItem.Initializing)
						{
							if (IsHostedInGroup)
							{
								// The wrap is scheduled before the label moves; the split itself
								// needs a Graphics object and happens in Layout or Render.
								NeedWrapText = true;
								// Index 1 of MainButton is the label in the group tree built by
								// Initialize, behind the image at index 0.
								MainButton.Children.RemoveAt(1);
								DropDownButton.Children.Insert(0, _textElement);
								DropDownButton.Orientation = Orientation.Vertical;
								Orientation = Orientation.Vertical;
								_verticalLayout = true;
							}
						
						}
					}
				}
			}
		}

		/// <summary>
		/// Only sets NeedWrapText. Util.WrapText later splits _text over the two labels, and
		/// nothing is scheduled outside vertical layout or in SuperImageMode.
		/// </summary>
		internal void RewrapText()
		{
			if (VerticalLayout && !SuperImageMode)
			{
				NeedWrapText = true;
			}
		}

		/// <summary>
		/// If a wrap is still pending, clearing the flag is all that is done. Otherwise, in
		/// vertical non-super mode, the split is undone: the main label gets the full text and the
		/// second line is emptied.
		/// </summary>
		internal void UnwrapText()
		{
			if (NeedWrapText)
			{
				NeedWrapText = false;
			}
			else if (VerticalLayout && !SuperImageMode)
			{
				_textElement.Text = _text;
				_text2Element.Text = string.Empty;
			}
		}

		internal int LargeItemDropDownWidth
		{
			get { return _largeItemDropDownWidth; }
			set { _largeItemDropDownWidth = value; }
		}

		internal int MaxDropDownItems
		{
			get { return _maxDropDownItems; }
			set { _maxDropDownItems = value; }
		}

		internal void UpdateStyles()
		{
			// Without a ribbon control there is nothing to style, so the method returns without
			// taking the lock.
			IRibbonControl ribbon = RibbonItem.RibbonControl;
			if (ribbon != null)
			{
				// PerfEnter, PerfTick and PerfLeave bracket the locked section with the same
				// counter id.
				RibbonUtil.PerfEnter(14);
				// Style rebuilding runs under the shared ribbon lock, so it cannot interleave with
				// other code that holds RibbonUtil.RibbonLock.
				lock (RibbonUtil.RibbonLock)
				{
					RibbonUtil.PerfTick(14);

					// A ribbon with CustomStyle is styled from its XStyleSet; otherwise the global
					// theme is used, and a null theme leaves the styles unchanged.
					if (ribbon.CustomStyle)
					{
						UpdateStyles(ribbon.XStyleSet);
					}
					else
					{
						// global theme
						RibbonTheme theme = ribbon.Theme;
						if (theme != null)
						{
							UpdateStyles(theme);
						}
					}
				}
				RibbonUtil.PerfLeave(14);
			}
		}

		internal override string GetItemKeyLabel()
		{
			// Key tips are labelled with the raw text, hotkey prefix included.
			return Text;
		}

		internal override XRibbonDropDownPane CreateDropDownPane()
		{
			// The pane is kept so that key tip enumeration can reach its items later.
			_pane = new XRibbonMenuPane(this);
			return _pane;
		}

		internal override BasePopupForm CreatePopupForm()
		{
			BasePopupForm form;
			// Items hosted in the app menu get the app-submenu popup form; every other host gets
			// the plain menu popup form.
			if (IsHostedInAppMenu)
			{
				form = new AppSubMenuPopupForm(this);
			}
			else
			{
				form = new MenuPopupForm(this);
			}
			return form;
		}

		/// <summary>
		/// Refreshes the pressed small image. It returns true in CustomMode or when the image
		/// appeared or vanished (null to non-null or back), without showing anything. Otherwise it
		/// shows the refreshed image as the host requires and returns false.
		/// </summary>
		private bool UpdatePressedSmallImage()
		{
			if (CustomMode)
			{
				return(true);
			}
			Image oldValue = _smallPressedImage;
			// A flagged old image is disposed before the refetch; oldValue is kept only for the
			// null comparison below.
			if(DisposeSmallPressedImage)
			{
				DisposeSmallPressedImage = false;
				oldValue.Dispose();
				_smallPressedImage = null;
			}
			_smallPressedImage = GetSourceSmallPressedImage(null, StyleImagePalette.RibbonItem);
			// Example: no pressed small image before and one now, so the presence differs and the
			// method returns true at once.
			if ((oldValue != null) != (_smallPressedImage != null))
			{
				return (true);
			}
			if (IsHostedInGroup)
			{
				// Medium sizing is read from the MediumToCG bit, and LargeImageOnly support
				// overrides it to false.
				bool mediumImage = ((GroupSizing & GroupSizing.MediumToCG) != 0);
				if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
				{
					mediumImage = false;
				}
				// The small pressed image is shown when there is no large one, or when a small one
				// exists and medium sizing is on; any other case is left to
				// UpdatePressedLargeImage.
				if(_largePressedImage == null || (_smallPressedImage != null && mediumImage))
				{
					SwitchToSmallPressedImage();
				}
			}
			else if (IsAppMenuItem || IsAppSubMenuItem)
			{
				// App menu items fall back to the small pressed image only when there is no large
				// one.
				if(_largePressedImage == null)
				{
					Image = _smallPressedImage;
				}
			}
			else
			{
				// Toolbar, QAT, status bar and menu hosts always show the small variant.
				SwitchToSmallPressedImage();
			}
			return (false);
		}

		/// <summary>
		/// While Checked, the pressed small image is refreshed first, and a true result from it is
		/// passed straight back. The normal small image is then refreshed too, so it is current
		/// once the item is unchecked.
		/// </summary>
		internal override bool UpdateSmallImage()
		{
			if (Checked)
			{
				if (UpdatePressedSmallImage())
				{
					return(true);
				}
			}
			// In CustomMode the caller gets true and the cached image is not touched.
			if (CustomMode)
			{
				return(true);
			}
			Image oldValue = _smallImage;
			if(DisposeSmallImage)
			{
				DisposeSmallImage = false;
				oldValue.Dispose();
				_smallImage = null;
			}
			_smallImage = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);
			// Returns true when the image appeared or disappeared, for example when a small image
			// is removed and _smallImage turns null.
			if ((oldValue != null) != (_smallImage != null))
			{
				return(true);
			}
			if (IsHostedInGroup)
			{
				bool mediumImage = ((GroupSizing & GroupSizing.MediumToCG) != 0);
				if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
				{
					mediumImage = false;
				}
				// SwitchToSmallImage itself switches to the pressed variant while Checked.
				if(_largeImage == null || (_smallImage != null && mediumImage))
				{
					SwitchToSmallImage();
				}
			}
			else if (IsAppMenuItem || IsAppSubMenuItem)
			{
				if(_largeImage == null)
				{
					Image = _smallImage;
				}
			}
			else
			{
				SwitchToSmallImage();
			}
			return(false);
		}

		/// <summary>
		/// Mirror of UpdatePressedSmallImage for the large pressed image. Inside a group it returns
		/// true instead of switching when SuperImageMode or a super-large pressed image is
		/// involved.
		/// </summary>
		private bool UpdatePressedLargeImage()
		{
			if (CustomMode)
			{
				return(true);
			}
			Image oldValue = _largePressedImage;
			if(DisposeLargePressedImage)
			{
				DisposeLargePressedImage = false;
				oldValue.Dispose();
				_largePressedImage = null;
			}
			_largePressedImage = GetSourceLargePressedImage(null, StyleImagePalette.RibbonItem);
			if ((oldValue != null) != (_largePressedImage != null))
			{
				return (true);
			}
			if (IsHostedInGroup)
			{
				bool mediumImage = ((GroupSizing & GroupSizing.MediumToCG) != 0);
				if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
				{
					mediumImage = false;
				}
				// Large is chosen when there is no small pressed image, or when medium sizing is
				// off.
				if(_largePressedImage != null && (_smallPressedImage == null || mediumImage == false))
				{
					// Super-sized images and SuperImageMode are not resized by
					// SwitchToLargePressedImage; the method returns true and leaves them alone.
					if(SuperImageMode)
					{
						return(true);
					}
					if(SuperLargePressedImage)
					{
						return(true);
					}
					SwitchToLargePressedImage();
				}
			}
			else if (IsAppMenuItem || IsAppSubMenuItem)
			{
				// App menu items show the large pressed image whenever one exists.
				if (_largePressedImage != null)
				{
					Image = _largePressedImage;
				}
			}
			else
			{
				// Other hosts show only small images; a small pressed image created here is
				// disposed, fetched again and shown, so it follows the new large source.
				if (DisposeSmallPressedImage)
				{
					DisposeSmallPressedImage = false;
					_smallPressedImage.Dispose();
					_smallPressedImage = null;
					_smallPressedImage = GetSourceSmallPressedImage(null, StyleImagePalette.RibbonItem);
					SwitchToSmallPressedImage();
				}
			}
			return (false);
		}

		/// <summary>
		/// Same flow as UpdateSmallImage for the large image: the pressed variant is refreshed
		/// first while Checked, then the normal large image is fetched and applied according to the
		/// host.
		/// </summary>
		internal override bool UpdateLargeImage()
		{
			if (Checked)
			{
				if (UpdatePressedLargeImage())
				{
					return(true);
				}
			}
			if (CustomMode)
			{
				return(true);
			}
			Image oldValue = _largeImage;
			if(DisposeLargeImage)
			{
				DisposeLargeImage = false;
				oldValue.Dispose();
				_largeImage = null;
			}
			// The third argument is true when the item sits in any app-menu form: app menu, app
			// submenu or the whole app-menu form.
			_largeImage = GetSourceLargeImage(null, StyleImagePalette.RibbonItem,
				IsHostedInAppMenu || IsHostedInAppSubMenu || IsHostedInAppMenuWholeForm);
			if ((oldValue != null) != (_largeImage != null))
			{
				return (true);
			}
			if (IsHostedInGroup)
			{
				bool mediumImage = ((GroupSizing & GroupSizing.MediumToCG) != 0);
				if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
				{
					mediumImage = false;
				}
				// Example: large and small images exist and MediumToCG is clear, so mediumImage is
				// false and the large image is shown unless a super mode returns first.
				if(_largeImage != null && (_smallImage == null || mediumImage == false))
				{
					if(SuperImageMode)
					{
						return(true);
					}
					if(SuperLargeImage)
					{
						return(true);
					}
					SwitchToLargeImage();
				}
			}
			else if (IsAppMenuItem || IsAppSubMenuItem)
			{
				if (_largeImage != null)
				{
					Image = _largeImage;
				}
			}
			else
			{
				// In other hosts a change of the large source can also change a small image
				// derived from it, so a small image created here is rebuilt and shown.
				if (DisposeSmallImage)
				{
					DisposeSmallImage = false;
					_smallImage.Dispose();
					_smallImage = null;
					_smallImage = GetSourceSmallImage(null, StyleImagePalette.RibbonItem);
					SwitchToSmallImage();
				}
			}
			return(false);
		}

		/// <summary>
		/// Shows the small image at the scaled small size, switching to the pressed variant while
		/// Checked. A wrongly sized image is replaced by a resized copy; with no small image the
		/// large one is resized, or shared when it already has the small size.
		/// </summary>
		internal override void SwitchToSmallImage()
		{
			if (Checked)
			{
				SwitchToSmallPressedImage();
				return;
			}
			int size = Util.Scale(RibbonConst.RibbonItem_SmallImageSize);
			if (_smallImage != null)
			{
				int width = _smallImage.Width;
				int height = _smallImage.Height;
				// Resizing happens when either side differs, so a non-square image ends up square
				// at size×size.
				if ((width != size) || (height != size))
				{
					Image img = _smallImage;
					_smallImage = ResizeImage(img, width, height, size, size);
					// The old instance is disposed only if it was created here; the new copy
					// always is, so the flag is set to true.
					if (DisposeSmallImage)
					{
						img.Dispose();
					}
					DisposeSmallImage = true;
				}
			}
			else
			{
				if (_largeImage != null)
				{
					int width = _largeImage.Width;
					int height = _largeImage.Height;
					if ((width != size) || (height != size))
					{
						// A small image derived from the large one is a new instance, so it is
						// flagged for disposal.
						_smallImage = ResizeImage(_largeImage, width, height, size, size);
						DisposeSmallImage = true;
					}
					else
					{
						// Same-sized large image: both fields share one object and
						// DisposeSmallImage stays unchanged.
						_smallImage = _largeImage;
					}
				}
			}
			// Can be null when neither image exists, which hides the image element outside menu
			// hosts.
			Image = _smallImage;
		}

		/// <summary>
		/// Large counterpart of SwitchToSmallImage without the fallback: with no large image, Image
		/// becomes null.
		/// </summary>
		internal void SwitchToLargeImage()
		{
			if (Checked)
			{
				SwitchToLargePressedImage();
				return;
			}
			int size = Util.Scale(RibbonConst.RibbonItem_LargeImageSize);
			if (_largeImage != null)
			{
				int width = _largeImage.Width;
				int height = _largeImage.Height;
				if ((width != size) || (height != size))
				{
					Image img = _largeImage;
					_largeImage = ResizeImage(img, width, height, size, size);
					if (DisposeLargeImage)
					{
						img.Dispose();
					}
					DisposeLargeImage = true;
				}
			}
			Image = _largeImage;
		}

		/// <summary>
		/// Lays out the item inside a group from a style set, in one of three ways. The first puts
		/// text beside or under any image when the relation is not Overlay. The second is a large
		/// layout with the label in the drop-down part. The third is a small row, where the label
		/// can move into the tooltip.
		/// </summary>
		internal override bool UpdateGroupSizing(GroupSizing sizing, XStyleSet xss)
		{
			bool mediumImage = ((sizing & GroupSizing.MediumToCG) != 0);
			if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
			{
				mediumImage = false;
			}
			// A tooltip that only copied the label is cleared, so each pass decides again whether
			// the label belongs there.
			if (LabelInToolTip)
			{
				ToolTip = string.Empty;
				LabelInToolTip = false;
			}
			RibbonStyle rs = xss.RibbonStyle;
			if (TextImageRelation != TextImageRelation.Overlay)
			{
				if ((LargeImage != null || SmallImage != null))
				{
					// The first layout applies unless a small image exists, SmallToCG is set and
					// SupportedGroupSizing is zero; that combination falls through to the compact
					// small row.
					if (SmallImage == null || ((sizing & GroupSizing.SmallToCG) == 0 ||
						SupportedGroupSizing != 0))
					{
						VerticalLayout = false;
						SetFlags(ElementFlags.NotFlippedImgRtl, true);
						// Marks this element dirty before the layout change below.
						base.SetDirty(true, true);
						// ImageBeforeText gives a horizontal small split with the main label; any
						// other non-Overlay relation gives a vertical stack with the label on the
						// second line.
						if (TextImageRelation == TextImageRelation.ImageBeforeText)
						{
							Orientation = Orientation.Horizontal;
							_textElement.Style = xss[XCommonStyles.NormalText];
							_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
							_textElement.Visible = true;
							_text2Element.Visible = false;
							Style = xss[XElementStyles.SmallSplit];
							MainButton.Style = xss[XElementStyles.SmallSplitButton];
							DropDownButton.Style = xss[XElementStyles.SmallSplitDropDown];
						}
						else
						{
							Orientation = Orientation.Vertical;
							// The second line takes the full unwrapped text, and the main label is
							// hidden.
							_text2Element.Text = _text;
							_text2Element.Style = xss[XCommonStyles.NormalText];
							_text2Element.Height = _text2Element.Style.InflateHeight(xss.TextFontHeight);
							_text2Element.Visible = true;
							_textElement.Visible = false;
							Style = xss[XElementStyles.LargeSplit];
							MainButton.Style = xss[XElementStyles.VerticalSplitButton];
							DropDownButton.Style = xss[XElementStyles.VerticalSplitDropDown];
						}
						_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.ImageCenterRtl : XCommonStyles.ImageCenter];
						if (LargeImage != null)
						{
							// Same large-or-small rule as the image refresh: large unless a small
							// image exists and medium sizing is on.
							if (SmallImage == null || mediumImage == false)
							{
								int size = Util.Scale(RibbonConst.RibbonItem_LargeImageSize);
								_imageElement.Size = _imageElement.Style.Inflate(size, size);
								SwitchToLargeImage();
							}
							else
							{
								int size = Util.Scale(RibbonConst.RibbonItem_SmallImageSize);
								_imageElement.Size = _imageElement.Style.Inflate(size, size);
								SwitchToSmallImage();
							}
						}
						else
						{
							int size = Util.Scale(RibbonConst.RibbonItem_SmallImageSize);
							_imageElement.Size = _imageElement.Style.Inflate(size, size);
							SwitchToSmallImage();
						}
						return true;
					}
				}
			}
			if (LargeImage != null)
			{
				if (SmallImage == null || mediumImage == false)
				{
					// Setting VerticalLayout moves the label under the drop-down part, where it
					// wraps over two lines.
					VerticalLayout = true;
					Height = rs.ConstSet[StyleConst.LargeItemHeight];
					_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.ImageCenterRtl : XCommonStyles.ImageCenter];
					int size = Util.Scale(RibbonConst.RibbonItem_LargeImageSize);
					_imageElement.Size = _imageElement.Style.Inflate(size, size);
					SwitchToLargeImage();
					Style = xss[XElementStyles.LargeSplit];
					MainButton.Style = xss[XElementStyles.LargeSplitButton];
					// Cloned because its bottom padding is changed below; changing the indexed
					// style directly would change the entry held in the style set.
					C1.Framework.Style outerDropDown = xss[XElementStyles.LargeSplitDropDown].Clone();
					int textHeight = _imageElement.Style.InflateHeight(size);
					textHeight = MainButton.Style.InflateHeight(textHeight);
					// Bottom padding fills the rest of the item height. With hypothetical values
					// of item height 66, font height 13 and an inflated image height of 38, the
					// result is 66 − 26 − 38 − 1 = 1.
					textHeight = (rs.ConstSet[StyleConst.LargeItemHeight] - xss.TextFontHeight * 2) - textHeight - 1;
					outerDropDown.Padding = new Thickness(
						outerDropDown.Padding.Left, outerDropDown.Padding.Top,
						outerDropDown.Padding.Right, textHeight);
					DropDownButton.Style = outerDropDown;
					_textElement.Style = xss[XCommonStyles.CenteredText];
					_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
					_text2Element.Style = xss[XCommonStyles.CenteredText];
					_text2Element.Height = _text2Element.Style.InflateHeight(xss.TextFontHeight);
					_textElement.Visible = true;
					_text2Element.Visible = true;
					return true;
				}
			}
			VerticalLayout = false;
			Height = rs.ConstSet[StyleConst.SmallItemHeight];
			Style = xss[XElementStyles.SmallSplit];
			MainButton.Style = xss[XElementStyles.SmallSplitButton];
			DropDownButton.Style = xss[XElementStyles.SmallSplitDropDown];
			// The label stays visible unless a small image exists, SmallToCG is set and
			// SupportedGroupSizing is zero.
			if (((sizing & GroupSizing.SmallToCG) == 0 || SmallImage == null ||
				SupportedGroupSizing != 0))
			{
				_textElement.Style = xss[XCommonStyles.NormalText];
				_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
				_textElement.Visible = true;
			}
			else
			{
				_textElement.Visible = false;
				// The label moves into the tooltip only when no tooltip is set, so a tooltip set
				// elsewhere is kept.
				if (ToolTip.Length == 0)
				{
					ToolTip = Util.RemoveHotKeyPrefix(Text);
					LabelInToolTip = true;
				}
			}
			_text2Element.Visible = false;
			// The compact row uses the menu image style, not the centered one used by the larger
			// layouts.
			_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.MenuImageRtl : XCommonStyles.MenuImage];
			int size2 = Util.Scale(RibbonConst.RibbonItem_SmallImageSize);
			_imageElement.Size = _imageElement.Style.Inflate(size2, size2);
			SwitchToSmallImage();
			return true;
		}

		/// <summary>
		/// Fills the dynamic style named by ds.Name from the current state (dropped down, checked,
		/// hot, pressed, enabled) and the host. It returns true for every listed name and false for
		/// any other name. A branch that matches no state leaves that property unchanged.
		/// </summary>
		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet theme = rs.ColorSet;
			string s = ds.Name;
			switch (s)
			{
			case "LargeSplit":
			case "SmallSplit":
				// Precedence is dropped down, then checked (hot or not on the main button), then
				// hot; an idle item keeps its current background.
				if (IsDroppedDown)
				{
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
		        }
				else if (Checked)
				{
		            ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(
                        (MainButton.IsHot) ? StyleBrush.ToggledButtonHot : StyleBrush.Toggled);
		        }
				else if (IsHot)
				{
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
				}
				return true;

			// Same precedence as the group split above, using the toolbar brushes.
			case "ToolBarSplit":
				if (IsDroppedDown)
				{
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ToolBarPressed);
				}
				else if (Checked)
				{
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(MainButton.IsHot ?
                        StyleBrush.ToolBarToggledButtonHot : StyleBrush.ToolBarToggled);
				}
				else if (IsHot)
				{
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ToolBarHot);
				}
				return true;

			// The status bar outer style changes only while dropped down.
			case "StatusSplit":
				if (IsDroppedDown)
				{
					ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.StatusBarPressedItem);
				}
				return true;

			// Main-button border for the large and vertical layouts. One side of the ThickScale
			// argument is 0, and the drop-down styles below leave out the opposite side. A pressed
			// main button drops its border completely.
			case "LargeSplitButton":
			case "VerticalSplitButton":
				if (IsDroppedDown == false && IsEnabled)
				{
					ds.Border = Util.ThickScale(1, 1, 1, 0);
					if (MainButton.IsPressed)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
						ds.Border = Thickness.Empty;
					}
					else if (MainButton.IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					else if (Checked) 
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Toggled);
					}
					else if (IsHot)
					{
						// Hot on the item but not on either part: the group or form background is
						// shown according to HostedInGroup.
						if (HostedInGroup())
						{
							ds.BackBrushProvider = theme.GetBrushProvider(StyleColor.TabBackground);
						}
						else
						{
							ds.BackBrushProvider = theme.GetBrushProvider(StyleColor.FormBackground);
						}
					}
				}
				return true;

			case "SmallSplitButton":
				if (IsDroppedDown == false && IsEnabled)
				{
					// Small main button: it has a border of its own, with the side that ThickScale
					// gets as 0 left off, and a brush chosen by pressed, hot, checked, then hot
					// item.
					ds.Border = Util.ThickScale(1, 1, 0, 1);
					if (MainButton.IsPressed)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Pressed);
						ds.Border = Thickness.Empty;
					}
					else if (MainButton.IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					else if (Checked)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Toggled);
					}
					else if (IsHot)
					{
						if (HostedInGroup())
						{
							ds.BackBrushProvider = theme.GetBrushProvider(StyleColor.TabBackground);
						}
						else
						{
							ds.BackBrushProvider = theme.GetBrushProvider(StyleColor.FormBackground);
						}
					}
				}
				return true;

			case "ToolBarSplitButton":
				if (IsDroppedDown == false && IsEnabled)
				{
					ds.Border = Util.ThickScale(1, 1, 0, 1);
					if (MainButton.IsPressed)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ToolBarPressed);
						ds.Border = Thickness.Empty;
					}
					else if (MainButton.IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ToolBarHot);
					}
					else if (Checked)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ToolBarToggled);
					}
					else if (IsHot)
					{
						ds.BackBrushProvider = theme.GetBrushProvider(StyleColor.FormBackground);
					}
				}
				return true;

			// Pressed and checked share one status bar brush; hot is used only when neither
			// applies.
			case "StatusSplitButton":
				if (IsDroppedDown == false && IsEnabled)
				{
					if (MainButton.IsPressed || Checked)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.StatusBarPressedItem);
					}
					else if (MainButton.IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.StatusBarHotItem);
					}
				}
				return true;

			case "LargeSplitDropDown":
			case "VerticalSplitDropDown":
				if (IsDroppedDown == false && IsEnabled)
				{
					// Drop-down border for the large layouts; a checked or hot item colors the
					// idle drop-down part too.
					ds.Border = Util.ThickScale(1, 0, 1, 1);
					if (DropDownButton.IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					else
					{
						if (IsHot || Checked)
						{
							if (HostedInGroup())
							{
								ds.BackBrushProvider = theme.GetBrushProvider(StyleColor.TabBackground);
							}
							else
							{
								ds.BackBrushProvider = theme.GetBrushProvider(StyleColor.FormBackground);
							}
						}
					}
				}
				return true;

			case "ToolBarSplitDropDown":
				if (IsDroppedDown == false && IsEnabled)
				{
					ds.Border = Util.ThickScale(0, 1, 1, 1);
					if (DropDownButton.IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.ToolBarHot);
					}
					else
					{
						if (IsHot || Checked)
						{
							ds.BackBrushProvider = theme.GetBrushProvider(StyleColor.FormBackground);
						}
					}
				}
				return true;

			case "SmallSplitDropDown":
				if (IsDroppedDown == false && IsEnabled)
				{
					ds.Border = Util.ThickScale(0, 1, 1, 1);
					if (DropDownButton.IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.Hot);
					}
					else
					{
						if (IsHot || Checked)
						{
							if (HostedInGroup())
							{
								ds.BackBrushProvider = theme.GetBrushProvider(StyleColor.TabBackground);
							}
							else
							{
								ds.BackBrushProvider = theme.GetBrushProvider(StyleColor.FormBackground);
							}
						}
					}
				}
				return true;

			case "StatusSplitDropDown":
				if (IsDroppedDown == false && IsEnabled)
				{
					if (DropDownButton.IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.StatusBarHotItem);
					}
				}
				return true;

			case "MenuSplit":
				// App-menu whole-form items use the app-menu brushes; any other menu uses the
				// drop-down brushes.
				if (IsHostedInAppMenuWholeForm)
				{
					if (IsDroppedDown)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppMenuPressedItem);
					}
					else if (IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.AppMenuHotItem);
					}
				}
				else
				{
					if (IsDroppedDown)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownPressedItem);
					}
					else if (IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownHotItem);
					}
				}
				return true;

			// Checked menu item: without an image the cell shows a colored check mark glyph, and
			// with an image it gets a bordered check-box background behind the image.
			case "MenuToggleImageCell":
				if (Checked)
				{
					if (_imageElement.Image == null)
					{
						ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.MenuCheckMark,
							theme[StyleColor.MenuCheckMark], false);
					}
					else
					{
						ds.Border = Util.ThickScale(1);
						ds.BorderBrush = theme.GetBrush(StyleColor.MenuCheckBoxBorder);
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.MenuCheckBox);
					}
				}
				return true;

			case "MenuSplitDropDown":
				if (IsDroppedDown == false && IsEnabled)
				{
					ds.Border = Util.ThickScale(0, 1, 1, 1);
					if (DropDownButton.IsHot)
					{
						ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.DropDownHotItem);
					}
					else
					{
						ds.BackBrushProvider = theme.GetBrushProvider(StyleColor.DropDownBackground);
					}
				}
				return true;

			case "SubmenuArrowElement":
				StyleColor fgColor;
				// The arrow color comes first from enabled and dropped-down state. App-menu items
				// then use the whole item's hot state, while other menus use the drop-down part's
				// hot state.
				if (IsHostedInAppMenuWholeForm)
				{
					if (IsEnabled == false)
					{
						fgColor = StyleColor.AppMenuDisabledSubmenuArrow;
					}
					else if (IsDroppedDown)
					{
						fgColor = StyleColor.AppMenuPressedSubmenuArrow;
					}
					else if (IsHot)
					{
						fgColor = StyleColor.AppMenuHotSubmenuArrow;
					}
					else
					{
						fgColor = StyleColor.AppMenuSubmenuArrow;
					}
				}
				else
				{
					if (IsEnabled == false)
					{
						fgColor = StyleColor.DisabledSubmenuArrow;
					}
					else if (IsDroppedDown)
					{
						fgColor = StyleColor.PressedSubmenuArrow;
					}
					else if (DropDownButton.IsHot)
					{
						fgColor = StyleColor.HotSubmenuArrow;
					}
					else
					{
						fgColor = StyleColor.SubmenuArrow;
					}
				}
				// ds.RightToLeft is passed to the glyph lookup, unlike the down-arrow cases, which
				// pass false.
				ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SubmenuArrow, theme[fgColor], ds.RightToLeft);
				return true;

			case "BoldText":
				if (IsEnabled == false)
				{
					ds.ForeColor = theme[StyleColor.DropDownDisabledText];
				}
				else if (IsDroppedDown)
				{
					ds.ForeColor = theme[StyleColor.DropDownPressedText];
				}
				else if (DropDownButton.IsHot)
				{
					ds.ForeColor = theme[StyleColor.DropDownHotText];
				}
				else
				{
					ds.ForeColor = theme[StyleColor.MenuBoldText];
				}
				return true;


			// Label and description share one color rule, split by whether the item sits in the
			// app-menu whole form.
			case "LabelText":
			case "DescriptionElement":
				if (IsHostedInAppMenuWholeForm)
				{
					if (IsEnabled == false)
					{
						ds.ForeColor = theme[StyleColor.AppMenuItemDisabledText];
					}
					else if (IsDroppedDown)
					{
						ds.ForeColor = theme[StyleColor.AppMenuItemPressedText];
					}
					else if (IsHot)
					{
						ds.ForeColor = theme[StyleColor.AppMenuItemHotText];
					}
					else
					{
						ds.ForeColor = theme[StyleColor.AppMenuItemText];
					}
				}
				else
				{
					if (IsEnabled == false)
					{
						ds.ForeColor = theme[StyleColor.DropDownDisabledText];
					}
					else if (IsDroppedDown)
					{
						ds.ForeColor = theme[StyleColor.DropDownPressedText];
					}
					else if (DropDownButton.IsHot)
					{
						ds.ForeColor = theme[StyleColor.DropDownHotText];
					}
					else
					{
						ds.ForeColor = theme[StyleColor.DropDownText];
					}
				}
				return true;

			case "OuterText":
			case "OuterTextWithHotKey":
				if (IsEnabled == false)
				{
					ds.ForeColor = theme[StyleColor.StatusBarDisabledText];
				}
				else if (IsDroppedDown || MainButton.IsPressed || Checked)
				{
					ds.ForeColor = theme[StyleColor.StatusBarPressedText];
				}
				else if (MainButton.IsHot)
				{
					ds.ForeColor = theme[StyleColor.StatusBarHotText];
				}
				else
				{
					ds.ForeColor = theme[StyleColor.StatusBarText];
				}
				return true;

			case "CenteredText":
			case "NormalText":
				// In vertical layout the label lives inside the drop-down part, so hot is read
				// from that part; pressed and toggled colors apply only to the horizontal layout.
				bool horizontal = (Orientation == Orientation.Horizontal);
				if (IsEnabled == false)
				{
					ds.ForeColor = theme[StyleColor.DisabledText];
				}
				else if (IsDroppedDown || (horizontal && MainButton.IsPressed))
				{
					ds.ForeColor = theme[StyleColor.PressedText];
				}
				else if ((horizontal && MainButton.IsHot)
					|| (!horizontal && DropDownButton.IsHot))
				{
					ds.ForeColor = theme[StyleColor.HotText];
				}
				else if (horizontal && Checked)
				{
					ds.ForeColor = theme[StyleColor.ToggledText];
				}
				else
				{
					ds.ForeColor = theme[StyleColor.Text];
				}
				return true;

			case "ConfigText":
				if (IsEnabled == false)
				{
					ds.ForeColor = theme[StyleColor.ToolBarDisabledText];
				}
				else if (IsDroppedDown || MainButton.IsPressed)
				{
					ds.ForeColor = theme[StyleColor.ToolBarPressedText];
				}
				else if (MainButton.IsHot)
				{
					ds.ForeColor = theme[StyleColor.ToolBarHotText];
				}
				else if (Checked)
				{
					ds.ForeColor = theme[StyleColor.ToolBarToggledText];
				}
				else
				{
					ds.ForeColor = theme[StyleColor.ToolBarText];
				}
				return true;

			case "QatText":
				if (IsEnabled == false)
				{
					// Inside the shevron the general text colors are used; elsewhere the toolbar
					// text colors.
					ds.ForeColor = theme[IsHostedInShevron ? StyleColor.DisabledText
															: StyleColor.ToolBarDisabledText];
				}
				else if (IsDroppedDown || MainButton.IsPressed)
				{
					ds.ForeColor = theme[StyleColor.PressedText];
				}
				else if (MainButton.IsHot)
				{
					ds.ForeColor = theme[StyleColor.HotText];
				}
				else if (Checked)
				{
					ds.ForeColor = theme[StyleColor.ToggledText];
				}
				else
				{
					ds.ForeColor = theme[IsHostedInShevron ? StyleColor.Text
															: StyleColor.ToolBarText];
				}
				return true;

			case "DropDownArrow":
				StyleColor color;
				// Dropped down wins over hot. In the idle state the color depends on the shevron,
				// then QAT or config bar, then the default case, each with a disabled variant.
				if (IsDroppedDown)
				{
					color = StyleColor.DropDownArrowPressed;
				}
				else if (DropDownButton.IsHot)
				{
					color = StyleColor.DropDownArrowHot;
				}
				else
				{
					if (IsHostedInShevron)
					{
						color = IsEnabled ? StyleColor.DropDownArrowOnRibbonShevron
							: StyleColor.DropDownArrowOnRibbonShevronDisabled;
					}
					else
					if (IsHostedInQatOrConfig)
					{
						color = IsEnabled ? StyleColor.DropDownArrowOnBar : StyleColor.DropDownArrowOnBarDisabled;
					}
					else
					{
						color = IsEnabled ? StyleColor.DropDownArrow : StyleColor.DropDownArrowDisabled;
					}
				}
				ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, theme[color], false);
				return true;

			case "ToolBarArrow":
				StyleColor color2;
				if (IsDroppedDown)
				{
					color2 = StyleColor.ToolBarArrowPressed;
				}
				else if (DropDownButton.IsHot)
				{
					color2 = StyleColor.ToolBarArrowHot;
				}
				else
				{
					color2 = IsEnabled ? StyleColor.ToolBarDropDownArrow : StyleColor.ToolBarDropDownArrowDisabled;
				}
				ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, theme[color2], false);
				return true;

			// Status bar arrow: disabled is checked first, unlike DropDownArrow, where dropped
			// down and hot come before enabled.
			case "OuterDropDownArrow":
				StyleColor color3;
				if (IsEnabled == false)
				{
					color3 = StyleColor.StatusDropDownArrowDisabled;
				}
				else if (IsDroppedDown)
				{
					color3 = StyleColor.StatusDropDownArrowPressed;
				}
				else if (DropDownButton.IsHot)
				{
					color3 = StyleColor.StatusDropDownArrowHot;
				}
				else
				{
					color3 = StyleColor.StatusDropDownArrow;
				}
				ds.BackImage = rs.GlyphSet.GetColored(StyleGlyph.SmallArrowDown, theme[color3], false);
				return true;
			}
			// Unknown style names are reported as not handled.
			return false;
		}

		/// <summary>
		/// True when the owner is a ribbon group, or a toolbar whose own owner is a ribbon group.
		/// </summary>
		private bool HostedInGroup()
		{
			IRibbonItem owner = RibbonItem.Owner;
			if (owner is RibbonGroup)
			{
				return true;
			}
			if ((owner is RibbonToolBar) && (owner.Owner is RibbonGroup))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Refetches all four cached images for palette pal, disposing each flagged old image
		/// first. Color pickers run their small images through UpdateDefaultImage, and the results
		/// are flagged as created here.
		/// </summary>
		private void UpdateImages(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
		{
			if (DisposeSmallImage)
			{
				DisposeSmallImage = false;
				_smallImage.Dispose();
				_smallImage = null;
			}
			_smallImage = GetSourceSmallImage(rs, pal);

			RibbonColorPicker colorPickerItem = RibbonItem as RibbonColorPicker;
			if (colorPickerItem != null && _smallImage != null)
			{
				Image oldImage = _smallImage;
				_smallImage = colorPickerItem.UpdateDefaultImage(oldImage);
				// The pre-update image is disposed only if it was itself created here; the new one
				// always is.
				if (DisposeSmallImage)
				{
					oldImage.Dispose();
				}
				DisposeSmallImage = true;
			}

			if (DisposeLargeImage)
			{
				DisposeLargeImage = false;
				_largeImage.Dispose();
				_largeImage = null;
			}
			_largeImage = GetSourceLargeImage(rs, pal,
				IsHostedInAppMenu || IsHostedInAppSubMenu || IsHostedInAppMenuWholeForm);

			if (DisposeSmallPressedImage)
			{
				DisposeSmallPressedImage = false;
				_smallPressedImage.Dispose();
				_smallPressedImage = null;
			}
			_smallPressedImage = GetSourceSmallPressedImage(rs, pal);

			if (colorPickerItem != null && _smallPressedImage != null)
			{
				Image oldImage = _smallPressedImage;
				_smallPressedImage = colorPickerItem.UpdateDefaultImage(oldImage);
				if (DisposeSmallPressedImage)
				{
					oldImage.Dispose();
				}
				DisposeSmallPressedImage = true;
			}

			if (DisposeLargePressedImage)
			{
				DisposeLargePressedImage = false;
				_largePressedImage.Dispose();
				_largePressedImage = null;
			}
			_largePressedImage = GetSourceLargePressedImage(rs, pal);
		}

		/// <summary>
		/// Looks up the pressed small source, only for RibbonSplitButton items. A non-empty key in
		/// the ribbon's SmallImageList wins over the index, and an index is used only when in
		/// range. When that finds nothing, SmallPressedImage is used, then SmallImage, and the
		/// result is resized to the scaled small size.
		/// </summary>
		private Image GetSourceSmallPressedImage(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
		{
			Image img = null;

			SharedSplitButton item = null;
			if (RibbonItem is RibbonSplitButton)
			{
				item = (SharedSplitButton)((RibbonSplitButton)RibbonItem).SharedItem;
			}
			if (item != null)
			{
				int imageIndex = item.SmallPressedImageIndex;
				string imageKey = item.SmallPressedImageKey;
				// Example: index 5 with an empty key and a list of 3 images fails the range check,
				// so the shared item's image properties are used instead.
				if (imageIndex >= 0 || imageKey.Length > 0)
				{
					ImageList list = null;

					IRibbonControl ribbon = RibbonItem.RibbonControl;
					if (ribbon != null)
					{
						list = ribbon.SmallImageList;
					}
					if (list != null)
					{
						if (imageKey.Length > 0)
						{
							img = list.Images[imageKey];
						}
						else if (imageIndex >= 0 && imageIndex < list.Images.Count)
						{
							img = list.Images[imageIndex];
						}
					}
				}
				if (img == null)
				{
					img = item.SmallPressedImage;
					if (img == null)
					{
						img = item.SmallImage;
					}
				}

				if (img != null)
				{
					int height = img.Height;
					int width = img.Width;
					// Monochrome runs only when a style is passed; its result decides whether the
					// possibly replaced image counts as created here.
					if (rs != null)
					{
						DisposeSmallPressedImage = rs.Monochrome(ref img, pal, width, height);
					}
					int size = Util.Scale(RibbonConst.RibbonItem_SmallImageSize);
					// The original dimensions are compared, so a monochrome result is resized from
					// the size recorded before it was made.
					if ((width != size) || (height != size))
					{
						Image oldImg = img;
						img = ResizeImage(img, width, height, size, size);
						if (DisposeSmallPressedImage)
						{
							oldImg.Dispose();
						}
						DisposeSmallPressedImage = true;
					}
				}
			}
			return (img);
		}

		/// <summary>
		/// Large pressed counterpart of the small lookup, using LargeImageList. Tall images become
		/// super-large: they are scaled by their DPI instead of squared to the large size.
		/// </summary>
		private Image GetSourceLargePressedImage(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
		{
			Image img = null;

			SharedSplitButton item = null;
			if (RibbonItem is RibbonSplitButton)
			{
				item = (SharedSplitButton)((RibbonSplitButton)RibbonItem).SharedItem;
			}
			// Reset on every call, so a previous super-large image does not stay marked once the
			// source changes.
			SuperLargePressedImage = false;
			if (item != null)
			{
				int imageIndex = item.LargePressedImageIndex;
				string imageKey = item.LargePressedImageKey;
				if (imageIndex >= 0 || imageKey.Length > 0)
				{
					ImageList list = null;

					IRibbonControl ribbon = RibbonItem.RibbonControl;
					if (ribbon != null)
					{
						list = ribbon.LargeImageList;
					}
					if (list != null)
					{
						if (imageKey.Length > 0)
						{
							img = list.Images[imageKey];
						}
						else if (imageIndex >= 0 && imageIndex < list.Images.Count)
						{
							img = list.Images[imageIndex];
						}
					}
				}
				if (img == null)
				{
					img = item.LargePressedImage;
					if (img == null)
					{
						img = item.LargeImage;
					}
				}

				if (img != null)
				{
					int height = img.Height;
					int width = img.Width;

					// Effective DPI is the mean of both resolutions; a bitmap below 96 is given
					// 96×96 on the source bitmap itself.
					float dpi = (img.HorizontalResolution + img.VerticalResolution) * 0.5F;
					if (dpi < 95.99F && img is Bitmap)
					{
						((Bitmap)img).SetResolution(96, 96);
						dpi = 96;
					}

					if (rs != null)
					{
						DisposeLargePressedImage = rs.Monochrome(ref img, pal, width, height);
					}
					Image oldImg = img;
					// An image taller than 0.34 inch is super-large. Example: 48 px at 96 dpi is
					// 0.5 inch, so it is scaled by 96/dpi, keeping its aspect ratio; 32 px at 96
					// dpi is 0.333 inch, so it is squared to the large size.
					if (height / dpi > 0.34)
					{
						SuperLargePressedImage = true;
						int newWidth = Util.Scale(96F * width / dpi);
						int newHeight = Util.Scale(96F * height / dpi);
						if ((width != newWidth) || (height != newHeight))
						{
							img = ResizeImage(img, width, height, newWidth, newHeight);
							if (DisposeLargePressedImage)
							{
								oldImg.Dispose();
							}
							DisposeLargePressedImage = true;
						}
					}
					else
					{
						int size = Util.Scale(RibbonConst.RibbonItem_LargeImageSize);
						if ((width != size) || (height != size))
						{
							img = ResizeImage(img, width, height, size, size);
							if (DisposeLargePressedImage)
							{
								oldImg.Dispose();
							}
							DisposeLargePressedImage = true;
						}
					}
				}
			}
			return (img);
		}

		/// <summary>
		/// Same sizing and ownership rules as SwitchToSmallImage, for the pressed pair and without
		/// the Checked redirect; with neither pressed image present, Image becomes null.
		/// </summary>
		private void SwitchToSmallPressedImage()
		{
			int size = Util.Scale(RibbonConst.RibbonItem_SmallImageSize);
			if (_smallPressedImage != null)
			{
				int width = _smallPressedImage.Width;
				int height = _smallPressedImage.Height;

				if ((width != size) || (height != size))
				{
					Image oldImg = _smallPressedImage;
					_smallPressedImage = ResizeImage(oldImg, width, height, size, size);
					if (DisposeSmallPressedImage)
					{
						oldImg.Dispose();
					}
					DisposeSmallPressedImage = true;
				}
			}
			else
			{
				if (_largePressedImage != null)
				{
					int width = _largePressedImage.Width;
					int height = _largePressedImage.Height;
					if ((width != size) || (height != size))
					{
						_smallPressedImage = ResizeImage(_largePressedImage, width, height, size, size);
						DisposeSmallPressedImage = true;
					}
					else
					{
						_smallPressedImage = _largePressedImage;
					}
				}
			}
			Image = _smallPressedImage;
		}

		/// <summary>
		/// Resizes the large pressed image to the scaled square size when needed and shows it, with
		/// no fallback from the small one.
		/// </summary>
		private void SwitchToLargePressedImage()
		{
			int size = Util.Scale(RibbonConst.RibbonItem_LargeImageSize);
			if (_largePressedImage != null)
			{
				int width = _largePressedImage.Width;
				int height = _largePressedImage.Height;
				if ((width != size) || (height != size))
				{
					Image oldImg = _largePressedImage;
					_largePressedImage = ResizeImage(oldImg, width, height, size, size);
					if (DisposeLargePressedImage)
					{
						oldImg.Dispose();
					}
					DisposeLargePressedImage = true;
				}
			}
			Image = _largePressedImage;
		}

		private Image GetLargeImage()
		{
			// The pressed variant is returned only while Checked and when it exists; otherwise the
			// normal image is returned, which may also be null.
			if (!Checked || _largePressedImage == null)
			{
				return _largeImage;
			}
			return _largePressedImage;
		}

		private Image GetSmallImage()
		{
			// Same rule for the small pair.
			if (!Checked || _smallPressedImage == null)
			{
				return _smallImage;
			}
			return _smallPressedImage;
		}

		// ** custom styles support

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			// Style-set path. It enters CustomMode, resets the text and arrow, then styles
			// according to the host; the hosts are tested in order, and the first match wins.
			RibbonStyle rs = xss.RibbonStyle;
			// Entering CustomMode clears the main button's pressed look once; ApplyTheme later
			// restores it from Checked.
			if (!CustomMode)
			{
				CustomMode = true;
				MainButton.IsPressed = false;
			}
			_textElement.AeroMode = false;
			_textElement.Glowing = false;
			// The arrow is drawn from its style's back image on this path, which is why the bitmap
			// is cleared.
			_arrowElement.Image = null;
			_bottomCell.Style = xss[XElementStyles.Text2ArrowCell];
			SuperImageMode = false;
			Style = xss[XCommonStyles.SpreadContents];

			// In a group the images are refreshed before UpdateStyles, because group sizing
			// chooses between them. The arrow height is set afterwards to match whichever text
			// line is visible.
			if (IsHostedInGroup)
			{
				UpdateImages(rs, StyleImagePalette.RibbonItem);
				_arrowElement.Style = xss[XCommonStyles.DropDownArrow];
				_arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
				UpdateStyles(xss);
				if (_text2Element.Visible)
				{
					_arrowElement.Height = _text2Element.Height;
				}
				else
				{
					_arrowElement.Height = _textElement.Height;
				}
			}
			else
			{
				_text2Element.Visible = false;
				// Top bars use the form-item palette; outer bars get toolbar split styles and all
				// other top bars get small split styles.
				if (IsHostedInTopBar)
				{
					UpdateImages(rs, StyleImagePalette.FormItem);
					Height = rs.ConstSet[StyleConst.QatItemHeight];
					if (IsHostedInOuterBar)
					{
						Style = xss[XElementStyles.ToolBarSplit];
						MainButton.Style = xss[XElementStyles.ToolBarSplitButton];
						DropDownButton.Style = xss[XElementStyles.ToolBarSplitDropDown];
						_textElement.Style = xss[XCommonStyles.ConfigText];
						_arrowElement.Style = xss[XCommonStyles.ToolBarArrow];
					}
					else
					{
						Style = xss[XElementStyles.SmallSplit];
						MainButton.Style = xss[XElementStyles.SmallSplitButton];
						DropDownButton.Style = xss[XElementStyles.SmallSplitDropDown];
						_textElement.Style = xss[XQatStyles.QatText];
						_arrowElement.Style = xss[XCommonStyles.DropDownArrow];
					}
					_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.ImageCenterRtl : XCommonStyles.ImageCenter];
					int size = Util.Scale(RibbonConst.RibbonItem_SmallImageSize);
					_imageElement.Size = _imageElement.Style.Inflate(size, size);
					_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
					_arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
					_arrowElement.Height = _textElement.Height;
					SwitchToSmallImage();
				}
				else if (IsHostedInToolConfigBar)
				{
					// The config bar gets toolbar styles and the form-item palette; other tool
					// bars get the normal small split look.
					if (IsHostedInConfigBar)
					{
						UpdateImages(rs, StyleImagePalette.FormItem);
						_textElement.Style = xss[XCommonStyles.ConfigText];
						Style = xss[XElementStyles.ToolBarSplit];
						MainButton.Style = xss[XElementStyles.ToolBarSplitButton];
						DropDownButton.Style = xss[XElementStyles.ToolBarSplitDropDown];
						_arrowElement.Style = xss[XCommonStyles.ToolBarArrow];
					}
					else
					{
						UpdateImages(rs, StyleImagePalette.RibbonItem);
						_textElement.Style = xss[XCommonStyles.NormalText];
						Style = xss[XElementStyles.SmallSplit];
						MainButton.Style = xss[XElementStyles.SmallSplitButton];
						DropDownButton.Style = xss[XElementStyles.SmallSplitDropDown];
						_arrowElement.Style = xss[XCommonStyles.DropDownArrow];
					}
					Height = rs.ConstSet[StyleConst.SmallItemHeight];
					_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.MenuImageRtl : XCommonStyles.MenuImage];
					int size = Util.Scale(RibbonConst.RibbonItem_SmallImageSize);
					_imageElement.Size = _imageElement.Style.Inflate(size, size);
					_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
					_arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
					_arrowElement.Height = _textElement.Height;
					SwitchToSmallImage();
				}
				else if (IsHostedInAppMenu)
				{
					// The menu tree is built first if the item is not yet in app-menu mode,
					// because the cell fields styled below exist only after SetupAppMenuItemMode.
					if (IsAppMenuItem == false)
					{
						SetupAppMenuItemMode();
					}
					UpdateImages(rs, StyleImagePalette.DropDown);
					_imageElement.SetFlags(ElementFlags.NotFlippedRtl, true);
					_imageElement.SetFlags(ElementFlags.NotFlippedImgRtl, true);
					// Large wins over small, and either one is the pressed variant while Checked.
					Image = (GetLargeImage() != null) ? GetLargeImage() : GetSmallImage();
					Style = xss[XMenuStyles.MenuSplit];
					MainButton.Style = xss[XMenuStyles.MenuSplitButton];
					DropDownButton.Style = xss[XMenuStyles.MenuSplitDropDown];
					_dockPanel.Style = xss[XCommonStyles.SpreadContents];
					_imageCell.Style = xss[XMenuStyles.MenuToggleImageCell];
					int size = Util.Scale(RibbonConst.RibbonItem_LargeImageSize);
					_imageCell.Size = _imageCell.Style.Inflate(size, size);
					_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.ImageCenterRtl : XCommonStyles.ImageCenter];
					_imageElement.Size = _imageElement.Style.Inflate(size, size);
					_textCell.Style = xss[XMenuStyles.MenuLabelCell];
					_textElement.Style = xss[XMenuStyles.LabelText];
					_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
					_arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
					// Both menu arrow cells are set to (-1, -1), the same value ApplyTheme gives
					// the image and arrow elements.
					_arrowCell.Size = new Size(-1, -1);
					_arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
					_arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow);
				}
				else if (IsHostedInAppSubMenu)
				{
					if (IsAppSubMenuItem == false)
					{
						SetupAppSubMenuItemMode();
					}
					UpdateImages(rs, StyleImagePalette.DropDown);
					_imageElement.SetFlags(ElementFlags.NotFlippedRtl, true);
					_imageElement.SetFlags(ElementFlags.NotFlippedImgRtl, true);
					Image = (GetLargeImage() != null) ? GetLargeImage() : GetSmallImage();
					Style = xss[XMenuStyles.MenuSplit];
					MainButton.Style = xss[XMenuStyles.MenuSplitButton];
					DropDownButton.Style = xss[XMenuStyles.MenuSplitDropDown];
					// The paragraph is rebuilt only when Description changed, avoiding repeated
					// text runs on each pass.
					if (Description != _lastDescription)
					{
						_descriptionElement.Children.Clear();
						_descriptionElement.AddText(Description);
						_lastDescription = Description;
					}
					// Inside a ColumnPanel the item takes the column's width, so the description
					// has a definite width to wrap to.
					if (Parent is ColumnPanel)
					{
						Width = Parent.Width;
					}
					_dockPanel.Style = xss[XCommonStyles.SpreadContents];
					_buttonDockPanel.Style = xss[XCommonStyles.SpreadContents];
					_imageCell.Style = xss[XMenuStyles.MenuToggleImageCell];
					int size = Util.Scale(RibbonConst.RibbonItem_LargeImageSize);
					_imageCell.Size = _imageCell.Style.Inflate(size, size);
					_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.ImageCenterRtl : XCommonStyles.ImageCenter];
					_imageElement.Size = _imageElement.Style.Inflate(size, size);
					_textCell.Style = xss[XMenuStyles.LargeLabelCell];
					_textElement.Style = xss[XMenuStyles.BoldText];
					_textElement.Height = _textElement.Style.InflateHeight(xss.MenuBoldFontHeight);
					_descriptionCell.Style = xss[XMenuStyles.DescriptionCell];
					_descriptionElement.Style = xss[XMenuStyles.DescriptionElement];
					_arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
					_arrowCell.Size = new Size(-1, -1);
					_arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
					_arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow);
				}
				else if (IsHostedInMenu)
				{
					if (IsMenuItem == false)
					{
						SetupMenuItemMode();
					}
					UpdateImages(rs, StyleImagePalette.DropDown);
					// Plain menus show the small image at menu image size; the app menus above use
					// the large size.
					SwitchToSmallImage();
					Style = xss[XMenuStyles.MenuSplit];
					MainButton.Style = xss[XMenuStyles.MenuSplitButton];
					DropDownButton.Style = xss[XMenuStyles.MenuSplitDropDown];
					_dockPanel.Style = xss[XCommonStyles.SpreadContents];
					_imageCell.Style = xss[XMenuStyles.MenuToggleImageCell];
					int size = Util.Scale(RibbonConst.RibbonItem_SmallImageSize);
					_imageCell.Size = _imageCell.Style.Inflate(size, size);
					_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.ImageCenterRtl : XCommonStyles.ImageCenter];
					_imageElement.Size = _imageElement.Style.Inflate(size, size);
					_textCell.Style = xss[XMenuStyles.MenuLabelCell];
					_textElement.Style = xss[XMenuStyles.LabelText];
					_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
					_arrowCell.Style = xss[XMenuStyles.SubmenuArrowCell];
					_arrowCell.Size = new Size(-1, -1);
					_arrowElement.Style = xss[XMenuStyles.SubmenuArrowElement];
					_arrowElement.Size = rs.GlyphSet.GetSize(StyleGlyph.SubmenuArrow);
				}
				else if (IsHostedInQAT)
				{
					UpdateImages(rs, StyleImagePalette.FormItem);
					Height = rs.ConstSet[StyleConst.QatItemHeight];
					Style = xss[XElementStyles.SmallSplit];
					MainButton.Style = xss[XElementStyles.SmallSplitButton];
					DropDownButton.Style = xss[XElementStyles.SmallSplitDropDown];
					_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.ImageCenterRtl : XCommonStyles.ImageCenter];
					int size = Util.Scale(RibbonConst.RibbonItem_SmallImageSize);
					_imageElement.Size = _imageElement.Style.Inflate(size, size);
					SwitchToSmallImage();
					_textElement.Style = xss[XQatStyles.QatText];
					_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
					// Text shows only when no image is shown, and the label then moves into the
					// tooltip unless another tooltip is set.
					_textElement.Visible = (Image == null);
					_arrowElement.Style = xss[XCommonStyles.DropDownArrow];
					_arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
					_arrowElement.Height = _textElement.Height;
					if (LabelInToolTip || ToolTip.Length == 0)
					{
						ToolTip = Util.RemoveHotKeyPrefix(Text);
						LabelInToolTip = true;
					}
				}
				else if (IsHostedInStatusBar)
				{
					// Builds the status bar tree when the item is not in status bar mode yet,
					// since _textCell is used right after.
					if (IsStatusBarItem == false)
					{
						SetupStatusBarItemMode();
					}
					UpdateImages(rs, StyleImagePalette.StatusBar);
					Height = rs.ConstSet[StyleConst.StatusBarHeight];
					Style = xss[XStatusBarStyles.StatusSplit];
					MainButton.Style = xss[XStatusBarStyles.StatusSplitButton];
					DropDownButton.Style = xss[XStatusBarStyles.StatusSplitDropDown];
					_imageElement.Style = xss[FlipImageRtl ? XCommonStyles.ImageCenterRtl : XCommonStyles.ImageCenter];
					int size = Util.Scale(RibbonConst.RibbonItem_SmallImageSize);
					_imageElement.Size = _imageElement.Style.Inflate(size, size);
					_textCell.Style = xss[XCommonStyles.SpreadContents];
					_bottomCell.Style = xss[XCommonStyles.SpreadContents];
					C1StatusBar statusBar = RibbonItem.RibbonControl as C1StatusBar;
					// The hotkey-text style is used when the status bar is in AltMode.
					if (statusBar != null && statusBar.AltMode)
					{
						_textElement.Style = xss[XCommonStyles.OuterTextWithHotKey];
					}
					else
					{
						_textElement.Style = xss[XCommonStyles.OuterText];
					}
					_textElement.Height = _textElement.Style.InflateHeight(xss.TextFontHeight);
					_arrowElement.Style = xss[XCommonStyles.OuterDropDownArrow];
					_arrowElement.Width = _arrowElement.Style.InflateWidth(rs.GlyphSet.GetSize(StyleGlyph.SmallArrowDown).Width);
					_arrowElement.Height = _textElement.Height;
					SwitchToSmallImage();
				}
			}
		}

		// overriden
		internal override bool UpdateGroupSizing(GroupSizing sizing, RibbonTheme theme)
		{
			bool mediumImage = ((sizing & GroupSizing.MediumToCG) != 0);
			if (SupportedGroupSizing == SupportedGroupSizing.LargeImageOnly)
			{
				mediumImage = false;
			}
			if (LabelInToolTip)
			{
				ToolTip = string.Empty;
				LabelInToolTip = false;
			}
			if (TextImageRelation != TextImageRelation.Overlay)
			{
				if ((LargeImage != null || SmallImage != null))
				{
					if (SmallImage == null || ((sizing & GroupSizing.SmallToCG) == 0 ||
						SupportedGroupSizing != 0))
					{
						VerticalLayout = false;
						// Cloned because its BackImage is changed for the hot states below.
						Style = theme[RibbonStyles.OuterElement].Clone();
						Style c = null;
						Style dropDown = null;
						if (TextImageRelation == TextImageRelation.ImageBeforeText)
						{
							Orientation = Orientation.Horizontal;
							SetSuperImageMode(false, true);
							c =
								CustomizeInnerStyle(theme[RibbonStyles.SmallSplitButton]);
							dropDown =
								CustomizeInnerStyle(theme[RibbonStyles.SmallSplitDropDown]);
							if (MainButton.IsHot)
							{
								Style.BackImage = theme.SmallSplitOuterLightHot;
							}
							if (DropDownButton.IsHot || DropDownButton.IsPressed)
							{
								Style.BackImage = theme.SmallSplitOuterLightHot;
								c.BackImage = theme.SmallSplitButtonLightHot;
							}
						}
						else
						{
							Orientation = Orientation.Vertical;
							// The vertical relation uses SuperImageMode, so the label shows only
							// on the second line.
							SetSuperImageMode(true, false);
							c =
								CustomizeInnerStyle(theme[RibbonStyles.LargeSplitButton]);
							dropDown =
								CustomizeInnerStyle(theme[RibbonStyles.LargeSplitDropDown]);
							if (MainButton.IsHot)
							{
								Style.BackImage = theme.LargeSplitOuterLightHot;
								dropDown.BackImage = theme.LargeSplitDropDownLightHot;
							}
							if (DropDownButton.IsHot || DropDownButton.IsPressed)
							{
								Style.BackImage = theme.LargeSplitOuterLightHot;
								c.BackImage = theme.LargeSplitButtonLightHot;
							}
							// The same padding is copied into the hot, pressed and disabled
							// states, so the content does not shift when the state changes.
							c.Padding = Util.ThickScale(2, 1, 2, 0);
							c.Hot.Padding = c.Padding;
							c.Pressed.Padding = c.Padding;
							c.Disabled.Padding = c.Padding;

							// The second line takes the main label's style, since it now carries
							// the label.
							if (_textElement.Style != null)
							{
								_text2Element.Style = _textElement.Style;
							}
						}
						MainButton.Style = c;
						DropDownButton.Style = dropDown;
						if (LargeImage != null)
						{
							if (SmallImage == null || mediumImage == false)
							{
								_imageElement.SetFlags(ElementFlags.NotFlippedRtl, true);
								_imageElement.SetFlags(ElementFlags.NotFlippedImgRtl, true);
								// Large layout: GetLargeImage gives the pressed variant while
								// Checked.
								Image = GetLargeImage();
							}
							else
							{
								_imageElement.Size = Util.SizeScale(RibbonConst.RibbonItem_SmallImageSize, RibbonConst.RibbonItem_SmallImageSize);
								Image = GetSmallImage();
							}
						}
						else
						{
							_imageElement.Size = Util.SizeScale(RibbonConst.RibbonItem_SmallImageSize, RibbonConst.RibbonItem_SmallImageSize);
							Image = GetSmallImage();
						}
						_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.ImageCenterRtl : RibbonStyles.ImageCenter];
						return true;
					}
				}
			}
			if (LargeImage != null)
			{
				if (SmallImage == null || mediumImage == false)
				{
					VerticalLayout = true;
					Style = theme[RibbonStyles.LargeButtonOuter].Clone();
					MainButton.Style = CustomizeInnerStyle(theme[RibbonStyles.LargeSplitButton]);
					DropDownButton.Style =
						CustomizeInnerStyle(theme[RibbonStyles.LargeSplitDropDown]);
					if (MainButton.IsHot)
					{
						Style.BackImage = theme.LargeSplitOuterLightHot;
						DropDownButton.Style.BackImage = theme.LargeSplitDropDownLightHot;
					}
					if (DropDownButton.IsHot || DropDownButton.IsPressed)
					{
						Style.BackImage = theme.LargeSplitOuterLightHot;
						MainButton.Style.BackImage = theme.LargeSplitButtonLightHot;
					}
					// The large layout keeps the label visible; it uses SuperImageMode only when
					// the large image is super-large.
					SetSuperImageMode(SuperLargeImage, true);
					_imageElement.SetFlags(ElementFlags.NotFlippedImgRtl, true);
					_imageElement.SetFlags(ElementFlags.NotFlippedRtl, true);
					Image = GetLargeImage();
					_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.ImageCenterRtl : RibbonStyles.ImageCenter];
					return true;
				}
			}
			VerticalLayout = false;
			Orientation = Orientation.Horizontal;
			Style = theme[RibbonStyles.OuterElement].Clone();

			MainButton.Style = CustomizeInnerStyle(theme[RibbonStyles.SmallSplitButton]);
			DropDownButton.Style = CustomizeInnerStyle(theme[RibbonStyles.SmallSplitDropDown]);

			if (MainButton.IsHot)
			{
				Style.BackImage = theme.SmallSplitOuterLightHot;
			}
			if (DropDownButton.IsHot || DropDownButton.IsPressed)
			{
				Style.BackImage = theme.SmallSplitOuterLightHot;
				MainButton.Style.BackImage = theme.SmallSplitButtonLightHot;
			}
			// Same text-hiding rule as the style-set version, with the label moved into an empty
			// tooltip.
			if (((sizing & GroupSizing.SmallToCG) == 0 || SmallImage == null ||
				SupportedGroupSizing != 0))
			{
				SetSuperImageMode(false, true);
			}
			else
			{
				SetSuperImageMode(false, false);
				if (ToolTip.Length == 0)
				{
					ToolTip = Util.RemoveHotKeyPrefix(Text);
					LabelInToolTip = true;
				}
			}
			_imageElement.Size = Util.SizeScale(RibbonConst.RibbonItem_SmallImageSize, RibbonConst.RibbonItem_SmallImageSize);
			Image = GetSmallImage();

			_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.ImageCenterRtl : RibbonStyles.ImageCenter];
			return true;
		}

		// overriden
		internal override void ApplyTheme(RibbonTheme theme)
		{
			// Theme path. Images are refetched without a style, so no monochrome conversion is
			// done; inside a group the image is chosen later by group sizing, and elsewhere it is
			// set right here.
			UpdateImages(null);
			if (IsHostedInGroup == false)
			{
				Image = (GetLargeImage() != null) ? GetLargeImage() : GetSmallImage();
			}
			_imageElement.Size = new Size(-1, -1);
			_arrowElement.Size = new Size(-1, -1);
			// Leaving CustomMode restores the pressed look from Checked and resets Height to -1.
			if (CustomMode)
			{
				CustomMode = false;
				MainButton.IsPressed = Checked;
				Height = -1;
			}
			// Cloned styles, so the font padding set below does not change the theme's shared
			// entries.
			Style style = RibbonUtil.CustomizeContentStyle(theme, this).Clone();
			_textElement.Style = style;
			style = theme[RibbonStyles.Content2].Clone();
			_text2Element.Style = style;
			if (IsHostedInAppSubMenu == false)
			{
				// App submenu items keep their heights, because their label lives in a docked
				// cell.
				_textElement.Height = Util.Scale(20);
				_text2Element.Height = Util.Scale(20);

				if (HasFontPadding)
				{
					_textElement.Style.FontPadding = true;
					_text2Element.Style.FontPadding = true;
				}
			}
			Style = theme[RibbonStyles.OuterElement].Clone();

			// UpdateStyles may rebuild the tree through a Setup*Mode method, so it runs before the
			// branches below that style _imageCell, _textCell and _arrowCell.
			UpdateStyles(theme);
			// Aero flags are reset after the style update; the QAT and top-bar branches below
			// switch them back on where they apply.
			_textElement.AeroMode = false;
			_textElement.Glowing = false;

			// Each branch styles the cells that exist in that host's tree: status bar, app menu,
			// app submenu, menu, or the group, toolbar and QAT default.
			if (IsHostedInStatusBar)
			{
				SwitchToSmallImage();
				_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.MenuImageRtl : RibbonStyles.MenuImage];

				_textCell.Style = theme[StatusBarStyles.TextCell];
				_bottomCell.Style = theme[RibbonStyles.Text2ArrowCell];
				_arrowElement.Image = theme.DropDownArrowOuter;
			}
			else if (IsAppMenuItem)
			{
				_imageCell.SetFlags(ElementFlags.NotFlippedRtl, true);
				_imageCell.SetFlags(ElementFlags.NotFlippedImgRtl, true);
				_dockPanel.Style = theme[RibbonStyles.OuterElement];
				_textCell.Style = theme[AppMenuStyles.LabelCell];
				_imageElement.Style = theme[FlipImageRtl ? AppMenuStyles.ImageCenterRtl : AppMenuStyles.ImageCenter];
				_imageElement.Size = Util.SizeScale(RibbonConst.AppMenuImageCell_Size);
				_arrowCell.Style = theme[AppMenuStyles.ArrowElement];
				_arrowCell.Size = Util.SizeScale(RibbonConst.SubMenuArrow_Size);
			}
			else if (IsAppSubMenuItem)
			{
				_imageCell.SetFlags(ElementFlags.NotFlippedRtl, true);
				_imageCell.SetFlags(ElementFlags.NotFlippedImgRtl, true);
				if (Description != _lastDescription)
				{
					_descriptionElement.Children.Clear();
					_descriptionElement.AddText(Description);
					_lastDescription = Description;
				}
				if (Parent is ColumnPanel)
				{
					Width = Parent.Width;
				}
				_dockPanel.Style = theme[RibbonStyles.OuterElement];
				_buttonDockPanel.Style = theme[RibbonStyles.OuterElement];
				_textCell.Style = CustomizeMenuBoldStyle(theme[AppSubMenuStyles.LabelCell]);
				_descriptionCell.Style =
					CustomizeMenuStyle(theme[AppSubMenuStyles.DescriptionCell]);
				_descriptionElement.Style = theme[AppSubMenuStyles.DescriptionElement];
				_imageElement.Style = theme[FlipImageRtl ? AppSubMenuStyles.ImageCenterRtl : AppSubMenuStyles.ImageCenter];
				_imageElement.Size = Util.SizeScale(RibbonConst.AppMenuImageCell_Size);
				_arrowCell.Style = theme[AppSubMenuStyles.ArrowElement];
				_arrowCell.Size = Util.SizeScale(RibbonConst.SubMenuArrow_Size);
			}
			else if (IsMenuItem)
			{
				SwitchToSmallImage();
				_dockPanel.Style = theme[RibbonStyles.OuterElement];
				_imageElement.Style = theme[FlipImageRtl ? DropDownStyles.MenuImageRtl : DropDownStyles.MenuImage];

				_textCell.Style = theme[DropDownStyles.LabelCell];
				_arrowCell.Style = theme[DropDownStyles.ArrowElement];
				_arrowCell.Size = Util.SizeScale(RibbonConst.SubMenuArrow_Size);
			}
			else
			{
				_bottomCell.Style = theme[RibbonStyles.Text2ArrowCell];
				_arrowElement.Style = theme[RibbonStyles.DropDown];
				_arrowElement.Size = Util.SizeScale(RibbonConst.DropDownArrow_Size, 1);
				// The inner arrow is the default; any host outside both a group and a toolbar gets
				// the outer arrow.
				_arrowElement.Image = theme.DropDownArrow;

				if (IsHostedInGroup == false)
				{
					if (IsHostedInToolBar == false)
					{
						_arrowElement.Image = theme.DropDownArrowOuter;
					}
					SwitchToSmallImage();
					_imageElement.Style = theme[FlipImageRtl ? RibbonStyles.MenuImageRtl : RibbonStyles.MenuImage];

					if (IsHostedInQAT)
					{
						// On the QAT an image hides the label; a text-only item on an aero QAT
						// gets glowing aero text.
						if (Image != null)
						{
							_textElement.Visible = false;
						}
						else if (IsOnAeroQAT)
						{
							_textElement.AeroMode = true;
							_textElement.Glowing = true;
						}
						if (LabelInToolTip || ToolTip.Length == 0)
						{
							ToolTip = Util.RemoveHotKeyPrefix(Text);
							LabelInToolTip = true;
						}
					}
					else
					{
						// Aero top bars get glowing text; aero config bars get aero text without
						// the glow.
						if (IsOnAeroTopBar)
						{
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

		// ** element tree
		public override void Layout(Graphics g)
		{
			// A pending wrap is done here, because splitting the text needs a Graphics to measure
			// with.
			if (NeedWrapText)
			{
				NeedWrapText = false;
				Util.WrapText(g, _text, _textElement, _text2Element);
			}

			if (IsAppSubMenuItem)
			{
				// control width is known only in Layout
				int widthWas = _descriptionElement.Width;
				// The description width is known only after layout; when a width set before
				// changes, the paragraph is marked dirty so it re-flows. A width of 0 counts as
				// the first layout and is ignored.
				base.Layout(g);
				if (widthWas != 0 && widthWas != _descriptionElement.Width)
				{
					_descriptionElement.SetDirty();
				}
			}
			else
			{
				base.Layout(g);
			}
		}

		public override void Render(Graphics g, Rectangle r)
		{
			// Also wraps here, in case rendering happens before any layout pass has cleared the
			// flag.
			if (NeedWrapText)
			{
				NeedWrapText = false;
				Util.WrapText(g, _text, _textElement, _text2Element);
			}

			base.Render(g, r);
		}

		// shall be called after layout!
		internal override Rectangle GetTextRect(XView xView)
		{
			// Valid only after layout, since bounds come from the view. SuperImageMode reports the
			// second line, a visible main label reports itself, and otherwise Rectangle.Empty is
			// returned.
			Rectangle rtext = Rectangle.Empty;
			if (SuperImageMode)
			{
				rtext = xView.GetBounds(_text2Element);
			}
			else if (_textElement.Visible)
			{
				rtext = xView.GetBounds(_textElement);
			}
			return rtext;
		}

		internal override Element GetDropDownSpot()
		{
			// The arrow element is returned in every layout, since every Setup*Mode tree keeps it.
			return _arrowElement;
		}

		protected override void ProcessHotChanged()
		{
			// Only the menu modes have an image cell, which mirrors the main button's hot state.
			if (IsAppMenuItem ||
				IsAppSubMenuItem ||
				IsMenuItem)
			{
				_imageCell.IsHot = MainButton.IsHot;
			}
		}

		protected override void ProcessPressedChanged()
		{
			// The image cell mirrors the main button's pressed state as well, for the toggle look
			// in menus.
			if (IsAppMenuItem ||
				IsAppSubMenuItem ||
				IsMenuItem)
			{
				_imageCell.IsPressed = MainButton.IsPressed;
			}
		}

		internal override void OnHotChanged()
		{
			base.OnHotChanged();

			// The item is restyled on every hot change, because brushes and light-hot overlays
			// depend on it.
			UpdateStyles();
		}

		/// <summary>
		/// Fires a Click event.
		/// </summary>
		internal override void DoClick()
		{
			// The toggle flips before UpdateStyles and RaiseClick, so the styles and any click
			// handler see the new Pressed value.
			ClickElement();

			if (ToggleOnClick)
			{
				if (RibbonItem is RibbonSplitButton)
				{
					((RibbonSplitButton)RibbonItem).Pressed = !((RibbonSplitButton)RibbonItem).Pressed;
				}
			}

			UpdateStyles();
			RaiseClick();
		}


		internal override void OnDroppedDown()
		{
			// The main button's hot flag is recomputed before the base handling and the restyle
			// that follows.
			MainButton.IsHot = RibbonUtil.IsElementHot(MainButton);
			base.OnDroppedDown();
			UpdateStyles();
		}

		internal override void OnCloseUp()
		{
			// The item is restyled after closing, since the dropped-down brushes no longer apply.
			base.OnCloseUp();
			UpdateStyles();
			UpdateStayMoment();
		}

		/// <summary>
		/// Raises the click event of the ribbon item.
		/// </summary>
		internal virtual void RaiseClick()
		{
			// Only RibbonSplitButton items raise a click; for any other item type this does
			// nothing.
			RibbonSplitButton splitButton = RibbonItem as RibbonSplitButton;
			if (splitButton != null)
			{
				splitButton.RaiseClick();
			}
		}

		// ** helper members
		private void SetSuperImageMode(bool value, bool textVisible)
		{
			if (SuperImageMode != value)
			{
				if (value)
				{
					UnwrapText();
					_textElement.Visible = false;
					_text2Element.Text = _textElement.Text;
					SuperImageMode = true;
				}
				else
				{
					_textElement.Text = _text2Element.Text;
					_text2Element.Text = string.Empty;
					_textElement.Visible = textVisible;
					SuperImageMode = false;
					RewrapText();
				}
			}
			else
			{
				_textElement.Visible = (value == false) && textVisible;
			}
		}

		private void UpdateStyles(XStyleSet xss)
		{
			// The style-set path styles only group-hosted items here; other hosts are styled in
			// ApplyStyleSet.
			if (IsHostedInGroup)
			{
				UpdateGroupSizing(GroupSizing, xss);
			}
		}

		/// <summary>
		/// Theme styling for everything except groups. It first makes sure the tree matches the
		/// host, then builds the main and drop-down styles and assigns both at the end; a host that
		/// matches no branch leaves both null.
		/// </summary>
		private void UpdateStyles(RibbonTheme theme)
		{
			if (IsHostedInGroup)
			{
				UpdateGroupSizing(GroupSizing, theme);
				return;
			}
			else if (IsHostedInStatusBar)
			{
				if (IsStatusBarItem == false)
				{
					SetupStatusBarItemMode();
				}
			}
			else if (IsHostedInAppMenu)
			{
				if (IsAppMenuItem == false)
				{
					SetupAppMenuItemMode();
				}
			}
			else if (IsHostedInAppSubMenu)
			{
				if (IsAppSubMenuItem == false)
				{
					SetupAppSubMenuItemMode();
				}
			}
			else if (IsHostedInMenu)
			{
				if (IsMenuItem == false)
				{
					SetupMenuItemMode();
				}
			}
			Style c = null, dropDown = null;
			Brush fg = theme[RibbonStyles.ButtonInner].ForeBrush;
			// Clears any light-hot overlay from an earlier pass before the hot checks below.
			Style.BackImage = null;
			if (IsHostedInStatusBar)
			{
				c = CustomizeOuterStyle(theme[StatusBarStyles.SmallSplitButton]);
				dropDown = CustomizeOuterStyle(theme[StatusBarStyles.SmallSplitDropDown]);
				if (MainButton.IsHot)
				{
					Style.BackImage = theme.SmallSplitOuterLightHot;
				}
				if (DropDownButton.IsHot || DropDownButton.IsPressed)
				{
					Style.BackImage = theme.SmallSplitOuterLightHot;
					c.BackImage = theme.SmallSplitButtonLightHot;
					// The disabled state reuses the light-hot image, and themes whose
					// IsOffice2010Style is false also get the inner-button text brush.
					c.Disabled.BackImage = c.BackImage;

					if (theme.IsOffice2010Style == false)
					{
						c.ForeBrush = fg;
						c = CustomizeInnerStyle(c);
					}
				}
			}
			else if (IsHostedInAppMenu)
			{
				c = CustomizeMenuStyle(theme[AppMenuStyles.SplitButton]);
				dropDown = CustomizeMenuStyle(theme[AppMenuStyles.SplitDropDown]);
				Style imgCell;
				// A non-toggling, unchecked item uses the plain image cell. Toggle mode removes
				// the main button's pressed style, and the image cell shows the state instead:
				// plain when disabled and unchecked, an image variant, or a no-image variant
				// chosen by direction.
				if (ToggleOnClick == false && Checked == false)
				{
					imgCell = theme[AppMenuStyles.ImageCell];
				}
				else
				{
					// only in toggle mode
					c.Pressed = null;
					if (_imageCell.IsEnabled == false && Checked == false)
					{
						imgCell = theme[AppMenuStyles.ImageCell];
					}
					else if (Image != null)
					{
						imgCell = theme[AppMenuStyles.ToggleButtonImageCell];
					}
					else
					{
						if (RightToLeft == false)
						{
							imgCell = theme[AppMenuStyles.ToggleButtonNoImageCell];
						}
						else
						{
							imgCell = theme[AppMenuStyles.ToggleButtonRtlNoImageCell];
						}
					}

				}
				_imageCell.Style = imgCell;
				if (MainButton.IsHot)
				{
					Style.BackImage = theme.SmallSplitOuterLightHot;
				}
				if (DropDownButton.IsHot || DropDownButton.IsPressed)
				{
					Style.BackImage = theme.SmallSplitOuterLightHot;
					c.BackImage = theme.SmallSplitButtonLightHot;
					if (ToggleOnClick || Checked)
					{
						// With the drop-down part hot, a toggled cell's pressed state takes the
						// hot-pressed back image.
						imgCell.Pressed.BackImage = imgCell.HotPressed.BackImage;
					}
				}
			}
			else if (IsHostedInAppSubMenu)
			{
				// The app submenu clones the button style, so clearing Pressed and adding overlays
				// leave the theme entry unchanged.
				c = theme[AppSubMenuStyles.SplitButton].Clone();
				dropDown = theme[AppSubMenuStyles.SplitDropDown];
				Style imgCell;
				if (ToggleOnClick == false && Checked == false)
				{
					imgCell = theme[AppSubMenuStyles.ImageCell];
				}
				else
				{
					// only in toggle mode
					c.Pressed = null;
					if (_imageCell.IsEnabled == false && Checked == false)
					{
						imgCell = theme[AppSubMenuStyles.ImageCell];
					}
					else if (Image != null)
					{
						imgCell = theme[AppSubMenuStyles.ToggleButtonImageCell];
					}
					else
					{
						if (RightToLeft == false)
						{
							imgCell = theme[AppSubMenuStyles.ToggleButtonNoImageCell];
						}
						else
						{
							imgCell = theme[AppSubMenuStyles.ToggleButtonRtlNoImageCell];
						}
					}

				}
				_imageCell.Style = imgCell;
				if (MainButton.IsHot)
				{
					Style.BackImage = theme.SmallSplitOuterLightHot;
				}
				if (DropDownButton.IsHot || DropDownButton.IsPressed)
				{
					Style.BackImage = theme.SmallSplitOuterLightHot;
					c.BackImage = theme.SmallSplitButtonLightHot;
					if (ToggleOnClick || Checked)
					{
						imgCell.Pressed.BackImage = imgCell.HotPressed.BackImage;
					}
				}
				// The outer hot state becomes a copy of the style just built, so hovering the
				// outer element adds nothing beyond these overlays.
				Style.Hot = Style.Clone();
			}
			else if (IsHostedInMenu)
			{
				c = CustomizeMenuStyle(theme[DropDownStyles.SplitButton]);
				dropDown = CustomizeMenuStyle(theme[DropDownStyles.SplitDropDown]);
				Style imgCell;
				if (ToggleOnClick == false && Checked == false)
				{
					imgCell = theme[DropDownStyles.ImageCell];
				}
				else
				{
					// only in toggle mode
					c.Pressed = null;
					if (_imageCell.IsEnabled == false && Checked == false)
					{
						imgCell = theme[DropDownStyles.ImageCell];
					}
					else if (Image != null)
					{
						imgCell = theme[DropDownStyles.ToggleButtonImageCell];
					}
					else
					{
						if (RightToLeft == false)
						{
							imgCell = theme[DropDownStyles.ToggleButtonNoImageCell];
						}
						else
						{
							imgCell = theme[DropDownStyles.ToggleButtonRtlNoImageCell];
						}
					}

				}
				_imageCell.Size = Util.SizeScale(RibbonConst.MenuImageCell_Size);
				// The menu image cell style is cloned before its back images are changed below.
				imgCell = imgCell.Clone();
				_imageCell.Style = imgCell;
				bool wasHot = false;
				if (MainButton.IsHot)
				{
					wasHot = true;
				}
				if (DropDownButton.IsHot || DropDownButton.IsPressed)
				{
					wasHot = true;
					c.BackImage = theme.SmallSplitButtonLightHot;
					imgCell.BackImage = null;
					if (ToggleOnClick || Checked)
					{
						imgCell.Pressed.BackImage = imgCell.HotPressed.BackImage;
					}
				}
				if (wasHot)
				{
					Style.BackImage = theme.SmallSplitOuterLightHot;
					// A disabled main button inside an enabled item gets a disabled image-cell
					// background: none when unchecked, a button image when checked with an image,
					// and a no-image variant chosen by direction.
					if ((MainButton.Enabled == false)
						&&(Enabled == true))
					{
						if (ToggleOnClick == false && Checked == false)
						{
							imgCell.Disabled.BackImage = null;
						}
						else if (Checked == false)
						{
							imgCell.Disabled.BackImage = null;
						}
						else if (Image != null)
						{
							imgCell.Disabled.BackImage = theme.DisabledButtonImage;
						}
						else
						{
							if (RightToLeft == false)
							{
								imgCell.Disabled.BackImage = theme.DisabledButtonNoImage;
							}
							else
							{
								imgCell.Disabled.BackImage = theme.RtlDisabledButtonNoImage;
							}
						}
					}
				}
			}
			else if (IsHostedInToolBar)
			{
				// Non-bordered toolbars get the small split look; bordered toolbars choose pieces
				// by position from CheckItemPlace.
				if (IsOnNonBorderedToolBar)
				{
					c = CustomizeInnerStyle(theme[RibbonStyles.SmallSplitButton]);
					dropDown = CustomizeInnerStyle(theme[RibbonStyles.SmallSplitDropDown]);
					if (MainButton.IsHot)
					{
						Style.BackImage = theme.SmallSplitOuterLightHot;
					}
					if (DropDownButton.IsHot || DropDownButton.IsPressed)
					{
						Style.BackImage = theme.SmallSplitOuterLightHot;
						c.BackImage = theme.SmallSplitButtonLightHot;
					}
				}
				else
				{
					bool first, last;
					// Position mapping: first and last pair Center with the Middle outer; first
					// only pairs Right with Last; last only pairs Center with First; neither pairs
					// Right with Single.
					CheckItemPlace(out first, out last);
					bool wasHot = MainButton.IsHot;
					if (first)
					{
						c = CustomizeInnerStyle(theme[ToolBarStyles.SplitButtonCenter]);
						if (DropDownButton.IsHot || DropDownButton.IsPressed)
						{
							wasHot = true;
							c.BackImage = theme.ToolBarSplitButtonMiddleLightHot;
							c.Disabled.BackImage = c.BackImage;

							c.ForeBrush = fg;
						}
						if (last)
						{
							dropDown = CustomizeInnerStyle(theme[ToolBarStyles.SplitDropDownCenter]);
							Style.BackImage = wasHot ? theme.ToolBarSplitOuterMiddleLightHot : theme.ToolBarSplitOuterMiddleNormal;
						}
						else
						{
							dropDown = CustomizeInnerStyle(theme[ToolBarStyles.SplitDropDownRight]);
							Style.BackImage = wasHot ? theme.ToolBarSplitOuterLastLightHot : theme.ToolBarSplitOuterLastNormal;
						}
					}
					else
					{
						c = CustomizeInnerStyle(theme[ToolBarStyles.SplitButtonLeft]);
						if (DropDownButton.IsHot || DropDownButton.IsPressed)
						{
							wasHot = true;
							c.BackImage = theme.ToolBarSplitButtonFirstLightHot;
							c.Disabled.BackImage = c.BackImage;
							c.ForeBrush = fg;
						}
						if (last)
						{
							dropDown = CustomizeInnerStyle(theme[ToolBarStyles.SplitDropDownCenter]);
							Style.BackImage = wasHot ? theme.ToolBarSplitOuterFirstLightHot : theme.ToolBarSplitOuterFirstNormal;
						}
						else
						{
							dropDown = CustomizeInnerStyle(theme[ToolBarStyles.SplitDropDownRight]);
							Style.BackImage = wasHot ? theme.ToolBarSplitOuterSingleLightHot : theme.ToolBarSplitOuterSingleNormal;
						}
					}
				}
			}
			else if (IsHostedInOuterBar)
			{
				c = CustomizeOuterStyle(theme[OuterStyles.SplitButton]);
				// Aero QAT and top bars use the inner text brush and inner customization for the
				// main button.
				if (IsOnAeroQAT || IsOnAeroTopBar)
				{
					c.ForeBrush = fg;
					c = CustomizeInnerStyle(c);
				}
				if (DropDownButton.IsHot || DropDownButton.IsPressed)
				{
					Style.BackImage = theme.ToolBarSplitOuterSingleLightHot;
					c.BackImage = theme.ToolBarSplitButtonFirstLightHot;
					c.Disabled.BackImage = c.BackImage;

					if (theme.IsOffice2010Style == false)
					{
						c.ForeBrush = fg;
						c = CustomizeInnerStyle(c);
					}
				}
				dropDown = CustomizeOuterStyle(theme[OuterStyles.SplitDropDown]);
				if (MainButton.IsHot)
				{
					Style.BackImage = theme.ToolBarSplitOuterSingleLightHot;
				}
				if (IsHostedInQAT)
				{
					// QAT items get extra horizontal padding, copied into every state.
					c.Padding = Util.ThickScale(4, 1, 3, 1);
					c.Hot.Padding = c.Padding;
					c.Pressed.Padding = c.Padding;
					c.Disabled.Padding = c.Padding;
				}
			}
			MainButton.Style = c;
			DropDownButton.Style = dropDown;
		}

		/// <summary>
		/// Empties every container, null ones skipped, without disposing the elements, so the Setup
		/// methods can reuse them; all four mode flags are cleared, so only the next Setup call
		/// sets one.
		/// </summary>
		private void ClearOldLayout()
		{
			Children.Clear();
			MainButton.Children.Clear();
			DropDownButton.Children.Clear();
			_bottomCell.Children.Clear();
			if (_textCell != null)
			{
				_textCell.Children.Clear();
			}
			if (_dockPanel != null)
			{
				_dockPanel.Children.Clear();
			}
			if (_buttonDockPanel != null)
			{
				_buttonDockPanel.Children.Clear();
			}
			if (_imageCell != null)
			{
				_imageCell.Children.Clear();
			}
			if (_descriptionCell != null)
			{
				_descriptionCell.Children.Clear();
			}
			if (_arrowCell != null)
			{
				_arrowCell.Children.Clear();
			}
			IsStatusBarItem = false;
			IsAppMenuItem = false;
			IsAppSubMenuItem = false;
			IsMenuItem = false;
		}

		/// <summary>
		/// Status bar tree: MainButton [image, text cell [label]] and DropDownButton [bottom cell
		/// [second line, arrow]]. The image starts hidden until an image is assigned.
		/// </summary>
		private void SetupStatusBarItemMode()
		{
			ClearOldLayout();

			_textCell = new RowPanel();

			Children.Add(MainButton);
			Children.Add(DropDownButton);

			DropDownButton.Children.Add(_bottomCell);

			_textCell.Children.Add(_textElement);
			
			_bottomCell.Children.Add(_text2Element);
			_bottomCell.Children.Add(_arrowElement);

			MainButton.Children.Add(_imageElement);
			MainButton.Children.Add(_textCell);
			_imageElement.Visible = false;

			IsStatusBarItem = true;
		}

		/// <summary>
		/// App menu tree: a dock panel with the drop-down part docked right and the main button
		/// filling the rest; the main button holds the image cell and the label cell.
		/// </summary>
		private void SetupAppMenuItemMode()
		{
			ClearOldLayout();

			_dockPanel = new DockPanel();
			_imageCell = new RowPanel();
			_textCell = new RowPanel();
			_arrowCell = new RowPanel();

			_imageCell.Children.Add(_imageElement);
			_textCell.Children.Add(_textElement);
			MainButton.Children.Add(_imageCell);
			MainButton.Children.Add(_textCell);
			
			_arrowCell.Children.Add(_arrowElement);
			DropDownButton.Children.Add(_arrowCell);

			Children.Add(_dockPanel);
			
			_dockPanel.AddChild(DropDownButton, DockStyle.Right);
			_dockPanel.AddChild(MainButton, DockStyle.Fill);
			_imageElement.Visible = true;
			// In toggle mode or when checked, the image cell starts with the item's current
			// pressed state.
			if (ToggleOnClick || Checked)
			{
				_imageCell.IsPressed = IsPressed;
			}

			IsAppMenuItem = true;
		}

		/// <summary>
		/// App submenu tree: like the app menu, except the main button holds a dock panel with the
		/// image on the left, the label on top and the description filling the rest.
		/// </summary>
		private void SetupAppSubMenuItemMode()
		{
			ClearOldLayout();

			_dockPanel = new DockPanel();
			_imageCell = new RowPanel();
			_textCell = new RowPanel();
			_arrowCell = new RowPanel();
			_descriptionCell = new RowPanel();
			_descriptionElement = new ParagraphElement();
			_buttonDockPanel = new DockPanel();

			_imageCell.Children.Add(_imageElement);
			_textCell.Children.Add(_textElement);
			_descriptionCell.Children.Add(_descriptionElement);
			_buttonDockPanel.AddChild(_imageCell, DockStyle.Left);
			_buttonDockPanel.AddChild(_textCell, DockStyle.Top);
			_buttonDockPanel.AddChild(_descriptionCell, DockStyle.Fill);
			MainButton.Children.Add(_buttonDockPanel);

			_arrowCell.Children.Add(_arrowElement);
			DropDownButton.Children.Add(_arrowCell);

			Children.Add(_dockPanel);
			
			_dockPanel.AddChild(DropDownButton, DockStyle.Right);
			_dockPanel.AddChild(MainButton, DockStyle.Fill);
			_imageElement.Visible = true;
			if (ToggleOnClick || Checked)
			{
				_imageCell.IsPressed = IsPressed;
			}

			IsAppSubMenuItem = true;
		}

		/// <summary>
		/// Menu tree, built like the app menu tree; only the mode flag set at the end differs.
		/// </summary>
		private void SetupMenuItemMode()
		{
			ClearOldLayout();

			_dockPanel = new DockPanel();
			_imageCell = new RowPanel();
			_textCell = new RowPanel();
			_arrowCell = new RowPanel();

			_imageCell.Children.Add(_imageElement);
			_textCell.Children.Add(_textElement);
			MainButton.Children.Add(_imageCell);
			MainButton.Children.Add(_textCell);
			
			_arrowCell.Children.Add(_arrowElement);
			DropDownButton.Children.Add(_arrowCell);

			Children.Add(_dockPanel);
			
			_dockPanel.AddChild(DropDownButton, DockStyle.Right);
			_dockPanel.AddChild(MainButton, DockStyle.Fill);
			_imageElement.Visible = true;
			if (ToggleOnClick || Checked)
			{
				_imageCell.IsPressed = IsPressed;
			}

			IsMenuItem = true;
		}
	}
}

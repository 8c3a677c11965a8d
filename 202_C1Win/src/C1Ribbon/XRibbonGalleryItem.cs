/*
 * Implements a clickable gallery item whose only child is a button element holding the image and
 * the text, laid out vertically by default. Mouse input and hot/pressed state live on the inner
 * button and are copied up to the outer item. When one button turns hot, it clears the hot state
 * of sibling gallery items. The _inButtonStateChanged flag stops the outer item from copying hot
 * back down during that copy. A click runs the element click, the RibbonGalleryItem's Click event
 * and then the owning gallery's click, and hot changes tell the owning gallery which item is
 * highlighted. Paint styles are chosen from the enabled, selected, pressed and hot states.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	internal class XRibbonGalleryItem : XRibbonGalleryBaseItem
	{
		private ButtonElement _button;
		/// <summary>
		/// Set while the inner button copies its hot state up to this item, so that OnStateChanged
		/// does not copy it back down to the button.
		/// </summary>
		internal bool _inButtonStateChanged;
		/// <summary>
		/// Drives the Selected accessibility state and the ItemOuter style. SetSelected changes it
		/// and repaints; ApplyThemeInner sets it without repainting.
		/// </summary>
		private bool _selected;

		internal XRibbonGalleryItem(IRibbonItem ribbonItem)
			: base(ribbonItem)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			_button = new RibbonGalleryButtonElement();
			_button.Children.Add(ImageElement);
			_button.Children.Add(TextElement);
			Children.Add(_button);

			// Vertical orientation stacks the image above the text; VerticalLayout switches this
			// between vertical and horizontal.
			_button.Orientation = System.Windows.Forms.Orientation.Vertical;
		}

		internal override bool SupportsLargeImage()
		{
			return true;
		}

		internal override bool SupportsImageProperty()
		{
			return true;
		}

		protected override AccessibleStates AccState
		{
			get
			{
				AccessibleStates state = base.AccState;
								
				if (_selected)
					state |= AccessibleStates.Selected;

				return state;
			}
		}

		protected override string AccDefaultAction
		{
			get { return "Click"; }
		}

		protected override void DoAccDefaultAction()
		{
			// The accessible default action clicks only when the item is both enabled and visible.
			if (IsEnabled && IsVisible)
				DoClick();
		}


		internal ButtonElement Button
		{
			get { return _button; }
		}

		internal override bool VerticalLayout
		{
			get { return (_button.Orientation == System.Windows.Forms.Orientation.Vertical); }
			set { _button.Orientation = value ? System.Windows.Forms.Orientation.Vertical : System.Windows.Forms.Orientation.Horizontal; }
		}

		/// <summary>
		/// Order is element click, then the item's own Click event, then the owning gallery's
		/// click. The gallery step runs only when RibbonItem is a RibbonGalleryItem whose _owner is
		/// a RibbonGallery.
		/// </summary>
		internal override void DoClick()
		{
			ClickElement();
			RaiseClick();

            RibbonGalleryItem ribbonGalleryItem = RibbonItem as RibbonGalleryItem;
            if(ribbonGalleryItem != null )
            {
                RibbonGallery ribbonGallery = ribbonGalleryItem._owner as RibbonGallery;
                if (ribbonGallery != null)
                    ribbonGallery.XRibbonGallery.DoClick();
            }
        }

		internal void SetSelected(bool selected)
		{
			// Repaints only on an actual change, so repeated calls with the same value cost
			// nothing.
			if (_selected != selected)
			{
				_selected = selected;
				Invalidate();
			}
		}

		protected override bool UpdateStyle(DynamicStyle ds, Element te)
		{
			RibbonStyle style = ((XStyleSet)ds.Owner).RibbonStyle;
			StyleColorSet colors = (StyleColorSet)style.ColorSet;

			switch (ds.Name)
			{
				// A disabled item leaves the outer style unchanged. When selected, pressed wins
				// over hot, hot also adds a scaled 1-pixel border in the hot-toggled colour, and
				// otherwise the toggled background is used. When not selected, pressed wins over
				// hot, and an idle item gets no background.
				case "ItemOuter":
					if (IsEnabled)
					{
						if (_selected)
						{
							if (IsPressed)
								ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.Pressed);
							else
							{
								if (IsHot)
								{
									ds.Border = Util.ThickScale(1);
									ds.BorderBrush = colors.GetBrush(StyleColor.HotToggledBorder);
									ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.Hot);
								}
								else
									ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.Toggled);
							}
						}
						else
						{
							if (IsPressed)
								ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.Pressed);
							else if (IsHot)
								ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.Hot);
						}
					}
					break;
				case "ItemInner":
					// An enabled item always gets an inner background, checked in the order
					// pressed, then hot, then plain.
					if (IsEnabled)
					{
						if (IsPressed)
							ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.GalleryItemPressed);
						else
						{
							if (IsHot)
								ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.GalleryItemHot);
							else
								ds.BackBrushProvider = style.BrushSet.GetBrushProvider(StyleBrush.GalleryItem);
						}
					}
					break;
				case "CenteredText":
					if (IsEnabled)
					{
						if (IsPressed)
							ds.ForeColor = colors[StyleColor.GalleryItemPressedText];
						else
						{
							if (IsHot)
								ds.ForeColor = colors[StyleColor.GalleryItemHotText];
							else
								ds.ForeColor = colors[StyleColor.GalleryItemText];
						}
					}
					else
						ds.ForeColor = colors[StyleColor.DropDownDisabledText];
					break;
				default:
					return false;
			}
			return true;
		}

		internal override void ApplyStyleSet(XStyleSet xss)
		{
			RibbonStyle rs = xss.RibbonStyle;

			// This is the same image reload as the base theme path, but the style set's ribbon
			// style is passed to the image lookup.
			if (DisposeLargeImage)
			{
				DisposeLargeImage = false;
				ImageElement.Image.Dispose();
			}

			Image image = GetSourceGalleryItemImage(rs);
			ImageElement.Image = image;
			if (image == null)
			{
				ImageElement.Visible = false;
			}
			else
			{
				ImageElement.Size = image.Size;
				ImageElement.Visible = true;
			}

			this.Style = xss[XGalleryStyles.ItemOuter];
			Button.Style = xss[XGalleryStyles.ItemInner];
			TextElement.Style = xss[XCommonStyles.CenteredText];
		}

		internal override void ApplyThemeInner(RibbonTheme theme, bool selected, bool updateImage)
		{
			base.ApplyThemeInner(theme, selected, updateImage);

			Style style;

			// The selected flag picks the outer theme style and is also stored in _selected,
			// without a repaint.
			if (!selected)
				style = theme[GalleryStyles.GalleryItemOuter];
			else
				style = theme[GalleryStyles.GalleryItemOuterSelected];

			this.Style = style;

			_selected = selected;

			Button.Style = theme[GalleryStyles.GalleryItemInner];
			// The button is sized to the item's current size at the moment the theme is applied.
			Button.Size = this.Size;

			TextElement.Style = CustomizeMenuStyle(theme[RibbonStyles.InnerText]);

            if (HasFontPadding)
            {
                TextElement.Style.FontPadding = true;
                TextElement.Style.Disabled.FontPadding = true;
            }
		}


		protected override void OnStateChanged(Element.ElementFlags oldFlags)
		{
			base.OnStateChanged(oldFlags);

			// Only hot changes that did not come from the button are pushed down to it, which
			// prevents the two from updating each other in a loop.
			if (!_inButtonStateChanged)
			{
				if (IsHot != ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
					Button.IsHot = IsHot;
			}
		}

		internal override void RaiseHotChanged()
		{
			base.RaiseHotChanged();

            RibbonGalleryItem galleryItem = this.RibbonItem as RibbonGalleryItem;
            if (galleryItem != null)
            {
                RibbonGallery ribbonGallery = galleryItem._owner as RibbonGallery;
                if(ribbonGallery != null)
                    ribbonGallery.XRibbonGallery.RaiseHighlightedItemChanged(galleryItem);
            }
		}

		internal override void OnShowContextMenu(MouseEventArgs e)
		{
			RaiseShowContextMenu(e);
		}


		private void RaiseClick()
		{
            RibbonGalleryItem galleryItem = RibbonItem as RibbonGalleryItem;
            if (galleryItem != null)
                galleryItem.RaiseClick();
		}

		private void RaiseShowContextMenu(MouseEventArgs e)
		{
            RibbonGalleryItem galleryItem = RibbonItem as RibbonGalleryItem;
            if (galleryItem != null)
                galleryItem.RaiseShowContextMenu(e);
		}


		internal class RibbonGalleryButtonElement : ButtonElement
		{
			protected override void OnClick()
			{
				// Hot is cleared before the click runs and restored only if the pointer is still
				// over the button afterwards.
				IsHot = false;
				((XRibbonGalleryItem)Parent).DoClick();
				if (RibbonUtil.IsElementHot(this))
					IsHot = true;
			}

			protected override void OnStateChanged(Element.ElementFlags oldFlags)
			{
				base.OnStateChanged(oldFlags);

				XRibbonGalleryItem item = (XRibbonGalleryItem)Parent;

				if (IsPressed != ((oldFlags & ElementFlags.Pressed) == ElementFlags.Pressed))
					item.IsPressed = IsPressed;

				if (IsHot != ((oldFlags & ElementFlags.Hot) == ElementFlags.Hot))
				{
					item._inButtonStateChanged = true;
					item.IsHot = IsHot;
					if (IsHot)
					{
						// Scans the gallery item's parent's children and clears hot on every other
						// gallery item, so only one item stays highlighted; other element types
						// are skipped.
						foreach (Element e in Parent.Parent.Children)
						{
							if (e is XRibbonGalleryItem && e!=item)
								((XRibbonGalleryItem)e).Button.IsHot = false;
						}
					}
					// OnHotChanged runs while the flag is still set, and the flag is cleared only
					// after it returns.
					item.OnHotChanged();
					item._inButtonStateChanged = false;
				}
			}

			public override void OnMouseDown(MouseEventArgs e)
			{
				XRibbonGalleryItem item = (XRibbonGalleryItem)Parent;

				// Focus and the base press handling need the button to be enabled and hot.
				// Right-click preparation runs in every case.
				if (IsEnabled && IsHot)
				{
					if (e.Button == MouseButtons.Left)
						item.CheckFocus();

					base.OnMouseDown(e);
				}

				if (e.Button == MouseButtons.Right)
					item.PrepareRightClick(e);
			}

			public override void OnMouseMove(MouseEventArgs e)
			{
				base.OnMouseMove(e);

				// While the left button is held, hot and pressed both follow whether the pointer
				// is over the button, so leaving the button drops the press.
				if (e.Button == MouseButtons.Left && IsEnabled)
					IsHot = IsPressed = RibbonUtil.IsElementHot(this);
			}

			public override void OnMouseUp(MouseEventArgs e)
			{
				// A disabled button makes its nearest enabled ancestor hot. A button that is not
				// hot only becomes hot again, with no release handling. Otherwise the base handles
				// the release. The right-click step then runs in all three cases.
				if (!IsEnabled)
				{
					Element parent = RibbonUtil.FindEnabledParent(this);
					if (parent != null)
						parent.IsHot = true;
				}
				else if (!IsHot)
					IsHot = true;
				else
					base.OnMouseUp(e);

				if (e.Button == MouseButtons.Right)
					((XRibbonElement)Parent).PerformRightClick(e);
			}
		}
	}
}

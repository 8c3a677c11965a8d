/*
 * Shows one gallery item inside a zoom popup as a vertical button with the icon above the text. A
 * click on the inner button is forwarded to DoClick, which clicks the popup's CurrentItem rather
 * than anything held here. The icon comes from the item's icon set, is tinted by the gallery
 * palette color and is shown only when it is not the default image. Context menu requests are
 * passed on to the owning RibbonGalleryItem.
 */
using C1.Framework;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.Ribbon
{
    internal class XRibbonGalleryZoomItem : XRibbonElement
    {
        private class RibbonGalleryZoomButtonElement : ButtonElement
        {
            /// <summary>
            /// Forwards the click to the owning element, whose type is assumed by the cast on
            /// Parent.
            /// </summary>
            protected override void OnClick()
            {
                ((XRibbonGalleryZoomItem)Parent).DoClick();
            }
        }

        private IconElementWithStates _iconElement;
        private TextElement _textElement;
        private ButtonElement _button;

        internal XRibbonGalleryZoomItem(IRibbonItem ribbonItem)
            : base(ribbonItem)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            _textElement = new TextElement();
            _iconElement = new IconElementWithStates(RibbonItem);
            _textElement.Visible = false;
            _iconElement.Visible = false;

            _button = new RibbonGalleryZoomButtonElement();
            _button.Children.Add(_iconElement);
            _button.Children.Add(_textElement);
            Children.Add(_button);
            _button.Orientation = System.Windows.Forms.Orientation.Vertical;

            // The ribbon item is expected to be a RibbonGalleryItem. Its text is copied once here
            // and not tracked afterwards.
            RibbonGalleryItem item = RibbonItem as RibbonGalleryItem;
            Text = item.Text;
        }

        internal override bool SupportsLargeImage()
        {
            return true;
        }

        internal override bool SupportsImageProperty()
        {
            return true;
        }

        internal string Text
        {
            get
            {
                return _textElement.Text;
            }
            set
            {
                _textElement.Text = value;
                _textElement.Visible = value.Length > 0;
            }
        }

        /// <summary>
        /// HasImage is false while the icon element holds its default image, and ImageSize then
        /// returns Size.Empty.
        /// </summary>
        protected bool HasImage
        {
            get
            {
                return _iconElement.IsDefaultImage == false;
            }
        }

        internal Size ImageSize
        {
            get
            {
                if (!HasImage)
                    return Size.Empty;
                return _iconElement.GetMaxSize(IconVisualState.Normal);
            }
        }

        internal override Rectangle GetTextRect(XView xView)
        {
            return xView.GetBounds(_textElement);
        }

        /// <summary>
        /// The host control's parent must be a ZoomGalleryItemPopup, and the click is applied to
        /// that popup's CurrentItem.
        /// </summary>
        internal override void DoClick()
        {
            (HostControl.Parent as ZoomGalleryItemPopup).CurrentItem.DoClick();
        }

        protected override bool UpdateStyle(DynamicStyle ds, Element te)
        {
            RibbonStyle rs = ((XStyleSet)ds.Owner).RibbonStyle;
            StyleColorSet cs = rs.ColorSet;
            switch (ds.Name)
            {
                case "ItemOuter":
                    ds.BackBrushProvider = rs.BrushSet.GetBrushProvider(StyleBrush.GalleryItem);
                    return true;
                case "CenteredText":
                    ds.ForeColor = cs[StyleColor.GalleryItemText];
                    return true;
            }
            return false;
        }

        protected virtual void UpdateIconElement()
        {
            // The icon is sized from its largest normal-state image, scaled to device units. It
            // stays hidden when only the default image is present.
            Size szIconElement = ((ISupportDpi)RibbonItem).LogicalToDeviceUnits(_iconElement.GetMaxSize(IconVisualState.Normal));
            _iconElement.ChangeSize(szIconElement);
            _iconElement.Visible = HasImage;
        }

        internal void UpdateImages(RibbonStyle rs, StyleImagePalette pal = StyleImagePalette.RibbonItem)
        {
            Color color = Color.Transparent;
            if (rs != null)
                color = rs.GetPaletteColor(pal);
            // A null style or a palette color with zero alpha leaves the icon's current fore color
            // unchanged.
            if (color.A != 0)
                _iconElement.Style.ForeColor = color;

            // The icon keeps its colors; it is drawn monochrome, tinted by the palette color set above, only where the
            // built-in rule asks for it (a dark theme's monochrome icons).
            _iconElement.ShowAsMonochrome = ShowAsMonochrome.BuiltIn;
            IconSet iconsnew = GetIconSet();
            _iconElement.AllowImageScaling = AllowImageScaling;
            // With no icon set nothing is added, but the size and visibility are still recomputed.
            if (iconsnew != null)
                _iconElement.AddVisualStateGroup(IconVisualState.Normal, iconsnew);

            UpdateIconElement();
        }

        internal override void ApplyStyleSet(XStyleSet xss)
        {
            RibbonStyle rs = xss.RibbonStyle;
            // Gallery items use the GalleryItem palette, not the default RibbonItem palette.
            UpdateImages(rs, StyleImagePalette.GalleryItem);
            base.Style = xss[XGalleryStyles.ItemOuter];
            _textElement.Style = xss[XCommonStyles.CenteredText];
        }

        internal override void OnShowContextMenu(MouseEventArgs e)
        {
            RaiseShowContextMenu(e);
        }

        /// <summary>
        /// If the ribbon item is not a RibbonGalleryItem, the request is dropped silently.
        /// </summary>
        private void RaiseShowContextMenu(MouseEventArgs e)
        {
            (RibbonItem as RibbonGalleryItem)?.RaiseShowContextMenu(e);
        }
    }
}

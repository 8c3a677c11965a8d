/*
 * Keeps one icon set per visual state for a ribbon item and shows whichever icon best fits the
 * current size and state through a single child icon element. Callers register sets with
 * AddVisualStateGroup. A later ChangeSize or State change then picks an icon from that state's
 * set, falling back to the Normal set, and Update either builds a new child element or refreshes
 * the existing one. Preset image-list bitmaps are regenerated at the requested size and theme in
 * GetCachedIcon and cached per state and theme flag, so switching back and forth reuses them.
 * Layout loads the image lazily once content bounds exist, and RenderContent draws the child
 * element and its children.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using Override = C1.Framework.RuntimeCompatibility;
using ResourceHandlerFx40;

namespace C1.Win.Ribbon
{
    #region IconElementWithStates
    internal class IconElementWithStates : C1.Framework.Element
    {
        /// <summary>
        /// Current visual state; the setter only moves it to states that have a registered icon
        /// set.
        /// </summary>
        private IconVisualState _state;
        private Dictionary<IconVisualState, IconSet> _states = new Dictionary<IconVisualState, IconSet>();
        /// <summary>
        /// Regenerated bitmap icons grouped by a "{state}_{isDarkTheme}" key, for example
        /// "Normal_True". Each list holds at most one icon per size, because adding an icon first
        /// removes entries of the same size.
        /// </summary>
        private Dictionary<string, List<C1BitmapIcon>> _iconsCache = new Dictionary<string, List<C1BitmapIcon>>();
        /// <summary>
        /// Icon the child element was built from; Update compares it by reference to decide between
        /// rebuilding the element and refreshing it in place.
        /// </summary>
        private C1.Framework.C1Icon _currentIcon;
        private C1.Framework.IconElement _element;
        /// <summary>
        /// True only when the Normal state has a non-empty set; drives IsDefaultImage and the lazy
        /// load in Layout.
        /// </summary>
        private bool _hasImage = false;
        /// <summary>
        /// Theme seen at the last Update, so a theme switch forces a refresh even when the selected
        /// icon is unchanged.
        /// </summary>
        private bool _isDarkTheme = false;
        private readonly IRibbonItem _ribbonItem;

        public IconElementWithStates(IRibbonItem ribbonItem) : base(new Style())
        {
            _ribbonItem = ribbonItem;
        }

        [Override]
        protected override void FinalizeUI()
        {
            // Only the registered sets and the flag are reset here; the icon cache, current icon
            // and child element are kept.
            _hasImage = false;
            _states.Clear();
            base.FinalizeUI();
        }

        public IconVisualState State
        {
            get { return _state; }
            set
            {
                // A state with no registered set is ignored and the old state stays; setting the
                // same value again does not re-render.
                if (_state != value && _states.ContainsKey(value))
                {
                    _state = value;
                    OnStateChanged();
                }
            }
        }

		public ShowAsMonochrome ShowAsMonochrome
		{
			get;
			set;
		}

		public bool AllowImageScaling { get; set; }

		/// <summary>
		/// Gets if image is specified by user.
		/// </summary>
		public bool IsDefaultImage
		{
			get
			{
                // True when the Normal state has no set or an empty one.
                return !_hasImage;
			}
		}

        /// <summary>
        /// Returns the size of the tallest icon in the state's set, or Size.Empty when the state is
        /// unregistered or empty. Among icons of equal height, the first in set order wins because
        /// OrderByDescending is stable.
        /// </summary>
        public Size GetMaxSize(IconVisualState state)
        {
            if (_states.ContainsKey(state) && _states[state].Count > 0)
            {
                var maxSize = _states[state].OrderByDescending(x => x.Size.Height).FirstOrDefault();
                return (maxSize == null) ? Size.Empty : maxSize.Size;
            }
            return Size.Empty;
        }

        /// <summary>
        /// Picks the tallest icon that fits inside actualSize in both dimensions, and otherwise the
        /// shortest icon. With 16x16 and 32x32 icons, an actualSize of 24x24 gives 16x16, and 12x12
        /// also gives 16x16 through the fallback.
        /// </summary>
        public Size GetSmallerSize(IconVisualState state, Size actualSize)
        {
            if (_states.ContainsKey(state) && _states[state].Count > 0)
            {
                var size = _states[state].Where(x => x.Size.Height <= actualSize.Height && x.Size.Width <= actualSize.Width).OrderByDescending(x => x.Size.Height).FirstOrDefault();
                if (size != null)
                {
                    return size.Size;
                }
                size = _states[state].OrderBy(x => x.Size.Height).FirstOrDefault();
                return (size == null) ? Size.Empty : size.Size;
            }
            return Size.Empty;
        }

        /// <summary>
        /// The large size is scaled to device units, an icon is chosen for it, and the result is
        /// true only if that icon is at least as tall. For example, a scaled size of 48 with a
        /// chosen icon 32 tall returns false.
        /// </summary>
        public bool HasLargeImage(IconVisualState state)
        {
            if (_states.ContainsKey(state))
            {
                Size size = RibbonConst.Ribbon_LargeImageSize;
                size = ((ISupportDpi)_ribbonItem).LogicalToDeviceUnits(size);
                C1.Framework.C1Icon icon = GetNextAvailableIcon(state, size);
                if (icon != null)
                {
                    var height = icon.Size.Height;
                    var bmpIcon = icon as C1.Framework.C1BitmapIcon;
                    if (bmpIcon != null)
                    {
                        // There is an issue with getting a large icon, it returns the height equal to 16 instead of 32 and the icon is grayed-out.
                        // We are fixing it here.
                        if (bmpIcon.ImageList?.ToString() == "Preset_LargeImages" && size.Height > height)
                        {
                            // A preset icon reporting exactly the unscaled large width while the
                            // scaled size is bigger counts as full height, since preset bitmaps
                            // are regenerated at the requested size.
                            if (height == RibbonConst.Ribbon_LargeImageSize.Width)
                                height = size.Height;
                        }
                    }
                    return height >= size.Height;
                }
            }
            return false;
        }

        /// <summary>
        /// True if any icon in this state's own set is shorter than the scaled large size or is
        /// free-scale; unlike HasLargeImage, there is no fallback to the Normal set.
        /// </summary>
        public bool HasSmallImage(IconVisualState state)
        {
            if (_states.ContainsKey(state))
            {
                Size size = RibbonConst.Ribbon_LargeImageSize;
                size = ((ISupportDpi)_ribbonItem).LogicalToDeviceUnits(size);
                return _states[state].FirstOrDefault(x => x.Size.Height < size.Height || x.IsFreeScale) != null;
            }
            return false;
        }

        /// <summary>
        /// Registering a set does not rebuild the element; ChangeSize or a state change must follow
        /// for the new icons to show.
        /// </summary>
        internal void AddVisualStateGroup(IconVisualState state, IconSet iconSet)
        {
            if (_states.ContainsKey(state))
                _states[state] = iconSet;
            else
                _states.Add(state, iconSet);
            // Recomputed from the Normal set whichever state was just registered.
            _hasImage = _states.ContainsKey(IconVisualState.Normal) ? _states[IconVisualState.Normal].Count > 0 : false; ;
        }

        /// <summary>
        /// Stores the size first, because OnStateChanged and the lazy load in Layout read Size.
        /// </summary>
        internal void ChangeSize(Size newSize)
        {
            Size = newSize;
            if (_states.Count == 0)
            {
                // icon element might have a background set while its current icon is null, hance will not be disposed
                // thus, we need to Update to clear it on ChangeSize
                Update(newSize, null);
                return;
            }

			// Update decides whether this icon needs a new element or only a refresh of the
			// current one.
			C1.Framework.C1Icon icon = GetNextAvailableIcon(_state, newSize);

            Update(newSize, icon);
        }

        /// <summary>
        /// An item implementing IThemedIconItem decides the theme itself; otherwise the ribbon
        /// style decides, and the result is false when neither is available.
        /// </summary>
        private bool IsDarkTheme
        {
            get
            {
                var rs = _ribbonItem.RibbonControl?.RibbonStyle;
                var themedItem = _ribbonItem as IThemedIconItem;
                if (themedItem != null)
                    return themedItem.IsDarkTheme();
                return rs != null && rs.IsDarkTheme;
            }
        }

        /// <summary>
        /// Preset image lists never count as monochrome. Other bitmaps need a Source, a dark theme,
        /// the static RibbonStyle switch and, when a ribbon style exists, its
        /// ApplyMonochromeIconDarkTheme flag.
        /// </summary>
        private bool IsMonochromeBitmap(C1.Framework.C1BitmapIcon icon)
        {
            var st = icon.ImageList as string;
            if (st != null)
            {
                if (st.StartsWith("Preset"))
                    return false;
            }
            var isMonoForDark = IsDarkTheme && RibbonStyle.ApplyMonochromeIconForDarkTheme;
            var rs = _ribbonItem.RibbonControl?.RibbonStyle;
            if (rs != null)
                isMonoForDark &= rs.ApplyMonochromeIconDarkTheme;
            return icon.Source != null && isMonoForDark;
        }

        /// <summary>
        /// Requires state to be registered in _states, since the indexer is used. When the lookup
        /// yields null and the current state is not Normal, the Normal set is tried.
        /// </summary>
        private C1.Framework.C1Icon GetNextAvailableIcon(IconVisualState state, Size size)
        {
            C1.Framework.C1Icon icon = _states[state].GetNextAvailableIcon(size);
            if (icon == null && _state != IconVisualState.Normal)
            {
                icon = _states[IconVisualState.Normal].GetNextAvailableIcon(size);
            }
            return icon;
        }

        private void OnStateChanged()
        {
            // Before a size is assigned there is nothing to draw; the next ChangeSize picks up the
            // current state.
            if (Size.IsEmpty)
                return;

            if (_states.Count == 0)
            {
                Update(Size, null);
                return;
            }

            var icon = GetNextAvailableIcon(_state, Size);
            Update(Size, icon);
        }

        /// <summary>
        /// The icon is first swapped for a cached or regenerated bitmap. If it is the same
        /// reference as the current icon, the existing element is refreshed only when size or theme
        /// changed, and monochrome, stretch and flip settings are applied again. Otherwise a new
        /// element is built from the icon.
        /// </summary>
        private void Update(Size newSize, C1.Framework.C1Icon icon)
        {
            try
            {
                // Performance consideration: avoid creating bitmaps each time icon is updated
                GetCachedIcon(newSize, ref icon);
                // Reference equality works here because GetCachedIcon returns the same cached
                // instance for the same key, size, state and theme.
                if (_currentIcon == icon)
                {
                    // even if the icon is the same, need to update it
                    // in case size has been changed
                    if (_element != null)
                    {
                        // A new size or theme regenerates preset bitmaps in place on the current
                        // icon and on each bitmap part of a composite icon.
                        if (newSize != _element.Size || _isDarkTheme != IsDarkTheme)
                        {
                            var bmp = _currentIcon as C1.Framework.C1BitmapIcon;
                            SetImageFromImageList(newSize, bmp);
                            var composite = _currentIcon as C1.Framework.C1CompositeIcon;
                            if (composite != null)
                            {
                                foreach (var b in composite.Icons.OfType<C1.Framework.C1BitmapIcon>())
                                {
                                    SetImageFromImageList(newSize, b);
                                }
                            }
                            _element.Size = newSize;
                            SetDirty(true);
                        }
                    }

                    if (_element != null)
                    {
                        var be = _element as BitmapIconElement;
                        if (be != null)
                        {
                            var bi = _currentIcon as C1.Framework.C1BitmapIcon;
                            if (bi != null)
                            {
                                // The host setting True applies monochrome unless the icon says
                                // False. Undefined on both sides defers to IsMonochromeBitmap.
                                // Nothing here resets a true flag back to false.
                                if ((ShowAsMonochrome == ShowAsMonochrome.True && bi.ShowAsMonochrome != ShowAsMonochrome.False) ||
                                    (ShowAsMonochrome == ShowAsMonochrome.Undefined && bi.ShowAsMonochrome == ShowAsMonochrome.Undefined && IsMonochromeBitmap(bi)))
                                {
                                    be.ShowAsMonochrome = true;
                                }

                                if (!AllowImageScaling)
                                {
                                    be.Stretch = Stretch.None;
                                }
                            }
                        }

                        _element.Style.ImageAllowFlip = Style.ImageAllowFlip;
                    }
                    return;
                }

                // A null icon still records as current and marks the element dirty.
                _currentIcon = icon;

                if (_currentIcon != null)
                {
                    // The new element is fully configured before it replaces _element.
                    C1.Framework.IconElement element = C1.Framework.IconElement.CreateElement(_currentIcon, new Style()); // the framework makes icon elements without a style
                    element.SetParent(this);
                    element.Style.HorizontalAlignment = Alignment.Stretch;
                    element.Style.VerticalAlignment = Alignment.Stretch;
                    element.Size = newSize;
                    element.Style.ImageAllowFlip = Style.ImageAllowFlip;

                    C1.Framework.C1BitmapIcon bmp = _currentIcon as C1.Framework.C1BitmapIcon;
                    if (bmp != null)
                    {
                        UpdateBitmapElement(newSize, element, bmp);
                    }

                    C1.Framework.C1CompositeIcon composite = _currentIcon as C1.Framework.C1CompositeIcon;
                    if (composite != null)
                    {
                        // Composite parts are paired with the element's children by index, so both
                        // lists must share the same order.
                        for (int i = 0; i < composite.Icons.Count; i++)
                        {
                            C1.Framework.C1BitmapIcon bitmap = composite.Icons[i] as C1.Framework.C1BitmapIcon;
                            if (bitmap != null)
                            {
                                UpdateBitmapElement(newSize, (C1.Framework.IconElement)element.Children[i], bitmap);
                            }
                        }
                    }

                    _element = element;
                }
                SetDirty(true);
            }
            finally
            {
                // Recorded in finally so even the early-return refresh path stores the theme that
                // was just rendered.
                _isDarkTheme = IsDarkTheme;
            }
        }

        /// <summary>
        /// Get bitmap if cached, or create & cache it if needed
        /// </summary>
        private void GetCachedIcon(Size newSize, ref C1.Framework.C1Icon icon)
        {
            // Only bitmap icons from an image list, with a key, whose icon size or source size
            // differs from the requested size are considered. The current state's bucket is
            // searched first, then the Normal bucket for the same theme, matching by key and size.
            // For state Hot in a dark theme, the keys tried are "Hot_True" and then "Normal_True".
            var origIcon = icon;
            var bmpIcon = origIcon as C1.Framework.C1BitmapIcon;
            if (bmpIcon != null)
            {
                if (newSize != icon.Size ||
                    (bmpIcon.Source != null && newSize != bmpIcon.Source.Size))
                {
                    if (bmpIcon.ImageList != null && !String.IsNullOrEmpty(bmpIcon.Key))
                    {
                        string darkKey = $"{_state}_{IsDarkTheme}";
                        string lightKey = $"{IconVisualState.Normal}_{IsDarkTheme}";

                        if (_iconsCache.ContainsKey(darkKey) && _iconsCache[darkKey].Any(x => x.Key == bmpIcon.Key && x.Size == newSize))
                        {
                            icon = _iconsCache[darkKey].First(x => x.Key == bmpIcon.Key && x.Size == newSize);
                            return;
                        }

                        if (_iconsCache.ContainsKey(lightKey) && _iconsCache[lightKey].Any(x => x.Key == bmpIcon.Key && x.Size == newSize))
                        {
                            icon = _iconsCache[lightKey].First(x => x.Key == bmpIcon.Key && x.Size == newSize);
                            return;
                        }

                        // On a cache miss, only the preset lists produce a new bitmap; any other
                        // image list leaves the icon unchanged.
                        string imgList = bmpIcon.ImageList.ToString();
                        Image src = null;
                        switch (imgList)
                        {
                            case "Preset_LargeImages":
                            case "Preset_MediumImages":
                            case "Preset_SmallImages":
                                src = PresetImageManager.GetImage(newSize.Width, origIcon.Key, bmpIcon.ImageIndex, IsDarkTheme);
                                break;
                        }

                        if (src != null)
                        {
                            #region New image bmp
                            // Need to create a copy of bmpIcon to not affect original image
                            // however, we've found that C1BitmapIcon.Clone() doesn't copy ImageList & ImageIndex (see C1.Framework source code)
                            // therefore we need to create a new image
                            C1.Framework.C1BitmapIcon icon2 = new C1.Framework.C1BitmapIcon();
                            icon2.Color = bmpIcon.Color;
                            icon2.Key = bmpIcon.Key;
                            icon2.Padding = bmpIcon.Padding;
                            icon2.Size = newSize;

                            icon2.ImageIndex = bmpIcon.ImageIndex;
                            icon2.ImageList = bmpIcon.ImageList;
                            icon2.ShowAsMonochrome = bmpIcon.ShowAsMonochrome;

                            icon2.Stretch = bmpIcon.Stretch;
                            icon2.Source = src;
                            #endregion

                            // cache the icon
                            C1.Framework.C1Icon tempIcon = icon2;
                            // New icons always go into the current state's bucket, never the
                            // Normal one.
                            if (!_iconsCache.ContainsKey(darkKey))
                            {
                                _iconsCache.Add(darkKey, new List<C1BitmapIcon>());
                            }
                            foreach (var value in _iconsCache[darkKey].Where(x => x.Size == newSize).ToArray())
                            {
                                // dispose icons of the same size as the size of the icon that we are about to add
                                // memory constraint might be a problem if Source the image consumes a chunk of memory
                                value.Source?.Dispose();
                            }

                            // remove all icons of the same size to clean up
                            _iconsCache[darkKey].RemoveAll(x => x.Size == newSize);
                            _iconsCache[darkKey].Add(tempIcon as C1BitmapIcon);

                            icon = tempIcon;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills in a missing Source from the default images or, for preset lists, from the preset
        /// manager at the requested width, then applies the same monochrome and stretch rules as
        /// Update. The element is expected to be a BitmapIconElement whenever a source is assigned.
        /// </summary>
        private void UpdateBitmapElement(Size newSize, C1.Framework.IconElement element, C1.Framework.C1BitmapIcon bmp)
        {
            var bi = element as C1.Framework.BitmapIconElement;
            if (bmp.Source == null && bmp.ImageList != null)
            {
                switch (bmp.ImageList.ToString())
                {
                    case "DefaultImage":
                        bi.Source = ImageUtil.DefaultImage;
                        break;
                    case "DefaultLargeImage":
                        bi.Source = ImageUtil.DefaultLargeImage;
                        break;
                    case "Preset_LargeImages":
                    case "Preset_MediumImages":
                    case "Preset_SmallImages":
                        bi.Source = PresetImageManager.GetImage(newSize.Width, bmp.Key, bmp.ImageIndex, IsDarkTheme);
                        break;
                }
            }

            if ((ShowAsMonochrome == ShowAsMonochrome.True && bmp.ShowAsMonochrome != ShowAsMonochrome.False) ||
                (ShowAsMonochrome == ShowAsMonochrome.Undefined && bmp.ShowAsMonochrome == ShowAsMonochrome.Undefined && IsMonochromeBitmap(bmp)))
            {
                bi.ShowAsMonochrome = true;
            }

            if (!AllowImageScaling)
            {
                bi.Stretch = Stretch.None;
            }
        }

        private void SetImageFromImageList(Size newSize, C1.Framework.C1BitmapIcon bmp)
        {
            if (bmp != null && bmp.ImageList != null)
            {
                Image src = null;
                switch (bmp.ImageList.ToString())
                {
                    case "Preset_LargeImages":
                    case "Preset_MediumImages":
                    case "Preset_SmallImages":
                        // Unlike UpdateBitmapElement, the width here is the size left after
                        // Style.Deflate, so padding and borders shrink the requested preset image.
                        src = PresetImageManager.GetImage(Style.Deflate(newSize).Width, bmp.Key, bmp.ImageIndex, IsDarkTheme);
                        break;
                }
                if (src != null)
                {
                    //need to dispose source to avoid the secondary icon which remains due to C1BitmapIcon logic
                    //however, might be a memory constraint in case image is too big
                    if(bmp.Source != null)
                    {
                        bmp.Source.Dispose();
                    }
                    bmp.Source = src;
                }
            }
        }

        /// <summary>
        /// Renders this element into a new 32bpp ARGB bitmap sized like the current icon; the
        /// caller owns the returned bitmap. Returns null when no icon is selected.
        /// </summary>
        internal Image GetActualImage()
        {
            if (_currentIcon != null)
            {
                Bitmap bmp = new Bitmap(_currentIcon.Size.Width, _currentIcon.Size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                using (var g = Graphics.FromImage(bmp))
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

                    this.RenderContent(g, new Rectangle(Point.Empty, _currentIcon.Size));
                    return bmp;
                }
            }
            return null;
        }

		[Override]
		protected override void OnRightToLeftChanged()
		{
			base.OnRightToLeftChanged();
			if (_element != null)
			{
				// Only the existing child is updated; an element built later is not changed here.
				_element.RightToLeft = RightToLeft;
			}
		}

        [Override]
        public override void RenderContent(Graphics g, Rectangle r)
        {
            if (_element != null)
            {
                // The child element and each of its direct children are drawn into the same
                // rectangle, so composite layers stack on top of each other.
                _element.RenderContent(g, r);
                if (_element.HasChildren)
                {
                    foreach (C1.Framework.Element child in _element.Children)
                    {
                        child.RenderContent(g, r);
                    }
                }
            }
        }

        [Override]
        public override void Layout(Graphics g)
        {
            // The image is loaded on the first layout that has non-empty content bounds, if a
            // Normal image exists and no element has been built yet.
            if (_element == null && _hasImage)
            { 
                // Load image by need
                if (!ContentBounds.IsEmpty)
                {
                    this.ChangeSize(ContentBounds.Size);
                }
            }

            if (_element != null)
                _element.Layout(g);

            base.Layout(g);
        }
    }
    #endregion
}

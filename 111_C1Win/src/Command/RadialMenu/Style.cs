/*
 * Holds the radial menu's visual settings as layered, inheriting style objects that all read and
 * write one dictionary per XStyle. Each style stores values under keys made of its path plus the
 * property name. A property a style doesn't own is looked up through its fallback chain, which
 * ends in defaults built from system colors, brushes and fonts. The StyleBase setters copy
 * brushes, colors and images from theme data and store a value only when it differs from what is
 * already inherited. MakeItemStyle adds a private override layer over a shared item style without
 * changing it.
 */
using System;
using System.Drawing;
using C1.Win.Themes;
using C1.Win.Themes.Shared;
using System.Collections.Generic;

namespace C1.Win.Command.RadialMenu
{
    /// <summary>
    /// A view over a dictionary shared with sibling styles, plus a fallback style that is asked for
    /// any key this style lacks.
    /// </summary>
    internal class StyleBase
    {
        Dictionary<string, object> _holder;
        /// <summary>
        /// Prefix for every key this style reads or writes, such as "/Window/"; it keeps styles
        /// that share one dictionary apart.
        /// </summary>
        string _path;
        /// <summary>
        /// Next style in the lookup chain; null ends the chain.
        /// </summary>
        StyleBase _fallback;

        public StyleBase(Dictionary<string, object> holder, string path, StyleBase fallback)
        {
            _holder = holder;
            _path = path;
            _fallback = fallback;
        }

        /// <summary>
        /// Builds an override layer with the same path as baseStyle, a separate dictionary and
        /// baseStyle as fallback. Writes stay in the layer, and names left unset read through to
        /// baseStyle.
        /// </summary>
        protected StyleBase(Dictionary<string, object> holder, StyleBase baseStyle)
        {
            _holder = holder;
            _path = baseStyle._path;
            _fallback = baseStyle;
        }

        /// <summary>
        /// Sets value for property, which's type is derived from ThemeBrushHelper;
        /// The source is theme data from specified C1ThemeProxy.
        /// </summary>
        /// <param name="tbhPropName">The name of ThemeBrushHelper-derived property</param>
        /// <param name="tp">The proxy object.</param>
        /// <param name="path">The path that to be looked for.</param>
        public void SetThemeBrushHelperProp(string tbhPropName, C1ThemeProxy tp, string path)
        {
            ThemeBrushBase tb = ThemeBrushHelper.CreateThemeBrush(tp, path);

            if (tb != null)
            {
                // An inherited helper holding an equal brush is left inherited. Otherwise a new
                // helper is stored, so the inherited one, read by the fallback and every style
                // chained to it, is not changed. A helper the style already owns is updated in
                // place.
                if (!OwnsValue(tbhPropName))
                {
                    // inherites
                    ThemeBrushHelper tbh = (ThemeBrushHelper)GetValue(tbhPropName);
                    if (tbh != null && tb.Equals(tbh.ThemeBrush))
                        return;
                    // owns new value
                    SetValue(tbhPropName, new ThemeBrushHelper());
                }
                ((ThemeBrushHelper)GetValue(tbhPropName)).ThemeBrush = tb;
            }
            else
            {
                // With no brush at this path, the own value is removed and the property inherits
                // again. The solid-brush and image setters instead leave the value as it is when
                // the theme has nothing.
                SetValue(tbhPropName, null);
            }
        }

        /// <summary>
        /// Sets value for property, which's type is Brush;
        /// The source is theme data from specified C1ThemeProxy.
        /// </summary>
        /// <param name="brushPropName">The name of Brush property</param>
        /// <param name="tp">The proxy object.</param>
        /// <param name="path">The path that to be looked for.</param>
        public void SetSolidBrushProp(string brushPropName, C1ThemeProxy tp, string path)
        {
            // With Color.Empty as the default, a missing theme color changes nothing.
            Color c = tp.GetColor(path, Color.Empty);
            if (!c.IsEmpty)
            {
                // An inherited SolidBrush of the same color stays inherited. An owned value is
                // replaced with a new brush even when the color matches.
                if (!OwnsValue(brushPropName))
                {
                    SolidBrush b = GetValue(brushPropName) as SolidBrush;
                    if (b != null && b.Color == c)
                        return;
                }
                SetValue(brushPropName, new SolidBrush(c));
            }
        }

        /// <summary>
        /// Sets value for property, which's type is Image;
        /// The source is theme data from specified C1ThemeProxy.
        /// </summary>
        /// <param name="imagePropName">The name of Image property</param>
        /// <param name="tp">The proxy object.</param>
        /// <param name="path">The path that to be looked for.</param>
        public void SetImageProp(string imagePropName, C1ThemeProxy tp, string path)
        {
            // A missing image leaves the property as it is.
            Image im = tp.GetImage(path, null);
            if (im != null)
            {
                if (!OwnsValue(imagePropName))
                {
                    Image e = GetValue(imagePropName) as Image;
                    // Compares references, so a different Image object with the same pixels still
                    // becomes an own value.
                    if (e != null && e == im)
                        return;
                }
                SetValue(imagePropName, im);
            }
        }

        /// <summary>
        /// Example: path "/Button/Top/Hot/" and name "Image" give the key "/Button/Top/Hot/Image".
        /// </summary>
        private string MakeKey(string name)
        {
            return _path + name;
        }

        /// <summary>
        /// Returns the own value if present, otherwise asks the fallback with the same name (which
        /// applies its own path), recursing until the chain ends with null.
        /// </summary>
        protected object GetValue(string name)
        {
            object value;
            if (_holder.TryGetValue(MakeKey(name), out value))
                return value;

            if (_fallback != null)
                return _fallback.GetValue(name);

            return null;
        }
        protected void SetValue(string name, object value)
        {
            string key = MakeKey(name);
            // A null value removes the key instead of storing null, so the property inherits
            // again; setting a nullable property to null does the same.
            if (value != null)
                _holder[key] = value;
            else
                _holder.Remove(key);
        }
        /// <summary>
        /// True only for a key in this style's own dictionary under its own path; inherited values
        /// don't count.
        /// </summary>
        protected bool OwnsValue(string name)
        {
            return _holder.ContainsKey(MakeKey(name));
        }
    }
    internal class ButtonStyle : StyleBase
    {
        /// <summary>
        /// Loaded from resources once, when the type is first used; XStyle assigns this same image
        /// to all four nested-button states.
        /// </summary>
        public static readonly Image BackArrow = Utils.GetImageFromResource("rm_back0.png");

        public ButtonStyle(Dictionary<string, object> holder, string path, ButtonStyle fallback)
            : base(holder, path, fallback)
        {
        }

        public ThemeBrushHelper TbhBackground
        {
            get { return GetValue("TbhBackground") as ThemeBrushHelper; }
            set { SetValue("TbhBackground", value); }
        }

        public Brush Border
        {
            get { return GetValue("Border") as Brush; }
            set { SetValue("Border", value); }
        }

        public Image Image
        {
            get { return GetValue("Image") as Image; }
            set { SetValue("Image", value); }
        }
    }
    /// <summary>
    /// Four state styles for one button kind, each under its own sub-path.
    /// </summary>
    internal class ButtonStyles
    {
        static ButtonStyle s_default;

        ButtonStyle _normal, _hot, _pressed, _disabled;

        public ButtonStyles(Dictionary<string, object> holder, string path, ButtonStyles fallback)
        {
            // Built only on the first construction in the process, in that call's holder and under
            // that call's path. Every later ButtonStyles without a fallback, even one for another
            // XStyle with its own dictionary, falls back to this same object and reads defaults
            // from the first holder.
            if (s_default == null)
            {
                s_default = new ButtonStyle(holder, path + "Default/", null)
                {
                    TbhBackground = new ThemeBrushHelper() { ForeignBrush = SystemBrushes.ControlDark },
                    Border = SystemBrushes.ControlDarkDark
                };
            }

            _normal = new ButtonStyle(holder, path + "Normal/",
                fallback != null ? fallback.Normal : s_default);

            // Without a fallback kind, Hot inherits from this kind's Normal.
            _hot = new ButtonStyle(holder, path + "Hot/",
                fallback != null ? fallback.Hot : _normal);

            // Pressed always inherits from this kind's Hot, and Disabled from this kind's Normal,
            // never from the fallback kind's states.
            _pressed = new ButtonStyle(holder, path + "Pressed/", _hot);

            _disabled = new ButtonStyle(holder, path + "Disabled/", _normal);
        }

        public ButtonStyle Normal { get { return _normal; } }
        public ButtonStyle Hot { get { return _hot; } }
        public ButtonStyle Pressed { get { return _pressed; } }
        public ButtonStyle Disabled { get { return _disabled; } }
    }
    internal class ButtonStylesSet
    {
        ButtonStyles _collapsed, _top, _nested;

        public ButtonStylesSet(Dictionary<string, object> holder)
        {
            _collapsed = new ButtonStyles(holder, "/Button/Collapsed/", null);
            _top = new ButtonStyles(holder, "/Button/Top/", _collapsed);
            // Example chain for Nested.Pressed: Nested.Hot, Top.Hot, Collapsed.Hot,
            // Collapsed.Normal, then the shared default.
            _nested = new ButtonStyles(holder, "/Button/Nested/", _top);
        }

        public ButtonStyles Collapsed { get { return _collapsed; } }
        public ButtonStyles Top { get { return _top; } }
        public ButtonStyles Nested { get { return _nested; } }
    }
    internal class WindowStyle : StyleBase
    {
        public WindowStyle(Dictionary<string, object> holder, string path, WindowStyle fallback)
            : base(holder, path, fallback)
        {
        }

        public ThemeBrushHelper TbhBackground
        {
            get { return GetValue("TbhBackground") as ThemeBrushHelper; }
            set { SetValue("TbhBackground", value); }
        }

        public ThemeBrushHelper TbhBorder
        {
            get { return GetValue("TbhBorder") as ThemeBrushHelper; }
            set { SetValue("TbhBorder", value); }
        }
        /// <summary>
        /// Unset anywhere in the chain reads as null; the cast from object throws if the key holds
        /// a boxed value of another type.
        /// </summary>
        public int? ButtonBorderWidth
        {
            get { return (int?)GetValue("ButtonBorderWidth"); }
            set { SetValue("ButtonBorderWidth", value); }
        }

        public int? OuterPadding
        {
            get { return (int?)GetValue("OuterPadding"); }
            set { SetValue("OuterPadding", value); }
        }

        public int? InnerPadding
        {
            get { return (int?)GetValue("InnerPadding"); }
            set { SetValue("InnerPadding", value); }
        }

        public float? BorderGapAngle
        {
            get { return (float?)GetValue("BorderGapAngle"); }
            set { SetValue("BorderGapAngle", value); }
        }

        /// <summary>
        /// XStyle gives this no default, so it reads null unless it is set.
        /// </summary>
        public float? StartAngle
        {
            get { return (float?)GetValue("StartAngle"); }
            set { SetValue("StartAngle", value); }
        }        
    }
    internal class TooltipStyle : StyleBase
    {
        public TooltipStyle(Dictionary<string, object> holder, string path, TooltipStyle fallback)
            : base(holder, path, fallback)
        {
        }

        public Font Font
        {
            get { return GetValue("Font") as Font; }
            set { SetValue("Font", value); }
        }

        public Brush TextBrush
        {
            get { return GetValue("TextBrush") as Brush; }
            set { SetValue("TextBrush", value); }
        }

        public ThemeBrushHelper TbhBackground
        {
            get { return GetValue("TbhBackground") as ThemeBrushHelper; }
            set { SetValue("TbhBackground", value); }
        }

        public int? BorderWidth
        {
            get { return (int?)GetValue("BorderWidth"); }
            set { SetValue("BorderWidth", value); }
        }
        public Color? BorderColor
        {
            get { return (Color?)GetValue("BorderColor"); }
            set { SetValue("BorderColor", value); }
        }

        public int? PaddingHorizontal
        {
            get { return (int?)GetValue("PaddingHorizontal"); }
            set { SetValue("PaddingHorizontal", value); }
        }
        public int? PaddingVertical
        {
            get { return (int?)GetValue("PaddingVertical"); }
            set { SetValue("PaddingVertical", value); }
        }
    }
    /// <summary>
    /// Root of one style tree: it creates the dictionary every style below writes into and fills in
    /// the defaults.
    /// </summary>
    internal class XStyle
    {
        /// <summary>
        /// Single store for every value in this tree; the path prefixes keep button, window,
        /// tooltip and item keys from colliding.
        /// </summary>
        Dictionary<string, object> _holder = new Dictionary<string, object>();

        public XStyle()
        {
            Button = new ButtonStylesSet(_holder);
            // Normal and Hot need the arrow set here because their chains lead to the Top and
            // Collapsed styles, which have no image. Pressed and Disabled would reach it through
            // Nested.Hot and Nested.Normal, but get it explicitly too.
            Button.Nested.Normal.Image = ButtonStyle.BackArrow;
            Button.Nested.Hot.Image = ButtonStyle.BackArrow;
            Button.Nested.Pressed.Image = ButtonStyle.BackArrow;
            Button.Nested.Disabled.Image = ButtonStyle.BackArrow;

            // Window and Tooltip have no fallback, so these initializer values are their final
            // defaults; Window's TbhBorder and StartAngle are not set and read as null.
            Window = new WindowStyle(_holder, "/Window/", null)
            {
                TbhBackground = new ThemeBrushHelper() { ForeignBrush = SystemBrushes.Control },
                ButtonBorderWidth = 1,
                OuterPadding = 1,
                InnerPadding = 2,
                BorderGapAngle = 1.4f
            };

            Tooltip = new TooltipStyle(_holder, "/Tooltip/", null)
            {
                Font = SystemFonts.DefaultFont,
                TextBrush = SystemBrushes.InfoText,
                TbhBackground = new ThemeBrushHelper() { ForeignBrush = SystemBrushes.Info },
                BorderWidth = 1,
                BorderColor = SystemColors.InfoText,
                PaddingHorizontal = 4,
                PaddingVertical = 4
            };

            // Item keys use the "/Items/" prefix, for example "/Items/Normal/Font".
            Items = new XItemStyles(_holder, "/Items/");
        }

        public ButtonStylesSet Button { get; private set; }
        public WindowStyle Window { get; private set; }
        public TooltipStyle Tooltip { get; private set; }
        public XItemStyles Items { get; private set; }
    }
    internal class XItemStyle : StyleBase
    {
        public XItemStyle(Dictionary<string, object> holder, string path, XItemStyle fallback)
            : base(holder, path, fallback)
        {
        }

        /// <summary>
        /// Override layer with its own empty dictionary and menuItemStyle's path, backed by
        /// menuItemStyle.
        /// </summary>
        private XItemStyle(XItemStyle menuItemStyle)
            : base(new Dictionary<string, object>(), menuItemStyle)
        {
        }

        public Brush Highlight
        {
            get { return GetValue("Highlight") as Brush; }
            set { SetValue("Highlight", value); }
        }

        public int? HighlightWidth
        {
            get { return (int?)GetValue("HighlightWidth"); }
            set { SetValue("HighlightWidth", value); }
        }

        public ThemeBrushHelper TbhBackground
        {
            get { return GetValue("TbhBackground") as ThemeBrushHelper; }
            set { SetValue("TbhBackground", value); }
        }

        public ThemeBrushHelper TbhBorder
        {
            get { return GetValue("TbhBorder") as ThemeBrushHelper; }
            set { SetValue("TbhBorder", value); }
        }

        public ThemeBrushHelper TbhExpandableBorder
        {
            get { return GetValue("TbhExpandableBorder") as ThemeBrushHelper; }
            set { SetValue("TbhExpandableBorder", value); }
        }

        public ThemeBrushHelper TbhHotExpandableBorder
        {
            get { return GetValue("TbhHotExpandableBorder") as ThemeBrushHelper; }
            set { SetValue("TbhHotExpandableBorder", value); }
        }

        public Brush SubmenuArrowBrush
        {
            get { return GetValue("SubmenuArrowBrush") as Brush; }
            set { SetValue("SubmenuArrowBrush", value); }
        }

        public Brush HotSubmenuArrowBrush
        {
            get { return GetValue("HotSubmenuArrowBrush") as Brush; }
            set { SetValue("HotSubmenuArrowBrush", value); }
        }

        public Font Font
        {
            get { return GetValue("Font") as Font; }
            set { SetValue("Font", value); }
        }

        public Brush TextBrush
        {
            get { return GetValue("TextBrush") as Brush; }
            set { SetValue("TextBrush", value); }
        }

        public int? TextImagePadding
        {
            get { return (int?)GetValue("TextImagePadding"); }
            set { SetValue("TextImagePadding", value); }
        }

        public Brush CheckMarkBrush
        {
            get { return GetValue("CheckMarkBrush") as Brush; }
            set { SetValue("CheckMarkBrush", value); }
        }

        public int? CheckMarkWidth
        {
            get { return (int?)GetValue("CheckMarkWidth"); }
            set { SetValue("CheckMarkWidth", value); }
        }

        /// <summary>
        /// Makes a per-item style. Properties set on the result, also through the theme setters,
        /// are stored only in it. Unset properties read through to menuItemStyle, which stays
        /// unchanged.
        /// </summary>
        public static XItemStyle MakeItemStyle(XItemStyle menuItemStyle)
        {
            return new XItemStyle(menuItemStyle);
        }
    }
    internal class XItemStyles
    {
        static XItemStyle s_default;

        public XItemStyle Normal { get; private set; }
        public XItemStyle Hot { get; private set; }
        public XItemStyle Pressed { get; private set; }
        public XItemStyle Disabled { get; private set; }


        public XItemStyles(Dictionary<string, object> holder, string path)
        {
            // As in ButtonStyles, the default is built only once, in the first caller's holder
            // under its "Default/" path, and every later instance falls back to it.
            if (s_default == null)
            {
                s_default = new XItemStyle(holder, path + "Default/", null)
                {
                    Font = SystemFonts.MenuFont,
                    TextBrush = SystemBrushes.MenuText,
                    TextImagePadding = 2,

                    TbhBackground = new ThemeBrushHelper() { ForeignBrush = SystemBrushes.ButtonFace },
                    TbhBorder = new ThemeBrushHelper() { ForeignBrush = SystemBrushes.ButtonShadow },
                    TbhExpandableBorder = new ThemeBrushHelper() { ForeignBrush = SystemBrushes.HotTrack },
                    TbhHotExpandableBorder = new ThemeBrushHelper() { ForeignBrush = SystemBrushes.HotTrack },
                    SubmenuArrowBrush = SystemBrushes.MenuHighlight,
                    HotSubmenuArrowBrush = SystemBrushes.MenuHighlight,
                    HighlightWidth = 3,
                    Highlight = SystemBrushes.Highlight,

                    CheckMarkWidth = 2,
                    CheckMarkBrush = SystemBrushes.MenuHighlight,                    
                };
            }

            // Hot inherits from Normal, Pressed from Hot and Disabled from Normal, so a value set
            // on Normal shows in all four states unless a state overrides it.
            Normal = new XItemStyle(holder, path + "Normal/", s_default);
            Hot = new XItemStyle(holder, path + "Hot/", Normal);
            Pressed = new XItemStyle(holder, path + "Pressed/", Hot);
            // Disabled owns a transparent Highlight that hides the default highlight brush, while
            // every other value still comes from Normal.
            Disabled = new XItemStyle(holder, path + "Disabled/", Normal)
            {
                Highlight = Brushes.Transparent
            };

        }
    }
}

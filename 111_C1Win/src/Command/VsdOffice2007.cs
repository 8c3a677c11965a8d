/*
 * Base for descriptors whose colors come from per-state tables. A subclass fills a button color
 * entry for each toolbar state and builds one menu color set, and the page and arrow colors are
 * read from the button table. The button table is refilled through InternalReset on every Reset or
 * CopyFrom, after the base class has refreshed its colors. The menu set is built on the first read
 * of MenuColor and then kept. BtnColors holds one state's border, text and gradient colors plus
 * theme border data read from a CalviNixThemeProxy; MenuColors holds the menu's flat colors and
 * its selected-item gradient.
 */
namespace C1.Win.Command
{
    using System.Collections.Generic;
    using System.Drawing;
    using C1.Win.Themes.Shared;
    using System.Windows.Forms;

    using C1.Util.Win;

    /// <summary>
    /// The base class for any conversions based on Office2007-like color sets
    /// it implements all the abstract members
    /// this class has always TransOff behavior, e.g. it couldn't be transparent.
    /// </summary>
    internal abstract class VsdOffice2007 : VisualStyleDescriptor
    {
        /// <summary>
        /// This table must be filled with particular colors for different states.
        /// States are:
        /// TS_HOTCHECKED, TS_PRESSED, TS_NORMAL, TS_CHECKED
        /// </summary>
        Dictionary<C1.Util.Win.TOOLBAR, BtnColors> _btnColorTable = new Dictionary<C1.Util.Win.TOOLBAR, BtnColors>();

        /// <summary>
        /// This table must be filled with particular colors for different states.
        /// States are:
        /// TS_HOTCHECKED, TS_PRESSED, TS_NORMAL, TS_CHECKED
        /// </summary>
        Dictionary<C1.Util.Win.TOOLBAR, BtnColors> _pageColorTable = new Dictionary<C1.Util.Win.TOOLBAR, BtnColors>();
        #region construction
        /// <summary>
        /// The basic constructor
        /// </summary>
        /// <param name="bar"></param>
        public VsdOffice2007(IC1StyledControl bar)
            : base(bar)
        {

        }

        #endregion
        #region protected
        /// <summary>
        /// This function is called everytime there is the change either in bar or
        /// in the visual styl. Its responsibility to assign it the whole color/brush/pen
        /// set.
        /// </summary>
        protected abstract void FillBtnColorTable(Dictionary<C1.Util.Win.TOOLBAR, BtnColors> btnColorTable);

        /// <summary>
        /// Called only once, by MenuColor on its first read. The result is cached, and later Resets
        /// don't refresh it.
        /// </summary>
        protected abstract MenuColors FillMenuColorTable();

        internal virtual bool Themed
        {
            get
            {
                return false;
            }
        }
        #endregion
        #region private
        /// <summary>
        /// Stays null until MenuColor first runs FillMenuColorTable.
        /// </summary>
        VsdOffice2007.MenuColors _menuColorTable;

        /// <summary>
        /// The base call runs first, then the table is refilled. The same dictionary is passed each
        /// time and isn't cleared, so entries from the previous Reset are still present; an
        /// override that calls Dictionary.Add for an existing state would throw.
        /// </summary>
        protected override void InternalReset()
        {
            base.InternalReset();
            FillBtnColorTable(this._btnColorTable);
        }
        #endregion

        // public API

        public BtnColors GetBtnColors(C1.Util.Win.TOOLBAR btnState)
        {
            // The table is empty until the first Reset or CopyFrom. A state the subclass didn't
            // add throws KeyNotFoundException from the indexer.
            return _btnColorTable[btnState];
        }
        public BtnColors GetPageColors(C1.Util.Win.TOOLBAR btnState)
        {
            // Throws KeyNotFoundException for any state not in the page table.
            return _pageColorTable[btnState];
        }
        public MenuColors MenuColor
        {
            get
            {
                if (_menuColorTable == null)
                {
                    _menuColorTable = FillMenuColorTable();
                }
                return _menuColorTable;
            }
        }

        protected internal Color SolidColor(int rgb)
        {
            // Color.FromArgb(int) takes alpha from the top byte, so a plain 0xRRGGBB value would
            // be fully transparent; the outer call forces alpha to 255. Example: 0x0000FF becomes
            // opaque blue.
            return Color.FromArgb(255, Color.FromArgb(rgb));
        }
        public virtual BtnColors BarColors
        {
            get
            {
                // The normal-state entry also serves as the bar's colors.
                return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL);
            }
        }
        public override Color DefaultPageCaptionForeColor
        {
            get
            {
                // Default page colors follow TS_NORMAL and special ones follow TS_CHECKED. The hot
                // and pressed arrow overrides below return the same text color as their plain
                // state.
                return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL).Text;
            }
        }
        public override Color SpecialPageCaptionForeColor
        {
            get
            {
                return GetBtnColors(C1.Util.Win.TOOLBAR.TS_CHECKED).Text;
            }
        }
        public override Color DefaultPageBackColor
        {
            get
            {
                // Both page kinds use the descriptor's default back color rather than the bar's.
                return this.DefaultBackColor;
            }
        }

        public override Color SpecialPageBackColor
        {
            get
            {
                return this.DefaultBackColor;
            }
        }
        public override Color DefaultPageArrowColor
        {
            get
            {
                return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL).Text;
            }
        }
        public override Color DefaultPageArrowColorHot
        {
            get
            {
                return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL).Text;
            }
        }
        public override Color DefaultPageArrowColorPressed
        {
            get
            {
                return GetBtnColors(C1.Util.Win.TOOLBAR.TS_NORMAL).Text;
            }
        }

        public override Color SpecialPageArrowColor
        {
            get
            {
                return GetBtnColors(C1.Util.Win.TOOLBAR.TS_CHECKED).Text;
            }
        }
        public override Color SpecialPageArrowColorHot
        {
            get
            {
                return GetBtnColors(C1.Util.Win.TOOLBAR.TS_CHECKED).Text;
            }
        }
        public override Color SpecialPageArrowColorPressed
        {
            get
            {
                return GetBtnColors(C1.Util.Win.TOOLBAR.TS_CHECKED).Text;
            }
        }
        /// <summary>
        /// Colors for each state of a button - the style descriptor class contains such
        /// structures for every button's state.
        /// </summary>

        public class BtnColors
        {
            /// <summary>
            /// The constructor doesn't set this, so it stays Color.Empty until assigned.
            /// </summary>
            public Color Background;
            public Color OuterBorder;
            public Color InnerBorder;
            public Color Arrow;
            public Color ArrowShadow;
            public Color Text;
            public Color[] TopDownColors;
            /// <summary>
            /// for themed
            /// </summary>
            public Color[] SelBorderColors;
            public float[] TopDownPositions;
            public Color[] LightTopDownColors;

            public int ThemedCorners;
            public bool HasThemedBorder
            {
                get
                {
                    // Padding.All is -1 when the four sides differ, so this is true only for a
                    // uniform thickness, zero included.
                    return Border.Thickness.All != -1;
                }
            }
            public ThemedBorder Border;
            /// <summary>
            /// Read by CreateTopDownBrush, where a non-null ThemeBrush takes priority over the
            /// TopDown arrays.
            /// </summary>
            public ThemeBrushHelper TopDownBrush { get; set; }
            #region public
            public BtnColors(Color outerBorder, Color innerBorder,
                Color arrow, Color arrowShadow, Color text,
                Color[] selBorderColors, Color[] topDownColors,
                float[] topDownPositions)
            {
                OuterBorder = outerBorder;
                InnerBorder = innerBorder;
                Arrow = arrow;
                ArrowShadow = arrowShadow;
                Text = text;
                SelBorderColors = selBorderColors;
                TopDownColors = topDownColors;
                TopDownPositions = topDownPositions;
                // Cloned so that lightening doesn't change TopDownColors; each light color is
                // ControlPaint.LightLight of the matching stop. A null topDownColors throws here.
                this.LightTopDownColors = topDownColors.Clone() as Color[];
                for (int i = 0; i < LightTopDownColors.Length; ++i)
                {
                    LightTopDownColors[i] = ControlPaint.LightLight(LightTopDownColors[i]);
                }
                // A new theme brush helper, ThemedCorners at 0 and a transparent border with empty
                // edges are the defaults until theme data is read.
                TopDownBrush = new ThemeBrushHelper();
                ThemedCorners = 0;
                Border = new ThemedBorder();
            }
            #endregion
            internal class ThemedBorder
            {
                internal ThemedBorder()
                {
                    this.BorderEdges = new ThemedBorderEdges();
                    // Stays Transparent when the theme path has no Color value.
                    this.Color = System.Drawing.Color.Transparent;
                }
                public Color Color { get; set; }
                /// <summary>
                /// If some parameter is empty - means all determined by (All).
                /// If All is empty - means two ones and so on.
                /// </summary>
                public Padding Thickness { get; set; }
                public ThemedBorderEdges BorderEdges { get; set; }
                public void ReadBorder(CalviNixThemeProxy proxy, string path)
                {
                    // Keys are the path joined with a backslash. Example: path P reads P\Color,
                    // P\Thickness and P\BorderEdges\Left.
                    if (proxy.HasValue(path + "\\Color"))
                    {
                        Color = proxy.GetColor(path + "\\Color");
                    }
                    // Thickness is assigned whether or not the key exists; its value comes from
                    // ThemeReader.GetThickness.
                    Thickness = ThemeReader.GetThickness(proxy, path + "\\Thickness");
                    BorderEdges.Read(proxy, path + "\\BorderEdges");
                }
                internal class ThemedBorderEdges
                {
                    internal ThemedBorderEdges()
                    {
                        this.Left = Color.Empty;
                        this.Right = Color.Empty;
                        this.Top = Color.Empty;
                        this.Bottom = Color.Empty;
                    }
                    internal void Read(CalviNixThemeProxy proxy, string path)
                    {
                        // Each edge changes only when its key exists, so a later Read over a
                        // partial path keeps the earlier edges.
                        if (proxy.HasValue(path + "\\Left"))
                        {
                            Left = proxy.GetColor(path + "\\Left");
                        }
                        if (proxy.HasValue(path + "\\Right"))
                        {
                            Right = proxy.GetColor(path + "\\Right");
                        }
                        if (proxy.HasValue(path + "\\Top"))
                        {
                            Top = proxy.GetColor(path + "\\Top");
                        }
                        if (proxy.HasValue(path + "\\Bottom"))
                        {
                            Bottom = proxy.GetColor(path + "\\Bottom");
                        }
                    }
                    public Color Left { get; set; }
                    public Color Top { get; set; }
                    public Color Right { get; set; }
                    public Color Bottom { get; set; }
                    public bool IsEmpty
                    {
                        get
                        {
                            // An edge counts as absent when it is Empty or equals
                            // Color.Transparent. The == operator also compares name state, so an
                            // unnamed zero-alpha color doesn't match Transparent.
                            return (Left.IsEmpty || Left == Color.Transparent) &&
                                (Right.IsEmpty || Right == Color.Transparent) &&
                                (Top.IsEmpty || Top == Color.Transparent) &&
                                (Bottom.IsEmpty || Bottom == Color.Transparent);
                        }
                    }
                }
            }
        }

        public class MenuColors
        {
            /// <summary>
            /// Flat menu colors; the constructor assigns each one from the matching argument.
            /// </summary>
            public Color Border, ImageBarArea, Separator, CheckBorder, CheckArea,
                    CheckMark, ItemArea, ItemText, SubmenuArrow, CaptionArea, MainArea, MainText;

            /// <summary>
            /// The selected-item border and gradient arrays are stored by reference, so later
            /// changes to the passed arrays show up here.
            /// </summary>
            public Color[] SelItemBorder, SelItemColors;
            public float[] SelItemPositions;

            public MenuColors(Color border, Color imageBarArea,
                    Color separator, Color checkBorder, Color checkArea, Color checkMark,
                    Color itemArea, Color itemText, Color submenuArrow, Color captionArea,
                    Color mainArea, Color mainText, Color[] selBorder, Color[] selColors, float[] selPositions)
            {
                this.Border = border;
                this.ImageBarArea = imageBarArea;
                this.Separator = separator;
                this.CheckBorder = checkBorder;
                this.CheckArea = checkArea;
                this.CheckMark = checkMark;
                this.ItemArea = itemArea;
                this.ItemText = itemText;
                this.SubmenuArrow = submenuArrow;
                this.CaptionArea = captionArea;
                this.MainArea = mainArea;
                this.MainText = mainText;
                this.SelItemBorder = selBorder;
                this.SelItemColors = selColors;
                this.SelItemPositions = selPositions;
            }
        }
    }
}

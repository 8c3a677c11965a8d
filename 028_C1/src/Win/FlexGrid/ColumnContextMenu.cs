/*
 * Gives the grid's column context menu themable colors. ColumnContextMenuStrip owns one
 * ColumnContextMenuColorTable and passes it, together with itself, to a ColumnContextMenuRenderer.
 * The strip's color properties write straight into the table, and the professional renderer reads
 * the table's overridden getters while painting. The renderer reads the selected-item text color
 * back from the strip itself. ApplyTheme walks a fixed set of keys under a caller-given root,
 * applying every value the theme has and resetting every one it lacks, so no color survives from
 * an earlier theme.
 */
using System.Windows.Forms;
using System.Drawing;
using C1.Win.Themes.Shared;

namespace C1.Win.FlexGrid
{
    #region ColumnContextMenuColorTable

    /// <summary>
    /// Each color the menu customizes is served from a private field rather than computed by the
    /// base class. A SetX method writes the field, and a ResetX method copies the base class value
    /// back into it, so the field always holds either an explicit color or the stock default.
    /// </summary>
    internal class ColumnContextMenuColorTable : ProfessionalColorTable
    {
        public ColumnContextMenuColorTable()
        {
            // The fields start as Color.Empty; this copies every base default into them, so the
            // getters never report Empty before anything has been set.
            ResetColors();
        }

        /// <summary>
        /// The three image-margin gradient colors are fixed at Color.Empty. Unlike the properties
        /// below, they have no Set or Reset pair, so no theme can change them.
        /// </summary>
        public override Color ImageMarginGradientBegin
        {
            get
            {
                return Color.Empty;
            }
        }

        public override Color ImageMarginGradientMiddle
        {
            get
            {
                return Color.Empty;
            }
        }

        public override Color ImageMarginGradientEnd
        {
            get
            {
                return Color.Empty;
            }
        }

        private Color _menuBorder = Color.Empty;
        public override Color MenuBorder
        {
            get { return _menuBorder; }
        }
        internal void SetMenuBorder(Color color)
        {
            _menuBorder = color;
        }
        internal void ResetMenuBorder()
        {
            // base.MenuBorder bypasses this override and returns the stock professional color,
            // which becomes the current value again; every Reset method below follows the same
            // pattern.
            _menuBorder = base.MenuBorder;
        }

        private Color _menuItemSelected = Color.Empty;
        public override Color MenuItemSelected
        {
            get { return _menuItemSelected; }
        }
        internal void SetMenuItemSelected(Color color)
        {
            _menuItemSelected = color;
        }
        internal void ResetMenuItemSelected()
        {
            _menuItemSelected = base.MenuItemSelected;
        }

        private Color _menuItemBorder = Color.Empty;
        public override Color MenuItemBorder
        {
            get { return _menuItemBorder; }
        }
        internal void SetMenuItemBorder(Color color)
        {
            _menuItemBorder = color;
        }
        internal void ResetMenuItemBorder()
        {
            _menuItemBorder = base.MenuItemBorder;
        }

        private Color _separatorLight = Color.Empty;
        public override Color SeparatorLight
        {
            get { return _separatorLight; }
        }
        internal void SetSeparatorLight(Color color)
        {
            _separatorLight = color;
        }
        internal void ResetSeparatorLight()
        {
            _separatorLight = base.SeparatorLight;
        }

        private Color _separatorDark = Color.Empty;
        public override Color SeparatorDark
        {
            get { return _separatorDark; }
        }
        internal void SetSeparatorDark(Color color)
        {
            _separatorDark = color;
        }
        internal void ResetSeparatorDark()
        {
            _separatorDark = base.SeparatorDark;
        }

        private Color _checkBackground = Color.Empty;
        public override Color CheckBackground
        {
            get { return _checkBackground; }
        }
        internal void SetCheckBackground(Color color)
        {
            _checkBackground = color;
        }
        internal void ResetCheckBackground()
        {
            _checkBackground = base.CheckBackground;
        }

        private Color _buttonSelectedBorder = Color.Empty;
        public override Color ButtonSelectedBorder
        {
            get { return _buttonSelectedBorder; }
        }
        internal void SetButtonSelectedBorder(Color color)
        {
            _buttonSelectedBorder = color;
        }
        internal void ResetButtonSelectedBorder()
        {
            _buttonSelectedBorder = base.ButtonSelectedBorder;
        }

        private Color _checkSelectedBackground = Color.Empty;
        public override Color CheckSelectedBackground
        {
            get { return _checkSelectedBackground; }
        }
        internal void SetCheckSelectedBackground(Color color)
        {
            _checkSelectedBackground = color;
        }
        internal void ResetCheckSelectedBackground()
        {
            _checkSelectedBackground = base.CheckSelectedBackground;
        }

        private Color _checkPressedBackground = Color.Empty;
        public override Color CheckPressedBackground
        {
            get { return _checkPressedBackground; }
        }
        internal void SetCheckPressedBackground(Color color)
        {
            _checkPressedBackground = color;
        }
        internal void ResetCheckPressedBackground()
        {
            _checkPressedBackground = base.CheckPressedBackground;
        }

        /// <summary>
        /// Restores all nine customizable colors. Any new Set/Reset pair must be added here too, or
        /// it will survive both ResetStyles and the constructor.
        /// </summary>
        internal void ResetColors()
        {
            ResetMenuBorder();
            ResetMenuItemSelected();
            ResetMenuItemBorder();
            ResetSeparatorLight();
            ResetSeparatorDark();
            ResetCheckBackground();
            ResetCheckSelectedBackground();
            ResetButtonSelectedBorder();
            ResetCheckPressedBackground();
        }
    }

    #endregion

    #region ColumnContextMenuRenderer

    /// <summary>
    /// Paints with the professional renderer driven by the shared color table, changing only the
    /// text color of selected items.
    /// </summary>
    internal class ColumnContextMenuRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Read at paint time, so a changed MenuItemSelectedForeColor shows on the next repaint
        /// without rebuilding the renderer.
        /// </summary>
        private ColumnContextMenuStrip _contextMenuStrip;

        internal ColumnContextMenuRenderer(ColumnContextMenuStrip contextMenuStrip, ColumnContextMenuColorTable colorTable) : base(colorTable)
        {
            _contextMenuStrip = contextMenuStrip;
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            // Only highlighted items are recolored; other items keep the text color already placed
            // in the event arguments.
            if (e.Item.Selected)
            {
                e.TextColor = _contextMenuStrip.MenuItemSelectedForeColor;
            }
            
            // The base call does the actual drawing, so the color must be swapped before it.
            base.OnRenderItemText(e);
        }
    }

    #endregion

    #region ColumnContextMenuStrip

    /// <summary>
    /// Each internal color property forwards to the private color table, except
    /// MenuItemSelectedForeColor. That one lives on the strip because the renderer, not the table,
    /// uses it.
    /// </summary>
    internal class ColumnContextMenuStrip : ContextMenuStrip
    {
        /// <summary>
        /// Created by the field initializer, so it exists before the constructor builds the
        /// renderer around it.
        /// </summary>
        private ColumnContextMenuColorTable _colorTable = new ColumnContextMenuColorTable();

        internal ColumnContextMenuStrip()
        {
            // The renderer receives this very table instance, so later Set calls on the table
            // change what is painted without replacing the renderer.
            Renderer = new ColumnContextMenuRenderer(this, _colorTable);

            ResetStyles();
        }

        internal Color BorderColor
        {
            get { return _colorTable.MenuBorder; }
            set { _colorTable.SetMenuBorder(value); }
        }
        private void ResetBorderColor()
        {
            _colorTable.ResetMenuBorder();
        }

        internal Color MenuItemSelectedBackColor
        {
            get { return _colorTable.MenuItemSelected; }
            set { _colorTable.SetMenuItemSelected(value); }
        }
        private void ResetMenuItemSelectedBackColor()
        {
            _colorTable.ResetMenuItemSelected();
        }

        /// <summary>
        /// Not stored in the color table; ColumnContextMenuRenderer reads it directly when drawing
        /// selected item text.
        /// </summary>
        internal Color MenuItemSelectedForeColor { get; set; }
        private void ResetMenuItemSelectedForeColor()
        {
            // Copies the current ForeColor, so it must run after ForeColor has been reset or
            // themed. ResetStyles and ApplyTheme both keep that order.
            MenuItemSelectedForeColor = ForeColor;
        }

        internal Color MenuItemSelectedBorderColor
        {
            get { return _colorTable.MenuItemBorder; }
            set { _colorTable.SetMenuItemBorder(value); }
        }
        private void ResetMenuItemSelectedBorderColor()
        {
            _colorTable.ResetMenuItemBorder();
        }

        internal Color SeparatorLightColor
        {
            get { return _colorTable.SeparatorLight; }
            set { _colorTable.SetSeparatorLight(value); }
        }
        private void ResetSeparatorLightColor()
        {
            _colorTable.ResetSeparatorLight();
        }

        internal Color SeparatorDarkColor
        {
            get { return _colorTable.SeparatorDark; }
            set { _colorTable.SetSeparatorDark(value); }
        }
        private void ResetSeparatorDarkColor()
        {
            _colorTable.ResetSeparatorDark();
        }

        internal Color CheckBoxBackColor
        {
            get { return _colorTable.CheckBackground; }
            set { _colorTable.SetCheckBackground(value); }
        }
        private void ResetCheckBoxBackColor()
        {
            _colorTable.ResetCheckBackground();
        }

        /// <summary>
        /// Maps to the table's ButtonSelectedBorder, so the check box border and any
        /// selected-button border share one color.
        /// </summary>
        internal Color CheckBoxBorderColor
        {
            get { return _colorTable.ButtonSelectedBorder; }
            set { _colorTable.SetButtonSelectedBorder(value); }
        }
        private void ResetCheckBoxBorderColor()
        {
            _colorTable.ResetButtonSelectedBorder();
        }
        
        internal Color CheckBoxSelectedBackColor
        {
            get { return _colorTable.CheckSelectedBackground; }
            set { _colorTable.SetCheckSelectedBackground(value); }
        }
        private void ResetCheckBoxSelectedBackColor()
        {
            _colorTable.ResetCheckSelectedBackground();
        }

        internal Color CheckBoxPressedBackColor
        {
            get { return _colorTable.CheckPressedBackground; }
            set { _colorTable.SetCheckPressedBackground(value); }
        }
        private void ResetCheckBoxPressedBackColor()
        {
            _colorTable.ResetCheckPressedBackground();
        }

        /// <summary>
        /// Returns the strip to its defaults: table colors from the professional base, a window
        /// background, control text and the default font. ResetForeColor must stay ahead of
        /// ResetMenuItemSelectedForeColor, which copies ForeColor.
        /// </summary>
        internal void ResetStyles()
        {
            if (_colorTable != null)
            {
                _colorTable.ResetColors();
            }

            ResetBackColor();
            ResetForeColor();
            ResetFont();
            ResetMenuItemSelectedForeColor();
        }

        /// <summary>
        /// Overridden so the strip's default background is the system window color; ResetStyles and
        /// ApplyTheme both rely on this when a theme gives no BackColor.
        /// </summary>
        public override void ResetBackColor()
        {
            BackColor = SystemColors.Window;
        }

        public override void ResetForeColor()
        {
            ForeColor = SystemColors.ControlText;
        }

        public override void ResetFont()
        {
            Font = DefaultFont;
        }

        /// <summary>
        /// Every setting follows one rule: if the theme has a value at contextMenuPath plus a fixed
        /// suffix, that value is applied; otherwise that single setting is reset. With a root P,
        /// the keys run from P\BackColor, P\ForeColor, P\BorderColor and P\Font, through
        /// P\MenuItem\SelectedBackColor, down to P\MenuItem\CheckBox\PressedBackColor and
        /// P\Separator\DarkColor. The theme arrives as object and is wrapped in C1ThemeProxy, which
        /// supplies HasValue, GetColor and GetFont.
        /// </summary>
        internal void ApplyTheme(object theme, string contextMenuPath)
        {
            var c1Theme = new C1ThemeProxy(theme);

            if (c1Theme == null)
            {
                ResetStyles();
                return;
            }

            // BackColor
            string contextMenuBackColor = contextMenuPath + "\\BackColor";
            if (c1Theme.HasValue(contextMenuBackColor))
            {
                BackColor = c1Theme.GetColor(contextMenuBackColor);
            }
            else
            {
                ResetBackColor();
            }

            // ForeColor
            string contextMenuForeColor = contextMenuPath + "\\ForeColor";
            if (c1Theme.HasValue(contextMenuForeColor))
            {
                ForeColor = c1Theme.GetColor(contextMenuForeColor);
            }
            else
            {
                ResetForeColor();
            }

            // BorderColor
            string contextMenuBorderColor = contextMenuPath + "\\BorderColor";
            if (c1Theme.HasValue(contextMenuBorderColor))
            {
                BorderColor = c1Theme.GetColor(contextMenuBorderColor);
            }
            else
            {
                ResetBorderColor();
            }

            // Font
            string contextMenuFont = contextMenuPath + "\\Font";
            if (c1Theme.HasValue(contextMenuFont))
            {
                Font = c1Theme.GetFont(contextMenuFont);
            }
            else
            {
                ResetFont();
            }

            // Item keys nest one level under the menu root, and check box keys nest one level
            // deeper still, at root\MenuItem\CheckBox.
            const string menuItemPath = "\\MenuItem";
            string contextMenuItemPath = contextMenuPath + menuItemPath;

            // MenuItem.SelectedBackColor
            string selectedBackColor = contextMenuItemPath + "\\SelectedBackColor";
            if (c1Theme.HasValue(selectedBackColor))
            {
                MenuItemSelectedBackColor = c1Theme.GetColor(selectedBackColor);
            }
            else
            {
                ResetMenuItemSelectedBackColor();
            }

            // MenuItem.SelectedForeColor
            string selectedForeColor = contextMenuItemPath + "\\SelectedForeColor";
            if (c1Theme.HasValue(selectedForeColor))
            {
                MenuItemSelectedForeColor = c1Theme.GetColor(selectedForeColor);
            }
            else
            {
                // ForeColor was handled earlier, so a theme without SelectedForeColor gives
                // selected items the theme's ForeColor, or ControlText if that is missing too.
                ResetMenuItemSelectedForeColor();
            }

            // MenuItem.SelectedBorderColor
            string selectedBorderColor = contextMenuItemPath + "\\SelectedBorderColor";
            if (c1Theme.HasValue(selectedBorderColor))
            {
                MenuItemSelectedBorderColor = c1Theme.GetColor(selectedBorderColor);
            }
            else
            {
                ResetMenuItemSelectedBorderColor();
            }

            const string checkBoxPath = "\\CheckBox";
            string checkBoxContextMenuPath = contextMenuItemPath + checkBoxPath;

            // MenuItem.CheckBox.BackColor
            string checkBackColor = checkBoxContextMenuPath + "\\BackColor";
            if (c1Theme.HasValue(checkBackColor))
            {
                CheckBoxBackColor = c1Theme.GetColor(checkBackColor);
            }
            else
            {
                ResetCheckBoxBackColor();
            }

            // MenuItem.CheckBox.BorderColor
            string checkBorderColor = checkBoxContextMenuPath + "\\BorderColor";
            if (c1Theme.HasValue(checkBorderColor))
            {
                CheckBoxBorderColor = c1Theme.GetColor(checkBorderColor);
            }
            else
            {
                ResetCheckBoxBorderColor();
            }

            // MenuItem.CheckBox.SelectedBackColor
            string checkSelectedBackColor = checkBoxContextMenuPath + "\\SelectedBackColor";
            if (c1Theme.HasValue(checkSelectedBackColor))
            {
                CheckBoxSelectedBackColor = c1Theme.GetColor(checkSelectedBackColor);
            }
            else
            {
                ResetCheckBoxSelectedBackColor();
            }

            // MenuItem.CheckBox.PressedBackColor
            string checkPressedBackColor = checkBoxContextMenuPath + "\\PressedBackColor";
            if (c1Theme.HasValue(checkPressedBackColor))
            {
                CheckBoxPressedBackColor = c1Theme.GetColor(checkPressedBackColor);
            }
            else
            {
                ResetCheckBoxPressedBackColor();
            }

            const string separatorPath = "\\Separator";
            // Separator keys hang off the menu root, not off the MenuItem path.
            string separatorContextMenuPath = contextMenuPath + separatorPath;

            // Separator.LightColor
            string separatorLightColor = separatorContextMenuPath + "\\LightColor";
            if (c1Theme.HasValue(separatorLightColor))
            {
                SeparatorLightColor = c1Theme.GetColor(separatorLightColor);
            }
            else
            {
                ResetSeparatorLightColor();
            }

            // Separator.DarkColor
            string separatorDarkColor = separatorContextMenuPath + "\\DarkColor";
            if (c1Theme.HasValue(separatorDarkColor))
            {
                SeparatorDarkColor = c1Theme.GetColor(separatorDarkColor);
            }
            else
            {
                ResetSeparatorDarkColor();
            }
        }
    }

    #endregion
}

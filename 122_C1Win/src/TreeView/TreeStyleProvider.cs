/*
 * Produces the default style objects for a tree, its columns and its nodes. Each getter defers
 * entirely to a parent provider when one is set, so a chain of providers resolves to the topmost
 * one. Otherwise it builds a new object. System colors and fixed values are set first, and when
 * the ThemeLoaderService has a proxy, values read from keys under "TreeViewStyles" overwrite them.
 * GetDefaultTreeViewStyles also returns styles stored through SetDefaultStyles before building
 * anything. Theme values are read at build time, so a proxy set through SetThemeProxy affects only
 * objects built afterwards.
 */
using C1.Win.TreeView;
using C1.Win.Themes.Shared;
using System.Drawing;

namespace C1.Win.TreeView
{
    internal class TreeStyleProvider
    {
        /// <summary>
        /// When set, all three getters return the parent's result, and this provider's theme and
        /// stored defaults are not consulted.
        /// </summary>
        private TreeStyleProvider _parentStyleHelper = null;
        /// <summary>
        /// Starts as a service over a null proxy; SetThemeProxy replaces it with a new one.
        /// HasProxy on it gates every theme read below.
        /// </summary>
        private ThemeLoaderService _themeLoaderService;
        /// <summary>
        /// Consulted only by GetDefaultTreeViewStyles, which returns this same instance to every
        /// caller.
        /// </summary>
        private TreeViewStyles _defaultStyles = null;

        public TreeStyleProvider()
        {
            _themeLoaderService = new ThemeLoaderService(null);
        }

        public void SetParentStyleProvider(TreeStyleProvider parentStyleHelper)
        {
            _parentStyleHelper = parentStyleHelper;
        }

        public void SetThemeProxy(C1.Win.Themes.Shared.C1ThemeProxy themeProxy)
        {
            _themeLoaderService = new ThemeLoaderService(themeProxy);
        }

        public void SetDefaultStyles(TreeViewStyles styles)
        {
            _defaultStyles = styles;
        }

        /// <summary>
        /// If tree has a parent - then we will try to get default styles from that parent.
        /// If nothing was found - then default styles are used
        /// </summary>
        public TreeViewStyles GetDefaultTreeViewStyles()
        {
            // The parent check comes before _defaultStyles, so a provider that has both set still
            // returns the parent's styles.
            if (_parentStyleHelper != null) return _parentStyleHelper.GetDefaultTreeViewStyles();

            if (_defaultStyles != null) return _defaultStyles;

            // A new object is built on each call here, so callers that change it do not affect one
            // another.
            TreeViewStyles result = new TreeViewStyles();

            this.InitCellStyles(result);
            this.InitColumnHeaderStyle(result.ColumnHeader);

            // These fixed values stand unless the theme overrides them. ExpandButtonStyle,
            // LinesStyle and CheckBoxColor keep these values even with a theme, because the block
            // below never sets them.
            result.ShowLines = true;
            result.LinesWidth = 1;
            result.LinesColor = Color.Black;
            result.LinesStyle = System.Drawing.Drawing2D.DashStyle.Dot;

            result.Border = 1;
            result.BorderStyle = C1TreeViewBorderStyle.ColumnsHeaderOnly;
            result.BorderColor = SystemColors.ActiveBorder;
            result.CheckBoxStyle = CheckBoxStyle.System;
            result.ExpandButtonStyle = ExpandButtonStyle.System;

            result.CheckBoxColor = System.Drawing.Color.Transparent;

            result.DropLineColor = System.Drawing.Color.LightGray;

            // Theme values replace the fixed ones key by key, such as "TreeViewStyles\\Border" for
            // Border.
            if (_themeLoaderService.HasProxy)
            {
                result.CheckBoxStyle = _themeLoaderService.GetCheckBoxStyle("TreeViewStyles\\CheckBoxStyle");

                result.Border = _themeLoaderService.GetInt("TreeViewStyles\\Border");
                result.BorderStyle = _themeLoaderService.GetBorderStyle("TreeViewStyles\\BorderStyle");
                result.BorderColor = _themeLoaderService.GetColor("TreeViewStyles\\BorderColor", false);

                result.LinesColor = _themeLoaderService.GetColor("TreeViewStyles\\LinesColor", false);
                result.LinesWidth = _themeLoaderService.GetInt("TreeViewStyles\\LinesWidth");
                result.ShowLines = _themeLoaderService.GetBool("TreeViewStyles\\ShowLines");

                result.DropLineColor = _themeLoaderService.GetColor("TreeViewStyles\\DropLineColor", false);
            }
            return result;
        }

        public TreeColumnStyles GetDefaultTreeColumnStyles()
        {
            // Unlike the tree view styles, this getter has no stored-defaults step; without a
            // parent it always builds a new object.
            if (_parentStyleHelper != null) return _parentStyleHelper.GetDefaultTreeColumnStyles();

            TreeColumnStyles result = new TreeColumnStyles();
            this.InitCellStyles(result);
            this.InitColumnHeaderStyle(result.ColumnHeader);

            return result;
        }

        public TreeNodeCellStyles GetDefaultTreeNodeStyles()
        {
            if (_parentStyleHelper != null) return _parentStyleHelper.GetDefaultTreeNodeStyles();

            TreeNodeCellStyles result = new TreeNodeCellStyles();
            this.InitCellStyles(result);

            return result;
        }

        /// <summary>
        /// All six state styles are initialised in turn. Font, alignment and word wrap are set only
        /// from the theme; without a proxy they keep the values the new styles object already has.
        /// </summary>
        private void InitCellStyles(TreeNodeCellStyles styles)
        {
            this.InitDefaultStyle(styles.Default);
            this.InitHotStyle(styles.Hot);
            this.InitSelectedStyle(styles.Selected);
            this.InitHotSelectedStyle(styles.HotSelected);
            this.InitUnfocusedSelectedStyle(styles.UnfocusedSelected);
            this.InitDisabledStyle(styles.Disabled);

            if (_themeLoaderService.HasProxy)
            {
                styles.Font = _themeLoaderService.GetFont("TreeViewStyles\\Font");

                styles.HorizontalAlign = _themeLoaderService.GetHorizontalAlignment("TreeViewStyles\\HorizontalAlign");
                styles.VerticalAlign = _themeLoaderService.GetVerticalAlignment("TreeViewStyles\\VerticalAlign");

                styles.WordWrap = _themeLoaderService.GetBool("TreeViewStyles\\WordWrap");
            }
        }

        /// <summary>
        /// Same pattern for every state: system colors first, then with a theme a "BackBrush"
        /// applied to BBProvider and ForeColor read under "TreeViewStyles\\&lt;state&gt;". The
        /// BackColor set first is not reassigned from the theme.
        /// </summary>
        private void InitDefaultStyle(NodeCellStyle style)
        {
            style.BackColor = System.Drawing.SystemColors.Control;
            style.ForeColor = System.Drawing.SystemColors.ControlText;

            if (_themeLoaderService.HasProxy)
            {
                string path = "TreeViewStyles\\Default";
                _themeLoaderService.ApplyBrush(style.BBProvider, path, "BackBrush", false);
				style.ForeColor = _themeLoaderService.GetColor(path + "\\ForeColor", false);
            }
        }

        private void InitDisabledStyle(NodeCellStyle style)
        {
            style.BackColor = System.Drawing.SystemColors.Control;
            style.ForeColor = System.Drawing.SystemColors.GrayText;

            if (_themeLoaderService.HasProxy)
            {
                string path = "TreeViewStyles\\Disabled";
                _themeLoaderService.ApplyBrush(style.BBProvider, path, "BackBrush", false);
                style.ForeColor = _themeLoaderService.GetColor(path + "\\ForeColor", false);
            }
        }

        private void InitHotStyle(NodeCellStyle style)
        {
            style.BackColor = System.Drawing.SystemColors.Control;
            style.ForeColor = System.Drawing.SystemColors.ControlText;

            if (_themeLoaderService.HasProxy)
            {
                string path = "TreeViewStyles\\Hot";
                _themeLoaderService.ApplyBrush(style.BBProvider, path, "BackBrush", false);
                style.ForeColor = _themeLoaderService.GetColor(path + "\\ForeColor", false);
            }
        }

        private void InitSelectedStyle(NodeCellStyle style)
        {
            style.BackColor = System.Drawing.SystemColors.Highlight;
            style.ForeColor = System.Drawing.SystemColors.HighlightText;

            if (_themeLoaderService.HasProxy)
            {
                string path = "TreeViewStyles\\Selected";
                _themeLoaderService.ApplyBrush(style.BBProvider, path, "BackBrush", false);
                style.ForeColor = _themeLoaderService.GetColor(path + "\\ForeColor", false);
            }
        }

        private void InitHotSelectedStyle(NodeCellStyle style)
        {
            style.BackColor = System.Drawing.SystemColors.Highlight;
            style.ForeColor = System.Drawing.SystemColors.HighlightText;

            if (_themeLoaderService.HasProxy)
            {
                string path = "TreeViewStyles\\HotSelected";
                _themeLoaderService.ApplyBrush(style.BBProvider, path, "BackBrush", false);
                style.ForeColor = _themeLoaderService.GetColor(path + "\\ForeColor", false);
            }
        }

        private void InitUnfocusedSelectedStyle(NodeCellStyle style)
        {
            // Unfocused selection uses fixed LightGray rather than the system highlight, so it
            // differs from the focused Selected style.
            style.BackColor = System.Drawing.Color.LightGray;
            style.ForeColor = System.Drawing.SystemColors.HighlightText;

            if (_themeLoaderService.HasProxy)
            {
                string path = "TreeViewStyles\\UnfocusedSelected";
                _themeLoaderService.ApplyBrush(style.BBProvider, path, "BackBrush", false);
                style.ForeColor = _themeLoaderService.GetColor(path + "\\ForeColor", false);
            }
        }

        private void InitColumnHeaderStyle(HeaderStyle style)
        {
            // The header falls back to ControlLight. With a theme it also takes alignment, word
            // wrap and font from keys under "TreeViewStyles\\ColumnHeader", separate from the cell
            // styles.
            style.BackColor = System.Drawing.SystemColors.ControlLight;
            style.ForeColor = System.Drawing.SystemColors.ControlText;

            if (_themeLoaderService.HasProxy)
            {
                string path = "TreeViewStyles\\ColumnHeader";
                _themeLoaderService.ApplyBrush(style.BBProvider, path, "BackBrush", false);
				style.ForeColor = _themeLoaderService.GetColor(path + "\\ForeColor", false);
                style.HorizontalAlign = _themeLoaderService.GetHorizontalAlignment(path + "\\HorizontalAlign");
                style.VerticalAlign = _themeLoaderService.GetVerticalAlignment(path + "\\VerticalAlign");
                style.WordWrap = _themeLoaderService.GetBool(path + "\\WordWrap");

                style.Font = _themeLoaderService.GetFont(path + "\\Font");
            }
        }
    }
}

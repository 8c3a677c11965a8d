using System;
using System.Drawing;
using System.ComponentModel;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Styles in treeview.
    /// </summary>
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public class TreeViewStyles : TreeColumnStyles
    {
        #region [ Private variables ]
        /// <summary>
        /// Each field below is paired with a _default field. A property is persisted only when it
        /// differs from that default.
        /// </summary>
        private C1TreeViewBorderStyle _borderStyle;
        private int _border;
        private Color _borderColor;

        private bool _showLines;
        private int _linesWidth;
        private Color _linesColor;
        private Color _dropLineColor;

        private CheckBoxStyle _checkBoxStyle;
        private ExpandButtonStyle _expandButtonStyle;

        private System.Drawing.Drawing2D.DashStyle _linesStyle;

        private Color _checkBoxColor;
        #endregion

        #region [ Private defaults variables ]
        /// <summary>
        /// These defaults start at the type defaults and are filled in only by SetDefaultStyles.
        /// Until then, Reset methods set the properties to zero, false or empty values.
        /// </summary>
        private C1TreeViewBorderStyle _defaultBorderStyle;
        private int _defaultBorder;
        private Color _defaultBorderColor;

        private bool _defaultShowLines;
        private int _defaultLinesWidth;
        private Color _defaultLinesColor;
        private Color _defaultDropLineColor;

        private CheckBoxStyle _defaultCheckBoxStyle;
        private ExpandButtonStyle _defaultExpandButtonStyle;

        private System.Drawing.Drawing2D.DashStyle _defaultLinesStyle;

        private Color _defaultCheckBoxColor;
        #endregion

        #region [ Public Properties ]
        /// <summary>
        /// The checkbox color.
        /// </summary>
        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            C1Description("TreeViewStyles.CheckBoxColor", "The checkbox color."),
        ]
        public System.Drawing.Color CheckBoxColor
        {
            get { return _checkBoxColor; }
            set { SetField(ref _checkBoxColor, value, nameof(CheckBoxColor)); }
        }
        /// <summary>
        /// Gets a value indicating whether the CheckBoxColor property should be persisted.
        /// </summary>
        protected internal bool ShouldSerializeCheckBoxColor()
        {
            // Color.Equals also compares the name and kind of a color, so a named color and an
            // equal ARGB color count as different and get persisted.
            return (!this.CheckBoxColor.Equals(_defaultCheckBoxColor));
        }

        /// <summary>
        /// Resets the CheckBoxColor property to its default value.
        /// </summary>
        protected internal void ResetCheckBoxColor()
        {
            this.CheckBoxColor = _defaultCheckBoxColor;
        }

        /// <summary>
        /// Gets or sets style of checkboxes.
        /// </summary>
        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            C1Description("TreeViewStyles.CheckBoxStyle", "Gets or sets style of checkboxes."),
        ]
        public CheckBoxStyle CheckBoxStyle
        {
            get { return _checkBoxStyle; }
            set { SetField(ref _checkBoxStyle, value, nameof(CheckBoxStyle)); }
        }
        /// <summary>
        /// Gets a value indicating whether the CheckBoxStyle property should be persisted.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeCheckBoxStyle()
        {
            return (!this.CheckBoxStyle.Equals(_defaultCheckBoxStyle));
        }

        /// <summary>
        /// Resets the CheckBoxStyle property to its default value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetCheckBoxStyle()
        {
            this.CheckBoxStyle = _defaultCheckBoxStyle;
        }

        /// <summary>
        /// Gets or sets style of expand buttons.
        /// </summary>
        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            C1Description("TreeViewStyles.ExpandButtonStyle", "Gets or sets style of expand buttons."),
        ]
        public ExpandButtonStyle ExpandButtonStyle
        {
            get { return _expandButtonStyle; }
            set { SetField(ref _expandButtonStyle, value, nameof(ExpandButtonStyle)); }
        }
        /// <summary>
        /// Gets a value indicating whether the ExpandButtonStyle property should be persisted.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeExpandButtonStyle()
        {
            return (!this.ExpandButtonStyle.Equals(_defaultExpandButtonStyle));
        }

        /// <summary>
        /// Resets the ExpandButtonStyle property to its default value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetExpandButtonStyle()
        {
            this.ExpandButtonStyle = _defaultExpandButtonStyle;
        }

        /// <summary>
        /// Gets or sets style of border.
        /// </summary>
        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            C1Description("TreeViewStyles.BorderStyle", "Gets or sets style of border."),
        ]
        public C1TreeViewBorderStyle BorderStyle
        {
            get { return _borderStyle; }
            set { SetField(ref _borderStyle, value, nameof(BorderStyle)); }
        }
        /// <summary>
        /// Gets a value indicating whether the BorderStyle property should be persisted.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorderStyle()
        {
            return (!this.BorderStyle.Equals(_defaultBorderStyle));
        }
        /// <summary>
        /// Resets the BorderStyle property to its default value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBorderStyle()
        {
            this.BorderStyle = _defaultBorderStyle;
        }

        /// <summary>
        /// Gets or sets thickness of border.
        /// </summary>
        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            C1Description("TreeViewStyles.Border", "Gets or sets thickness of border."),
        ]
        public int Border
        {
            get { return _border; }
            set { SetField(ref _border, value, nameof(Border)); }
        }
        /// <summary>
        /// Gets a value indicating whether the Border property should be persisted.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorder()
        {
            return (!this.Border.Equals(_defaultBorder));
        }
        /// <summary>
        /// Resets the Border property to its default value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBorder()
        {
            this.Border = _defaultBorder;
        }

        /// <summary>
        /// Gets or sets color of border.
        /// </summary>
        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            C1Description("TreeViewStyles.BorderColor", "Gets or sets color of border."),
        ]
        public Color BorderColor
        {
            get { return _borderColor; }
            set { SetField(ref _borderColor, value, nameof(BorderColor)); }
        }
        /// <summary>
        /// Gets a value indicating whether the BorderColor property should be persisted.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorderColor()
        {
            return (!this.BorderColor.Equals(_defaultBorderColor));
        }
        /// <summary>
        /// Resets the BorderColor property to its default value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBorderColor()
        {
            this.BorderColor = _defaultBorderColor;
        }

        /// <summary>
        /// Gets or sets the width of lines.
        /// </summary>
        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            C1Description("TreeViewStyles.LinesWidth", "Gets or sets the width of lines."),
        ]
        public int LinesWidth
        {
            get { return _linesWidth; }
            set { SetField(ref _linesWidth, value, nameof(LinesWidth)); }
        }
        /// <summary>
        /// Gets a value indicating whether the LinesWidth property should be persisted.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeLinesWidth()
        {
            return (!this.LinesWidth.Equals(_defaultLinesWidth));
        }
        /// <summary>
        /// Resets the LinesWidth property to its default value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetLinesWidth()
        {
            this.LinesWidth = _defaultLinesWidth;
        }

        /// <summary>
        /// Gets or sets the style of dashed lines.
        /// </summary>
        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            C1Description("TreeViewStyles.LinesStyle", "Gets or sets the style of dashed lines."),
        ]
        public System.Drawing.Drawing2D.DashStyle LinesStyle
        {
            get { return _linesStyle; }
            set { SetField(ref _linesStyle, value, nameof(LinesStyle)); }
        }
        /// <summary>
        /// Gets a value indicating whether the LinesStyle property should be persisted.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeLinesStyle()
        {
            return (!this.LinesStyle.Equals(_defaultLinesStyle));
        }
        /// <summary>
        /// Resets the LinesStyle property to its default value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetLinesStyle()
        {
            this.LinesStyle = _defaultLinesStyle;
        }

        /// <summary>
        /// Gets or sets a value indicating displays lines or not.
        /// </summary>
        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            C1Description("TreeViewStyles.ShowLines", "Gets or sets a value indicating displays lines or not."),
        ]
        public bool ShowLines
        {
            get { return _showLines; }
            set { SetField(ref _showLines, value, nameof(ShowLines)); }
        }
        /// <summary>
        /// Gets a value indicating whether the ShowLines property should be persisted.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeShowLines()
        {
            return (!this.ShowLines.Equals(_defaultShowLines));
        }
        /// <summary>
        /// Resets the ShowLines property to its default value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetShowLines()
        {
            this.ShowLines = _defaultShowLines;
        }

        /// <summary>
        /// Gets or sets the color of lines.
        /// </summary>
        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            C1Description("TreeViewStyles.LinesColor", "Gets or sets the color of lines."),
        ]
        public Color LinesColor
        {
            get { return _linesColor; }
            set { SetField(ref _linesColor, value, nameof(LinesColor)); }
        }
        /// <summary>
        /// Gets a value indicating whether the LinesColor property should be persisted.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeLinesColor()
        {
            return (!this.LinesColor.Equals(_defaultLinesColor));
        }
        /// <summary>
        /// Resets the LinesColor property to its default value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetLinesColor()
        {
            this.LinesColor = _defaultLinesColor;
        }
        /// <summary>
        /// Gets or sets the color of drop line.
        /// </summary>
        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
            C1Description("TreeViewStyles.DragLinesColor", "Gets or sets the color of drop line."),
        ]
        public Color DropLineColor
        {
            get { return _dropLineColor; }
            set { SetField(ref _dropLineColor, value, nameof(DropLineColor)); }
        }
        /// <summary>
        /// Gets a value indicating whether the DropLineColor property should be persisted.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeDropLineColor()
        {
            return (!this.DropLineColor.Equals(_defaultDropLineColor));
        }
        /// <summary>
        /// Resets the DropLineColor property to its default value.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetDropLineColor()
        {
            this.DropLineColor = _defaultDropLineColor;
        }
        #endregion

        #region [ Internal methods ]
        /// <summary>
        /// Sets value from the Theme.
        /// </summary>
        /// <param name="defaultStyles">The default styles.</param>
        /// <param name="reset">Need to reset serialization flags.</param>
        internal override void SetDefaultStyles(TreeNodeCellStyles defaultStyles, bool reset = false)
        {
            // BeginUpdate is paired with the EndUpdate inside the reset branch, so both run only
            // when reset is true.
            if (reset) BeginUpdate();

            base.SetDefaultStyles(defaultStyles, reset);

            TreeViewStyles d = (TreeViewStyles)defaultStyles;

            // Which properties still equal the old defaults must be recorded before those defaults
            // are replaced. Read after, the comparison would be made against the new values.
            bool resetBorder = !ShouldSerializeBorder();
            bool resetBorderStyle = !ShouldSerializeBorderStyle();
            bool resetBorderColor = !ShouldSerializeBorderColor();

            bool resetLineColor = !ShouldSerializeLinesColor();
            bool resetLinesWidth = !ShouldSerializeLinesWidth();
            bool resetShowLines = !ShouldSerializeShowLines();

            bool resetExpandButtonStyle = !ShouldSerializeExpandButtonStyle();
            bool resetCheckBoxStyle = !ShouldSerializeCheckBoxStyle();
            bool resetCheckBoxColor = !ShouldSerializeCheckBoxColor();
            bool resetLinesStyle = !ShouldSerializeLinesStyle();

            bool resetDropLineColor = !ShouldSerializeDropLineColor();

            _defaultBorder = d.Border;
            _defaultBorderStyle = d.BorderStyle;
            _defaultBorderColor = d.BorderColor;

            _defaultLinesColor = d.LinesColor;
            _defaultLinesWidth = d.LinesWidth;
            _defaultShowLines = d.ShowLines;

            _defaultExpandButtonStyle = d.ExpandButtonStyle;
            _defaultCheckBoxStyle = d.CheckBoxStyle;
            _defaultCheckBoxColor = d.CheckBoxColor;
            _defaultLinesStyle = d.LinesStyle;

            _defaultDropLineColor = d.DropLineColor;

            // Only properties that matched the old defaults follow the new ones. Values the user
            // changed are kept. For example, with a user Border of 3 and an old default of 1, the
            // Border stays 3 when the default becomes 2.
            if (reset)
            {
                if (resetBorder) ResetBorder();
                if (resetBorderStyle) ResetBorderStyle();
                if (resetBorderColor) ResetBorderColor();

                if (resetLineColor) ResetLinesColor();
                if (resetLinesWidth) ResetLinesWidth();
                if (resetShowLines) ResetShowLines();

                if (resetExpandButtonStyle) ResetExpandButtonStyle();
                if (resetCheckBoxStyle) ResetCheckBoxStyle();
                if (resetLinesStyle) ResetLinesStyle();

                if (resetCheckBoxColor) ResetCheckBoxColor();

                if (resetDropLineColor) ResetDropLineColor();

                EndUpdate();
            }
        }

        /// <summary>
        /// Resets style.
        /// </summary>
        protected internal override void ResetStyles()
        {
            // Batches the change notifications raised by every Reset call below into a single
            // update.
            BeginUpdate();

            base.ResetStyles();

            ResetBorder();
            ResetBorderStyle();
            ResetBorderColor();

            ResetLinesColor();
            ResetLinesWidth();
            ResetShowLines();

            ResetExpandButtonStyle();
            ResetCheckBoxStyle();
            ResetCheckBoxColor();
            ResetLinesStyle();

            ResetDropLineColor();

            EndUpdate();
        }

        /// <summary>
        /// Gets a value indicating whether this styles must be serialized.
        /// </summary>
        protected internal override bool ShouldSerialize()
        {
            // Uses short-circuit OR, so the checks stop at the first property that differs from
            // its default.
            return base.ShouldSerialize()
                || this.ShouldSerializeBorder()
                || this.ShouldSerializeBorderColor()
                || this.ShouldSerializeBorderStyle()
                || this.ShouldSerializeLinesColor()
                || this.ShouldSerializeLinesWidth()
                || this.ShouldSerializeShowLines()
                || this.ShouldSerializeCheckBoxStyle()
                || this.ShouldSerializeExpandButtonStyle()
                || this.ShouldSerializeLinesStyle()
                || this.ShouldSerializeCheckBoxColor()
                || this.ShouldSerializeDropLineColor();
        }
        #endregion

        #region [ Public methods ]
        /// <summary>
        /// Returns a <see cref="string"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "Styles of C1TreeView";
        }
        #endregion
    }
}

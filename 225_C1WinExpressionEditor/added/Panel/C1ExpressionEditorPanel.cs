using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.ExpressionEditor.Model;
using C1.Win.ExpressionEditor.UI;
using C1.Win.Themes.Shared;
using SmartAssembly.Attributes;
using C1.Win.ExpressionEditor.Localization;

namespace C1.Win.ExpressionEditor
{
    /// <summary>
    /// A panel of operator buttons, a tree of item categories and a list of the chosen category's
    /// items (fields, functions, operators, constants) of a <see cref="C1ExpressionEditor"/>; picking an
    /// item inserts it into the editor's expression, and its description shows below.
    /// </summary>
    [C1Description("C1ExpressionEditorPanel", "Represents a panel that inserts fields, functions and operators into the expression of a C1ExpressionEditor.")]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1ExpressionEditor), "C1ExpressionEditor.png")]
    [Designer("C1.Win.ExpressionEditor.Design.C1ExpressionEditorPanelDesigner, C1.Win.ExpressionEditor.6.Design, Version=6.0.20223.584")]
    public class C1ExpressionEditorPanel : Control, ISupportInitialize, IC1ThemeControl
    {
        private readonly XView _xview;
        private readonly PanelThemeProvider _themeProvider;
        private readonly ExpressionEditorPanelViewModel _viewModel;
        private readonly ExpressionEditorPanelElement _element;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ExpressionEditorPanel"/> class with the default categories.
        /// </summary>
        public C1ExpressionEditorPanel() : this(true)
        {
        }

        /// <summary>
        /// As the editor's: the parameterless constructor validates the licence; the dialog of
        /// <see cref="ExpressionEditorCollection"/> creates its panel without the check.
        /// </summary>
        internal C1ExpressionEditorPanel(bool validating)
        {
            _themeProvider = new PanelThemeProvider(this);
            _viewModel = new ExpressionEditorPanelViewModel();
            _viewModel.ResetCategories();
            _element = new ExpressionEditorPanelElement(_viewModel, _themeProvider);

            _xview = new XView();
            _xview.Dock = DockStyle.Fill;
            _xview.BorderStyle = BorderStyle.None;
            _xview.ScrollBars = ScrollBars.None;
            _xview.Element = _element;
            Controls.Add(_xview);

            if (validating)
            {
                C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ExpressionEditorPanel), this);
            }
        }

        /// <summary>
        /// Gets or sets the expression editor whose items the panel lists and whose expression it edits.
        /// </summary>
        [C1Description("C1ExpressionEditorPanel.ExpressionEditor", "Gets or sets the expression editor the panel works with.")]
        [C1Category("Data")]
        [DefaultValue(null)]
        public C1ExpressionEditor ExpressionEditor
        {
            get { return _viewModel.Editor; }
            set { _viewModel.Editor = value; }
        }

        /// <summary>
        /// Gets the categories shown in the panel's tree.
        /// </summary>
        [C1Description("C1ExpressionEditorPanel.Categories", "Gets the categories of expression items shown in the panel.")]
        [C1Category("Data")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ExpressionItemCategoriesCollection Categories
        {
            get { return _viewModel.Categories; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeCategories()
        {
            return true;
        }

        /// <summary>
        /// Puts back the default categories.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        public void ResetCategories()
        {
            _viewModel.ResetCategories();
        }

        /// <summary>
        /// Gets or sets the theme of the panel.
        /// </summary>
        [C1Description("C1ExpressionEditorPanel.Theme", "Gets or sets theme.")]
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public ExpressionEditorPanelTheme Theme
        {
            get { return _themeProvider.CurrentTheme; }
            set { _themeProvider.CurrentTheme = value; }
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeTheme()
        {
            return !_themeProvider.CurrentTheme.IsDefault;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal void ResetTheme()
        {
            _themeProvider.CurrentTheme.Reset();
        }

        /// <summary>The HTML of the description pane (the chosen item's definition and description).</summary>
        internal string Description
        {
            get { return _element.Description; }
        }

        internal ExpressionEditorPanelElement PanelElement
        {
            get { return _element; }
        }

        protected override Size DefaultSize
        {
            get { return new Size(450, 250); }
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            _element.RightToLeft = RightToLeft == RightToLeft.Yes;
        }

        #region ISupportInitialize
        public void BeginInit()
        {
            Categories.BeginInit();
        }

        public void EndInit()
        {
            Categories.EndInit(DesignMode);
        }
        #endregion

        #region IC1ThemeControl
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            _themeProvider.ApplyTheme(newTheme);
        }
        #endregion

        /// <summary>
        /// Shows the About box.
        /// </summary>
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _element.Dispose();
                _viewModel.Dispose();
                _themeProvider.Dispose();
                _xview.Dispose();
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * A Windows Forms control that hosts a rich-text editor for typing expressions and keeps it in
 * step with an ExpressionEditorModel, which holds the expression, context, data source and engine.
 * Typed text flows into the model's Expression. The model's PropertyChanged then writes back to
 * the editor only when the two texts differ, and raises ExpressionChanged. Four helpers
 * (auto-completion, syntax highlighting, errors, description) share the editor, view model, panel
 * and theme provider; the engine, alias and function handlers refresh them. Theme provider changes
 * are turned into panel styles and helper updates. BeginInit/EndInit defer the data refresh until
 * a binding context arrives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.ExpressionEditor.Localization;
using C1.Framework;
using SmartAssembly.Attributes;
using C1.ExpressionEditor.Engine;
using C1.ExpressionEditor.Model;
using C1.Win.ExpressionEditor.Model;
using C1.Win.SuperTooltip;
using C1.Win.ExpressionEditor.UI;
using C1.Win.Themes.Shared;

namespace C1.Win.ExpressionEditor
{
    /// <summary>
    /// The visual tree is an XView that fills the control, showing an EditorPanel element, which in
    /// turn wraps the ColoredRichTextBox the user types into.
    /// </summary>
    [C1Description("C1ExpressionEditor", "Represents a control that dynamically produces an expression and gets result of the expression.")]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1ExpressionEditor), "C1ExpressionEditor.png")]
    [ComplexBindingProperties("DataSource", "DataMember")]
    [Designer("C1.Win.ExpressionEditor.Design.C1ExpressionEditorDesigner, C1.Win.ExpressionEditor.6.Design, Version=6.0.20223.584")]
    public class C1ExpressionEditor : Control, ISupportInitialize, IC1ThemeControl
    {
        /// <summary>
        /// Set by EndInit only when a DataSource was assigned during initialization;
        /// OnBindingContextChanged clears it after refreshing data once.
        /// </summary>
        private bool _waitingForBindingContext;
        /// <summary>
        /// True between BeginInit and EndInit; while set, OnBindingContextChanged returns before
        /// even calling the base implementation.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Stops Dispose from tearing down twice and keeps OnVisibleChanged from touching the
        /// disposed highlighter.
        /// </summary>
        private bool _disposed;

        private XView _xview;
        private EditorPanel _panel;
        private ColoredRichTextBox _editor;

        /// <summary>
        /// The model is the single store for the expression and evaluation state; the view model
        /// wraps it and also carries the caret position.
        /// </summary>
        private ExpressionEditorModel _model;
        private ExpressionEditorViewModel _viewModel;
        private ExpressionEditorDataSource _dataSource;

        /// <summary>
        /// One provider is shared by the editor and the style-aware helpers, so a single
        /// PropertyChanged can restyle all of them.
        /// </summary>
        private EditorThemeProvider _themeProvider;
        /// <summary>
        /// These helpers are created at the end of the constructor, so they are null while
        /// InitializeComponent runs.
        /// </summary>
        private IntelliDescription _intelliDescription;
        private IntelliErrors _intelliErrors;        
        private IntelliAutoCompletion _intelliAutoCompletion;
        private IntelliSyntaxHighlighting _intelliSyntaxHighlighting;
        
        public C1ExpressionEditor() : this(true)
        {
        }

        /// <summary>
        /// Order matters: the theme provider must exist before InitializeComponent hands it to the
        /// editor, and _editor and _panel must exist before the helpers that take them are built.
        /// UpdateTheme runs last because it calls into the helpers.
        /// </summary>
        internal C1ExpressionEditor(bool validating)
        {
            _themeProvider = new EditorThemeProvider(this);
            _model = new ExpressionEditorModel();
            _viewModel = new ExpressionEditorViewModel(_model);
            _dataSource = new ExpressionEditorDataSource(this);

            InitializeComponent();            

            if (validating)
            {
                // Only the public parameterless constructor is known to pass true here.
                C1.Util.Licensing.ProviderInfo.Validate(typeof(C1ExpressionEditor), this);
            }

            AttachEvents();
            _intelliAutoCompletion = new IntelliAutoCompletion(_editor, _viewModel, _themeProvider);
            _intelliSyntaxHighlighting = new IntelliSyntaxHighlighting(_editor, _viewModel, _themeProvider);
            _intelliErrors = new IntelliErrors(_editor, _panel, _model);
            _intelliDescription = new IntelliDescription(_editor, _model);

            UpdateTheme();
        }

        #region Events
        /// <summary>
        /// Every handler attached here has a matching detach in DetachEvents; keep the two lists
        /// identical when adding subscriptions.
        /// </summary>
        private void AttachEvents()
        {
            _editor.SelectionChanged += _editor_SelectionChanged;
            _editor.TextChanged += _editor_TextChanged;
            _model.PropertyChanged += _model_PropertyChanged;
            _model.FunctionAdded += _model_FunctionAdded;
            _model.AliasAdded += _model_AliasAdded;
            _model.EngineChanged += _model_EngineChanged;
            _themeProvider.PropertyChanged += _themeProvider_PropertyChanged;
        }

        private void DetachEvents()
        {
            _editor.SelectionChanged -= _editor_SelectionChanged;
            _editor.TextChanged -= _editor_TextChanged;
            _model.PropertyChanged -= _model_PropertyChanged;
            _model.FunctionAdded -= _model_FunctionAdded;
            _model.AliasAdded -= _model_AliasAdded;
            _model.EngineChanged -= _model_EngineChanged;
            _themeProvider.PropertyChanged -= _themeProvider_PropertyChanged;
        }

        /// <summary>
        /// Events are detached first so no model or theme callback reaches a helper mid-teardown.
        /// Helpers are disposed before the editor and panel they were built on. A second call skips
        /// this block, but base.Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                DetachEvents();
                _dataSource?.Dispose();
                _intelliSyntaxHighlighting?.Dispose();
                _intelliAutoCompletion?.Dispose();
                _intelliErrors?.Dispose();
                _intelliDescription?.Dispose();
                _editor?.Dispose();
                _panel?.Dispose();
                _themeProvider?.Dispose();
                _xview?.Dispose();
                _viewModel?.Dispose();

                _disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _panel = new EditorPanel();
            _editor = new ColoredRichTextBox();
            _editor.ThemeProvider = _themeProvider;
            _xview = new XView();

            _panel.Editor = _editor;

            _xview.Dock = DockStyle.Fill;
            _xview.BorderStyle = BorderStyle.None;
            _xview.AutoSizeElement = AutoSizeElement.Both;
            _xview.ScrollBars = ScrollBars.None;
            _xview.TabIndex = 1;
            _xview.Element = _panel;
            _xview.SuperTooltip = new SuperTooltipElement();

            this.Controls.Add(_xview);
        }

        /// <summary>
        /// Raised at the end of every theme provider property change, whichever style was affected.
        /// </summary>
        [C1Description("C1ExpressionEditor.StylesChanged", "Occurs when theme or some style has changed.")]
        [C1Category("Appearance")]
        public event EventHandler StylesChanged;
        /// <summary>
        /// Despite its name, this raises StylesChanged.
        /// </summary>
        protected void OnThemeChanged(EventArgs e)
        {
            if (StylesChanged != null)
                StylesChanged(this, e);
        }

        internal void RaiseThemeChanged()
        {
            OnThemeChanged(EventArgs.Empty);
        }
        #endregion

        #region ExpressionChanged
        [C1Description("C1ExpressionEditor.ExpressionChanged", "Occurs when expression string changed.")]
        [C1Category("Data")]
        public event EventHandler ExpressionChanged;
        protected void OnExpressionChanged(EventArgs e)
        {
            ExpressionChanged?.Invoke(this, e);
        }
        #endregion

        #region -- Listeners

        /// <summary>
        /// Each named style property rebuilds only its own piece. Underline refreshes the brush and
        /// re-runs the syntax check so existing underlines repaint. CurrentTheme and EditorTheme do
        /// a full UpdateTheme. Any other property name does a full update plus a syntax check. All
        /// paths end by raising StylesChanged.
        /// </summary>
        private void _themeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(_themeProvider.Editor):
                    // A fresh Style is filled from the current theme's editor settings and handed
                    // to the panel; the same pattern repeats for tooltip and error bar.
                    var editorStyle = new Style();
                    Theme.Editor.ApplyToStyle(editorStyle);
                    _panel.SetEditorStyle(editorStyle);
                    break;

                case nameof(_themeProvider.Tooltip):
                    var tooltipStyle = new Style();
                    Theme.Tooltip.ApplyToStyle(tooltipStyle);
                    _panel.SetTooltipStyle(tooltipStyle);
                    // Auto-completion keeps its own tooltip, so the panel style alone does not
                    // restyle it.
                    _intelliAutoCompletion.UpdateTooltipStyle();
                    break;

                case nameof(_themeProvider.ErrorBar):
                    var errorBarStyle = new Style();
                    Theme.ErrorBar.ApplyToStyle(errorBarStyle);
                    _panel.SetErrorBarStyle(errorBarStyle);
                    break;

                case nameof(_themeProvider.Underline):
                    _intelliSyntaxHighlighting.UpdateBrush();
                    _intelliSyntaxHighlighting.CheckSyntax();
                    break;

                case nameof(_themeProvider.Popup):
                    _intelliAutoCompletion.UpdatePopupStyle();
                    break;

                case nameof(_themeProvider.PopupItem):
                    _intelliAutoCompletion.UpdatePopupItemStyle();
                    break;

                // Both names fall through to the same full refresh.
                case nameof(_themeProvider.CurrentTheme):
                case nameof(_themeProvider.EditorTheme):
                    UpdateTheme();
                    break;

                default:
                    UpdateTheme();
                    _intelliSyntaxHighlighting.CheckSyntax();
                    break;
            }

            RaiseThemeChanged();
        }
        #endregion

        /// <summary>
        /// Recording the caret here lets UpdateEditorText restore it after replacing the text.
        /// </summary>
        private void _editor_SelectionChanged(object sender, EventArgs e)
        {
            _viewModel.CursorPosition = _editor.SelectionStart;
        }

        /// <summary>
        /// Typing pushes the text into the model. When the model then reports Expression changed,
        /// UpdateEditorText finds both texts equal and leaves the editor alone.
        /// </summary>
        private void _editor_TextChanged(object sender, EventArgs e)
        {
            _model.Expression = _editor.Text;
        }

        /// <summary>
        /// ItemContext changes need no UI work. DataSource changes only refresh highlighted field
        /// names. Other property names are ignored.
        /// </summary>
        private void _model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(_model.Expression):
                    UpdateEditorText();
                    OnExpressionChanged(EventArgs.Empty);
                    break;
                case nameof(_model.ItemContext):
                    break;
                case nameof(_model.DataSource):
                    _intelliSyntaxHighlighting.UpdateFields();
                    break;
            }
        }

        /// <summary>
        /// The inequality test breaks the loop: assigning _editor.Text raises TextChanged, which
        /// writes the same value back to the model. The caret is copied to a local first because
        /// replacing the text fires SelectionChanged, which overwrites CursorPosition. When
        /// disabled, only the text is set, with no focus or syntax check.
        /// </summary>
        private void UpdateEditorText()
        {
            if (_editor.Text != _model.Expression)
            {
                if (this.Enabled)
                {
                    var cursorPosition = _viewModel.CursorPosition;
                    _editor.Text = _model.Expression;
                    _editor.SelectionStart = cursorPosition;
                    _editor.Focus();
                    _intelliSyntaxHighlighting.CheckSyntax();
                }
                else
                {
                    _editor.Text = _model.Expression;
                }
            }
        } 

        /// <summary>
        /// An engine swap can change every token class, so all item lists, error text and every
        /// highlighting category are rebuilt.
        /// </summary>
        private void _model_EngineChanged(object sender, EventArgs e)
        {
            _viewModel.UpdateItems();
            _intelliDescription.UpdateItems();
            _intelliErrors.UpdateErrorText();
            _intelliSyntaxHighlighting.UpdateConstants();
            _intelliSyntaxHighlighting.UpdateFields();
            _intelliSyntaxHighlighting.UpdateFunctions();
            _intelliSyntaxHighlighting.UpdateOperators();
        }

        /// <summary>
        /// An alias only adds a field name, so highlighting refreshes fields alone.
        /// </summary>
        private void _model_AliasAdded(object sender, EventArgs e)
        {
            _viewModel.UpdateItems();
            _intelliDescription.UpdateItems();
            _intelliErrors.UpdateErrorText();
            _intelliSyntaxHighlighting.UpdateFields();
        }

        /// <summary>
        /// A new function only affects function highlighting, alongside the item lists and error
        /// text.
        /// </summary>
        private void _model_FunctionAdded(object sender, EventArgs e)
        {
            _viewModel.UpdateItems();
            _intelliDescription.UpdateItems();
            _intelliErrors.UpdateErrorText();
            _intelliSyntaxHighlighting.UpdateFunctions();
        }

        #region Properties

        /// <summary>
        /// Content serialization with an expandable converter lets the designer write and show the
        /// theme's nested settings instead of one value.
        /// </summary>
        [C1Description("C1ExpressionEditor.Theme", "Gets or sets theme.")]
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public UI.ExpressionEditorTheme Theme
        {
            get { return _themeProvider.CurrentTheme; }
            set { _themeProvider.CurrentTheme = value; }
        }

        /// <summary>
        /// ShouldSerializeTheme and ResetTheme follow the designer's ShouldSerialize/Reset naming
        /// pattern. The theme is written only when it differs from the default.
        /// </summary>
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
            // The current theme object is reset in place, not replaced.
            _themeProvider.CurrentTheme.Reset();
        }

        /// <summary>
        /// Full restyle that mirrors the per-property cases of the theme handler. It is called from
        /// the constructor and on CurrentTheme, EditorTheme or unrecognized provider changes.
        /// </summary>
        internal void UpdateTheme()
        {
            //Editor
            var editorStyle = new Style();
            Theme.Editor.ApplyToStyle(editorStyle);
            _panel.SetEditorStyle(editorStyle);

            //Tooltip
            var tooltipStyle = new Style();
            Theme.Tooltip.ApplyToStyle(tooltipStyle);
            _panel.SetTooltipStyle(tooltipStyle);

            //ErrorBar
            var errorBarStyle = new Style();
            Theme.ErrorBar.ApplyToStyle(errorBarStyle);
            _panel.SetErrorBarStyle(errorBarStyle);                       

            //Underline, options
            _intelliSyntaxHighlighting.UpdateBrush();
            _intelliAutoCompletion.UpdateTooltipStyle();
            _intelliAutoCompletion.UpdatePopupStyle();
            _intelliAutoCompletion.UpdatePopupItemStyle();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Errors come straight from the model for the current expression.
        /// </summary>
        public List<ErrorInfo> GetErrors()
        {
            return _model.GetErrors();
        }

        /// <summary>
        /// A custom engine needs both parts. If either is null the model goes back to its default
        /// engine: SetCustomEngine(engine, null) behaves like ResetEngine.
        /// </summary>
        public void SetCustomEngine(C1.ExpressionEditor.Engine.IEngine engine, IExpressionLexer lexer)
        {
            if (engine != null && lexer != null)
            {
                _model.SetEngine(engine, lexer);
            }
            else
            {
                _model.ResetEngine();
            }
        }

        /// <summary>
        /// Copies the engine setup from another editor's model; a null prototype resets to the
        /// default engine.
        /// </summary>
        internal void SetCustomEngine(C1ExpressionEditor prototype)
        {
            if (prototype != null)
            {
                _model.SetEngine(prototype._model);
            }
            else
            {
                _model.ResetEngine();
            }
        }

        public void ResetEngine()
        {
            _model.ResetEngine();
        }

        #endregion
        #region Data

        /// <summary>
        /// Gets the value that indicates is expression valid or not.
        /// </summary>
        [C1Description("C1ExpressionEditor.IsValid", "Gets value that indicates whether the expression is valid.")]
        [C1Category("Data")]
        [Browsable(false)]
        public bool IsValid
        {
            get { return _model.IsValid; }
        }

        /// <summary>
        /// Gets or sets the expression string.
        /// </summary>
        [C1Description("C1ExpressionEditor.Expression", "Gets or sets expression string.")]
        [C1Category("Data")]
        [DefaultValue("")]
        public string Expression
        {
            // There are two paths. If the model differs, the caret is reset to 0 and the model is
            // assigned; its PropertyChanged then updates the editor and raises ExpressionChanged.
            // If only the editor text differs, the control syncs it and raises the event itself.
            // Setting a value equal to both does nothing.
            get { return _model.Expression; }
            set 
            {
                if (_model.Expression != value)
                {
                    _viewModel.CursorPosition = 0;
                    _model.Expression = value;
                }
                else if (_editor.Text != value)
                {
                    _viewModel.CursorPosition = 0;
                    UpdateEditorText();
                    OnExpressionChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the object used as context for evaluating an expression.
        /// </summary>
        [C1Description("C1ExpressionEditor.ItemContext", "Gets or sets the object used as the context for evaluating an expression.")]
        [C1Category("Data")]
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public object ItemContext 
        {
            get { return _model.ItemContext; }
            set { _model.ItemContext = value; }
        }

        /// <summary>
        /// Gets or sets the object used as the data source.
        /// </summary>
        [C1Description("C1ExpressionEditor.DataSource", "Gets or sets the object used as the data source.")]
        [C1Category("Data")]
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            // Data binding state lives in the ExpressionEditorDataSource helper, not on the
            // control.
            get { return _dataSource.DataSource; }
            set { _dataSource.DataSource = value; }
        }

        /// <summary>
        /// Gets or sets a specific list in a <see cref="DataSource"/>
        /// </summary>
        [C1Description("C1ExpressionEditor.DataMember", "Gets or sets the specific list in a DataSource object.")]
        [C1Category("Data")]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design",
        typeof(System.Drawing.Design.UITypeEditor))]
        public string DataMember
        {
            get { return _dataSource.DataMember; }
            set { _dataSource.DataMember = value; }
        }

        /// <summary>
        /// TryEvaluate reports success through its return value, while Evaluate returns the result
        /// directly.
        /// </summary>
        public bool TryEvaluate(out object result)
        {
            return _model.TryEvaluate(out result);
        }

        public void AddAlias(string field, string alias)
        {
            _model.AddAlias(field, alias);
        }

        /// <summary>
        /// The function and its argument limits go to the model, which raises FunctionAdded, and
        /// that refreshes completion items and highlighting.
        /// </summary>
        public void AddFunction(ExpressionItem item, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
        {
            _model.AddFunction(item, function, minArgsCount, maxArgsCount);
        }

        public void AddFunction(List<ExpressionItem> items, Func<List<object>, object> function, int minArgsCount, int maxArgsCount)
        {
            _model.AddFunction(items, function, minArgsCount, maxArgsCount);
        }

        /// <summary>
        /// Fixed-arity shorthand: argsCount 2 registers with minimum 2 and maximum 2.
        /// </summary>
        public void AddFunction(ExpressionItem item, Func<List<object>, object> function, int argsCount)
        {
            AddFunction(item, function, argsCount, argsCount);
        }

        public object Evaluate()
        {
            return _model.Evaluate();
        }

        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        /// <summary>
        /// Specifies whether to underline errors.
        /// </summary>
        [C1Description("C1ExpressionEditor.UnderlineErrors", "Gets or sets a value indicating whether to underline errors.")]
        [C1Category("Appearance")]
        [DefaultValue(true)]
        public bool UnderlineErrors
        {
            // This and the following switches hold no state on the control; each forwards to the
            // helper that owns it.
            get { return _intelliSyntaxHighlighting.UnderlineErrors; }
            set { _intelliSyntaxHighlighting.UnderlineErrors = value; }
        }

        /// <summary>
        /// Specifies whether to highlight syntax.
        /// </summary>
        [C1Description("C1ExpressionEditor.SyntaxHighlighting", "Gets or sets a value indicating whether to highlight syntax.")]
        [C1Category("Appearance")]
        [DefaultValue(true)]
        public bool SyntaxHighlighting
        {
            get { return _intelliSyntaxHighlighting.SyntaxHighlighting; }
            set { _intelliSyntaxHighlighting.SyntaxHighlighting = value; }
        }

        /// <summary>
        /// Specifies whether to IntelliAutoCompletion is enabled.
        /// </summary>
        [C1Description("C1ExpressionEditor.IntelliAutoCompletionEnabled", "Gets or sets a value indicating if the IntelliAutoCompletion is enabled.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool IntelliAutoCompletionEnabled
        {
            get { return _intelliAutoCompletion.Enabled; }
            set { _intelliAutoCompletion.Enabled = value; }
        }

        /// <summary>
        /// Specifies whether to IntelliErrors is enabled.
        /// </summary>
        [C1Description("C1ExpressionEditor.IntelliErrorsEnabled", "Gets or sets a value indicating if the IntelliErrors is enabled.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool IntelliErrorsEnabled
        {
            get { return _intelliErrors.Enabled; }
            set { _intelliErrors.Enabled = value; }
        }

        /// <summary>
        /// Specifies whether to IntelliDescription is enabled.
        /// </summary>
        [C1Description("C1ExpressionEditor.IntelliDescriptionEnabled", "Gets or sets a value indicating the IntelliDescription is enabled.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool IntelliDescriptionEnabled
        {
            get { return _intelliDescription.Enabled; }
            set { _intelliDescription.Enabled = value; }
        }

        /// <summary>
        /// Specifies whether to IntelliSyntaxHighlighting is enabled.
        /// </summary>
        [C1Description("C1ExpressionEditor.IntelliSyntaxHighlightingEnabled", "Gets or sets a value indicating if the IntelliSyntaxHighlighting is enabled.")]
        [C1Category("Behavior")]
        [DefaultValue(true)]
        public bool IntelliSyntaxHighlightingEnabled
        {
            get { return _intelliSyntaxHighlighting.Enabled; }
            set { _intelliSyntaxHighlighting.Enabled = value; }
        }

        /// <summary>
        /// Specifies whether to show error box under the editor.
        /// </summary>
        [C1Description("C1ExpressionEditor.ShowErrorBox", "Gets or sets a value that indicates whether to show error box under the editor.")]
        [C1Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowErrorBox
        {
            // Visibility of the error box is kept by the panel.
            get { return _panel.ShowErrorBox; }
            set { _panel.ShowErrorBox = value; }
        }
        #endregion

        #region Internals 
        /// <summary>
        /// Internal access to the model and view model for other types in this assembly.
        /// </summary>
        internal ExpressionEditorModel Model
        {
            get { return _model; }
        }

        internal ExpressionEditorViewModel ViewModel
        {
            get { return _viewModel; }
        }
        #endregion

        #region Overrides

        protected override System.Drawing.Size DefaultSize
        {
            get
            {
                // A new control starts at 200 by 60 pixels.
                return new System.Drawing.Size(200, 60);
            }
        }

        /// <summary>
        /// Syntax highlighting is switched on or off with visibility, so any value set through
        /// IntelliSyntaxHighlightingEnabled is replaced whenever visibility changes. After disposal
        /// the helper is no longer touched.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!_disposed)
            {
                _intelliSyntaxHighlighting.Enabled = this.Visible;
            }
        }

        /// <summary>
        /// Right-to-left is copied to the inner editor, and syntax is re-checked so highlighting
        /// matches the new layout.
        /// </summary>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            _editor.RightToLeft = RightToLeft;
            _intelliSyntaxHighlighting.CheckSyntax();
        }

        /// <summary>
        /// During initialization the base call is skipped as well, so BindingContextChanged is not
        /// raised then. After EndInit with a DataSource, the first binding context change refreshes
        /// data once. Errors and highlighting are recomputed only when an expression is already
        /// present.
        /// </summary>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            if (_initializing)
            {
                return;
            }
            base.OnBindingContextChanged(e);
            if (_waitingForBindingContext == true)
            {
                _waitingForBindingContext = false;
                _dataSource.RefreshData();
                if (!string.IsNullOrEmpty(Expression))
                {
                    _intelliErrors.UpdateErrorText();
                    _intelliSyntaxHighlighting.CheckErrors();
                    _intelliSyntaxHighlighting.CheckSyntax();
                }
            }
        }
        #endregion

        #region ISupportInitialize
        /// <summary>
        /// Designer-generated code brackets property assignments with BeginInit and EndInit.
        /// </summary>
        public virtual void BeginInit()
        {
            _initializing = true;
        }

        /// <summary>
        /// If no DataSource was set, the waiting flag stays false and binding context changes never
        /// trigger a data refresh.
        /// </summary>
        public virtual void EndInit()
        {
            if (DataSource != null)
            {
                _waitingForBindingContext = true;
            }
            _initializing = false;
        }

        #endregion

        #region IC1ThemeControl
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            // External themes arrive as plain objects; the provider interprets and applies them.
            _themeProvider.ApplyTheme(newTheme);
        }
        #endregion
    }
}

using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Win.TreeView.Localization;
using C1.Win.Collections.ObjectModel;
using C1.Framework;
using System.Collections.Generic;
using C1.Win.Input;
using System.Drawing.Design;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Represents the column of tree in the <see cref="C1TreeView"/> control.
    /// </summary>
    /// <remarks>
    /// The <see cref="C1TreeColumn"/> represents the column of tree in the <see cref="C1TreeView"/> control
    /// to display the node fields for each separate level of the tree.
    /// </remarks>
    public class C1TreeColumn : ICloneable
    {
        private string _name;
        private string _headerText;
        private bool _visible;
        private TreeColumnStyles _styles;
        private TreeStyleProvider _treeStyleProvider;
        private int _width;
        private bool _autoWidth;
        private C1TreeViewEditorType _editorType;
        private IInputEditor _defaultEditor;
        private Control _editor;
        private C1TreeColumnCollection _parent;
        private IDictionary _dataMap;
        private CustomContentPresenter _customContentPresenter;
        private string _displayFormat;
        private string _editFormat;
        private ExpressionInfo _expressionInfo;
        private bool _isTypedEditor;

        public C1TreeColumn()
        {
            DisplayMemberPath = new PropertyPath();
            // Both handlers turn any change to the path, whether made through DisplayFieldName or
            // directly, into DisplayFieldNameChanged.
            DisplayMemberPath.CollectionChanged += (s, e) => OnDisplayFieldNameChanged(EventArgs.Empty);
            DisplayMemberPath.ItemChanged += (s, e) => OnDisplayFieldNameChanged(EventArgs.Empty);
            _isTypedEditor = true;
            // Construction order matters here. _editorType is set before GetDefaultEditor, so the
            // first call creates a TextBoxTreeEditor, and Parent is still null, so no theme is
            // applied. _treeStyleProvider must exist before Styles is assigned, because the setter
            // and ResetStyles ask it for default styles.
            _expressionInfo = new ExpressionInfo(this);
            _displayFormat = string.Empty;
            _editFormat = string.Empty;
            _editorType = C1TreeViewEditorType.Text;
            _defaultEditor = GetDefaultEditor(_editorType);
            _autoWidth = false;
            _visible = true;
            _width = 120;
            _treeStyleProvider = new TreeStyleProvider();
            Styles = new TreeColumnStyles();
            ResetStyles();
        }

        internal C1TreeColumn(bool isDefault) : this()
        {
            // Only this internal constructor sets IsDefault, so public constructors leave it
            // false.
            IsDefault = isDefault;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TreeColumn"/> class and
        /// sets the specified column name.
        /// </summary>
        /// <param name="name">The name of the column.</param>
        public C1TreeColumn(string name) : this()
        {
            _name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TreeColumn"/> class and
        /// sets the specified column name and header text.
        /// </summary>
        /// <param name="name">The name of the column.</param>
        /// <param name="headerText">The header text of the column.</param>
        public C1TreeColumn(string name, string headerText) : this(name)
        {
            this._headerText = headerText;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TreeColumn"/> class and
        /// sets the specified column name, header text and list of fields displayed in this column.
        /// </summary>
        /// <param name="name">The name of the column.</param>
        /// <param name="headerText">The header text of the column.</param>
        /// <param name="displayFieldName">The list of fields to be displayed in this column depending on the level of the node.</param>
        public C1TreeColumn(string name, string headerText, string displayFieldName) : this(name, headerText)
        {
            // Assigning through the property raises DisplayFieldNameChanged via the handlers wired
            // in the parameterless constructor.
            DisplayFieldName = displayFieldName;
        }

        /// <summary>
        /// Contains information about an expressions.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TreeColumn.ExpressionInfo", "Contains information about an expressions.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ExpressionInfo ExpressionInfo
        {
            get
            {
                return _expressionInfo;
            }
        }

        protected internal bool ShouldSerializeExpressionInfo()
        {
            return _expressionInfo.ShouldSerialize();
        }

        protected internal void ResetExpressionInfo()
        {
            _expressionInfo.Reset();
        }

        /// <summary>
        /// Gets or sets the format string used to display the value when the node cell is not in edit mode.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TreeColumn.DisplayFormat", "Gets or sets the format string used to display the value when the node cell is not in edit mode.")]
        [DefaultValue("")]
        public string DisplayFormat
        {
            get
            {
                return _displayFormat;
            }
            set
            {
                // Setters in this class raise their change events only when the value actually
                // differs.
                if (_displayFormat != value)
                {
                    _displayFormat = value;
                    OnDisplayFormatChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the format string used to display the value when the control is in edit mode.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TreeColumn.EditFormat", "Gets or sets the format string used to display the value when the control is in edit mode.")]
        [DefaultValue("")]
        public string EditFormat
        {
            get
            {
                return _editFormat;
            }
            set
            {
                if (_editFormat != value)
                {
                    _editFormat = value;
                    OnEditFormatChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="CustomContentPresenter"/>, that is used to customize the content of a cell in the column.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public CustomContentPresenter CustomContentPresenter
        {
            get
            {
                return _customContentPresenter;
            }
            set
            {
                if (_customContentPresenter != value)
                {
                    _customContentPresenter = value;
                    OnCustomContentPresenterChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the data values and their corresponding descriptions as pairs in a dictionary.
        /// </summary>
        /// <remarks>
        /// The <see cref="DataMap">DataMap</see> property allows to bind different values to different descriptions.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public IDictionary DataMap
        {
            get { return _dataMap; }
            set
            {
                if (_dataMap != value)
                {
                    _dataMap = value;
                    ApplyDataMap();
                    OnDataMapChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the column width should be
        /// set automatically by content width.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TreeColumn.AutoWidth", "Gets or sets a value indicating whether the column width should be set automatically by content width.")]
        [DefaultValue(false)]
        public bool AutoWidth
        {
            get
            {
                return _autoWidth;
            }
            set
            {
                if (_autoWidth != value)
                {
                    _autoWidth = value;
                    OnAutoWidthChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the column of tree in the <see cref="C1TreeView"/> control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TreeColumn.Name", "Gets or sets the name of the column of tree in the C1TreeView control.")]
        [DefaultValue("")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    var oldName = _name;
                    _name = value;
                    // Name changes reach the tree model's expressions only for expression columns
                    // that have a parent, and no change event is raised. With no previous name
                    // there is nothing to rename, so the expression is updated from this column
                    // instead.
                    if (IsExpressionColumn)
                    {
                        if (!String.IsNullOrEmpty(oldName))
                        {
                            Parent?.TreeModel?.Expressions.Rename(oldName, _name);
                        }
                        else
                        {
                            Parent?.TreeModel?.Expressions.UpdateExpression(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the text of header of the column of tree in the <see cref="C1TreeView"/> control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TreeColumn.HeaderText", "Gets or sets the text of header of the column of tree in the C1TreeView control.")]
        [DefaultValue("")]
        public string HeaderText
        {
            get
            {
                return _headerText;
            }
            set
            {
                if (_headerText != value)
                {
                    _headerText = value;
                    OnHeaderTextChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tree node is in the visible state.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1TreeColumn.Visible", "Gets or sets a value indicating whether the tree node is in the visible state.")]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return _visible;
            }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnVisibleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the path of the fields displayed in the column for each level of the node.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertyPath DisplayMemberPath { get; }

        /// <summary>
        /// Gets or sets the list of fields to be displayed in the column depending on the level of the node.
        /// </summary>
        /// <remarks>
        /// The <see cref="DisplayFieldName">DisplayFieldName</see> property allows with the help comma to list of the node fields of data source depending on the level of the node.
        /// </remarks>
        [C1Category("Data")]
        [C1Description("C1TreeColumn.DisplayFieldName", "Gets or sets the list of fields to be displayed in the column depending on the level of the node.")]
        [DefaultValue("")]
        public string DisplayFieldName
        {
            get { return DisplayMemberPath.GetPathString(); }
            set
            {
                // An equal path string leaves the path untouched and raises no event.
                if (DisplayFieldName != value)
                {
                    DisplayMemberPath.SetPath(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the <see cref="C1TreeColumn"/>.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1TreeColumn.Width", "Gets or sets the width of the TreeColumn.")]
        [DefaultValue(120)]
        public int Width
        {
            get
            {
                return _width;
            }
            set
            {
                // While AutoWidth is true, assignments are dropped without an event. Turn
                // AutoWidth off first to set a width.
                if (_width != value && !AutoWidth)
                {
                    _width = value;
                    OnWidthChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the styles of the <see cref="C1TreeColumn"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Appearance")]
        [C1Description("C1TreeColumn.Styles", "Gets or sets the styles of the TreeColumn.")]
        public TreeColumnStyles Styles
        {
            get
            {
                return _styles;
            }
            internal set
            {
                if (value != null)
                {
                    // A null value is ignored. The old styles are unhooked and unbound first so
                    // they stop raising this column's StylesChanged.
                    if (_styles != null)
                    {
                        _styles.PropertyChanged -= Styles_PropertyChanged;
                        _styles.UnbindStyles();
                    }

                    _styles = value;
                    _styles.BindStyles();
                    _styles.PropertyChanged += Styles_PropertyChanged;

                    var defaultStyles = _treeStyleProvider.GetDefaultTreeColumnStyles();
                    // New styles always receive the provider's default styles.
                    _styles.SetDefaultStyles(defaultStyles, false);
                }
            }
        }

        protected bool ShouldSerializeStyles()
        {
            return _styles.ShouldSerialize();
        }

        /// <summary>
        /// Resets the <see cref="Styles"/> property to its default value.
        /// </summary>
        [C1Description("C1TreeColumn.ResetStyles", "Resets the Styles property to its default value.")]
        public void ResetStyles()
        {
            var defaultStyles = _treeStyleProvider.GetDefaultTreeColumnStyles();
            // Nothing is reset when the current styles already equal the defaults.
            if (!defaultStyles.Equals(Styles))
            {
                Styles.SetDefaultStyles(defaultStyles, false);
                Styles.ResetStyles();
            }
        }

        #region Cell

        /// <summary>
        /// Gets or sets the type of node editor.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1TreeColumn.EditorType", "Gets or sets the type of node editor.")]
        [DefaultValue(C1TreeViewEditorType.Text)]
        public C1TreeViewEditorType EditorType
        {
            get
            {
                return _editorType;
            }
            set
            {
                if (_editorType != value)
                {
                    _editorType = value;
                    // The cache is cleared first because GetDefaultEditor returns the cached
                    // editor whenever the requested type equals EditorType, and _editorType
                    // already holds the new value. Without this step the editor of the previous
                    // type would come back.
                    _defaultEditor = null;
                    _defaultEditor = GetDefaultEditor(value);
                    OnEditorTypeChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the need to use a cell type to determine the type of the editor. 
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1TreeColumn.IsTypedEditor", "Gets or sets a value indicating the need to use a cell type to determine the type of the editor.")]
        [DefaultValue(true)]
        public bool IsTypedEditor
        {
            get
            {
                return _isTypedEditor;
            }
            set
            {
                if (_isTypedEditor != value)
                {
                    _isTypedEditor = value;
                    OnIsTypedEditorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the custom editor of node.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1TreeColumn.Editor", "Gets or sets the custom editor of node.")]
        [DefaultValue(null)]
        public Control Editor
        {
            get
            {
                return _editor;
            }
            set
            {
                _editor = value;
                // The custom editor is hidden only at run time, and only when the column already
                // belongs to a collection with a tree model. In design mode, or before the column
                // is attached, the editor keeps its visibility.
                if (_editor != null && _parent != null && _parent.TreeModel != null && !_parent.TreeModel.IsDesignMode)
                {
                    _editor.Visible = false;
                }
            }
        }

        #endregion

        #region internal

        internal bool IsDefault { get; }

        internal bool IsExpressionColumn
        {
            get
            {
                var expressions = ExpressionInfo.Expressions;
                // A null or empty expression array means the column is not an expression column.
                return  expressions != null && expressions.Length > 0;
            }
        }

        internal C1TreeColumnCollection Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
                if (_parent != null)
                {
                    // TreeModel is dereferenced without a null check, so a parent must already
                    // have a tree model when assigned. The expression engine is attached only when
                    // the column allows editing and no expressions exist yet.
                    if (ExpressionInfo.IsEditable && _parent != null && _parent.TreeModel.Expressions.IsEmpty)
                    {
                        _parent.TreeModel.Expressions.Attach();
                    }
                    if (IsExpressionColumn)
                    {
                        _parent.TreeModel.Expressions.UpdateExpression(this);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the default editor information. Depending on the type <see cref="EditorType"/>.
        /// Types that are applied to the cells by default without assigning them a specific type of editor.
        /// </summary>
        internal IInputEditor DefaultEditor { get { return _defaultEditor; } 
            set
            {
                // Assigning the same editor does nothing. A new editor gets the data map and, when
                // the tree uses a theme, the theme.
                if (_defaultEditor != value)
                {
                    _defaultEditor = value;
                    ApplyDataMap();
                    if (Parent != null && Parent.TreeModel != null && Parent.TreeModel.UseTheme)
                    {
                        Parent.TreeModel.ApplyThemeToEditor(_defaultEditor);
                    }
                }
            }
        }

        internal event EventHandler AllowExpressionEditingChanged;

        internal event EventHandler EditFormatChanged;

        internal event EventHandler DisplayFormatChanged;

        internal event EventHandler CustomContentPresenterChanged;

        internal event EventHandler IsTypedEditorChanged;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the column ExpressionChanged changed.
        /// </summary>
        [C1Description("C1TreeColumn.ExpressionChanged", "Occurs when the column ExpressionChanged changed.")]
        public event EventHandler ExpressionChanged;

        /// <summary>
        /// Occurs when the column EditorType changed.
        /// </summary>
        [C1Description("C1TreeColumn.EditorTypeChanged", "Occurs when the column EditorType changed.")]
        public event EventHandler EditorTypeChanged;

        /// <summary>
        /// Occurs when the column AutoWidth changed.
        /// </summary>
        [C1Description("C1TreeColumn.AutoWidthChanged", "Occurs when the column AutoWidth changed.")]
        public event EventHandler AutoWidthChanged;

        /// <summary>
        /// Occurs when the column width changed.
        /// </summary>
        [C1Description("C1TreeColumn.WidthChanged", "Occurs when the column width changed.")]
        public event EventHandler WidthChanged;

        /// <summary>
        /// Occurs when the column visible changed.
        /// </summary>
        [C1Description("C1TreeColumn.VisibleChanged", "Occurs when the column visible changed.")]
        public event EventHandler VisibleChanged;

        /// <summary>
        /// Occurs when the list of fields to be displayed in the column changed.
        /// </summary>
        [C1Description("C1TreeColumn.DisplayFieldNameChanged", "Occurs when the list of fields to be displayed in the column changed.")]
        public event EventHandler DisplayFieldNameChanged;

        /// <summary>
        /// Occurs when the text of header of the column changed.
        /// </summary>
        [C1Description("C1TreeColumn.HeaderTextChanged", "Occurs when the text of header of the column changed.")]
        public event EventHandler HeaderTextChanged;

        /// <summary>
        /// Occurs when the column styles changed.
        /// </summary>
        [C1Description("C1TreeColumn.StylesChanged", "Occurs when the column styles changed.")]
        public event EventHandler StylesChanged;      

        internal event EventHandler DataMapChanged;

        internal virtual void OnIsTypedEditorChanged(EventArgs e)
        {
            if (IsTypedEditorChanged != null)
            {
                IsTypedEditorChanged(this, e);
            }
        }

        internal virtual void OnEditFormatChanged(EventArgs e)
        {
            if (EditFormatChanged != null)
            {
                EditFormatChanged(this, e);
            }
        }

        internal virtual void OnAllowExpressionEditingChanged(EventArgs e)
        {
            if (AllowExpressionEditingChanged != null)
            {
                AllowExpressionEditingChanged(this, e);
            }
        }

        internal virtual void OnExpressionChanged(EventArgs e)
        {
            if (ExpressionChanged != null)
            {
                ExpressionChanged(this, e);
            }
        }

        internal virtual void OnDisplayFormatChanged(EventArgs e)
        {
            if (DisplayFormatChanged != null)
            {
                DisplayFormatChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="CustomContentPresenterChanged"/> event.
        /// </summary>
        protected virtual void OnCustomContentPresenterChanged(EventArgs e)
        {
            if (CustomContentPresenterChanged != null)
            {
                CustomContentPresenterChanged(this, e);
            }
        }

        internal virtual void OnDataMapChanged(EventArgs e)
        {
            if (DataMapChanged != null)
            {
                DataMapChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="EditorTypeChanged"/> event.
        /// </summary>
        protected virtual void OnEditorTypeChanged(EventArgs e)
        {
            if (EditorTypeChanged != null)
            {
                EditorTypeChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="AutoWidthChanged"/> event.
        /// </summary>
        protected virtual void OnAutoWidthChanged(EventArgs e)
        {
            if (AutoWidthChanged != null)
            {
                AutoWidthChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="WidthChanged"/> event.
        /// </summary>
        protected virtual void OnWidthChanged(EventArgs e)
        {
            if (WidthChanged != null)
            {
                WidthChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="VisibleChanged"/> event.
        /// </summary>
        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if (VisibleChanged != null)
            {
                VisibleChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="DisplayFieldNameChanged"/> event.
        /// </summary>
        protected virtual void OnDisplayFieldNameChanged(EventArgs e)
        {
            if (DisplayFieldNameChanged != null)
            {
                DisplayFieldNameChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="HeaderTextChanged"/> event.
        /// </summary>
        protected virtual void OnHeaderTextChanged(EventArgs e)
        {
            if (HeaderTextChanged != null)
            {
                HeaderTextChanged(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="StylesChanged"/> event.
        /// </summary>
        protected virtual void OnStylesChanged(EventArgs e)
        {
            if (StylesChanged != null)
            {
                StylesChanged(this, e);
            }
        }

        #endregion

        #region EditorType

        internal void ApplyThemeToCustomEditor()
        {
            if (Parent != null && Parent.TreeModel != null && Parent.TreeModel.UseTheme)
            {
                Parent.TreeModel.ApplyThemeToCustomEditor(_editor);
            }
        }

        internal IInputEditor GetDefaultEditor()
        {
            return GetDefaultEditor(EditorType);
        }

        internal IInputEditor GetDefaultEditor(C1TreeViewEditorType type)
        {
            // A cached editor is reused only for the current EditorType. Any other type builds a
            // new editor, and the cache is left as it is.
            if (EditorType == type && _defaultEditor != null)
            {
                return _defaultEditor;
            }

            IInputEditor defEditor;
            switch (type)
            {
                case C1TreeViewEditorType.Text:
                    defEditor = new TextBoxTreeEditor();
                    break;
                case C1TreeViewEditorType.ComboBox:
                    defEditor = new ComboBoxTreeEditor();
                    break;
                case C1TreeViewEditorType.DatePicker:
                    defEditor = new DatePickerTreeEditor();
                    break;
                case C1TreeViewEditorType.NumericEdit:
                    defEditor = new NumericEditTreeEditor();
                    break;
                default:
                    // Unknown editor types return null and leave the cached editor unchanged.
                    return null;
            }
            if (EditorType == type)
            {
                _defaultEditor = defEditor;
                // The data map and theme come after the cache is set because ApplyDataMap reads
                // _defaultEditor.
                ApplyDataMap();
            }
            if (Parent != null && Parent.TreeModel != null && Parent.TreeModel.UseTheme)
            {
                Parent.TreeModel.ApplyThemeToEditor(defEditor);
            }
            return defEditor;
        }

        private void ApplyDataMap()
        {
            // For every other editor type the map is not applied. A DataMap set on a Text column
            // takes effect only once EditorType becomes ComboBox and the new editor is built.
            if (EditorType == C1TreeViewEditorType.ComboBox)
            {
                // The cast requires the cached editor to be a C1ComboBox whenever EditorType is
                // ComboBox. Dictionary keys are the stored values and dictionary values are the
                // shown text, and TranslateValue converts between them. A null DataMap becomes a
                // null data source.
                var comboBox = (C1ComboBox)_defaultEditor;
                comboBox.ItemsDataSource = DataMap;
                comboBox.ItemsDisplayMember = "Value";
                comboBox.ItemsValueMember = "Key";
                comboBox.TranslateValue = true;
            }
        }

        #endregion

        internal TreeColumnStyles GetActualColumnStyles()
        {
            // Styles that report they should be serialized take precedence. Otherwise the tree
            // model's styles apply, or the column's own styles when it has no parent.
            if (ShouldSerializeStyles())
            {
                return Styles;
            }
            if (_parent == null)
            {
                return Styles;
            }
            return _parent.TreeModel.Styles;
        }

        internal void SetParentStyleProvider(TreeStyleProvider parentStyleProvider)
        {
            _treeStyleProvider.SetParentStyleProvider(parentStyleProvider);
        }

        internal string GetDisplayFieldByLevel(int level)
        {
            // Returns the field that DisplayMemberPath lists for the given node level.
            return DisplayMemberPath.GetValue(level);
        }

        #region Handle Styles changed

        private void Styles_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnStylesChanged(EventArgs.Empty);
        }

        #endregion

        #region ICloneable

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        object ICloneable.Clone()
        {
            // Only the name, header text, AutoWidth, Width, Styles and EditorType are copied.
            // Visible, DisplayFieldName, formats, DataMap, Editor and ExpressionInfo keep the
            // constructor defaults. AutoWidth is assigned before Width, so when it is true the
            // Width assignment is dropped and the clone keeps 120. Styles is the same instance, so
            // one style change raises StylesChanged on both columns.
            return new C1TreeColumn(Name, HeaderText)
            {
                AutoWidth = AutoWidth,
                Width = Width,
                Styles = Styles,
                EditorType = EditorType,
            };
        }

        #endregion
    }
}

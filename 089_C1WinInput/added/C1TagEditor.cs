using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Licensing;
using C1.Win.Input.MultiSelect.Localization;
using C1.Win.Input.Theme.MultiSelect;
using C1.Win.Themes.Shared;

namespace C1.Win.Input
{
    /// <summary>Whether the editor shows its items as tags or as separated text.</summary>
    public enum DisplayMode
    {
        Tag,
        Text
    }

    /// <summary>How auto-suggest candidates are searched.</summary>
    public enum AutoSuggestMode
    {
        Default,
        Startswith,
        DisplayedOnly
    }

    internal delegate void AutoCompletingEventHandler(object sender, AutoCompletingEventArgs e);

    /// <summary>The tags of a <see cref="C1TagEditor"/>.</summary>
    public class TagCollection : ObservableCollection<string>
    {
        /// <summary>Appends the tags and raises one Reset notice.</summary>
        public void AddRange(IEnumerable<string> tags)
        {
            foreach (string tag in tags)
                Items.Add(tag);
            OnReset();
        }

        /// <summary>Replaces all tags (each item's text) and raises one Reset notice.</summary>
        public void Reset(IEnumerable tags)
        {
            Items.Clear();
            foreach (object tag in tags)
                Items.Add(tag?.ToString());
            OnReset();
        }

        public string[] ToArray()
        {
            var a = new string[Count];
            CopyTo(a, 0);
            return a;
        }

        private void OnReset()
        {
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }

    /// <summary>
    /// Represents a text box whose items are shown as tags.
    /// </summary>
    [C1Description("C1TagEditor", "Represents a text box whose items are shown as tags.")]
    [ToolboxItem(true), Designer("C1.Win.Input.MultiSelect.Design.C1TagEditorDesigner")]
    public class C1TagEditor : XViewHost, IC1ThemeControl
    {
        static bool? s_licensed;
        private static object s_lock = new object();
        private TagEditorModel _model;
        private TagEditorViewModel _viewModel;
        private TagEditorThemeProvider _themeProvider;
        private TagEditorBindingInfo _bindingInfo;
        private TagEditorDataSource _dataSource;
        private TagEditorElement _element;
        private BorderStyle _borderStyle = BorderStyle.FixedSingle;

        /// <summary>Occurs when theme or some style has changed.</summary>
        [C1Category("Appearance"), C1Description("Style.StylesChanged", "Occurs when theme or some style has changed.")]
        public event EventHandler StylesChanged;

        internal event AutoCompletingEventHandler AutoCompleting;

        /// <summary>Initializes a new instance of the <see cref="C1TagEditor"/> class.</summary>
        public C1TagEditor()
        {
            if (s_licensed == null)
            {
                lock (s_lock)
                {
                    ProviderInfo.Validate(typeof(C1TagEditor), this);
                    s_licensed = true;
                }
            }

            InitializeComponent(null);
            XView.TabStop = false;
            _themeProvider = new TagEditorThemeProvider(this);
            _themeProvider.PropertyChanged += (s, e) => { _element?.UpdateStyles(); StylesChanged?.Invoke(this, EventArgs.Empty); };
            _model = new TagEditorModel();
            _viewModel = new TagEditorViewModel(_model);
            _viewModel.AutoCompleting += (s, e) => AutoCompleting?.Invoke(this, e);
            _dataSource = new TagEditorDataSource(this, _model);
            _bindingInfo = new TagEditorBindingInfo();
            _bindingInfo.PropertyChanged += BindingInfo_PropertyChanged;
            _element = new TagEditorElement(_viewModel, _themeProvider);
            XView.Element = _element;
        }

        /// <summary>Gets or sets styles.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter))]
        [C1Category("Appearance"), C1Description("Styles", "Gets or sets styles.")]
        public TagEditorStyles Styles
        {
            get => _themeProvider?.CurrentTheme as TagEditorStyles;
            set => _themeProvider.CurrentTheme = value;
        }

        /// <summary>Contains information about data binding.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Category("Data"), C1Description("C1TagEditor.BindingInfo", "Contains information about data binding.")]
        public TagEditorBindingInfo BindingInfo => _bindingInfo;

        /// <summary>Gets the tags.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TagCollection Tags => _model.Tags;

        [C1Category("Appearance"), DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderStyle
        {
            get => _borderStyle;
            set
            {
                if (value == _borderStyle)
                    return;
                _borderStyle = value;
                XView.BorderStyle = value == BorderStyle.Fixed3D ? BorderStyle.Fixed3D : BorderStyle.None;
                if (value == BorderStyle.FixedSingle)
                    _element.ShowBorder();
                else
                    _element.HideBorder();
            }
        }

        [C1Category("Behavior"), C1Description("C1TagEditor.DisplayMode", "Gets or sets a value indicates whether to show tag mode or text mode.")]
        [DefaultValue(DisplayMode.Tag)]
        public DisplayMode DisplayMode { get => _model.DisplayMode; set => _model.DisplayMode = value; }

        [C1Category("Behavior"), DefaultValue(null)]
        public string HeaderFormat { get => _model.HeaderFormat; set => _model.HeaderFormat = value; }

        [C1Category("Behavior"), DefaultValue(-1)]
        public int MaxHeaderItems { get => _model.MaxHeaderItems; set => _model.MaxHeaderItems = value; }

        [C1Category("Appearance"), C1Description("C1TagEditor.Placeholder", "Gets or sets the string shown as a hint when the control is empty.")]
        [DefaultValue("")]
        public string Placeholder { get => _model.Placeholder; set => _model.Placeholder = value; }

        [C1Category("Behavior"), C1Description("C1TagEditor.Separator", "Defines a separator string to separate items in text mode.")]
        [DefaultValue(",")]
        public string Separator { get => _model.Separator; set => _model.Separator = value; }

        [C1Category("Behavior"), C1Description("C1TagEditor.ShowRemoveButton", "Gets or sets a value indicates whether to show remove button in each tag.")]
        [DefaultValue(true)]
        public bool ShowRemoveButton { get => _model.ShowRemoveButton; set => _model.ShowRemoveButton = value; }

        [C1Category("Behavior"), C1Description("C1TagEditor.TagWrap", "Indicates whether a tag editor control automatically wraps tags to the beginning of the next line when necessary.")]
        [DefaultValue(false)]
        public bool TagWrap { get => _model.TagWrap; set => _model.TagWrap = value; }

        [C1Category("Behavior"), DefaultValue(false)]
        public bool ReadOnly { get => _model.ReadOnly; set => _model.ReadOnly = value; }

        [DefaultValue("")]
        public override string Text
        {
            get => _element.Text;
            set => _element.Text = value;
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override bool AutoSize
        {
            get => base.AutoSize;
            set
            {
                if (base.AutoSize == value)
                    return;
                base.AutoSize = value;
                _element.SetDirty(true);
                XView.Invalidate();
            }
        }

        internal TagEditorThemeProvider ThemeProvider => _themeProvider;

        /// <summary>True while one of the tags is being edited.</summary>
        internal bool IsEditing => _viewModel.EditingTagIndex > -1;

        internal bool IsSingle { get => _element.IsSingle; set => _element.IsSingle = value; }

        internal void FinishEditing() => _element.FinishEditing();

        internal bool CanPlaceEditingTag() => _element.CanPlaceTag(_element.EditorElement?.Text);

        /// <summary>Inside a multi-select only the texts of its items make tags.</summary>
        internal bool CanPlaceTag(string tagText) => GetParentMultiSelect()?.CanPlaceTag(tagText) ?? true;

        /// <summary>Inside a multi-select a typed tag takes the text of the item it matches.</summary>
        internal string GetTrueTag(string tagText) => GetParentMultiSelect()?.GetItemTextByTag(tagText) ?? tagText;

        internal void FindTextInDropDown(string text) => GetParentMultiSelect()?.FindTextInDropDown(text);

        internal C1MultiSelect GetParentMultiSelect()
        {
            Control c = Parent;
            while (c != null && !(c is C1MultiSelect))
                c = c.Parent;
            return c as C1MultiSelect;
        }

        internal void RaiseKeyDown(KeyEventArgs e) => OnKeyDown(e);

        internal void RaiseTextChanged() => OnTextChanged(EventArgs.Empty);

        internal void OnEditorElementClicked(MouseEventArgs e)
        {
            OnClick(e);
            OnMouseClick(e);
        }

        internal void UpdateRightToLeft()
        {
            var multi = GetParentMultiSelect();
            _element.RightToLeft = (multi != null ? multi.RightToLeft : RightToLeft) == RightToLeft.Yes;
            XView.Invalidate();
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            UpdateRightToLeft();
            base.OnRightToLeftChanged(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            _element.Enabled = Enabled;
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            _element.UpdateStyles();
        }

        private void BindingInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "DataSource":
                    _dataSource.DataSource = _bindingInfo.DataSource;
                    break;
                case "DisplayMemberPath":
                    _model.DisplayMemberPath = _bindingInfo.DisplayMemberPath;
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _element?.Dispose();
                _element = null;
                _dataSource?.Dispose();
                _viewModel?.Dispose();
                _themeProvider?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Applies a theme to the control.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            _themeProvider.ApplyTheme(newTheme);
        }
    }
}

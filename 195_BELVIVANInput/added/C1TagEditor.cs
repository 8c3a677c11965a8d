// Written from its callers (007's typed design table: DisplayMode, PlaceHolder, Separator, Text, Tag, TagStyle;
// 154's table and quick actions by name: Tags, IsTagEditable, TagWrapping); no part holds the WPF tag editor.
// The WinForms edition (089_C1WinInput/added/C1TagEditor.cs) shows what the members do: the tags and the text
// are one list, the text joining the tags with the separator.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BELVIVAN.Input
{
    /// <summary>
    /// A text box whose items are shown as removable, editable tags (<see cref="C1Tag"/>).
    /// </summary>
    public class C1TagEditor : ItemsControl
    {
        /// <summary>Identifies the <see cref="DisplayMode"/> dependency property.</summary>
        public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register(
            nameof(DisplayMode), typeof(DisplayMode), typeof(C1TagEditor), new PropertyMetadata(DisplayMode.Tag));

        /// <summary>Identifies the <see cref="PlaceHolder"/> dependency property.</summary>
        public static readonly DependencyProperty PlaceHolderProperty = DependencyProperty.Register(
            nameof(PlaceHolder), typeof(string), typeof(C1TagEditor), new PropertyMetadata(""));

        /// <summary>Identifies the <see cref="Separator"/> dependency property.</summary>
        public static readonly DependencyProperty SeparatorProperty = DependencyProperty.Register(
            nameof(Separator), typeof(string), typeof(C1TagEditor),
            new PropertyMetadata(",", (d, e) => ((C1TagEditor)d).UpdateText(), CoerceSeparator));

        /// <summary>Identifies the <see cref="Text"/> dependency property.</summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(C1TagEditor),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((C1TagEditor)d).OnTextChanged((string)e.NewValue)));

        /// <summary>Identifies the <see cref="TagStyle"/> dependency property.</summary>
        public static readonly DependencyProperty TagStyleProperty = DependencyProperty.Register(
            nameof(TagStyle), typeof(Style), typeof(C1TagEditor), new PropertyMetadata(null));

        /// <summary>Identifies the <see cref="IsTagEditable"/> dependency property.</summary>
        public static readonly DependencyProperty IsTagEditableProperty = DependencyProperty.Register(
            nameof(IsTagEditable), typeof(bool), typeof(C1TagEditor), new PropertyMetadata(true));

        /// <summary>Identifies the <see cref="TagWrapping"/> dependency property.</summary>
        public static readonly DependencyProperty TagWrappingProperty = DependencyProperty.Register(
            nameof(TagWrapping), typeof(bool), typeof(C1TagEditor), new PropertyMetadata(false));

        private readonly ObservableCollection<string> _tags = new ObservableCollection<string>();
        private bool _updatingText;

        static C1TagEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TagEditor), new FrameworkPropertyMetadata(typeof(C1TagEditor)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TagEditor"/> class.
        /// </summary>
        public C1TagEditor()
        {
            C1.Util.Licensing.LicenseHelper.License(typeof(BELVIVAN.Input.C1TagEditor), this);
            _tags.CollectionChanged += Tags_CollectionChanged;
            ItemsSource = _tags;
        }

        /// <summary>
        /// Gets or sets whether the tags are shown as tags or as text joined by <see cref="Separator"/>.
        /// </summary>
        public DisplayMode DisplayMode
        {
            get { return (DisplayMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the hint shown while there are no tags.
        /// </summary>
        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the string that separates the tags in <see cref="Text"/>; never null or empty.
        /// </summary>
        public string Separator
        {
            get { return (string)GetValue(SeparatorProperty); }
            set { SetValue(SeparatorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the tags as one text: each tag followed by the separator. Setting it replaces the tags.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the tags.
        /// </summary>
        public Style TagStyle
        {
            get { return (Style)GetValue(TagStyleProperty); }
            set { SetValue(TagStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether a tag can be edited by double-clicking it.
        /// </summary>
        public bool IsTagEditable
        {
            get { return (bool)GetValue(IsTagEditableProperty); }
            set { SetValue(IsTagEditableProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the tags wrap to the next line when they do not fit.
        /// </summary>
        public bool TagWrapping
        {
            get { return (bool)GetValue(TagWrappingProperty); }
            set { SetValue(TagWrappingProperty, value); }
        }

        /// <summary>
        /// Gets the tags.
        /// </summary>
        public ObservableCollection<string> Tags
        {
            get { return _tags; }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1Tag();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1Tag;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var tag = element as C1Tag;
            if (tag == null)
            {
                return;
            }
            if (TagStyle != null)
            {
                tag.Style = TagStyle;
            }
            tag.SetBinding(C1Tag.IsTagEditableProperty, new Binding(nameof(IsTagEditable)) { Source = this });
            tag.RemoveButtonClicked += Tag_RemoveButtonClicked;
            tag.EndEdit += Tag_EndEdit;
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            var tag = element as C1Tag;
            if (tag != null)
            {
                tag.RemoveButtonClicked -= Tag_RemoveButtonClicked;
                tag.EndEdit -= Tag_EndEdit;
            }
        }

        private void Tag_RemoveButtonClicked(object sender, RoutedEventArgs e)
        {
            int index = ItemContainerGenerator.IndexFromContainer((DependencyObject)sender);
            if (index >= 0 && index < _tags.Count)
            {
                _tags.RemoveAt(index);
            }
        }

        // An edited tag's new text replaces it in the tags.
        private void Tag_EndEdit(object sender, RoutedEventArgs e)
        {
            var tag = (C1Tag)sender;
            int index = ItemContainerGenerator.IndexFromContainer(tag);
            if (index >= 0 && index < _tags.Count && tag.Content != null)
            {
                _tags[index] = tag.Content.ToString();
            }
        }

        private void Tags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateText();
        }

        private void UpdateText()
        {
            _updatingText = true;
            try
            {
                Text = string.Concat(_tags.Select(tag => tag + Separator));
            }
            finally
            {
                _updatingText = false;
            }
        }

        private void OnTextChanged(string text)
        {
            if (_updatingText)
            {
                return;
            }
            string[] tags = (text ?? "").Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
            _tags.CollectionChanged -= Tags_CollectionChanged;
            try
            {
                _tags.Clear();
                foreach (string tag in tags)
                {
                    _tags.Add(tag);
                }
            }
            finally
            {
                _tags.CollectionChanged += Tags_CollectionChanged;
            }
        }

        private static object CoerceSeparator(DependencyObject d, object value)
        {
            return string.IsNullOrEmpty((string)value) ? "," : value;
        }
    }
}

// Written from its callers (007's typed design table; 017's and 154's tables name the same members); no part
// holds the WPF multi-select. The WinForms edition (089_C1WinInput/src/C1MultiSelect.cs) shows what the members
// do: a drop-down check list whose header shows the checked items, as tags or as text joined by the separator,
// or only a count once more than MaxHeaderItems are checked.
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Input
{
    /// <summary>
    /// A drop-down list of check items; the checked items are shown in its header.
    /// </summary>
    public class C1MultiSelect : C1CheckList
    {
        /// <summary>Identifies the <see cref="DisplayMode"/> dependency property.</summary>
        public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register(
            nameof(DisplayMode), typeof(DisplayMode), typeof(C1MultiSelect), new PropertyMetadata(DisplayMode.Tag));

        /// <summary>Identifies the <see cref="MaxDropDownHeight"/> dependency property.</summary>
        public static readonly DependencyProperty MaxDropDownHeightProperty = DependencyProperty.Register(
            nameof(MaxDropDownHeight), typeof(double), typeof(C1MultiSelect), new PropertyMetadata(SystemParameters.PrimaryScreenHeight / 3));

        /// <summary>Identifies the <see cref="MaxDropDownWidth"/> dependency property.</summary>
        public static readonly DependencyProperty MaxDropDownWidthProperty = DependencyProperty.Register(
            nameof(MaxDropDownWidth), typeof(double), typeof(C1MultiSelect), new PropertyMetadata(double.PositiveInfinity));

        /// <summary>Identifies the <see cref="MaxHeaderItems"/> dependency property.</summary>
        public static readonly DependencyProperty MaxHeaderItemsProperty = DependencyProperty.Register(
            nameof(MaxHeaderItems), typeof(int), typeof(C1MultiSelect), new PropertyMetadata(-1, (d, e) => ((C1MultiSelect)d).UpdateIsHeaderFormatVisible()));

        private static readonly DependencyPropertyKey IsHeaderFormatVisiblePropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(IsHeaderFormatVisible), typeof(bool), typeof(C1MultiSelect), new PropertyMetadata(false));

        /// <summary>Identifies the <see cref="IsHeaderFormatVisible"/> dependency property.</summary>
        public static readonly DependencyProperty IsHeaderFormatVisibleProperty = IsHeaderFormatVisiblePropertyKey.DependencyProperty;

        /// <summary>Identifies the <see cref="PlaceHolder"/> dependency property.</summary>
        public static readonly DependencyProperty PlaceHolderProperty = DependencyProperty.Register(
            nameof(PlaceHolder), typeof(string), typeof(C1MultiSelect), new PropertyMetadata(""));

        /// <summary>Identifies the <see cref="Separator"/> dependency property.</summary>
        public static readonly DependencyProperty SeparatorProperty = DependencyProperty.Register(
            nameof(Separator), typeof(string), typeof(C1MultiSelect),
            new PropertyMetadata(",", (d, e) => ((C1MultiSelect)d).UpdateText(), (d, value) => string.IsNullOrEmpty((string)value) ? "," : value));

        /// <summary>Identifies the <see cref="Text"/> dependency property.</summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(C1MultiSelect),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((C1MultiSelect)d).OnTextChanged((string)e.NewValue)));

        /// <summary>Identifies the <see cref="AutoCompleteMode"/> dependency property.</summary>
        public static readonly DependencyProperty AutoCompleteModeProperty = DependencyProperty.Register(
            nameof(AutoCompleteMode), typeof(AutoCompleteMode), typeof(C1MultiSelect), new PropertyMetadata(AutoCompleteMode.None));

        private bool _updatingText;

        static C1MultiSelect()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1MultiSelect), new FrameworkPropertyMetadata(typeof(C1MultiSelect)));
        }

        /// <summary>
        /// Gets or sets whether the header shows the checked items as tags or as text.
        /// </summary>
        public DisplayMode DisplayMode
        {
            get { return (DisplayMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the greatest height of the drop-down list.
        /// </summary>
        public double MaxDropDownHeight
        {
            get { return (double)GetValue(MaxDropDownHeightProperty); }
            set { SetValue(MaxDropDownHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the greatest width of the drop-down list.
        /// </summary>
        public double MaxDropDownWidth
        {
            get { return (double)GetValue(MaxDropDownWidthProperty); }
            set { SetValue(MaxDropDownWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets how many checked items the header shows; with more, it shows a count instead.
        /// -1 shows them all.
        /// </summary>
        public int MaxHeaderItems
        {
            get { return (int)GetValue(MaxHeaderItemsProperty); }
            set { SetValue(MaxHeaderItemsProperty, value); }
        }

        /// <summary>
        /// Gets whether the header shows a count instead of the checked items: more than
        /// <see cref="MaxHeaderItems"/> (when not -1) are checked.
        /// </summary>
        public bool IsHeaderFormatVisible
        {
            get { return (bool)GetValue(IsHeaderFormatVisibleProperty); }
        }

        /// <summary>
        /// Gets or sets the hint shown while no item is checked.
        /// </summary>
        public string PlaceHolder
        {
            get { return (string)GetValue(PlaceHolderProperty); }
            set { SetValue(PlaceHolderProperty, value); }
        }

        /// <summary>
        /// Gets or sets the string that separates the checked items in <see cref="Text"/>; never null or empty.
        /// </summary>
        public string Separator
        {
            get { return (string)GetValue(SeparatorProperty); }
            set { SetValue(SeparatorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the checked items as text: each item's text followed by the separator. Setting it checks
        /// the items whose texts it holds and unchecks the others; texts no item has are dropped.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets how typing in the header completes item texts.
        /// </summary>
        public AutoCompleteMode AutoCompleteMode
        {
            get { return (AutoCompleteMode)GetValue(AutoCompleteModeProperty); }
            set { SetValue(AutoCompleteModeProperty, value); }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (!_updatingText)
            {
                UpdateText();
            }
            UpdateIsHeaderFormatVisible();
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            UpdateText();
        }

        private void UpdateIsHeaderFormatVisible()
        {
            SetValue(IsHeaderFormatVisiblePropertyKey, MaxHeaderItems > -1 && MaxHeaderItems < SelectedItems.Count);
        }

        private void UpdateText()
        {
            _updatingText = true;
            try
            {
                Text = string.Concat(SelectedItems.Cast<object>().Select(item => GetItemText(item) + Separator));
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
            var texts = (text ?? "").Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => t.Trim()).ToList();
            _updatingText = true;
            try
            {
                if (SelectionMode == SelectionMode.Single)
                {
                    SelectedItem = Items.Cast<object>().FirstOrDefault(item => texts.Contains(GetItemText(item)));
                }
                else
                {
                    SelectedItems.Clear();
                    foreach (object item in Items)
                    {
                        if (texts.Contains(GetItemText(item)))
                        {
                            SelectedItems.Add(item);
                        }
                    }
                }
            }
            finally
            {
                _updatingText = false;
            }
            // The text keeps only what was checked.
            UpdateText();
        }

        // An item's text: a check item's content, else the bound item's DisplayMemberPath value, else the item.
        internal string GetItemText(object item)
        {
            var checkListItem = item as C1CheckListItem;
            if (checkListItem != null)
            {
                return checkListItem.Content == null ? "" : checkListItem.Content.ToString();
            }
            object value = item;
            if (!string.IsNullOrEmpty(DisplayMemberPath))
            {
                foreach (string name in DisplayMemberPath.Split('.'))
                {
                    if (value == null)
                    {
                        break;
                    }
                    PropertyDescriptor property = TypeDescriptor.GetProperties(value)[name];
                    value = property == null ? null : property.GetValue(value);
                }
            }
            return value == null ? "" : value.ToString();
        }
    }
}

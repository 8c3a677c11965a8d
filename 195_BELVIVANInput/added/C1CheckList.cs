// Written from its callers (007's typed design table and 017's/154's tables by name: CheckedMemberPath,
// DisabledMemberPath, SelectedItem(s), SelectionMode, SelectAllCaption, UnSelectAllCaption, CaptionStyle,
// ShowCheckBoxes, ShowSelectAll, Items of C1CheckListItem); no part holds the WPF check list. The WinForms
// edition (122's C1CheckList, 089's multi-select) shows what the members do: a list whose items are checked
// by selecting them, with an optional "select all" entry above them.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BELVIVAN.Input
{
    /// <summary>
    /// A list of items with check boxes; the checked items are the selected ones.
    /// </summary>
    public partial class C1CheckList : ListBox
    {
        /// <summary>Identifies the <see cref="CheckedMemberPath"/> dependency property.</summary>
        public static readonly DependencyProperty CheckedMemberPathProperty = DependencyProperty.Register(
            nameof(CheckedMemberPath), typeof(string), typeof(C1CheckList), new PropertyMetadata(null, OnMemberPathChanged));

        /// <summary>Identifies the <see cref="DisabledMemberPath"/> dependency property.</summary>
        public static readonly DependencyProperty DisabledMemberPathProperty = DependencyProperty.Register(
            nameof(DisabledMemberPath), typeof(string), typeof(C1CheckList), new PropertyMetadata(null, OnMemberPathChanged));

        /// <summary>Identifies the <see cref="SelectAllCaption"/> dependency property.</summary>
        public static readonly DependencyProperty SelectAllCaptionProperty = DependencyProperty.Register(
            nameof(SelectAllCaption), typeof(string), typeof(C1CheckList), new PropertyMetadata(""));

        /// <summary>Identifies the <see cref="UnSelectAllCaption"/> dependency property.</summary>
        public static readonly DependencyProperty UnSelectAllCaptionProperty = DependencyProperty.Register(
            nameof(UnSelectAllCaption), typeof(string), typeof(C1CheckList), new PropertyMetadata(""));

        /// <summary>Identifies the <see cref="CaptionStyle"/> dependency property.</summary>
        public static readonly DependencyProperty CaptionStyleProperty = DependencyProperty.Register(
            nameof(CaptionStyle), typeof(Style), typeof(C1CheckList), new PropertyMetadata(null));

        /// <summary>Identifies the <see cref="ShowCheckBoxes"/> dependency property.</summary>
        public static readonly DependencyProperty ShowCheckBoxesProperty = DependencyProperty.Register(
            nameof(ShowCheckBoxes), typeof(bool), typeof(C1CheckList), new PropertyMetadata(true));

        /// <summary>Identifies the <see cref="ShowSelectAll"/> dependency property.</summary>
        public static readonly DependencyProperty ShowSelectAllProperty = DependencyProperty.Register(
            nameof(ShowSelectAll), typeof(bool), typeof(C1CheckList), new PropertyMetadata(false));

        static C1CheckList()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1CheckList), new FrameworkPropertyMetadata(typeof(C1CheckList)));
            // Several items are checked at once unless the user asks for single selection.
            SelectionModeProperty.OverrideMetadata(typeof(C1CheckList), new FrameworkPropertyMetadata(SelectionMode.Multiple));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckList"/> class.
        /// </summary>
        public C1CheckList()
        {
            C1.Util.Licensing.LicenseHelper.License(GetType(), this);
        }

        /// <summary>
        /// Gets or sets the path of the bound item's bool property that holds whether the item is checked.
        /// </summary>
        public string CheckedMemberPath
        {
            get { return (string)GetValue(CheckedMemberPathProperty); }
            set { SetValue(CheckedMemberPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path of the bound item's bool property that holds whether the item is disabled.
        /// </summary>
        public string DisabledMemberPath
        {
            get { return (string)GetValue(DisabledMemberPathProperty); }
            set { SetValue(DisabledMemberPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the caption of the "select all" entry while some items are unchecked.
        /// </summary>
        public string SelectAllCaption
        {
            get { return (string)GetValue(SelectAllCaptionProperty); }
            set { SetValue(SelectAllCaptionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the caption of the "select all" entry while all items are checked.
        /// </summary>
        public string UnSelectAllCaption
        {
            get { return (string)GetValue(UnSelectAllCaptionProperty); }
            set { SetValue(UnSelectAllCaptionProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style of the "select all" caption.
        /// </summary>
        public Style CaptionStyle
        {
            get { return (Style)GetValue(CaptionStyleProperty); }
            set { SetValue(CaptionStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the items show their check boxes.
        /// </summary>
        public bool ShowCheckBoxes
        {
            get { return (bool)GetValue(ShowCheckBoxesProperty); }
            set { SetValue(ShowCheckBoxesProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the "select all" entry is shown above the items.
        /// </summary>
        public bool ShowSelectAll
        {
            get { return (bool)GetValue(ShowSelectAllProperty); }
            set { SetValue(ShowSelectAllProperty, value); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new C1CheckListItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is C1CheckListItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var container = element as C1CheckListItem;
            if (container == null)
            {
                return;
            }
            container.SetBinding(C1CheckListItem.ShowCheckBoxProperty, new Binding(nameof(ShowCheckBoxes)) { Source = this });
            BindMemberPaths(container, item);
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);
            var container = element as C1CheckListItem;
            if (container != null && container != item)
            {
                BindingOperations.ClearBinding(container, ListBoxItem.IsSelectedProperty);
                BindingOperations.ClearBinding(container, IsEnabledProperty);
            }
        }

        // A bound item's checked and disabled members drive its container's selection and enabled state.
        private void BindMemberPaths(C1CheckListItem container, object item)
        {
            if (container == item)
            {
                return;
            }
            if (string.IsNullOrEmpty(CheckedMemberPath))
            {
                BindingOperations.ClearBinding(container, ListBoxItem.IsSelectedProperty);
            }
            else
            {
                container.SetBinding(ListBoxItem.IsSelectedProperty, new Binding(CheckedMemberPath) { Source = item, Mode = BindingMode.TwoWay });
            }
            if (string.IsNullOrEmpty(DisabledMemberPath))
            {
                BindingOperations.ClearBinding(container, IsEnabledProperty);
            }
            else
            {
                container.SetBinding(IsEnabledProperty, new Binding(DisabledMemberPath) { Source = item, Converter = new InverseBooleanConverter() });
            }
        }

        private static void OnMemberPathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var list = (C1CheckList)d;
            foreach (object item in list.Items)
            {
                var container = list.ItemContainerGenerator.ContainerFromItem(item) as C1CheckListItem;
                if (container != null)
                {
                    list.BindMemberPaths(container, item);
                }
            }
        }
    }
}

// Written from the callers in part 244 (the viewer's main toolbar, MainToolbar): the zoom list tool, whose items are
// shown as its item converter writes them and whose selection change the toolbar follows, and the separator the
// toolbar shows or hides beside the wide-layout tool. No part holds the WPF ribbon's tools; WPF's ComboBox and
// Separator give the rest of what the toolbar calls (ItemsSource, SelectedIndex, SelectedItem, KeyDown, Visibility).
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BELVIVAN.Core;

namespace BELVIVAN.Ribbon
{
    /// <summary>
    /// A tool of a <see cref="C1ToolStrip"/> that selects one item of a drop-down list.
    /// </summary>
    public class C1SelectTool : ComboBox
    {
        private TypeConverter _itemConverter;

        /// <summary>
        /// Gets or sets the converter that gives the text shown for each item (null shows the items as they are).
        /// </summary>
        public TypeConverter ItemConverter
        {
            get { return _itemConverter; }
            set
            {
                _itemConverter = value;
                if (value == null)
                {
                    ClearValue(ItemTemplateProperty);
                    return;
                }
                // The list and the selection box both show an item through this template.
                var text = new FrameworkElementFactory(typeof(TextBlock));
                text.SetBinding(TextBlock.TextProperty, new Binding { Converter = new ItemTextConverter(value) });
                ItemTemplate = new DataTemplate { VisualTree = text };
            }
        }

        /// <summary>
        /// Occurs when the selected item changes.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs<object>> SelectedItemChanged;

        /// <summary>
        /// Raises <see cref="SelectedItemChanged"/> with the item selected before and after the change.
        /// </summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            var handler = SelectedItemChanged;
            if (handler != null)
            {
                object oldItem = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
                handler(this, new PropertyChangedEventArgs<object> { OldValue = oldItem, NewValue = SelectedItem });
            }
        }

        // Gives an item's text from the tool's type converter.
        private sealed class ItemTextConverter : IValueConverter
        {
            private readonly TypeConverter _converter;

            internal ItemTextConverter(TypeConverter converter)
            {
                _converter = converter;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value == null ? null : _converter.ConvertTo(null, culture, value, typeof(string));
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return _converter.ConvertFrom(null, culture, value);
            }
        }
    }

    /// <summary>
    /// A line that separates groups of tools in a <see cref="C1ToolStrip"/>.
    /// </summary>
    public class C1ToolSeparator : Separator
    {
    }
}

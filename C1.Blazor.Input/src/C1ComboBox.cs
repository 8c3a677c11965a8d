using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.Input
{
    /// <summary>
    /// A drop-down list of the items of <see cref="ItemsSource"/>: the header shows the selected item's text (its
    /// <see cref="DisplayMemberPath"/>), and a click on an item of the list selects it and closes the list.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    public class C1ComboBox<T> : C1DropDown
    {
        /// <summary>Gets or sets the items.</summary>
        [Parameter]
        public IEnumerable ItemsSource { get; set; }

        /// <summary>Gets or sets the path of the item property shown for each item.</summary>
        [Parameter]
        public string DisplayMemberPath { get; set; }

        /// <summary>Gets or sets the path of the item property that is the item's value.</summary>
        [Parameter]
        public string ValueMemberPath { get; set; }

        /// <summary>Gets or sets the index of the selected item; -1 for none.</summary>
        [Parameter]
        public int SelectedIndex { get; set; } = -1;

        /// <summary>Occurs when the user selects an item.</summary>
        [Parameter]
        public EventCallback<int> SelectedIndexChanged { get; set; }

        /// <summary>Gets the selected item, or the default value when none is selected.</summary>
        public T SelectedItem
        {
            get
            {
                var items = GetItems();
                return SelectedIndex >= 0 && SelectedIndex < items.Count ? items[SelectedIndex] : default;
            }
        }

        /// <summary>Gets the value (at <see cref="ValueMemberPath"/>) of the selected item.</summary>
        public object SelectedValue => GetMember(SelectedItem, ValueMemberPath);

        private List<T> GetItems() => ItemsSource?.OfType<T>().ToList() ?? new List<T>();

        private static object GetMember(object item, string path)
        {
            if (item == null || string.IsNullOrEmpty(path))
                return item;
            return C1.Core.ObjectEx.GetPropertyValue<object>(item, path);
        }

        private string GetText(T item) => GetMember(item, DisplayMemberPath)?.ToString() ?? "";

        internal override RenderFragment GetHeaderFragment() => builder =>
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "c1-combobox-text");
            builder.AddContent(2, SelectedIndex >= 0 ? GetText(SelectedItem) : "");
            builder.CloseElement();
        };

        internal override RenderFragment GetContentFragment() => builder =>
        {
            var items = GetItems();
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "c1-combobox-list");
            builder.AddAttribute(2, "role", "listbox");
            for (int i = 0; i < items.Count; i++)
            {
                int index = i;
                builder.OpenElement(3, "div");
                builder.SetKey(index);
                builder.AddAttribute(4, "class", index == SelectedIndex ? "c1-combobox-item selected" : "c1-combobox-item");
                builder.AddAttribute(5, "role", "option");
                builder.AddAttribute(6, "onclick", EventCallback.Factory.Create(this, () => Select(index)));
                builder.AddContent(7, GetText(items[index]));
                builder.CloseElement();
            }
            builder.CloseElement();
        };

        private System.Threading.Tasks.Task Select(int index)
        {
            SelectedIndex = index;
            IsDropDownOpen = false;
            Invalidate();
            return SelectedIndexChanged.InvokeAsync(index);
        }
    }
}

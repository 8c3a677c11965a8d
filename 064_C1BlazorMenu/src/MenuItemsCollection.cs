/*
 * Holds menu items and can fill itself from any enumerable source, wrapping each source object in
 * a C1MenuItem whose header and child collection are read through property paths.
 */
using C1.Blazor.Core;
using C1.DataCollection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace C1.Blazor.Menu
{
    /// <summary>
    /// Collection that holds <see cref="C1MenuItem"/> instances.
    /// </summary>
    public class MenuItemsCollection : C1DataCollectionList<C1MenuItem>
    {
        public MenuItemsCollection() : base(null)
        {
        }

        public C1MenuItem Parent { get; internal set; }
        
        /// <inheritdoc />
        protected override IDataCollection<C1MenuItem> DataCollection => new ObservableCollection<C1MenuItem>().ToDataCollection();

       
        /// <summary>
        /// Each nesting level takes the first path from each list and passes the rest down, and the
        /// last path is reused for every deeper level. For example, child paths [A, B] use A at the
        /// top level and B at every level below it, while [Children] is used at every level.
        /// </summary>
        internal void CreateMenu(IEnumerable itemsSource, IEnumerable<string> childItemsPaths, IEnumerable<string> displayMemberPaths, Core.IValueConverter converter)
        {
           
            SetSource(new C1CacheDataCollection<C1MenuItem>(new C1SelectDataCollection<object, C1MenuItem>(itemsSource, (index, item) =>
            {
                // Source objects that already are C1MenuItem are used as they are and only get
                // this collection as their parent; no header or children are read for them.
                var itemAsMenuitem = item as C1MenuItem;
                if (itemAsMenuitem != null)
                {
                    itemAsMenuitem.ParentCollection = this;
                    return itemAsMenuitem;
                }

                var menuItem = new C1MenuItem()
                {
                    DataItem = item,
                    ParentCollection = this
                };

                var displayMemberPath = displayMemberPaths?.FirstOrDefault();
                menuItem.Header = item.GetPropertyValue<string>(displayMemberPath, converter);
                var childItemsPath = childItemsPaths.FirstOrDefault();
                // A blank child path stops the recursion, so the item gets no sub-items from the
                // source.
                if (!string.IsNullOrWhiteSpace(childItemsPath))
                {
                    var childItemSource = item.GetPropertyValue<IEnumerable>(childItemsPath);
                    menuItem.MenuItems.CreateMenu(childItemSource, childItemsPaths.Count() > 1 ? childItemsPaths.Skip(1) : childItemsPaths, displayMemberPaths?.Count() > 1 ? displayMemberPaths.Skip(1) : displayMemberPaths, converter);
                    menuItem.MenuItems.Parent = menuItem;
                }

                return menuItem;
            })));
        }
    }
}

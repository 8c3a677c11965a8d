/*
 * Turns an items source into a tree of TreeItem nodes by one of three routes: the groups of a
 * grouped ICollectionView, nested child collections reached through comma-separated child property
 * paths, or flat items nested by a comma-separated list of name properties. Every route reads each
 * node's number through GetValidDouble, which gives 0 when the value property is empty or
 * DataUtils.IsValid rejects the result. Nodes also gather the source objects beneath them in
 * OriginalFlatItems. The name and child-path lists are copied before an entry is removed, so
 * sibling items all see the same lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELVIVAN.Chart;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Data;

namespace C1.Chart
{
    internal class HierarchicalUtils
    {
        /// <summary>
        /// Existing groups take precedence over childItemsPath, and the grouped route ignores
        /// bindingName entirely. The name list is split but not trimmed here; each entry is trimmed
        /// when it is used.
        /// </summary>
        public static List<TreeItem> ParseDataToHierarchical(object itemsSource, string binding, string bindingName, string childItemsPath)
        {
            List<TreeItem> items = new List<TreeItem>();
            List<string> bindings = string.IsNullOrEmpty(bindingName) ? new List<string>() : bindingName.Split(',').ToList();

            ICollectionView cv = itemsSource as ICollectionView;
            if (cv != null && cv.Groups.Count > 0)
            {
                return ParseGroupCV(cv, binding);
            }
            else if (!string.IsNullOrEmpty(childItemsPath))
            {
                // Only the first path is read at this level, and the remaining paths go to deeper
                // levels.
                List<string> childPaths = childItemsPath.Split(',').ToList();
                items = ParseItems(itemsSource, binding, bindings, childPaths);
            }
            else
            {
                // With no child path, the nesting depth comes from the number of names in
                // bindingName.
                items = ParseFlatItems(itemsSource, binding, bindings);
            }

            return items;
        }

        /// <summary>
        /// Each top-level group becomes one root node, in the order the view reports its groups.
        /// </summary>
        public static List<TreeItem> ParseGroupCV(ICollectionView view, string binding)
        {
            List<TreeItem> items = new List<TreeItem>();
            var groups = view.Groups;
            for (int i = 0; i < groups.Count; i++)
            {
                CollectionViewGroup group = groups[i] as CollectionViewGroup;
                items.Add(ParseGroup(group, binding));
            }

            return items;
        }

        /// <summary>
        /// Nested groups become child nodes. A leaf group takes its Value from its first item only,
        /// and only that item goes into OriginalFlatItems.
        /// </summary>
        public static TreeItem ParseGroup(CollectionViewGroup group, string binding)
        {
            TreeItem item = new TreeItem()
            {
                Name = group.Name.ToString()
            };

            // Whether the group has subgroups is decided from its first entry alone.
            if (group.Items.Count > 0 && group.Items[0] is CollectionViewGroup)
            {
                foreach (var obj in group.Items)
                {
                    CollectionViewGroup childGroup = obj as CollectionViewGroup;
                    // A subgroup with a null name gets no node of its own. Its first bottom-level
                    // item supplies this node's Value, so several such subgroups leave the value
                    // of the last one.
                    if (childGroup != null && childGroup.Name == null)
                    {
                        object objParse = ParseGroupWithNullableName(childGroup, binding);
                        item.Value = GetValidDouble(objParse, binding);
                        item.OriginalFlatItems.Add(objParse);
                    }
                    else
                    {
                        TreeItem childTreeItem = ParseGroup(childGroup, binding);
                        item.Items.Add(childTreeItem);
                        // The flat items pass upward, so each node holds every source item beneath
                        // it.
                        item.OriginalFlatItems.AddRange(childTreeItem.OriginalFlatItems);
                    }
                }
            }
            else
            {
                var objItem = group.Items[0];
                item.Value = GetValidDouble(objItem, binding);
                item.OriginalFlatItems.Add(objItem);
            }

            return item;
        }

        /// <summary>
        /// Follows the first entry down each level until it reaches a bottom-level group, then
        /// returns that group's first data item.
        /// </summary>
        private static object ParseGroupWithNullableName(CollectionViewGroup group, string binding)
        {
            if (group.IsBottomLevel)
            {
                return group.Items[0];
            }
            else
            {
                return ParseGroupWithNullableName(group.Items[0] as CollectionViewGroup, binding);
            }
        }

        /// <summary>
        /// A source that is not IEnumerable, or null, yields an empty list.
        /// </summary>
        public static List<TreeItem> ParseFlatItems(object itemsSource, string binding, List<string> bindingName)
        {
            List<TreeItem> items = new List<TreeItem>();
            IEnumerable source = itemsSource as IEnumerable;
            if (source != null)
            {
                foreach (var obj in source)
                {
                    ParseFlatItem(items, obj, binding, bindingName);
                }
            }

            return items;
        }

        /// <summary>
        /// The parent link is set here only when parentItem is passed; the single-name branch of
        /// ParseItem sets the links on its children itself.
        /// </summary>
        static List<TreeItem> ParseItems(object itemsSource, string binding, List<string> bindingName, List<string> childItemsPath, TreeItem parentItem = null)
        {
            List<TreeItem> items = new List<TreeItem>();
            IEnumerable source = itemsSource as IEnumerable;
            if (source != null)
            {
                foreach (var obj in source)
                {
                    TreeItem item = ParseItem(obj, binding, bindingName, childItemsPath);
                    if (parentItem != null)
                    {
                        item.ParentItem = parentItem;
                    }
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// A node with a non-empty child collection gets child nodes and keeps the default Value of
        /// 0. A node without one gets its Value from binding.
        /// </summary>
        private static TreeItem ParseItem(object item, string binding, List<string> bindingName, List<string> childItemsPath)
        {
            TreeItem treeItem = new TreeItem()
            {
                OriginalItem = item
            };

            List<string> parsedChildItemsPath;
            string parsedChildItem = string.Empty;
            parsedChildItem = childItemsPath.First();
            // With paths "Children,Sub", this level reads "Children" and children receive ["Sub"].
            // With a single path, the same property is read at every depth.
            if (childItemsPath.Count > 1)
            {
                parsedChildItemsPath = Slice(childItemsPath);
                parsedChildItem = Shift(parsedChildItemsPath);
            }
            else
            {
                parsedChildItemsPath = childItemsPath;
                parsedChildItem = childItemsPath.First();
            }

            // With several names, the first names this level and the rest go to the children. The
            // recursion continues only while the child property holds a non-empty enumerable.
            if (bindingName.Count > 1)
            {
                List<string> parsedBindingName = Slice(bindingName);
                string bindingNameProp = Shift(parsedBindingName).Trim();
                treeItem.NameField = bindingNameProp;
                // The cast with as leaves Name null when the property is not a string.
                // ParseFlatItem uses ToString instead.
                treeItem.Name = DataUtils.GetValue(item, bindingNameProp) as string;
                var obj = DataUtils.GetValue(item, parsedChildItem);
                if (parsedBindingName.Count == 0)
                {
                    treeItem.Value = GetValidDouble(item, binding);
                }
                else if (obj != null && obj is IEnumerable)
                {
                    IEnumerable childItems = (obj as IEnumerable);
                    // This checks whether the collection is empty without enumerating it fully.
                    if (childItems.GetEnumerator().MoveNext())
                    {
                        treeItem.Items = ParseItems(childItems, binding, parsedBindingName, parsedChildItemsPath, treeItem);
                    }
                    else
                    {
                        treeItem.Value = GetValidDouble(item, binding);
                    }
                }
                else
                {
                    treeItem.Value = GetValidDouble(item, binding);
                }
            }
            else
            {
                // With zero or one name, the same name property and binding apply at every depth.
                if (bindingName.Count > 0)
                {
                    treeItem.NameField = bindingName.First().Trim();
                    treeItem.Name = DataUtils.GetValue(item, treeItem.NameField) as string;
                }
                IEnumerable childItems = DataUtils.GetValue(item, parsedChildItem) as IEnumerable;
                if (childItems != null && childItems.GetEnumerator().MoveNext())
                {
                    treeItem.Items = ParseItems(childItems, binding, bindingName, parsedChildItemsPath);
                }
                else
                {
                    treeItem.Value = GetValidDouble(item, binding);
                }
                foreach (var childItem in treeItem.Items)
                {
                    childItem.ParentItem = treeItem;
                }
            }

            return treeItem;
        }

        /// <summary>
        /// The first name groups items at this level and the remaining names build deeper levels.
        /// For example, names "Region,Country" with items {A,X,5} and {A,Y,3} give one node A,
        /// whose Value is 5 from its first item rather than a sum, with children X=5 and Y=3. Node
        /// A's OriginalFlatItems holds both items.
        /// </summary>
        private static void ParseFlatItem(List<TreeItem> items, object item, string binding, List<string> bindingName)
        {
            if (bindingName.Count == 0) return;
            List<string> parsedBindingName = Slice(bindingName);
            string bindingNameProp = Shift(parsedBindingName).Trim();
            var obj = DataUtils.GetValue(item, bindingNameProp);
            string itemName = obj != null ? obj.ToString() : null;

            // An item whose name property is null is left out of this level and every level below
            // it.
            if (itemName == null)
            {
                return;
            }

            // At the last name level, each item becomes its own leaf; leaves are not merged by
            // name.
            if (parsedBindingName.Count == 0)
            {
                var subItem = new TreeItem()
                {
                    Name = itemName,
                    NameField = bindingNameProp,
                    Value = GetValidDouble(item, binding)
                };

                items.Add(subItem);

                subItem.OriginalFlatItems.Add(item);
            }
            else
            {
                TreeItem treeItem;

                // An item joins the first existing sibling with an equal name. Otherwise a new
                // node is created, taking its Value from the item that created it.
                var subItems = items.Where(bi => bi.Name.Equals(itemName));

                if (subItems.Any())
                {
                    treeItem = subItems.First();
                }
                else
                {
                    treeItem = new TreeItem()
                    {
                        Name = itemName,
                        NameField = bindingNameProp,
                        Value = GetValidDouble(item, binding)
                    };

                    items.Add(treeItem);
                }

                treeItem.OriginalFlatItems.Add(item);

                ParseFlatItem(treeItem.Items, item, binding, parsedBindingName);
            }
        }

        #region Methods

        /// <summary>
        /// Copies the list first, because Shift removes the first entry in place and the caller's
        /// list is shared with sibling items.
        /// </summary>
        private static List<string> Slice(List<string> source)
        {
            List<string> target = new List<string>();
            source.ForEach(item => target.Add(item));
            return target;
        }

        /// <summary>
        /// Removes and returns the first entry. The list must not be empty.
        /// </summary>
        private static string Shift(List<string> list)
        {
            string result = list.First();
            list.RemoveAt(0);
            return result;
        }

        /// <summary>
        /// For the number, 0 stands in both when no value property is given and when the converted
        /// value fails DataUtils.IsValid.
        /// </summary>
        private static double GetValidDouble(object obj, string property)
        {
            if (string.IsNullOrEmpty(property))
            {
                return 0;
            }
            else
            {
                double result = DataUtils.ToDouble(DataUtils.GetValue(obj, property));
                if (!DataUtils.IsValid(result))
                {
                    return 0;
                }
                return result;
            }
        }

        #endregion
    }
}

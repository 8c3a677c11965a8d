/*
 * Turns a data source into a tree of TreeItem nodes for hierarchical charts, with comma-separated
 * binding names giving the name field of each level and the binding giving the numeric value
 * field. With a child path the tree follows each item's nested child collections. Without one,
 * flat rows are grouped level by level on the values of successive name fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace C1.Chart
{
  internal class HierarchicalUtils
  {
    public static List<TreeItem> ParseDataToHierarchical(object itemsSource, string binding, string bindingName, string childItemsPath)
    {
      List<TreeItem> items = new List<TreeItem>();

      // An empty bindingName gives no names, so the flat parser returns no items and the nested
      // parser leaves Name unset.
      List<string> bindingNames = string.IsNullOrEmpty(bindingName) ? new List<string>() : bindingName.Split(',').ToList();

      if (!string.IsNullOrEmpty(childItemsPath))
      {
        List<string> childItemsPathes = childItemsPath.Split(',').ToList();
        items = ParseItems(itemsSource, binding, bindingNames, childItemsPathes);
      }
      else
      {
        items = ParseFlatItems(itemsSource, binding, bindingNames);
      }

      return items;
    }

    public static List<TreeItem> ParseFlatItems(object itemsSource, string binding, List<string> bindingName)
    {
      List<TreeItem> items = new List<TreeItem>();

      // A source that is not enumerable, including null, gives an empty list.
      if (itemsSource is IEnumerable collection)
      {
        foreach (object item in collection)
        {
          ParseFlatItem(items, item, binding, bindingName);
        }
      }

      return items;
    }

    private static List<TreeItem> ParseItems(object itemsSource, string binding, List<string> bindingName, List<string> childItemsPath, TreeItem parentItem = null)
    {
      List<TreeItem> items = new List<TreeItem>();

      if (itemsSource is IEnumerable collection)
      {
        foreach (object item in collection)
        {
          TreeItem parsedItem = ParseItem(item, binding, bindingName, childItemsPath);
          if (parentItem != null)
          {
            parsedItem.ParentItem = parentItem;
          }
          items.Add(parsedItem);
        }
      }

      return items;
    }

    private static TreeItem ParseItem(object item, string binding, List<string> bindingName, List<string> childItemsPath)
    {
      TreeItem result = new TreeItem
      {
        OriginalItem = item,
      };


      string childItemPath = string.Empty;
      List<string> tmpChildItemPath;
      childItemPath = childItemsPath.First();
      // With several child paths the first is used at this level and the rest passed down, while a
      // single path such as "Products" is reused at every depth.
      if (childItemsPath.Count > 1)
      {
        tmpChildItemPath = Slice(childItemsPath);
        childItemPath = Shift(tmpChildItemPath);
      }
      else
      {
        tmpChildItemPath = childItemsPath;
        childItemPath = childItemsPath.First();
      }

      // With two or more names the first names this level and the rest go to the children. For
      // example "Category,Product" names top items by Category and children by Product, and once
      // one name is left the else branch reuses it for all deeper levels.
      if (bindingName.Count > 1)
      {
        List<string> tmpBindingList = Slice(bindingName);
        string i = Shift(tmpBindingList).Trim();
        result.NameField = i;
        result.Name = DataUtils.GetValue(item, i) as string;
        object children = DataUtils.GetValue(item, childItemPath);
        if (tmpBindingList.Count == 0)
        {
          result.Value = GetValidDouble(item, binding);
        }
        else if (children != null && children is IEnumerable)
        {
          IEnumerable ie = children as IEnumerable;
          // Items with non-empty children keep Value at 0; only childless items read the binding.
          if (ie.GetEnumerator().MoveNext())
          {
            result.Items = ParseItems(ie, binding, tmpBindingList, tmpChildItemPath, result);
          }
          else
          {
            result.Value = GetValidDouble(item, binding);
          }
        }
        else
        {
          result.Value = GetValidDouble(item, binding);
        }
      }
      else
      {
        if (bindingName.Count > 0)
        {
          result.NameField = bindingName.First().Trim();
          result.Name = DataUtils.GetValue(item, result.NameField) as string;
        }

        // A child property that is missing, not enumerable or empty makes this item a leaf.
        IEnumerable childItems = DataUtils.GetValue(item, childItemPath) as IEnumerable;
        if (childItems != null && childItems.GetEnumerator().MoveNext())
        {
          result.Items = ParseItems(childItems, binding, bindingName, tmpChildItemPath);
        }
        else
        {
          result.Value = GetValidDouble(item, binding);
        }

        // Children parsed here get no parent from ParseItems, so it is set afterwards.
        foreach (TreeItem treeItem in result.Items)
        {
          treeItem.ParentItem = result;
        }
      }

      return result;
    }

    private static void ParseFlatItem(List<TreeItem> items, object item, string binding, List<string> bindingName)
    {
      if (bindingName.Count == 0) return;
      List<string> tmpList = Slice(bindingName);
      string bindingField = Shift(tmpList).Trim();


      // An item whose field value is not a string is dropped at this level and below.
      string itemName = DataUtils.GetValue(item, bindingField) as string;
      if (itemName == null) return;

      TreeItem currentItem;
      // At the last level each row becomes its own leaf with its own value, even when names
      // repeat.
      if (tmpList.Count == 0)
      {
        currentItem = new TreeItem
        {
          Name = itemName,
          NameField = bindingField,
          Value = GetValidDouble(item, binding)
        };

        items.Add(currentItem);
        currentItem.OriginalFlatItems.Add(item);
        return;
      }

      // Above the last level, rows with the same name share one node whose Value comes from the
      // first such row. For example, rows EU/FR/5 and EU/DE/3 give one EU node worth 5 that holds
      // both rows, with leaves FR 5 and DE 3.
      IEnumerable<TreeItem> existedItems = items.Where(bi => bi.Name.Equals(itemName));
      if (existedItems.Any())
      {
        currentItem = existedItems.First();
      }
      else
      {
        currentItem = new TreeItem()
        {
          Name = itemName,
          NameField = bindingField,
          Value = GetValidDouble(item, binding)
        };
        items.Add(currentItem);
      }
      currentItem.OriginalFlatItems.Add(item);

      ParseFlatItem(currentItem.Items, item, binding, tmpList);
    }

    /// <summary>
    /// The shallow copy keeps Shift from altering a list that sibling items still need.
    /// </summary>
    private static List<string> Slice(List<string> source)
    {
      List<string> target = new List<string>();

      source.ForEach(item =>
      {
        target.Add(item);
      });
      return target;
    }

    /// <summary>
    /// Callers only pass non-empty lists.
    /// </summary>
    private static string Shift(List<string> list)
    {
      string item = list.First();
      list.RemoveAt(0);
      return item;
    }

    /// <summary>
    /// Returns 0 when no value field is named or when DataUtils.IsValid rejects the converted
    /// number.
    /// </summary>
    private static double GetValidDouble(object obj, string property)
    {

      if (string.IsNullOrEmpty(property))
      {
        return 0;
      }

      double value = DataUtils.ToDouble(DataUtils.GetValue(obj, property));

      if (!DataUtils.IsValid(value))
      {
        return 0;
      }

      return value;
    }
  }
}

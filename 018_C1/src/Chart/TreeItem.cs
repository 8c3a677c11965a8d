/*
 * Holds plain data records for charts: FinItem keeps one financial point, and TreeItem is a node
 * of the tree built from hierarchical data, with its name, value, children, parent and source
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace C1.Chart
{
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  internal class FinItem
  {
    public double X { get; set; }
    public double Open { get; set; }
    public double Close { get; set; }
    public double High { get; set; }
    public double Low { get; set; }
  }

  [System.Reflection.Obfuscation(Exclude = true)]
  [SmartAssembly.Attributes.DoNotObfuscate]
  internal class TreeItem
  {
    /// <summary>
    /// Both lists start empty, so callers can enumerate them without null checks.
    /// </summary>
    public TreeItem()
    {
      this.Items = new List<TreeItem>();
      this.OriginalFlatItems = new List<object>();
    }

    public string Name { get; set; }
    public double Value { get; set; }

    public List<TreeItem> Items { get; set; }

    public string NameField { get; set; }
    public TreeItem ParentItem { get; set; }

    private int _rootIndex;
    public int RootIndex
    {
      get
      {
        return _rootIndex;
      }
      set
      {
        _rootIndex = value;
        // Setting the root index passes it down through the whole subtree.
        Items.ForEach(val =>
        {
          val.RootIndex = _rootIndex;
        });
      }
    }
    public int Index { get; set; }
    private bool _isSelected;
    public bool IsSelected
    {
      get
      {
        return _isSelected;
      }
      set
      {
        _isSelected = value;
        // Selecting a node selects every descendant; clearing only affects this node.
        if (_isSelected)
        {
          Items.ForEach(val =>
          {
            val.IsSelected = true;
          });
        }
      }
    }
    public bool HasItems
    {
      get
      {
        return Items.Any();
      }
    }
    public object OriginalItem { get; set; }
    /// <summary>
    /// Source rows grouped into this node when it is built from flat data.
    /// </summary>
    public List<object> OriginalFlatItems { get; set; }
  }
}

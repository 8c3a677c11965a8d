/*
 * A node in the hierarchy built from the items source: a display name, a number, child nodes, a
 * parent link and the source objects the node covers. RootIndex and selection flow down the tree,
 * so setting them on a node reaches all of its descendants.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Chart
{
    class TreeItem
    {
        bool _isSelected;

        /// <summary>
        /// The lists start empty rather than null, so builders can add to them and read HasItems
        /// without checks.
        /// </summary>
        public TreeItem()
        {
            Items = new List<TreeItem>();
            OriginalFlatItems = new List<object>();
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
                // The setter recurses, so the root index reaches every descendant.
                Items.ForEach(val => val.RootIndex = _rootIndex);
            }
        }

        public int Index { get; set; }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                _isSelected = value;
                // Only selection reaches the children. Setting false clears this node alone.
                if (_isSelected)
                {
                    Items.ForEach(val => val.IsSelected = true);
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

        public List<object> OriginalFlatItems { get; set; }
    }
}

/*
 * Page that shows the document's outline tree and navigates when an entry is selected. Update
 * rebuilds the tree from the document source's outlines, creating one tree item per node
 * recursively and storing the node in Tag. Selecting an item raises the pane's outline-clicked
 * event and, unless a handler cancels it, opens the link target left in the event args. Viewer
 * must be set before Update or any selection, since both reach the pane through it.
 */
using BELVIVAN.Core;
using BELVIVAN.Document;
using BELVIVAN.TreeView;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Viewer
{
    /// <summary>
    /// Represents a page view for display outlines.
    /// </summary>
    public partial class OutlinesView : Page
    {
        private FlexViewer _fv;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutlinesView"/> class.
        /// </summary>
        public OutlinesView()
        {
            InitializeComponent();
        }

        internal FlexViewer Viewer
        {
            get { return _fv; }
            set
            {
                // Setting the viewer copies its flow direction and wires the tree selection and
                // the close button to it.
                _fv = value;
                FlowDirection = value.FlowDirection;
                treeView.SelectionChanged += TreeView_SelectionChanged;
                closeButton.Click += (s, e) => { _fv.HideToolFrame(); };
            }
        }

        private void TreeView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            IList addedItems = e.AddedItems;
            // Only a single newly selected item navigates; items without an OutlineNode tag are
            // ignored.
            if (addedItems.Count == 1)
            {
                C1TreeViewItem item = addedItems[0] as C1TreeViewItem;
                if (item != null)
                {
                    OutlineNode oNode = item.Tag as OutlineNode;
                    if (oNode != null)
                    {
                        var pane = _fv.Pane;

                        OutlineClickedEventArgs clickedEventArgs = new OutlineClickedEventArgs(oNode.LinkTarget);
                        pane.OnOutlineClicked(clickedEventArgs);
                        // A handler can cancel navigation or replace LinkTarget, so the target is
                        // read back from the args rather than from the node.
                        if (!clickedEventArgs.Cancel)
                        {
                            pane.OpenLinkTarget(clickedEventArgs.LinkTarget);
                        }
                    }
                }
            }
        }

        internal void Update(C1DocumentSource docSource)
        {
            // BeginInit and EndInit bracket the clear and rebuild so the tree treats them as one
            // initialization.
            treeView.BeginInit();

            ItemCollection coll = treeView.Items;
            coll.Clear();

            // Without a document source or with no pages, the tree is left empty after clearing.
            if (docSource != null && _fv.Pane.HasPages)
            {
                var items = docSource.Document.Outlines.ToList<OutlineNode>();
                int i = 0;
                foreach (OutlineNode oNode in items)
                {
                    // Top-level nodes are added with level 0, since i stays 0; AddItem raises the
                    // level for children.
                    AddItem(coll, oNode, i);
                }
            }

            treeView.EndInit();
        }

        private void AddItem(ItemCollection coll, OutlineNode oNode, int level)
        {
            var item = new C1TreeViewItem();
            // DataContext carries an indent value of 8 per level plus 8: level 0 gives 8, and
            // level 2 gives 24.
            item.DataContext = (double)(level * 8 + 8);

            var g = new Grid() { Height = 30 };

            var t = new TextBlock();
            t.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            t.FontSize = 13;
            t.Text = oNode.Caption;
            g.Children.Add(t);

            item.Header = g;

            item.Tag = oNode;

            if (oNode.HasChildren)
            {
                OutlineNodeCollection nodeColl = oNode.Children;
                ItemCollection itemColl = item.Items;
                for (int i = 0; i < nodeColl.Count; i++)
                {
                    AddItem(itemColl, nodeColl[i], level + 1);
                }
            }
            // Children are built before their parent is added, and every item is expanded, so the
            // whole outline shows open.
            coll.Add(item);
            item.IsExpanded = true;
        }
    }
}

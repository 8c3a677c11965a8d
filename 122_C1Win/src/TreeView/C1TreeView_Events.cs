using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.TreeView
{
    #region internal
    /// <summary>
    /// Internal change record passed to the tree model. Which fields are filled depends on Action:
    /// AddedNode sets Node; InsertedNode adds NewIndex; RemovedNode adds OldIndex and ParentNode;
    /// MovedNode sets both indexes; ClearedNode sets ParentNode and NodeChilds.
    /// </summary>
    internal class C1TreeViewChangedEventArgs : EventArgs
    {
        public C1TreeNode Node { get; set; }

        /// <summary>
        /// Filled only for ClearedNode, with the snapshot of the removed children.
        /// </summary>
        public C1TreeNode[] NodeChilds { get; set; }

        public C1TreeNode ParentNode { get; set; }

        public C1TreeColumn Column { get; set; }

        public C1TreeViewChangedAction Action { get; set; }

        /// <summary>
        /// An index that is not set stays 0, which is also a valid position. Read the indexes only
        /// for actions that set them.
        /// </summary>
        public int NewIndex { get; set; }

        public int OldIndex { get; set; }
    }
    #endregion internal

    /// <summary>
    ///     The event data class that contain the TreeNode instance.
    /// </summary>
    public class C1TreeViewEventArgs : EventArgs
    {
        /// <summary>
        ///     The C1TreeNode instance.
        /// </summary>
        public C1TreeNode Node { get; internal set; }
    }

    /// <summary>
    ///     The event data class that contain the TreeNode instance.
    /// </summary>
    public class C1TreeViewCancelEventArgs : CancelEventArgs
    {
        /// <summary>
        ///     The C1TreeNode instance.
        /// </summary>
        public C1TreeNode Node { get; internal set; }
    }

    /// <summary>
    ///     The event data class some properties of TreeNode instance.
    /// </summary>
    public class C1TreeViewNodeStylesEventArgs : C1TreeViewEventArgs
    {
        /// <summary>
        ///     The TreeNodeCellStyles instance.
        /// </summary>
        public TreeNodeCellStyles NodeStyles { get; internal set; }
    }

    /// <summary>
    ///     Provides data for the events that occur on tree nodes in the C1TreeView, specified by cell index.
    /// </summary>
    public class C1TreeViewNodeCellEventArgs : C1TreeViewEventArgs
    {
        /// <summary>
        ///     The cell index in the row and column.
        /// </summary>
        public int ColumnIndex { get; internal set; }
    }

    /// <summary>
    ///     Occurs when a column of C1TreeView control is clicked.
    /// </summary>
    public class C1TreeViewColumnMouseEventArgs : MouseEventArgs
    {
        #region ctor

        /// <summary>
        /// columnIndex identifies the clicked column. The other arguments go unchanged to
        /// MouseEventArgs.
        /// </summary>
        public C1TreeViewColumnMouseEventArgs(System.Windows.Forms.MouseButtons button, int clicks, int x, int y, int delta, int columnIndex) : base(button, clicks, x, y, delta)
        {
            ColumnIndex = columnIndex;
        }

        #endregion ctor

        /// <summary>
        /// Set once by the constructor and read-only afterwards.
        /// </summary>
        public int ColumnIndex { get; }
    }

    /// <summary>
    ///     Provides data for the cancelable events that occur on tree nodes in the C1TreeView, specified by cell index.
    /// </summary>
    public class C1TreeViewNodeCellCancelEventArgs : C1TreeViewCancelEventArgs
    {
        /// <summary>
        ///     The cell index in the row and column.
        /// </summary>
        public int ColumnIndex { get; internal set; }
    }

    /// <summary>
    ///     Provides data for the events that occur on tree nodes in the C1TreeView, specified by tooltip text.
    /// </summary>
    public class C1TreeViewToolTipTextEventArgs : C1TreeViewCancelEventArgs
    {
        /// <summary>
        ///     The cell index in the row and column.
        /// </summary>
        public int ColumnIndex { get; internal set; }

        /// <summary>
        ///     The text of tooltip.
        /// </summary>
        public string ToolTipText { get; set; }
    }

    /// <summary>
    ///     Provides data for the events that occur on tree nodes in the C1TreeView.
    /// </summary>
    public class C1TreeViewNodeCellStylesEventArgs : C1TreeViewNodeCellEventArgs
    {
        /// <summary>
        ///     The TreeNodeCellStyles instance.
        /// </summary>

        public TreeNodeCellStyles NodeCellStyles { get; internal set; }
    }

    /// <summary>
    ///     Provides data for the drag events that occur on tree nodes in the C1TreeView.
    /// </summary>
    public class C1TreeViewItemDragEventArgs : C1TreeViewEventArgs
    {
        /// <summary>
        ///     An array of the dragged nodes.
        /// </summary>
        public C1TreeNode[] Nodes { get; internal set; }

        /// <summary>
        ///     The data being dragged. Default is null.
        /// </summary>
        public IDataObject DraggedData { get; internal set; }
    }

    /// <summary>
    /// Provides data for the events associated with the CheckBox in the node of C1TreeView.
    /// </summary>
    public class C1TreeViewCheckBoxEventArgs : HandledEventArgs
    {
        /// <summary>
        /// Gets the <see cref="C1TreeNode"/> instance associated with the event.
        /// </summary>
        public C1TreeNode Node { get; internal set; }
    }
}

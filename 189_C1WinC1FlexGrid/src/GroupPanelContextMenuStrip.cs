/*
 * Context menu for the group panel that swaps between two sets of items each time it opens. When
 * the pointer is on a group, it shows Expand, Collapse and Clear, acting on that group's level.
 * Otherwise it shows Full expand, Full collapse and Clear grouping, acting on the whole grouping.
 * All six items are built once in the constructor with their click handlers, then reused by
 * refilling `Items`. The group index captured at opening is read by the per-group handlers, which
 * reset it to -1 afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    internal class GroupPanelContextMenuStrip : ContextMenuStrip
    {
        private C1FlexGridGroupPanel _flexGridGroupPanel;
        /// <summary>
        /// -1 means no group. It is set on `Opening` and reset after each per-group click, so a
        /// stale index is not reused by a later click.
        /// </summary>
        private int _currentGroupIndex = -1;
        private ToolStripMenuItem _tsmiClear;
        private ToolStripMenuItem _tsmiClearGrouping;
        private ToolStripMenuItem _tsmiCollapse;
        private ToolStripMenuItem _tsmiExpand;
        private ToolStripMenuItem _tsmiFullCollapse;
        private ToolStripMenuItem _tsmiFullExpand;

        /// <summary>
        /// Setting this from outside chooses the level that the next Expand, Collapse or Clear acts
        /// on.
        /// </summary>
        internal int CurrentGroupIndex
        {
            get { return _currentGroupIndex; }
            set { _currentGroupIndex = value; }
        }

        #region EventHandlerPrivateMethods

        /// <summary>
        /// These wrappers forward to the private click handlers, so the actions can be run without
        /// a menu click. Clear grouping has no wrapper.
        /// </summary>
        internal void TsmiClearClick(object sender, EventArgs e)
        {
            this.TsmiClear_Click(sender, e);
        }

        internal void TsmiExpandClick(object sender, EventArgs e)
        {
            this.TsmiExpand_Click(sender, e);
        }

        internal void TsmiCollapseClick(object sender, EventArgs e)
        {
            this.TsmiCollapse_Click(sender, e);
        }

        internal void TsmiFullCollapseClick(object sender, EventArgs e)
        {
            this.TsmiFullCollapse_Click(sender, e);
        }

        internal void TsmiFullExpandClick(object sender, EventArgs e)
        {
            this.TsmiFullExpand_Click(sender, e);
        }
        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Items must exist before the first fill. The group set is shown initially, but `Opening`
        /// refills the menu before every display.
        /// </summary>
        public GroupPanelContextMenuStrip(C1FlexGridGroupPanel flexGridGroupPanel)
        {
            _flexGridGroupPanel = flexGridGroupPanel;
            this.Opening += GroupPanelContextMenuStrip_Opening;

            this.InitContextMenuItems();
            this.FillGroupItems();
        }

        /// <summary>
        /// Unhooks the click handler of each item that was created, then lets the base class
        /// dispose the strip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_tsmiFullExpand != null)
                {
                    _tsmiFullExpand.Click -= TsmiFullExpand_Click;
                }
                if (_tsmiFullCollapse != null)
                {
                    _tsmiFullCollapse.Click -= TsmiFullCollapse_Click;
                }
                if (_tsmiClearGrouping != null)
                {
                    _tsmiClearGrouping.Click -= TsmiClearGrouping_Click;
                }
                if (_tsmiExpand != null)
                {
                    _tsmiExpand.Click -= TsmiExpand_Click;
                }
                if (_tsmiCollapse != null)
                {
                    _tsmiCollapse.Click -= TsmiCollapse_Click;
                }
                if (_tsmiClear != null)
                {
                    _tsmiClear.Click -= TsmiClear_Click;
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Event handling

        /// <summary>
        /// For example, if `GetIndexOfCurrentGroup` returns 2, the group items are shown and Expand
        /// later acts on level 2. If it returns -1, the panel-wide items are shown instead.
        /// </summary>
        private void GroupPanelContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            _currentGroupIndex = _flexGridGroupPanel.GetIndexOfCurrentGroup();
            if (_currentGroupIndex > -1)
            {
                this.FillGroupItems();
            }
            else
            {
                this.FillGroupPanelItems();
            }
        }

        /// <summary>
        /// `?.Count &gt; 0` is false when `GroupDescriptions` is null, because a lifted comparison
        /// with null yields false. So a full expand runs only with at least one grouping.
        /// </summary>
        private void TsmiFullExpand_Click(object sender, EventArgs e)
        {
            C1FlexGrid flexGrid = _flexGridGroupPanel.FlexGrid;
            if (flexGrid != null)
            {
                if (flexGrid.GroupDescriptions?.Count > 0)
                {
                    _flexGridGroupPanel.FullExpand();
                }
            }
        }

        private void TsmiFullCollapse_Click(object sender, EventArgs e)
        {
            C1FlexGrid flexGrid = _flexGridGroupPanel.FlexGrid;
            if (flexGrid != null)
            {
                if (flexGrid.GroupDescriptions?.Count > 0)
                {
                    _flexGridGroupPanel.FullCollapse();
                }
            }
        }

        /// <summary>
        /// Assigning null to `GroupDescriptions` removes all grouping. The assignment is skipped
        /// when the value is already null.
        /// </summary>
        private void TsmiClearGrouping_Click(object sender, EventArgs e)
        {
            C1FlexGrid flexGrid = _flexGridGroupPanel.FlexGrid;
            if (flexGrid != null)
            {
                if (flexGrid.GroupDescriptions != null)
                {
                    flexGrid.GroupDescriptions = null;
                }
            }
        }

        /// <summary>
        /// Expands the level captured at opening. The index is reset to -1 even when no grid or
        /// grouping exists.
        /// </summary>
        private void TsmiExpand_Click(object sender, EventArgs e)
        {
            if (_currentGroupIndex > -1)
            {
                C1FlexGrid flexGrid = _flexGridGroupPanel.FlexGrid;
                if (flexGrid != null)
                {
                    if (flexGrid.GroupDescriptions != null)
                    {
                        _flexGridGroupPanel.ExpandLevel(_currentGroupIndex);
                    }
                }
            }
            _currentGroupIndex = -1;
        }

        private void TsmiCollapse_Click(object sender, EventArgs e)
        {
            if (_currentGroupIndex > -1)
            {
                C1FlexGrid flexGrid = _flexGridGroupPanel.FlexGrid;
                if (flexGrid != null)
                {
                    if (flexGrid.GroupDescriptions != null)
                    {
                        _flexGridGroupPanel.CollapseLevel(_currentGroupIndex);
                    }
                }
            }
            _currentGroupIndex = -1;
        }

        /// <summary>
        /// Only the panel is checked here, not the grid. The removal uses the index captured at
        /// opening.
        /// </summary>
        private void TsmiClear_Click(object sender, EventArgs e)
        {
            if (_currentGroupIndex > -1 && _flexGridGroupPanel != null)
            {
                _flexGridGroupPanel.RemoveGroupAt(_currentGroupIndex);
            }
            _currentGroupIndex = -1;
        }
        #endregion

        #region Helper methods

        private void InitContextMenuItems()
        {
            InitGroupPanelItems();
            InitGroupItems();
        }

        /// <summary>
        /// Labels come from `GroupPanelRuntimeStrings` and icons from embedded images. Each item
        /// gets its click handler once, here.
        /// </summary>
        private void InitGroupItems()
        {
            _tsmiExpand = new ToolStripMenuItem(GroupPanelRuntimeStrings.Labels.Expand);
            _tsmiExpand.Image = ImageWorkerService.GetImageFromResource("Expand.png");
            _tsmiExpand.Click += TsmiExpand_Click;

            _tsmiCollapse = new ToolStripMenuItem(GroupPanelRuntimeStrings.Labels.Collapse);
            _tsmiCollapse.Image = ImageWorkerService.GetImageFromResource("Collapse.png");
            _tsmiCollapse.Click += TsmiCollapse_Click;

            _tsmiClear = new ToolStripMenuItem(GroupPanelRuntimeStrings.Labels.Clear);
            _tsmiClear.Image = ImageWorkerService.GetImageFromResource("Clear.png");
            _tsmiClear.Click += TsmiClear_Click;
        }

        private void InitGroupPanelItems()
        {
            _tsmiFullExpand = new ToolStripMenuItem(GroupPanelRuntimeStrings.Labels.FullExpand);
            _tsmiFullExpand.Image = ImageWorkerService.GetImageFromResource("FullExpand.png");
            _tsmiFullExpand.Click += TsmiFullExpand_Click;

            _tsmiFullCollapse = new ToolStripMenuItem(GroupPanelRuntimeStrings.Labels.FullCollapse);
            _tsmiFullCollapse.Image = ImageWorkerService.GetImageFromResource("FullCollapse.png");
            _tsmiFullCollapse.Click += TsmiFullCollapse_Click;

            _tsmiClearGrouping = new ToolStripMenuItem(GroupPanelRuntimeStrings.Labels.ClearGrouping);
            _tsmiClearGrouping.Image = ImageWorkerService.GetImageFromResource("ClearGrouping.png");
            _tsmiClearGrouping.Click += TsmiClearGrouping_Click;
        }

        /// <summary>
        /// Clearing first ensures that only one of the two sets is ever present, each item
        /// appearing once.
        /// </summary>
        private void FillGroupItems()
        {
            Items.Clear();
            Items.Add(_tsmiExpand);
            Items.Add(_tsmiCollapse);
            Items.Add(_tsmiClear);
        }

        private void FillGroupPanelItems()
        {
            Items.Clear();
            Items.Add(_tsmiFullExpand);
            Items.Add(_tsmiFullCollapse);
            Items.Add(_tsmiClearGrouping);
        }
        #endregion
    }
}

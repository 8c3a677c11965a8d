/*
 * Maps a tree of pivot fields' check boxes to each field's IsActive flag and lets a double-click
 * on a leaf flip that flag.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.PivotEngine;

namespace C1.Win.FlexPivot
{
    class C1FlexPivotFieldTreeView : C1TreeView
    {
        protected override CheckState GetObjectCheckState(object item) {
            return (item as PivotField).IsActive ? CheckState.Checked : CheckState.Unchecked;
        }
        protected override void SetObjectCheckState(object item, CheckState state) {
            (item as PivotField).IsActive = (state ==CheckState.Checked);
        }
        protected override void OnDoubleClick(EventArgs e) {
            // Only leaf nodes toggle; Invalidate repaints so the shown check state matches the
            // changed flag.
            if(SelectedNode != null && SelectedNode.Nodes.Count == 0) {
                PivotField pf = SelectedNode.Tag as PivotField;
                pf.IsActive = !pf.IsActive;
                Invalidate();
            }
        }
    }
}

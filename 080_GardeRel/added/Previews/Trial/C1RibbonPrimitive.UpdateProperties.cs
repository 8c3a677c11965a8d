// The ribbon primitive's UpdateProperties, which its setters (074's C1RibbonPrimitive.2.cs) call and no part holds;
// written as the ribbon-365 primitive's (C1Ribbon365Primitive.2.cs) over this ribbon's settings items: each item is
// enabled while its primitive is given and shows that primitive's value, with the change handlers locked.
namespace GardeRel.Controls.PreviewPrimitives
{
    public partial class C1RibbonPrimitive
    {
        public void UpdateProperties()
        {
            this.BeginUpdate();

            rglrCFGView.Enabled = _c1FlexGrid != null;
            rnbCFGFixedColCount.Enabled = _c1FlexGrid != null;
            rnbCFGFixedRowCount.Enabled = _c1FlexGrid != null;
            rcbCFGSelectionMode.Enabled = _c1FlexGrid != null;
            rcbCFGFocusRect.Enabled = _c1FlexGrid != null;
            rcbCFGShowCursor.Enabled = _c1FlexGrid != null;
            if (_c1FlexGrid != null)
            {
                rnbCFGFixedColCount.Minimum = 0;
                rnbCFGFixedColCount.Maximum = _c1FlexGrid.Grid.Cols.Count;
                rnbCFGFixedRowCount.Minimum = 0;
                rnbCFGFixedRowCount.Maximum = _c1FlexGrid.Grid.Rows.Count;
                this.SelectItem(rglrCFGView, _c1FlexGrid.ViewMode);
                rnbCFGFixedColCount.Value = _c1FlexGrid.FrozenColCount;
                rnbCFGFixedRowCount.Value = _c1FlexGrid.FrozenRowCount;
                this.SelectItem(rcbCFGSelectionMode, _c1FlexGrid.SelectionMode);
                this.SelectItem(rcbCFGFocusRect, _c1FlexGrid.FocusRect);
                rcbCFGShowCursor.Checked = _c1FlexGrid.ShowCursor;
            }

            rglrCTDBGView.Enabled = _c1TrueDBGrid != null;
            rcbCTDBGShowCaption.Enabled = _c1TrueDBGrid != null;
            rcbCTDBGShowFilterBar.Enabled = _c1TrueDBGrid != null;
            if (_c1TrueDBGrid != null)
            {
                this.SelectItem(rglrCTDBGView, _c1TrueDBGrid.DataView);
                rcbCTDBGShowCaption.Checked = _c1TrueDBGrid.ShowCaption;
                rcbCTDBGShowFilterBar.Checked = _c1TrueDBGrid.ShowFilterBar;
            }

            rglrCSView.Enabled = _c1Schedule != null;
            rcbCSEnableGrouping.Enabled = _c1Schedule != null;
            rcbCSOffice2003WeekView.Enabled = _c1Schedule != null;
            if (_c1Schedule != null)
            {
                this.SelectItem(rglrCSView, _c1Schedule.ViewType);
                rcbCSEnableGrouping.Checked = _c1Schedule.EnableGrouping;
                rcbCSOffice2003WeekView.Checked = _c1Schedule.Office2003WeekView;
            }

            rcbCHVertical.Enabled = _c1Chart != null;
            rglrCHView2D.Enabled = _c1Chart != null;
            rcbCHHeaderVisible2D.Enabled = _c1Chart != null;
            rcbCHFooterVisible2D.Enabled = _c1Chart != null;
            rcbCHLegendVisible2D.Enabled = _c1Chart != null;
            rglrCHView3D.Enabled = _c1Chart != null;
            rcbCHHeaderVisible3D.Enabled = _c1Chart != null;
            rcbCHFooterVisible3D.Enabled = _c1Chart != null;
            rcbCHLegendVisible3D.Enabled = _c1Chart != null;
            if (_c1Chart != null)
            {
                rcbCHVertical.Checked = _c1Chart.SideBySide;
                this.SelectItem(rglrCHView2D, _c1Chart.View2D);
                rcbCHHeaderVisible2D.Checked = _c1Chart.HeaderVisible2D;
                rcbCHFooterVisible2D.Checked = _c1Chart.FooterVisible2D;
                rcbCHLegendVisible2D.Checked = _c1Chart.LegendVisible2D;
                this.SelectItem(rglrCHView3D, _c1Chart.View3D);
                rcbCHHeaderVisible3D.Checked = _c1Chart.HeaderVisible3D;
                rcbCHFooterVisible3D.Checked = _c1Chart.FooterVisible3D;
                rcbCHLegendVisible3D.Checked = _c1Chart.LegendVisible3D;
            }

            this.EndUpdate();
        }
    }
}

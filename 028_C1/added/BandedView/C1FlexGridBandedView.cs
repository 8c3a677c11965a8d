// The grid's banded view (no part holds it; written from the callers in the design server 008 and the
// design client 227, on 028's external-view bases): bands laid over the columns of a C1FlexGrid. The band
// header rows stand above the grid's column header row; each band's header spans the columns of its leaf
// bands, and the leaf bands put the grid columns of their names in band order.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using C1.Win.FlexGrid.MultiRow;
using C1.Win.FlexGrid.View;

namespace C1.Win.FlexGrid.BandedView
{
    /// <summary>
    /// Shows the columns of a <see cref="C1FlexGrid"/> under a tree of bands.
    /// </summary>
    [Designer("C1.Win.FlexGrid.BandedView.Design.C1FlexGridBandedViewDesigner, C1.Win.FlexGrid.BandedView.Design")]
    [ToolboxItem(true)]
    public class C1FlexGridBandedView : C1FlexGridMultiRowViewBase
    {
        private readonly BandCollection _bands;
        // The header rows whose texts the view wrote into the grid (band rows and the column header row).
        private int _headerRows;
        // The columns' captions (row 0) from before the view wrote its headers, by column name, and their order.
        private Dictionary<string, string> _captions;
        private List<string> _columnOrder;

        /// <summary>Creates a view with no bands and no grid.</summary>
        public C1FlexGridBandedView()
        {
            _bands = new BandCollection(this);
        }

        /// <summary>Creates a view in a container.</summary>
        public C1FlexGridBandedView(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>
        /// Gets the top bands; each band's header spans the grid columns of the bands without children under it.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1FlexGridBandedView.Bands", "The bands laid over the grid's columns.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Win.FlexGrid.BandedView.Design.FlexGridBandsEditor, C1.Win.FlexGrid.BandedView.Design", typeof(UITypeEditor))]
        public BandCollection Bands => _bands;

        /// <summary>The number of band levels (0 without bands); the grid shows one header row less above its column header row.</summary>
        [Browsable(false)]
        public int LevelCount => _bands.Count == 0 ? 0 : _bands.OfType<Band>().Max(band => band.GetDepth());

        /// <summary>A band changed: the grid gets the new layout unless the view is being updated.</summary>
        internal void OnBandsChanged()
        {
            if (FlexGrid != null)
                UpdateGrid();
        }

        /// <inheritdoc/>
        protected override void UpdateGrid()
        {
            // The multi-row base works on the grid; without one there is nothing to lay out.
            if (FlexGrid == null)
                return;
            if (!IsUpdating)
            {
                ClearLayout(FlexGrid);
                _captions = new Dictionary<string, string>();
                _columnOrder = new List<string>();
                foreach (Column col in FlexGrid.Cols)
                {
                    if (!string.IsNullOrEmpty(col.Name))
                        _captions[col.Name] = col.Caption;
                    _columnOrder.Add(col.Name);
                }
            }
            base.UpdateGrid();
            if (!IsUpdating)
            {
                _headerRows = _bands.Count > 0 ? LevelCount : 0;
                PlaceImages(FlexGrid);
            }
        }

        /// <summary>Each band's image goes into the first cell of its header.</summary>
        private void PlaceImages(C1FlexGrid grid)
        {
            int headerRows = LevelCount - 1;
            if (headerRows <= 0)
            {
                // Without band rows the bands are the column headers of the columns of their names.
                foreach (Band band in _bands.OfType<Band>())
                {
                    int c = grid.Cols.IndexOf(band.Name);
                    if (band.Image != null && c >= grid.Cols.Fixed && grid.Rows.Fixed > 0)
                        grid.SetCellImage(0, c, band.Image);
                }
                return;
            }
            int col = FirstBandColumn;
            foreach (Band band in _bands.OfType<Band>())
                col = PlaceImages(grid, band, 0, col);
        }

        private static int PlaceImages(C1FlexGrid grid, Band band, int level, int col)
        {
            if (band.Image != null && col < grid.Cols.Count)
                grid.SetCellImage(level, col, band.Image);
            int childCol = col;
            foreach (Band child in band.Children.OfType<Band>())
                childCol = PlaceImages(grid, child, level + 1, childCol);
            return col + band.GetLeaves().Count();
        }

        /// <summary>
        /// The band captions and images written into the header rows go, so that a header row left without a band
        /// shows its column's caption again, and the columns the bands moved go back to their places.
        /// </summary>
        private void ClearLayout(C1FlexGrid grid)
        {
            // Written as the header rows' own cell values (a bound grid's Clear keeps content), they are reset so.
            int rows = Math.Min(_headerRows, grid.Rows.Fixed);
            for (int r = 0; r < rows; r++)
                for (int c = grid.Cols.Fixed; c < grid.Cols.Count; c++)
                {
                    grid.Rows[r][c] = r == 0 && _captions != null && _captions.TryGetValue(grid.Cols[c].Name ?? string.Empty, out var caption) ? caption : null;
                    grid.SetCellImage(r, c, null);
                }
            if (_headerRows > 0 && _columnOrder != null)
                for (int index = grid.Cols.Fixed; index < _columnOrder.Count && index < grid.Cols.Count; index++)
                {
                    var col = string.IsNullOrEmpty(_columnOrder[index]) ? null : grid.Cols[_columnOrder[index]];
                    if (col != null && col.Index != index)
                        col.Move(index);
                }
            _headerRows = 0;
        }

        /// <summary>The grid that is let go shows its plain column header again.</summary>
        protected override void OnFlexGridChanging(EventArgs e)
        {
            var grid = FlexGrid;
            if (grid != null && !IsUpdating)
            {
                ClearLayout(grid);
                _captions = null;
                _columnOrder = null;
                grid.MultiRow.BeginUpdate();
                ((IFlexGridMultiRow)grid).Headers = new IMultiRowFieldInfo[0];
                ((IFlexGridMultiRow)grid).DataFields = null;
                grid.MultiRow.EndUpdate();
            }
            base.OnFlexGridChanging(e);
        }

        /// <summary>
        /// The band header cells above the column header row: a band with children takes the row of its level
        /// over its leaves' columns; a band without children above the deepest level runs down from its level
        /// to the column header row.
        /// </summary>
        protected override ReadOnlyCollection<IMultiRowFieldInfo> Headers
        {
            get
            {
                var fields = new List<IMultiRowFieldInfo>();
                int headerRows = LevelCount - 1;
                if (headerRows > 0)
                {
                    int col = FirstBandColumn;
                    foreach (Band band in _bands.OfType<Band>())
                        col = AddHeaders(band, 0, col, headerRows, fields);
                }
                return fields.AsReadOnly();
            }
        }

        /// <summary>The leaf bands, one per grid column from the first scrollable column on, in band order.</summary>
        protected override ReadOnlyCollection<IMultiRowFieldInfo> DataFields
        {
            get
            {
                var fields = new List<IMultiRowFieldInfo>();
                if (_bands.Count > 0)
                {
                    int col = FirstBandColumn;
                    foreach (var leaf in _bands.OfType<Band>().SelectMany(band => band.GetLeaves()))
                    {
                        fields.Add(new MultiRowFieldInfo(leaf.Name, leaf.Caption, 0, col, 0, col));
                        col++;
                    }
                }
                return fields.AsReadOnly();
            }
        }

        private int FirstBandColumn => FlexGrid?.Cols.Fixed ?? 0;

        private static int AddHeaders(Band band, int level, int col, int headerRows, List<IMultiRowFieldInfo> fields)
        {
            int count = band.GetLeaves().Count();
            if (!band.IsLeaf)
            {
                fields.Add(new MultiRowFieldInfo(band.Name, band.Caption, level, col, level, col + count - 1));
                int childCol = col;
                foreach (Band child in band.Children.OfType<Band>())
                    childCol = AddHeaders(child, level + 1, childCol, headerRows, fields);
            }
            else if (level < headerRows)
            {
                fields.Add(new MultiRowFieldInfo(band.Name, band.Caption, level, col, headerRows - 1, col));
            }
            return col + count;
        }
    }
}

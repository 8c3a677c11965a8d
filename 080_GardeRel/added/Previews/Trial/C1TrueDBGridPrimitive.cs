// The true-grid preview primitive, which no part holds; written from its callers (the preview forms, the setting,
// main-menu and ribbon primitives): a user control showing one C1TrueDBGrid, whose view, caption, filter bar and
// alternating rows those primitives switch, and which takes the preview's theme.
using System.Data;
using System.Windows.Forms;
using C1.Win.C1Themes;
using C1.Win.TrueDBGrid;

namespace GardeRel.Controls.PreviewPrimitives
{
    public class C1TrueDBGridPrimitive : PreviewPrimitiveUserControl
    {
        private readonly C1TrueDBGrid _grid;
        private bool _showCaption = true;

        public C1TrueDBGridPrimitive()
        {
            _grid = new C1TrueDBGrid();
            _grid.Dock = DockStyle.Fill;
            _grid.Caption = "C1TrueDBGrid";
            _grid.DataSource = CreateSampleData();
            Controls.Add(_grid);
        }

        /// <summary>The grid's data view (normal, inverted, form, group-by, multiple lines, hierarchical).</summary>
        public DataViewEnum DataView
        {
            get { return _grid.DataView; }
            set { _grid.DataView = value; }
        }

        /// <summary>Whether the grid shows its caption bar; the caption text is kept while it is hidden.</summary>
        public bool ShowCaption
        {
            get { return _showCaption; }
            set
            {
                _showCaption = value;
                _grid.Caption = value ? "C1TrueDBGrid" : string.Empty;
            }
        }

        public bool ShowFilterBar
        {
            get { return _grid.FilterBar; }
            set { _grid.FilterBar = value; }
        }

        public bool AlternatingRows
        {
            get { return _grid.AlternatingRows; }
            set { _grid.AlternatingRows = value; }
        }

        public override void ApplyTheme(C1Theme theme)
        {
            base.ApplyTheme(theme);
            C1ThemeController.ApplyThemeToObject(_grid, theme);
        }

        private static DataTable CreateSampleData()
        {
            DataTable table = new DataTable("Products");
            table.Columns.Add("Product", typeof(string));
            table.Columns.Add("Category", typeof(string));
            table.Columns.Add("Price", typeof(decimal));
            table.Rows.Add("Chai", "Beverages", 18m);
            table.Rows.Add("Chang", "Beverages", 19m);
            table.Rows.Add("Aniseed Syrup", "Condiments", 10m);
            table.Rows.Add("Tofu", "Produce", 23.25m);
            table.Rows.Add("Konbu", "Seafood", 6m);
            return table;
        }
    }
}

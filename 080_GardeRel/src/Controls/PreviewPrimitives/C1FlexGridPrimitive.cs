/*
 * Hosts a C1FlexGrid bound to an employees data set, with a group panel docked above it, and
 * rebuilds the grid in one of three layouts whenever ViewMode changes. Normal binds the employees
 * and adds a Sales sparkline column whose random monthly values come from
 * C1FlexGrid_GetUnboundValue. Tree sorts by country and city and inserts node rows. Subtotals
 * binds generated Subtot rows and adds nested sum rows. OnLoad selects Normal first, and
 * ApplyTheme calls UpdateGrid to redo the subtotals. The random sales lists and subtotal rows are
 * cached in fields, so they stay the same across mode switches.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.C1FlexGrid;

namespace GardeRel.Controls.PreviewPrimitives
{
    public partial class C1FlexGridPrimitive : PreviewPrimitiveUserControl
    {
        /// <summary>
        /// One list of 12 values per data row, indexed by grid row minus fixed rows; it only grows
        /// and is never cleared, so a row's sparkline keeps its values.
        /// </summary>
        private List<List<double>> _sales = new List<List<double>>();
        private Random _random = new Random();
        private ViewModeEnum _viewMode;
        /// <summary>
        /// Built on first use in Subtotals mode, then reused by both ViewMode and UpdateGrid.
        /// </summary>
        private List<Subtot> _subtotalsData;

        public C1FlexGridPrimitive()
        {
            InitializeComponent();
        }

        /// <summary>
        /// None is the default value of _viewMode, so OnLoad setting Normal counts as a change and
        /// the setter builds the grid.
        /// </summary>
        public enum ViewModeEnum
        {
            None = 0,
            Normal = 1,
            Tree = 2,
            Subtotals = 3,
        }

        #region Subtots Section
        #region Subtot Class
        /// <summary>
        /// One generated row: seven string keys and a summed integer; BindSubtots treats grid
        /// columns 1 to 7 as the keys and column 8 as the value.
        /// </summary>
        class Subtot
        {
            public Subtot(string level0, string level1, string level2, string level3, string level4, string level5, string level6, int value)
            {
                Level0 = level0;
                Level1 = level1;
                Level2 = level2;
                Level3 = level3;
                Level4 = level4;
                Level5 = level5;
                Level6 = level6;
                Value = value;
            }

            public string Level0 { get; set; }   
            public string Level1 { get; set; }
            public string Level2 { get; set; }
            public string Level3 { get; set; }
            public string Level4 { get; set; }
            public string Level5 { get; set; }
            public string Level6 { get; set; }
            public int Value { get; set; }
        }
        #endregion

        /// <summary>
        /// Makes four rows, each key a letter plus 0–4 (for example "C3") and a value from 0 to 98.
        /// It uses its own Random, not _random.
        /// </summary>
        private List<Subtot> MakeSubtots()
        {
            var subtots = new List<Subtot>();
            var random = new Random();
            for (var i = 0; i < 4; i++)
            {
                subtots.Add(new Subtot(
                    string.Format("A{0}", random.Next(5)),
                    string.Format("B{0}", random.Next(5)),
                    string.Format("C{0}", random.Next(5)),
                    string.Format("D{0}", random.Next(5)),
                    string.Format("E{0}", random.Next(5)),
                    string.Format("F{0}", random.Next(5)),
                    string.Format("G{0}", random.Next(5)),
                    random.Next(99)));
            }
            // Orders rows by Level0, then Level1 and so on, so rows sharing a key prefix sit next
            // to each other, which the grouped subtotal rows rely on; for example "A1,B3,…" sorts
            // before "A1,B4,…".
            subtots.Sort((x, y) =>
            {
                int c;
                c = x.Level0.CompareTo(y.Level0);
                if(c != 0)
                    return c;

                c = x.Level1.CompareTo(y.Level1);
                if(c != 0)
                    return c;

                c = x.Level2.CompareTo(y.Level2);
                if(c != 0)
                    return c;

                c = x.Level3.CompareTo(y.Level3);
                if(c != 0)
                    return c;

                c = x.Level4.CompareTo(y.Level4);
                if (c != 0)
                    return c;

                c = x.Level5.CompareTo(y.Level5);
                if(c != 0)
                    return c;

                c = x.Level6.CompareTo(y.Level6);
                return c;
            });
            return subtots;
        }
        #endregion

        #region Tree Section
        /// <summary>
        /// Group-panel grouping is switched off because this builds its own node rows. The sort
        /// keeps each country and city contiguous, so each one gets a single node.
        /// </summary>
        private void BuildEmployeesTree()
        {
            employeesBindingSource.Sort = "Country,City";

            c1FlexGridGroupPanel.Visible = false;
            c1FlexGrid.GroupDescriptions = null;
            c1FlexGrid.DataSource = employeesBindingSource;

            // Country moves to column 1, where the tree is drawn, and City to column 2, which
            // holds the node captions.
            var countryIndex = c1FlexGrid.Cols["Country"].Index;
            c1FlexGrid.Cols.Move(countryIndex, 1);

            var cityIndex = c1FlexGrid.Cols["City"].Index;
            c1FlexGrid.Cols.Move(cityIndex, 2);

            c1FlexGrid.Cols["EmployeeID"].Visible = false;

            var country = "";
            var city = "";

            // Rows.Count is re-read on every pass because inserted nodes grow it. InsertNode(i++)
            // puts the node at i and moves i back onto the data row. Trace: data at rows 1 and 2,
            // both USA/Seattle. A country node goes in at 1, i=2; a city node goes in at 2, i=3;
            // the loop steps to 4, which matches both keys, so no node is added.
            for (var i = c1FlexGrid.Rows.Fixed; i < c1FlexGrid.Rows.Count; i++)
            {
                var countryName = c1FlexGrid.GetData(i, "Country") as string;
                if (countryName != country)
                {
                    country = countryName;
                    // Resetting city makes the first city under a new country get its own node,
                    // even if its name matches the previous city.
                    city = "";
                    // Level 0 marks a country node and level 1 a city node; the caption is written
                    // into column 2.
                    c1FlexGrid.Rows.InsertNode(i++, 0).Row[2] = String.Format("Country: {0}", countryName);
                }
                var cityName = c1FlexGrid.GetData(i, "City") as string;
                if (cityName != city)
                {
                    city = cityName;
                    c1FlexGrid.Rows.InsertNode(i++, 1).Row[2] = String.Format("Country: {0}, city: {1}", countryName, cityName);
                }
            }

            // Draws the tree's outline in column 1, the Country column.
            c1FlexGrid.Tree.Column = 1;
        }
        #endregion

        #region Subtotals Section

        /// <summary>
        /// Passing null keeps the current data source, so UpdateGrid can re-add subtotals to rows
        /// that are already bound. Call k (0–6) groups on columns 1 through k+1 and sums column 8.
        /// For example, level 2 starts a new total whenever any of columns 1–3 changes. The final
        /// call, with -1 grouping, adds one grand total over all rows.
        /// </summary>
        private void BindSubtots(List<Subtot> subtots)
        {
            c1FlexGridGroupPanel.Visible = false;
            c1FlexGrid.GroupDescriptions = null;
            if (subtots != null) c1FlexGrid.DataSource = subtots;
            c1FlexGrid.Tree.Column = 1;
            c1FlexGrid.Subtotal(AggregateEnum.Sum, 0, 1, 1, 8, "Subtotal0");
            c1FlexGrid.Subtotal(AggregateEnum.Sum, 1, 1, 2, 8, "Subtotal1");
            c1FlexGrid.Subtotal(AggregateEnum.Sum, 2, 1, 3, 8, "Subtotal2");
            c1FlexGrid.Subtotal(AggregateEnum.Sum, 3, 1, 4, 8, "Subtotal3");
            c1FlexGrid.Subtotal(AggregateEnum.Sum, 4, 1, 5, 8, "Subtotal4");
            c1FlexGrid.Subtotal(AggregateEnum.Sum, 5, 1, 6, 8, "Subtotal5");
            c1FlexGrid.Subtotal(AggregateEnum.Sum, 6, 1, 7, 8, "Subtotal6");
            c1FlexGrid.Subtotal(AggregateEnum.Sum, -1, -1, -1, 8, "GrandTotal");
        }
        /// <summary>
        /// Only Subtotals mode has work to do. The first call generates and binds the rows; later
        /// calls rebuild the subtotal rows on the existing data.
        /// </summary>
        private void UpdateGrid()
        {
            switch (_viewMode)
            {
                case ViewModeEnum.None:
                case ViewModeEnum.Normal:
                case ViewModeEnum.Tree:
                    break;
                case ViewModeEnum.Subtotals:
                    if (_subtotalsData == null)
                    {
                        _subtotalsData = MakeSubtots();
                        BindSubtots(_subtotalsData);
                    }
                    else
                    {
                        // Existing subtotal rows are cleared first, so the new set does not stack
                        // on top of them.
                        c1FlexGrid.Subtotal(AggregateEnum.Clear);
                        BindSubtots(null);
                    }
                    break;
            }
        }
        #endregion
        /// <summary>
        /// The frozen count is set after the Normal layout is built, so the frozen columns are the
        /// ones that binding produces.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ViewMode = ViewModeEnum.Normal;
            c1FlexGrid.Cols.Frozen = 3;
        }

        #region Themable

        /// <summary>
        /// AllowAddNew is switched off while the theme is applied to both controls and set back to
        /// true afterwards, whatever it was before.
        /// </summary>
        public override void ApplyTheme(C1.Win.C1Themes.C1Theme theme)
        {
            base.ApplyTheme(theme);

            c1FlexGrid.AllowAddNew = false;
            c1FlexGrid.ThemeChanged(theme);
            c1FlexGridGroupPanel.ThemeChanged(theme);
            c1FlexGrid.AllowAddNew = true;

            UpdateGrid();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Exposes the inner grid to code; it is hidden from the designer and not serialized.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1FlexGrid Grid
        {
            get { return c1FlexGrid; }
        }

        /// <summary>
        /// Setting the same value returns at once, so re-selecting a mode never rebuilds. Each
        /// change clears the data source and content, and shows the group panel, which Tree and
        /// Subtotals hide again. The unbound-value handler is removed first and re-added only in
        /// Normal, so it is never attached twice. BeginUpdate and EndUpdate hold off redrawing
        /// until the new layout is complete.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1FlexGridPrimitive.ViewModeEnum ViewMode
        {
            get { return _viewMode; }
            set
            {
                if (value == _viewMode)
                    return;

                _viewMode = value;

                c1FlexGrid.BeginUpdate();

                c1FlexGrid.DataSource = null;
                c1FlexGrid.Clear(ClearFlags.Content);
                c1FlexGridGroupPanel.Visible = true;

                // unbind events
                c1FlexGrid.GetUnboundValue -= C1FlexGrid_GetUnboundValue;

                // initialize grid
                switch (_viewMode)
                {
                    case ViewModeEnum.Normal:
                        c1FlexGrid.DataSource = employeesBindingSource;
                        c1FlexGrid.GetUnboundValue += C1FlexGrid_GetUnboundValue;
                        // Column 8 is inserted unbound, so its cells are filled through
                        // GetUnboundValue.
                        Column c = c1FlexGrid.Cols.Insert(8);
                        c.ShowSparkline = true;
                        c.AllowEditing = false;
                        c.Caption = "Sales";
                        c.Name = "Sales";
                        Sparkline sparkline = c.Sparkline;
                        sparkline.ShowMarkers = true;
                        sparkline.ShowNegative = true;
                        sparkline.ShowFirst = true;
                        sparkline.ShowLast = true;
                        sparkline.ShowHigh = true;
                        sparkline.ShowLow = true;
                        c1FlexGrid.AutoSizeCols();
                        // Rows are made 40 high to give the sparklines room. The Sales width is
                        // set after AutoSizeCols, so auto-sizing does not shrink it.
                        c1FlexGrid.Rows.DefaultSize = 40;
                        c.Width = 120;
                        break;

                    case ViewModeEnum.Tree:
                        BuildEmployeesTree();
                        c1FlexGrid.AutoSizeCols();
                        c1FlexGrid.AutoSizeRows();
                        break;

                    case ViewModeEnum.Subtotals:
                        if (_subtotalsData == null) _subtotalsData = MakeSubtots();
                        BindSubtots(_subtotalsData);
                        c1FlexGrid.AutoSizeCols();
                        c1FlexGrid.AutoSizeRows();
                        break;
                }

                c1FlexGrid.EndUpdate();
            }
        }

        /// <summary>
        /// Reacts only to the Sales column. Before indexing, it grows _sales until the row has a
        /// list. Trace: with one fixed row, e.Row=3 maps to index 2, so lists are added until three
        /// exist. Each value is a whole number from -50 to 49 stored as a double.
        /// </summary>
        void C1FlexGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            if (c1FlexGrid.Cols[e.Col].Name == "Sales")
            {
                var g = sender as C1FlexGrid;
                if (g != null)
                {
                    while (_sales.Count < e.Row - g.Rows.Fixed + 1)
                    {
                        var list = new List<double>();
                        for (var i = 0; i < 12; i++)
                        {
                            double val = _random.Next(-50, 50);
                            list.Add(val);
                        }
                        _sales.Add(list);
                    }
                    e.Value = _sales[e.Row - g.Rows.Fixed];
                }
            }
        }
        
        /// <summary>
        /// This and the properties below read and write the inner grid's setting directly, and are
        /// hidden from the designer.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FrozenColCount
        {
            get { return c1FlexGrid.Cols.Frozen; }
            set { c1FlexGrid.Cols.Frozen = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FrozenRowCount
        {
            get { return c1FlexGrid.Rows.Frozen; }
            set { c1FlexGrid.Rows.Frozen = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectionModeEnum SelectionMode
        {
            get { return c1FlexGrid.SelectionMode; }
            set { c1FlexGrid.SelectionMode = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FocusRectEnum FocusRect
        {
            get { return c1FlexGrid.FocusRect; }
            set { c1FlexGrid.FocusRect = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowCursor
        {
            get { return c1FlexGrid.ShowCursor; }
            set { c1FlexGrid.ShowCursor = value; }
        }

        #endregion
    }
}

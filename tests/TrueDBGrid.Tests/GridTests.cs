using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.TrueDBGrid;
using Xunit;

/// <summary>A grid clicked and dragged on as the user does it: the grid reads the pointer position and the
/// pressed buttons (Mono's X11 driver keeps those in XplatUIX11.MouseState).</summary>
class ClickableGrid : C1TrueDBGrid
{
    public void ClickAt(Point p)
    {
        Cursor.Position = PointToScreen(p);
        OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
        OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
        OnClick(EventArgs.Empty);
    }

    static void PressedButtons(MouseButtons buttons)
    {
        typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11")
            .GetField("MouseState", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, buttons);
    }

    /// <summary>Presses the left button at <paramref name="from"/>, moves to <paramref name="to"/> and
    /// releases it there (over the drag image window, which holds the mouse while a column is dragged).</summary>
    public void Drag(Point from, Point to)
    {
        Cursor.Position = PointToScreen(from);
        OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, from.X, from.Y, 0));
        PressedButtons(MouseButtons.Left);
        OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
        for (int i = 1; i <= 4; i++)
        {
            Point p = new Point(from.X + (to.X - from.X) * i / 4, from.Y + (to.Y - from.Y) * i / 4);
            Cursor.Position = PointToScreen(p);
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, p.X, p.Y, 0));
            Application.DoEvents();
        }
        PressedButtons(MouseButtons.None);
        Control capture = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Capture) ?? (Control)this;
        typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(capture, new object[] { new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0) });
        if (capture != this)
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
    }
}

/// <summary>The grid bound to a DataTable of orders, shown on a form.</summary>
public class GridTests : IDisposable
{
    readonly DataTable _orders = new DataTable("Orders");
    readonly Form _form = new Form { Width = 500, Height = 300 };
    readonly ClickableGrid _grid;

    public GridTests()
    {
        _orders.Columns.Add("OrderID", typeof(int));
        _orders.Columns.Add("Customer", typeof(string));
        _orders.Columns.Add("Amount", typeof(decimal));
        _orders.Rows.Add(3, "Carol", 30m);
        _orders.Rows.Add(1, "Alice", 10m);
        _orders.Rows.Add(2, "Bob", 20m);
        // The first control of a process reports the missing licence; later ones run unlicensed.
        try { _grid = new ClickableGrid(); }
        catch (LicenseException) { _grid = new ClickableGrid(); }
        _grid.Dock = DockStyle.Fill;
        _form.Controls.Add(_grid);
        _grid.DataSource = _orders;
        _form.Show();
        Application.DoEvents();
    }

    public void Dispose() { _form.Dispose(); }

    string Customers()
    {
        string s = "";
        for (int i = 0; i < _grid.Splits[0].Rows.Count; i++)
            s += (s.Length > 0 ? "," : "") + _grid[i, 1];
        return s;
    }

    [Fact]
    public void BoundRowsShow()
    {
        Assert.Equal(3, _grid.Columns.Count);
        Assert.Equal("Carol,Alice,Bob", Customers());
        Assert.Equal(30m, _grid[0, 2]);
    }

    [Fact]
    public void HeaderClickSortsAscending()
    {
        Rectangle cell = _grid.Splits[0].GetCellBounds(0, 0);
        _grid.ClickAt(new Point(cell.X + 5, cell.Y - 5));
        Application.DoEvents();
        Assert.Equal(SortDirEnum.Ascending, _grid.Columns[0].SortDirection);
        Assert.Equal("Alice,Bob,Carol", Customers());
    }

    [Fact]
    public void EditedCellReachesTable()
    {
        _grid[1, 2] = 15m;
        _grid.UpdateData();
        Assert.Equal(15m, _orders.Rows[1]["Amount"]);
    }

    // The editor of a right-aligned cell is redrawn whole when its text changes: Mono redraws a changed line
    // of a multiline box only from the change on, so after "78y" and Backspace the "7" of "78y" stood
    // before "78" ("778" on screen).
    [Fact]
    public void RightAlignedEditorIsRedrawnWholeAfterBackspace()
    {
        _grid.Col = 2;
        _grid.EditActive = true;
        var editor = (C1.Win.TrueDBGrid.Util.BaseControls.MaskedTextBox)_grid.Editor;
        editor.Text = "78y";
        editor.SelectionStart = 3;
        var redrawn = new System.Collections.Generic.List<Rectangle>();
        editor.Invalidated += (s, e) => redrawn.Add(e.InvalidRect);
        editor.SendMessage(0x0102, '\b'); // WM_CHAR, as Backspace types it
        Assert.Equal(HorizontalAlignment.Right, editor.TextAlign);
        Assert.Equal("78", editor.Text);
        Assert.Contains(editor.ClientRectangle, redrawn);
    }

    [Fact]
    public void FilterBarClickEditsTheFilter()
    {
        _grid.FilterBar = true;
        Application.DoEvents();
        Rectangle cell = _grid.Splits[0].GetCellBounds(0, 1);
        // The filter cell of Customer lies just above its first row.
        _grid.ClickAt(new Point(cell.X + 5, cell.Y - 5));
        Assert.True(_grid.FilterActive);
        _grid.Editor.Text = "Bob";
        // A click on a row ends the filter's edit and leaves the filter bar.
        _grid.ClickAt(new Point(cell.X + 5, cell.Y + 5));
        Assert.False(_grid.FilterActive);
        Assert.Equal("Bob", Customers());
        Assert.Equal("Carol", _orders.Rows[0]["Customer"]);
    }

    // A saved filter definition holds its values in the invariant culture and reads back the same under a
    // culture with a decimal comma; a condition text with braces is saved as it is.
    [Fact]
    public void FilterDefinitionReadsBackUnderADecimalCommaCulture()
    {
        var prices = new DataTable("Prices");
        prices.Columns.Add("Price", typeof(double));
        prices.Columns.Add("Note", typeof(string));
        prices.Rows.Add(1.5, "a");
        prices.Rows.Add(3.5, "b");
        _grid.DataSource = prices;
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            _grid.Splits[0].FilterDefinition = "<ColumnFilters>"
                + "<ColumnFilter ColumnIndex=\"0\"><ConditionFilter AndConditions=\"True\">"
                + "<Condition Operator=\"GreaterThan\" Parameter=\"2.5\" ParameterText=\"2.5\" /></ConditionFilter></ColumnFilter>"
                + "<ColumnFilter ColumnIndex=\"1\"><ConditionFilter AndConditions=\"True\">"
                + "<Condition Operator=\"Contains\" Parameter=\"{b}\" ParameterText=\"{b}\" /></ConditionFilter></ColumnFilter>"
                + "</ColumnFilters>";
            string saved = _grid.Splits[0].FilterDefinition;
            Assert.Contains("Parameter=\"2.5\"", saved);
            Assert.Contains("ParameterText=\"{b}\"", saved);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void FilterBarSelectsRows()
    {
        // Under the invariant UI culture (no LANG) the filter's culture lookup must not fail.
        CultureInfo ui = Thread.CurrentThread.CurrentUICulture;
        Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
        try
        {
            _grid.FilterBar = true;
            _grid.Columns["Customer"].FilterText = "Bob";
            Application.DoEvents();
            Assert.Equal("Bob", Customers());
            _grid.Columns["Customer"].FilterText = "";
            Assert.Equal(3, _grid.Splits[0].Rows.Count);
        }
        finally
        {
            Thread.CurrentThread.CurrentUICulture = ui;
        }
    }

    // Left from a data, header, filter or footer cell moves to the previous shown column, past a hidden one.
    [Fact]
    public void LeftFromACellSkipsAHiddenColumn()
    {
        _grid.ColumnFooters = true;
        _grid.FilterBar = true;
        _grid.Splits[0].DisplayColumns[1].Visible = false;
        Application.DoEvents();
        var view = (ViewAccessibleObject)_grid.AccessibilityObject.GetChild(0);
        var cells = new CellAccessibleObject[] { view.GetCell(0, 2),
            new HeaderCellAccessibleObject(view.GetRow(-1), -1, 2), new FooterCellAccessibleObject(view.GetRow(-3), -3, 2),
            new FilterCellAccessibleObject(view.GetRow(-2), -2, 2) };
        foreach (CellAccessibleObject cell in cells)
            Assert.Equal(0, ((CellAccessibleObject)cell.Navigate(AccessibleNavigation.Left))._col);
    }

    DataTable Placed()
    {
        var placed = new DataTable("Orders");
        placed.Columns.Add("Placed", typeof(DateTime));
        placed.Rows.Add(new DateTime(2024, 3, 15, 10, 30, 0));
        placed.Rows.Add(new DateTime(2024, 3, 16, 9, 0, 0));
        return placed;
    }

    // In a column that shows times too, a date typed without a time selects the whole day: the "15" of
    // "15 Mar 2024" is not read as a time of 15 days.
    [Fact]
    public void DateFilterWithoutTimeSelectsTheWholeDay()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            _grid.DataSource = Placed();
            _grid.Columns["Placed"].NumberFormat = "General Date";
            _grid.FilterBar = true;
            _grid.Columns["Placed"].FilterText = "15 Mar 2024";
            Application.DoEvents();
            Assert.Equal(1, _grid.Splits[0].Rows.Count);
            Assert.Equal(new DateTime(2024, 3, 15, 10, 30, 0), _grid[0, 0]);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void MediumTimeShowsHoursAndMinutes()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            _grid.DataSource = Placed();
            _grid.Columns["Placed"].NumberFormat = "Medium Time";
            Assert.Equal("10:30 AM", _grid.Columns["Placed"].CellText(0));
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }
}

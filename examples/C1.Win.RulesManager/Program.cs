using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CoditionalFormatting;
using C1.Win.RulesManager;
using C1.Win.RulesManager.Model;
using Rule = C1.Win.RulesManager.Rule;

// Conditional formatting of a DataGridView bound to a table: two rules (a condition and a style
// each) are attached to the grid through the rules model, which gives each cell its style.
// Then one rule is edited and the other removed; the rules are listed in a list box.
// With an argument the form is drawn into that PNG file and closed.
// With "control" (and an optional PNG name) the C1RulesManager control is shown beside a C1FlexGrid
// instead (ControlDemo.cs).
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "control")
        {
            ControlDemo.Run(Table(), args.Length > 1 ? args[1] : null);
            return;
        }
        var table = Table();

        var form = new Form { Text = "Conditional formatting", ClientSize = new Size(420, 260) };
        var grid = new DataGridView { Dock = DockStyle.Fill, DataSource = table, ReadOnly = true, AllowUserToAddRows = false };
        var list = new ListBox { Dock = DockStyle.Bottom, Height = 60 };
        form.Controls.Add(grid);
        form.Controls.Add(list);

        var model = new RulesModel();
        var expensive = NewRule("Expensive", "=[CurrentValue] > 6", new ItemStyle { BackColor = Color.MistyRose, FontStyle = FontStyle.Bold }, "Price");
        var soldOut = NewRule("Sold out", "=[Stock] = 0", new ItemStyle { ForeColor = Color.Gray, FontStyle = FontStyle.Italic }, "Product", "Stock");
        model.Rules.Add(expensive);
        model.Rules.Add(soldOut);
        var view = new GridView(grid);

        void Show(string caption)
        {
            list.Items.Clear();
            foreach (var rule in model.Rules)
                list.Items.Add($"{rule.Name}: {rule.Expression}");
            Console.WriteLine(caption);
            for (int r = 0; r < table.Rows.Count; r++)
                foreach (DataColumn c in table.Columns)
                {
                    var s = view.Format(r, c.ColumnName);
                    if (s != null)
                        Console.WriteLine($"  {table.Rows[r][0]}.{c.ColumnName} = {table.Rows[r][c]}: back {s.BackColor.Name}, fore {s.ForeColor.Name}, {s.FontStyle}");
                }
            grid.Invalidate();
        }

        form.Shown += (s, e) =>
        {
            // Attached once the grid is bound, so the rules see its columns as fields.
            model.AttachObject(view);
            Show("Rules applied:");
            expensive.Expression = "=[CurrentValue] > 10";
            model.Rules.Remove(soldOut);
            Show("After editing 'Expensive' (> 10) and removing 'Sold out':");
            if (args.Length > 0)
            {
                grid.Refresh();
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    foreach (Control c in form.Controls)
                        c.DrawToBitmap(bmp, c.Bounds);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }

    static DataTable Table()
    {
        var table = new DataTable();
        table.Columns.Add("Product", typeof(string));
        table.Columns.Add("Price", typeof(double));
        table.Columns.Add("Stock", typeof(int));
        table.Rows.Add("Tea", 3.5, 120);
        table.Rows.Add("Coffee", 12.0, 8);
        table.Rows.Add("Cocoa", 7.25, 0);
        table.Rows.Add("Chai", 5.0, 40);
        return table;
    }

    static Rule NewRule(string name, string expression, ItemStyle style, params string[] fields)
    {
        var rule = new Rule { Name = name, Expression = expression, Style = style };
        rule.AppliesTo.Add(new FieldRange(fields));
        return rule;
    }

    // The grid as a formattable view: its cells ask the rules for their style when painted.
    class GridView : IFormattableView
    {
        readonly DataGridView _grid;

        public GridView(DataGridView grid)
        {
            _grid = grid;
            _grid.CellFormatting += (s, e) =>
            {
                if (e.RowIndex < 0 || e.ColumnIndex < 0)
                    return;
                var style = Format(e.RowIndex, _grid.Columns[e.ColumnIndex].DataPropertyName);
                if (style == null)
                    return;
                if (!style.BackColor.IsEmpty) e.CellStyle.BackColor = style.BackColor;
                if (!style.ForeColor.IsEmpty) e.CellStyle.ForeColor = style.ForeColor;
                if (style.FontStyle != FontStyle.Regular) e.CellStyle.Font = new Font(_grid.Font, style.FontStyle);
            };
        }

        public event EventHandler<ItemFormattingEventArgs> ItemFormatting;
        public event ListChangedEventHandler DataChanged { add { } remove { } }

        public IEnumerable<string> GetFieldNames()
        {
            foreach (DataGridViewColumn c in _grid.Columns)
                yield return c.DataPropertyName;
        }

        public int GetItemCount() => _grid.Rows.Count;
        public object GetValue(int item, string field) => ((DataRowView)_grid.Rows[item].DataBoundItem)[field];
        public void UpdateView() => _grid.Invalidate();

        public IItemStyle Format(int item, string field)
        {
            var e = new ItemFormattingEventArgs(item, field);
            ItemFormatting?.Invoke(this, e);
            return e.Style;
        }
    }
}

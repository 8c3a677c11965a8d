using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using C1.Win.InputPanel;
using Xunit;

public class InputPanelBindingTests
{
    [Fact]
    public void BoundPanelBuildsInputsPerColumnNavigatesAndWritesEditsToTheTable()
    {
        var table = new DataTable("Products");
        table.Columns.Add("ProductName", typeof(string));
        table.Columns.Add("UnitPrice", typeof(decimal));
        table.Columns.Add("Discontinued", typeof(bool));
        table.Columns.Add("FirstSold", typeof(DateTime));
        table.Rows.Add("Chai", 18m, false, new DateTime(2020, 1, 6));
        table.Rows.Add("Chang", 19m, false, new DateTime(2021, 3, 15));
        table.Rows.Add("Aniseed Syrup", 10m, true, new DateTime(2019, 11, 2));

        GaldaZoPanel panel;
        // The panel checks its licence: the first of a process reports it, later ones run unlicensed.
        try { panel = new GaldaZoPanel(); }
        catch (LicenseException) { panel = new GaldaZoPanel(); }
        using (var form = new Form())
        {
            panel.Dock = DockStyle.Fill;
            form.Controls.Add(panel);
            panel.DataSource = table;
            form.Show();
            Application.DoEvents();

            var items = panel.Items.Cast<InputComponent>().ToList();
            // A header, a navigator and a separator, then an input (with a label unless it is a check box) per column.
            Assert.Equal(new[] { typeof(InputGroupHeader), typeof(InputDataNavigator), typeof(InputSeparator),
                typeof(InputLabel), typeof(InputTextBox), typeof(InputLabel), typeof(InputNumericBox),
                typeof(InputCheckBox), typeof(InputLabel), typeof(InputDatePicker) }, items.Select(i => i.GetType()));
            Assert.Equal("&Unit Price:", items[5].Text);
            var name = (InputTextBox)items[4];
            var price = (InputNumericBox)items[6];
            var sold = (InputDatePicker)items[9];
            Assert.Equal("N2", price.Format);

            var records = (CurrencyManager)panel.BindingContext[table];
            records.Position = 1;
            Assert.Equal("Chang", name.Text);
            Assert.Equal(19m, price.Value);
            Assert.Equal(new DateTime(2021, 3, 15), sold.Value);

            // Edits are written when the focus leaves the edited input, and survive moving on.
            name.Focus();
            name.Text = "Chang Tea";
            price.Focus();
            price.Value = 21.5m;
            name.Focus();
            records.Position = 2;
            Assert.Equal("Aniseed Syrup", name.Text);
            Assert.Equal("Chang Tea", table.Rows[1]["ProductName"]);
            Assert.Equal(21.5m, table.Rows[1]["UnitPrice"]);
            Assert.Equal("Chai", table.Rows[0]["ProductName"]);
        }
    }
}

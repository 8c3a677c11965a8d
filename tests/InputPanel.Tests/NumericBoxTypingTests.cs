using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.InputPanel;
using Xunit;

public class NumericBoxTypingTests
{
    // An integer column gets a box in the custom format "0"; a typed number keeps all its digits
    // (the format's one placeholder once cut typing at one digit) and reaches the table.
    [Fact]
    public void TypedDigitsBeyondTheFormatsPlaceholdersAreKept()
    {
        var table = new DataTable("Stock");
        table.Columns.Add("UnitsInStock", typeof(int));
        table.Rows.Add(7);
        table.Rows.Add(8);
        table.Rows.Add(9);

        GaldaZoPanel panel;
        try { panel = new GaldaZoPanel(); }
        catch (LicenseException) { panel = new GaldaZoPanel(); }
        using (var form = new Form())
        {
            panel.Dock = DockStyle.Fill;
            form.Controls.Add(panel);
            panel.DataSource = table;
            form.Show();
            Application.DoEvents();

            var units = panel.Items.OfType<InputNumericBox>().Single();
            Assert.Equal("0", units.Format);
            // The box's text box is a child window of the panel; keys go to it as a user types.
            var textBox = panel.Controls.OfType<TextBox>().Single(t => t.Text == "7");
            units.Focus();
            textBox.SelectAll();
            MethodInfo keyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (char c in "-425")
                keyPress.Invoke(textBox, new object[] { new KeyPressEventArgs(c) });

            Assert.Equal("-425", textBox.Text);
            Assert.Equal(-425m, units.Value);
            panel.Focus(null);
            Assert.Equal(-425, table.Rows[0]["UnitsInStock"]);
        }
    }
}

using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Input;
using Xunit;

public class DropDownTests
{
    [Fact]
    public void MultiSelectDropDownIsAsTallAsItsItems()
    {
        using (var form = new Form { ClientSize = new Size(360, 300), ShowInTaskbar = false })
        {
            var ms = Controls.Create(() => new C1MultiSelect());
            ms.SetBounds(10, 10, 340, 30);
            foreach (var fruit in new[] { "Apple", "Banana", "Cherry", "Grape", "Mango" })
                ms.Items.Add(fruit);
            form.Controls.Add(ms);
            form.Show();
            Application.DoEvents();

            ms.DroppedDown = true;
            Application.DoEvents();
            Assert.True(ms.DroppedDown);
            // The drop-down window (internal) holds the check list of the five items.
            var dropDown = (Control)typeof(C1MultiSelect).GetField("_multiSelectDropDown", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ms);
            Assert.True(dropDown.Height > 5 * 12, "drop-down height " + dropDown.Height);
            ms.DroppedDown = false;
        }
    }
}

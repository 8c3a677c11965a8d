using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.Input.Pickers;
using Xunit;

/// <summary>What the font picker shows: its editor's text and its drop-down list.</summary>
public class FontPickerViewTests
{
    [Fact]
    public void FontPicker_EditorShowsTheSelectedFamily()
    {
        using (var picker = Controls.Create(() => new C1FontPicker()))
        {
            string name = SystemFonts.DefaultFont.FontFamily.Name;
            picker.SelectedFontFamily = name;
            TextBox editor = Assert.IsAssignableFrom<TextBox>(Assert.Single(picker.Controls.Cast<Control>()));
            Assert.Equal(name, editor.Text);
        }
    }

    [Fact]
    public void FontPicker_DropDownOpensWithItsRows()
    {
        using (var form = new Form { ShowInTaskbar = false })
        {
            var picker = Controls.Create(() => new C1FontPicker());
            picker.Width = 240;
            form.Controls.Add(picker);
            form.Show();
            Application.DoEvents();

            picker.DroppedDown = true;
            Application.DoEvents();
            Assert.True(picker.DroppedDown);
            var popup = (Form)picker.DropDownForm;
            Assert.True(popup.Height > 100, "drop-down height " + popup.Height);
            picker.DroppedDown = false;
        }
    }
}

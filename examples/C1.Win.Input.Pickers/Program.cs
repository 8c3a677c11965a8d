using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Input.Pickers;

// Shows a C1FontPicker with the installed fonts, selects one and steps to the next with the spin, and a
// C1ColorPicker whose colour is set and whose drop-down is opened on it.
// With an argument the form, with the colour drop-down under it, is drawn into that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1FontPicker", ClientSize = new Size(320, 420) };
        C1FontPicker picker;
        try { picker = new C1FontPicker(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            picker = new C1FontPicker();
        }
        picker.Location = new Point(20, 20);
        picker.Width = 240;
        picker.SelectedFontFamilyChanged += (s, e) => Console.WriteLine("Selected: " + picker.SelectedFontFamily);
        form.Controls.Add(picker);

        var colorPicker = new C1ColorPicker { Location = new Point(20, 60), Width = 240 };
        colorPicker.ColorChanged += (s, e) => Console.WriteLine("Color: " + colorPicker.Color.Name);
        form.Controls.Add(colorPicker);

        form.Shown += (s, e) =>
        {
            picker.SelectedFontFamily = SystemFonts.DefaultFont.FontFamily.Name;
            picker.SpinDown();
            Console.WriteLine($"Text: {picker.Text}");
            colorPicker.Color = Color.Orange;
            colorPicker.DroppedDown = true;
            Console.WriteLine($"Color picker: {colorPicker.Text}, drop-down open: {colorPicker.DroppedDown}");
            if (args.Length > 0)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    foreach (Control p in new Control[] { picker, colorPicker })
                    {
                        p.DrawToBitmap(bmp, p.Bounds);
                        // Mono's DrawToBitmap draws the control alone: the picker's hosted text box is drawn after it.
                        foreach (Control child in p.Controls)
                            if (child.Visible)
                                child.DrawToBitmap(bmp, new Rectangle(p.Left + child.Left, p.Top + child.Top, child.Width, child.Height));
                    }
                    // The open drop-down, drawn under the colour picker.
                    var dropDown = (Form)colorPicker.DropDownForm;
                    foreach (Control view in dropDown.Controls)
                        view.DrawToBitmap(bmp, new Rectangle(colorPicker.Left, colorPicker.Bottom + 2, view.Width, view.Height));
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Input.Pickers;

// Shows a C1FontPicker with the installed fonts, selects one and steps to the next with the spin.
// With an argument the form is drawn into that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1FontPicker", ClientSize = new Size(320, 120) };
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

        form.Shown += (s, e) =>
        {
            picker.SelectedFontFamily = SystemFonts.DefaultFont.FontFamily.Name;
            picker.SpinDown();
            Console.WriteLine($"Text: {picker.Text}");
            if (args.Length > 0)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    picker.DrawToBitmap(bmp, picker.Bounds);
                    // Mono's DrawToBitmap draws the control alone: the picker's hosted text box is drawn after it.
                    foreach (Control child in picker.Controls)
                        if (child.Visible)
                            child.DrawToBitmap(bmp, new Rectangle(picker.Left + child.Left, picker.Top + child.Top, child.Width, child.Height));
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}

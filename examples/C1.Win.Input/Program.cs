using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Input;

// A form with the input editors: a C1TextBox holding a decimal value shown in currency format,
// a C1Label showing a date in a custom format, a C1CheckBox and a C1Button that counts its clicks.
// With an argument the form is drawn into that PNG file and closed.
static class Program
{
    static T Create<T>(Func<T> create)
    {
        try { return create(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            return create();
        }
    }

    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1.Win.Input", ClientSize = new Size(320, 200) };

        var textBox = Create(() => new C1TextBox());
        textBox.SetBounds(10, 10, 200, 24);
        textBox.DataType = typeof(decimal);
        textBox.FormatType = FormatType.Currency;
        textBox.Value = 1234.5m;

        var label = Create(() => new C1Label());
        label.SetBounds(10, 44, 200, 24);
        label.DataType = typeof(DateTime);
        label.FormatType = FormatType.CustomFormat;
        label.CustomFormat = "yyyy-MM-dd";
        label.Value = new DateTime(2024, 5, 17);

        var check = Create(() => new C1CheckBox());
        check.Text = "Checked";
        check.SetBounds(10, 78, 200, 24);

        int clicks = 0;
        var button = Create(() => new C1Button());
        button.Text = "Click";
        button.SetBounds(10, 112, 100, 28);
        button.Click += (s, e) => { clicks++; check.Checked = !check.Checked; };

        form.Controls.AddRange(new Control[] { textBox, label, check, button });
        form.Shown += (s, e) =>
        {
            button.PerformClick();
            Console.WriteLine($"TextBox: value {textBox.Value} text '{textBox.Text}'");
            Console.WriteLine($"Label: '{label.Text}'");
            Console.WriteLine($"Button clicks {clicks}, check box {(check.Checked ? "checked" : "unchecked")}");
            if (args.Length > 0)
            {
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
}

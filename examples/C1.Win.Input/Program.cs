using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Input;

// A form with the input editors: a C1TextBox holding a decimal value shown in currency format,
// a C1Label showing a date in a custom format, a C1CheckBox, a C1Button that counts its clicks and a
// C1DropDownControl whose drop-down holds a list (selecting a list item closes it and sets its text)
// and a C1ComboBox filled with items drawn from an HTML pattern (bold name, grey "size"), one selected;
// a C1NumericEdit with a value in standard number format, stepped up twice by its increment, and a
// C1MaskedTextBox with a phone mask given a number that fits it.
// With an argument the form, and the combo box's open list beside it, are drawn into that PNG file and closed.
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

    // Mono's DrawToBitmap draws the control alone, so the editors' hosted text boxes are drawn after it.
    static void Draw(Control c, Bitmap bmp, Point origin)
    {
        var bounds = new Rectangle(origin.X + c.Left, origin.Y + c.Top, c.Width, c.Height);
        c.DrawToBitmap(bmp, bounds);
        foreach (Control child in c.Controls)
            if (child.Visible)
                Draw(child, bmp, bounds.Location);
    }

    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1.Win.Input", ClientSize = new Size(400, 290) };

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

        var dropDown = Create(() => new C1DropDownControl());
        dropDown.SetBounds(10, 150, 200, 24);
        var list = new ListBox { Width = 200, Height = 80 };
        list.Items.AddRange(new object[] { "Red", "Green", "Blue" });
        list.SelectedIndexChanged += (s, e) => { dropDown.Text = (string)list.SelectedItem; dropDown.DroppedDown = false; };
        dropDown.Control = list;
        dropDown.DropDownClosed += (s, e) => Console.WriteLine($"DropDown: closed, text '{dropDown.Text}'");

        var combo = Create(() => new C1ComboBox());
        combo.SetBounds(10, 184, 200, 24);
        combo.ItemMode = ComboBoxItemMode.HtmlPattern;
        combo.HtmlPattern = "<b>{Text}</b> <font color='gray'>size</font>";
        combo.Items.AddRange(new[] { "Small", "Medium", "Large" });
        combo.SelectedIndex = 2;

        var numeric = Create(() => new C1NumericEdit());
        numeric.SetBounds(10, 218, 200, 24);
        numeric.DisplayFormat.FormatType = FormatType.StandardNumber;
        numeric.Increment = 0.25m;
        numeric.Value = 1234.5m;
        numeric.UpDownButtonClick += (s, e) => Console.WriteLine($"NumericEdit: spin {(e.Delta > 0 ? "up" : "down")}");

        var masked = Create(() => new C1MaskedTextBox());
        masked.SetBounds(10, 252, 200, 24);
        masked.MaskInfo.EditMask = "(999) 000-0000";
        masked.InvalidInput += (s, e) => Console.WriteLine("MaskedTextBox: character rejected");

        form.Controls.AddRange(new Control[] { textBox, label, check, button, dropDown, combo, numeric, masked });
        form.Shown += (s, e) =>
        {
            button.PerformClick();
            Console.WriteLine($"TextBox: value {textBox.Value} text '{textBox.Text}'");
            Console.WriteLine($"Label: '{label.Text}'");
            Console.WriteLine($"Button clicks {clicks}, check box {(check.Checked ? "checked" : "unchecked")}");
            dropDown.DroppedDown = true;
            Console.WriteLine($"DropDown: open {dropDown.DroppedDown}");
            list.SelectedIndex = 1;
            combo.DroppedDown = true;
            Console.WriteLine($"ComboBox: item {combo.SelectedIndex} text '{combo.Text}', list open {combo.DroppedDown}");
            combo.DroppedDown = false;
            numeric.SpinUp();
            numeric.SpinUp();
            Console.WriteLine($"NumericEdit: value {numeric.Value}");
            masked.Text = "(555) 123-4567";
            Console.WriteLine($"MaskedTextBox: text '{masked.Text}', value '{masked.Value}'");
            Console.WriteLine($"NumericEdit: text '{numeric.Text}'");
            if (args.Length > 0)
            {
                Application.DoEvents();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    foreach (Control c in form.Controls)
                        Draw(c, bmp, Point.Empty);
                    // The combo box's list, opened again, is drawn beside it (its three items).
                    combo.DroppedDown = true;
                    var comboList = ((Form)combo.DropDownForm).Controls[0];
                    using (var listBmp = new Bitmap(comboList.Width, comboList.Height))
                    using (var g = Graphics.FromImage(bmp))
                    {
                        comboList.DrawToBitmap(listBmp, new Rectangle(Point.Empty, comboList.Size));
                        g.DrawImage(listBmp, new Rectangle(220, 184, 170, 66), new Rectangle(0, 0, 170, 66), GraphicsUnit.Pixel);
                    }
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Input;

// A C1MultiSelect filled with five items, three of them selected, and a C1TagEditor given its tags
// through its text (the part after the last separator stays in its editor); once shown, each prints
// what it holds.
// With an argument the form is drawn into that PNG file and closed.
static class Program
{
    static T Create<T>(Func<T> create)
    {
        // The first control of a type reports the missing licence; later ones run unlicensed.
        try { return create(); }
        catch (LicenseException ex) { Console.WriteLine("Licence: " + ex.Message); return create(); }
    }

    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "C1.Win.Input", ClientSize = new Size(360, 110) };
        var multi = Create(() => new C1MultiSelect());
        multi.SetBounds(10, 10, 340, 30);
        foreach (var fruit in new[] { "Apple", "Banana", "Cherry", "Grape", "Mango" })
            multi.Items.Add(fruit);
        multi.Placeholder = "Pick fruit";
        form.Controls.Add(multi);

        var tags = Create(() => new C1TagEditor());
        tags.SetBounds(10, 60, 340, 30);
        form.Controls.Add(tags);

        form.Shown += (s, e) =>
        {
            multi.Items[0].Selected = true;
            multi.Items[2].Selected = true;
            multi.Items[4].Selected = true;
            tags.Text = "red,green,blue";
            Application.DoEvents();
            Console.WriteLine("MultiSelect: " + multi.SelectedItems.Count + " selected, text \"" + multi.Text + "\"");
            Console.WriteLine("TagEditor: " + string.Join("|", tags.Tags) + ", text \"" + tags.Text + "\"");
            if (args.Length > 0)
            {
                form.Refresh();
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    using (var g = Graphics.FromImage(bmp))
                        g.CopyFromScreen(form.PointToScreen(Point.Empty), Point.Empty, bmp.Size);
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }
}

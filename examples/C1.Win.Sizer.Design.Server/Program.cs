using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Sizer;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Services;

// Loads the sizer's design server into the stand-in designer host, drops a C1Sizer with two buttons on a form,
// runs the designer's "Auto Grid" verb (grid lines along the buttons' edges), widens the sizer (the buttons
// follow their cells) and undoes the verb. Prints each step; with an argument, saves the sizer with its grid
// lines as a PNG there. Runs headless under xvfb-run.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var host = new DesignerHost(Assembly.Load("C1.Win.Sizer.Design.Server"));
        var form = (Form)host.CreateComponent(typeof(Form));
        form.ClientSize = new Size(500, 300);
        C1Sizer sizer;
        try { sizer = (C1Sizer)host.CreateToolboxComponent(typeof(C1Sizer)); }
        catch (LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            sizer = (C1Sizer)host.CreateToolboxComponent(typeof(C1Sizer));
        }
        sizer.Bounds = new Rectangle(10, 10, 200, 100);
        foreach (var bounds in new[] { new Rectangle(10, 10, 80, 30), new Rectangle(100, 50, 90, 40) })
        {
            var button = (Button)host.CreateComponent(typeof(Button));
            button.Text = button.Site.Name;
            sizer.Controls.Add(button);
            button.Bounds = bounds;
        }
        var designer = (ComponentDesigner)host.GetDesigner(sizer);
        string Buttons() => string.Join(", ", sizer.Controls.Cast<Control>().Select(c => $"{c.Text} {c.Bounds}"));
        Console.WriteLine($"{sizer.Site.Name}: designer {designer.GetType().Name}, grid {sizer.GridDefinition}");
        Console.WriteLine("Verbs: " + string.Join(" | ", designer.Verbs.Cast<DesignerVerb>().Where(v => v.Visible).Select(v => v.Text)));

        designer.Verbs.Cast<DesignerVerb>().Single(v => v.Text == "Auto Grid").Invoke();
        Console.WriteLine("Grid: " + sizer.GridDefinition);
        sizer.Width = 400;
        Console.WriteLine("Widened to 400: grid " + sizer.GridDefinition + "; " + Buttons());
        if (args.Length > 0)
            using (var bitmap = new Bitmap(sizer.Width, sizer.Height))
            {
                sizer.DrawToBitmap(bitmap, new Rectangle(Point.Empty, sizer.Size));
                foreach (Control c in sizer.Controls)
                    c.DrawToBitmap(bitmap, c.Bounds);
                bitmap.Save(args[0], ImageFormat.Png);
            }

        Console.WriteLine("Undo steps: " + string.Join(" | ", host.UndoSteps));
        host.Undo();
        Console.WriteLine("After undo: grid " + sizer.GridDefinition);
    }
}

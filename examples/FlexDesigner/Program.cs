using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using C1.Win.FlexReport;

// The report designer control on a form: it opens a report definition (by default the FlexReport example's Sales.flxr),
// lists the report's sections and fields, selects a field and moves it by the designer's own command (in 1/96 inch),
// and saves the definition; with a seventh argument, the form as drawn on the screen is saved to that PNG.
// Run: mono FlexDesignerExample.exe [in.flxr report field dx dy out.flxr [shot.png]]
static class Program
{
    static T Licensed<T>(Func<T> make)
    {
        try
        {
            return make();
        }
        catch (LicenseException)
        {
            // The first licence check of the process answers "No License"; the object is then made as the licensing allows.
            return make();
        }
    }

    [STAThread]
    static int Main(string[] args)
    {
        string input = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sales.flxr");
        string reportName = args.Length > 1 ? args[1] : "SalesByCategory";
        string fieldName = args.Length > 2 ? args[2] : "ProductName";
        float dx = args.Length > 3 ? float.Parse(args[3]) : 20, dy = args.Length > 4 ? float.Parse(args[4]) : 4;
        string output = args.Length > 5 ? args[5] : "moved.flxr";

        var report = Licensed(() => new C1FlexReport());
        report.Load(input, reportName);
        using (var form = new Form { Text = "FlexDesigner", Width = 900, Height = 700 })
        using (var designer = Licensed(() => new C1FlexReportDesigner()))
        {
            designer.Dock = DockStyle.Fill;
            form.Controls.Add(designer);
            designer.Report = report;
            form.Show();
            Application.DoEvents();

            foreach (Section section in designer.Report.Sections)
            {
                Console.WriteLine("Section " + section.Name);
                foreach (FieldBase field in section.Fields)
                    Console.WriteLine("  Field {0} at ({1}, {2})", field.Name, field.Left, field.Top);
            }

            FieldBase moved = designer.Report.Fields.FindByName(fieldName);
            if (moved == null)
            {
                Console.Error.WriteLine("No field " + fieldName);
                return 1;
            }
            designer.SelectField(moved, true, true);
            designer.MoveSelection(dx, dy);
            Console.WriteLine("Moved {0} to ({1}, {2})", moved.Name, moved.Left, moved.Top);
            designer.Report.Save(output);
            Console.WriteLine("Saved " + output);

            if (args.Length > 6)
            {
                // The control draws on its own thread: give it a moment, then copy the form from the screen.
                for (int i = 0; i < 20; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
                using (var shot = new System.Drawing.Bitmap(form.Width, form.Height))
                {
                    using (var g = System.Drawing.Graphics.FromImage(shot))
                        g.CopyFromScreen(form.Location, System.Drawing.Point.Empty, form.Size);
                    shot.Save(args[6], System.Drawing.Imaging.ImageFormat.Png);
                }
                Console.WriteLine("Drawn " + args[6]);
            }
        }
        return 0;
    }
}

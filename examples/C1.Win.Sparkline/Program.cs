using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Sparkline;

// Shows one series as a line, a column and a win/loss C1Sparkline, with the high, low and negative
// points marked; the data is an ObservableCollection, so adding a value redraws all three.
// With an argument the form is drawn into that PNG file and closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var data = new ObservableCollection<double> { 3, 5, -2, 8, 6, -4, 1, 7 };
        var form = new Form { Text = "C1Sparkline", ClientSize = new Size(240, 150) };
        int top = 0;
        foreach (SparklineType type in Enum.GetValues(typeof(SparklineType)))
        {
            C1Sparkline sl;
            try { sl = new C1Sparkline(); }
            catch (System.ComponentModel.LicenseException ex)
            {
                // The first control of a process reports the missing licence; later ones run unlicensed.
                Console.WriteLine("Licence: " + ex.Message);
                sl = new C1Sparkline();
            }
            sl.Bounds = new Rectangle(0, top, 240, 50);
            sl.SparklineType = type;
            sl.ShowHigh = sl.ShowLow = sl.ShowNegative = true;
            sl.DisplayXAxis = true;
            sl.Data = data;
            form.Controls.Add(sl);
            top += 50;
        }

        form.Shown += (s, e) =>
        {
            data.Add(9);
            Console.WriteLine("Values: " + string.Join(" ", data));
            foreach (C1Sparkline sl in form.Controls)
                Console.WriteLine($"{sl.SparklineType}: high {sl.Styles.HighMarkerColor.Name}, low {sl.Styles.LowMarkerColor.Name}, negative {sl.Styles.NegativeColor.Name}");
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

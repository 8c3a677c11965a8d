using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.GanttView;

// A Gantt view of a small project: a summary task holding "Design" and "Build", then "Test",
// which starts when "Build" finishes (a finish-to-start dependency). "Build" has a resource and is
// half done. Once shown, "Design" is moved two days later: "Build" follows (it is scheduled
// automatically after "Design"), and "Test" follows "Build". The project is saved to XML and
// loaded into a second view.
// With an argument the view's panes (grid and chart) are saved to that PNG file and the form closed.
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "Gantt view", ClientSize = new Size(900, 320) };
        RenvaLin gantt;
        try { gantt = new RenvaLin(); }
        catch (System.ComponentModel.LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            gantt = new RenvaLin();
        }
        // As the designer's code does, the view is set up between BeginInit and EndInit (EndInit
        // binds the grid and schedules the tasks).
        ((System.ComponentModel.ISupportInitialize)gantt).BeginInit();
        gantt.Dock = DockStyle.Fill;
        form.Controls.Add(gantt);

        // Working hours 8:00-12:00 and 13:00-17:00, Monday to Friday (weekends are off by default).
        SetInterval(gantt.DefaultWorkingTimes.Interval_1, 8, 12);
        SetInterval(gantt.DefaultWorkingTimes.Interval_2, 13, 17);

        // The grid's columns (the designer adds them to a new view; in code they are added here).
        foreach (var property in new[] { TaskProperty.Name, TaskProperty.Duration, TaskProperty.Start,
                                         TaskProperty.Finish, TaskProperty.PercentComplete, TaskProperty.ResourceNames })
            gantt.Columns.Add(new TaskPropertyColumn { Property = property, Visible = true });

        DateTime start = new DateTime(2026, 3, 2);
        gantt.Project.StartDate = start;
        var developer = new Resource { Name = "Ann" };
        gantt.Resources.Add(developer);

        // A task added with the ID of an added task as its outline parent goes under it, which makes
        // that task a summary.
        var phase = new Task { Name = "Phase 1", Mode = TaskMode.Automatic };
        gantt.Tasks.Add(phase);
        var design = new Task { Name = "Design", Mode = TaskMode.Automatic, Duration = 2, OutlineParentID = phase.ID };
        var build = new Task { Name = "Build", Mode = TaskMode.Automatic, Duration = 3, PercentComplete = 0.5, OutlineParentID = phase.ID };
        var test = new Task { Name = "Test", Mode = TaskMode.Automatic, Duration = 1, OutlineParentID = gantt.Project.ProjectSummary.ID };
        gantt.Tasks.Add(design);
        gantt.Tasks.Add(build);
        gantt.Tasks.Add(test);
        build.Predecessors.Add(new Predecessor { PredecessorTask = design, PredecessorType = PredecessorType.FinishToStart });
        test.Predecessors.Add(new Predecessor { PredecessorTask = build, PredecessorType = PredecessorType.FinishToStart });
        build.ResourceRefs.Add(new ResourceRef { Resource = developer });

        ((System.ComponentModel.ISupportInitialize)gantt).EndInit();
        // The chart's timescale: weeks over days (the designer turns the tiers on for a new view).
        gantt.Timescale.MiddleTier.Units = TimescaleUnits.Weeks;
        gantt.Timescale.MiddleTier.Format = "nnn d";
        gantt.Timescale.MiddleTier.Visible = true;
        gantt.Timescale.BottomTier.Units = TimescaleUnits.Days;
        gantt.Timescale.BottomTier.Format = "w";
        gantt.Timescale.BottomTier.Visible = true;

        form.Shown += (s, e) =>
        {
            Print("Initial", gantt);
            design.ConstraintType = ConstraintType.StartNoEarlierThan;
            design.ConstraintDate = start.AddDays(2);
            Print("Design moved", gantt);

            string file = Path.Combine(Path.GetTempPath(), "gantt-example.xml");
            gantt.SaveXml(file);
            var copy = new RenvaLin();
            copy.LoadXml(file);
            Print("Loaded copy", copy);
            Console.WriteLine("Resources of the copy: " + string.Join(", ", copy.Resources.Select(r => r.Name)));

            if (args.Length > 0)
            {
                // The view's panes, the grid and the chart.
                Control[] panes = { Pane(gantt, "_grid"), Pane(gantt, "_chart") };
                using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                {
                    foreach (Control pane in panes)
                    {
                        Rectangle r = form.RectangleToClient(pane.RectangleToScreen(pane.ClientRectangle));
                        pane.DrawToBitmap(bmp, r);
                    }
                    bmp.Save(args[0]);
                }
                form.Close();
            }
        };
        Application.Run(form);
    }

    // The view keeps its panes to itself; the picture reads them as a test would.
    static Control Pane(RenvaLin gantt, string field)
    {
        return (Control)typeof(RenvaLin).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(gantt);
    }

    static void SetInterval(TimeInterval interval, int fromHour, int toHour)
    {
        interval.From = new DateTime(1, 1, 1, fromHour, 0, 0);
        interval.To = new DateTime(1, 1, 1, toHour, 0, 0);
        interval.Empty = false;
    }

    static void Print(string title, RenvaLin gantt)
    {
        Console.WriteLine(title + ":");
        foreach (Task t in gantt.Tasks)
            Console.WriteLine("  {0,-8} {1:d} - {2:d}  {3} {4}{5}", t.Name, t.Start, t.Finish,
                t.Summary ? "summary" : "", t.ResourceNames, t.PercentComplete > 0 ? " " + t.PercentComplete * 100 + "%" : "");
    }
}

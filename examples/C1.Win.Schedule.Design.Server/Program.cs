using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Schedule;
using C1.Win.Schedule.UI;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Services;

// Loads the schedule's design server into the stand-in designer host and drops a C1Schedule on a form. Its smart tag
// binds the appointment storage to a table (the storage reads the rows through its mappings), then the designer's
// "Reset Appearance" verb puts back the system style and undo brings the custom theme back. Prints each step; runs
// headless under xvfb-run.
static class Program
{
    [STAThread]
    static void Main()
    {
        var host = new DesignerHost(Assembly.Load("C1.Win.Schedule.Design.Server"));
        host.CreateComponent(typeof(Form));
        C1Schedule schedule;
        try { schedule = (C1Schedule)host.CreateToolboxComponent(typeof(C1Schedule)); }
        catch (LicenseException ex)
        {
            // The first control of a process reports the missing licence; later ones run unlicensed.
            Console.WriteLine("Licence: " + ex.Message);
            schedule = (C1Schedule)host.CreateToolboxComponent(typeof(C1Schedule));
        }
        var designer = (ComponentDesigner)host.GetDesigner(schedule);
        Console.WriteLine($"{schedule.Site.Name}: designer {designer.GetType().Name}");
        var list = designer.ActionLists.Single();
        Console.WriteLine("Smart tag: " + string.Join(" | ", list.GetSortedActionItems().Select(i => i.DisplayName)));

        var table = new DataTable("Appointments");
        table.Columns.Add("Subject", typeof(string));
        table.Columns.Add("Start", typeof(DateTime));
        table.Columns.Add("End", typeof(DateTime));
        table.Rows.Add("Planning", DateTime.Today.AddHours(9), DateTime.Today.AddHours(10));
        table.Rows.Add("Review", DateTime.Today.AddHours(14), DateTime.Today.AddHours(15));
        var storage = schedule.DataStorage.AppointmentStorage;
        storage.Mappings.Subject.MappingName = "Subject";
        storage.Mappings.Start.MappingName = "Start";
        storage.Mappings.End.MappingName = "End";
        TypeDescriptor.GetProperties(list)["AppointmentDataSource"].SetValue(list, table);
        Console.WriteLine("Appointments: " + string.Join(", ", storage.Appointments.Select(a => $"{a.Subject} {a.Start:HH:mm}-{a.End:HH:mm}")));
        storage.Appointments[0].Subject = "Planning (moved)";
        Console.WriteLine("Table: " + string.Join(", ", table.Rows.Cast<DataRow>().Select(r => r["Subject"])));

        schedule.Theme = ScheduleTheme.Default;
        schedule.Theme.TitleText = "Team";
        Console.WriteLine($"Style: {schedule.GetVisualStyle()}, title '{schedule.Theme.TitleText}'");
        Console.WriteLine("Verbs: " + string.Join(" | ", designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text)));
        designer.Verbs.Cast<DesignerVerb>().Single(v => v.Text == "Reset Appearance").Invoke();
        Console.WriteLine($"After reset: {schedule.GetVisualStyle()}, title '{schedule.Theme.TitleText}'");
        Console.WriteLine("Undo steps: " + string.Join(" | ", host.UndoSteps));
        host.Undo();
        Console.WriteLine($"After undo: {schedule.GetVisualStyle()}, title '{schedule.Theme.TitleText}'");
    }
}

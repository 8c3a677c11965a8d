using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using C1.Win.GanttView;
using Task = C1.Win.GanttView.Task;
using Xunit;

// The Gantt view's jobs: a project of four tasks (a summary holding two, finish-to-start
// dependencies) listed by the grid and laid out as bars by the chart; moving the first task moves
// the dependent ones; a resource and the progress show; a project saved to XML loads into a second
// view.
public class GanttViewTests
{
    internal sealed class Project1
    {
        public RenvaLin View;
        public Form Form;
        public Task Phase, Design, Build, Test;
        public Resource Ann;
        public DateTime Start = new DateTime(2026, 3, 2); // a Monday
    }

    internal static RenvaLin CreateView()
    {
        try { return new RenvaLin(); }
        // The first control of a process reports the missing licence; later ones run unlicensed.
        catch (LicenseException) { return new RenvaLin(); }
    }

    static void SetInterval(TimeInterval interval, int fromHour, int toHour)
    {
        interval.From = new DateTime(1, 1, 1, fromHour, 0, 0);
        interval.To = new DateTime(1, 1, 1, toHour, 0, 0);
        interval.Empty = false;
    }

    internal static Project1 CreateProject()
    {
        var p = new Project1();
        var gantt = p.View = CreateView();
        ((ISupportInitialize)gantt).BeginInit();
        p.Form = new Form { ClientSize = new Size(900, 300) };
        gantt.Dock = DockStyle.Fill;
        p.Form.Controls.Add(gantt);
        foreach (var property in new[] { TaskProperty.Name, TaskProperty.Duration, TaskProperty.Start, TaskProperty.ResourceNames })
            gantt.Columns.Add(new TaskPropertyColumn { Property = property, Visible = true });
        SetInterval(gantt.DefaultWorkingTimes.Interval_1, 8, 12);
        SetInterval(gantt.DefaultWorkingTimes.Interval_2, 13, 17);
        gantt.Project.StartDate = p.Start;
        p.Ann = new Resource { Name = "Ann" };
        gantt.Resources.Add(p.Ann);
        p.Phase = new Task { Name = "Phase 1", Mode = TaskMode.Automatic };
        gantt.Tasks.Add(p.Phase);
        p.Design = new Task { Name = "Design", Mode = TaskMode.Automatic, Duration = 2, OutlineParentID = p.Phase.ID };
        p.Build = new Task { Name = "Build", Mode = TaskMode.Automatic, Duration = 3, PercentComplete = 0.5, OutlineParentID = p.Phase.ID };
        p.Test = new Task { Name = "Test", Mode = TaskMode.Automatic, Duration = 1, OutlineParentID = gantt.Project.ProjectSummary.ID };
        gantt.Tasks.Add(p.Design);
        gantt.Tasks.Add(p.Build);
        gantt.Tasks.Add(p.Test);
        p.Build.Predecessors.Add(new Predecessor { PredecessorTask = p.Design, PredecessorType = PredecessorType.FinishToStart });
        p.Test.Predecessors.Add(new Predecessor { PredecessorTask = p.Build, PredecessorType = PredecessorType.FinishToStart });
        p.Build.ResourceRefs.Add(new ResourceRef { Resource = p.Ann });
        ((ISupportInitialize)gantt).EndInit();
        // The chart's timescale: weeks over days (the designer turns the tiers on for a new view).
        gantt.Timescale.MiddleTier.Units = TimescaleUnits.Weeks;
        gantt.Timescale.MiddleTier.Format = "nnn d";
        gantt.Timescale.MiddleTier.Visible = true;
        gantt.Timescale.BottomTier.Units = TimescaleUnits.Days;
        gantt.Timescale.BottomTier.Format = "w";
        gantt.Timescale.BottomTier.Visible = true;
        p.Form.Show();
        Application.DoEvents();
        return p;
    }

    [Fact]
    public void GridListsTasksAndChartLaysOutBars()
    {
        var p = CreateProject();
        try
        {
            var grid = p.View.Grid;
            var names = Enumerable.Range(grid.Rows.Fixed, grid.Rows.Count - grid.Rows.Fixed)
                .Select(r => (grid.Rows[r].DataSource as BaseTask)?.Name).Where(n => n != null).ToArray();
            Assert.Equal(new[] { "Phase 1", "Design", "Build", "Test" }, names);
            Assert.True(p.Phase.Summary);
            // The summary spans its two tasks, not the third.
            Assert.Equal(p.Design.Start, p.Phase.Start);
            Assert.Equal(p.Build.Finish, p.Phase.Finish);

            // The chart lays the bars out on the timescale: Build starts after Design ends (8:00 the
            // next day), Test after the weekend, and the summary bar spans its two tasks.
            var chart = p.View.Chart;
            Rectangle phase = chart.GetTaskRect(p.Phase), design = chart.GetTaskRect(p.Design),
                build = chart.GetTaskRect(p.Build), test = chart.GetTaskRect(p.Test);
            Assert.True(design.Width > 0 && build.Width > design.Width && test.Width > 0);
            Assert.True(build.Left > design.Right && test.Left > build.Right);
            Assert.Equal(design.Left, phase.Left);
            Assert.Equal(build.Right, phase.Right);
        }
        finally { p.Form.Dispose(); }
    }

    [Fact]
    public void MovingFirstTaskMovesDependentTasks()
    {
        var p = CreateProject();
        try
        {
            // Finish-to-start: a successor starts at the first working hour (8:00) after its
            // predecessor's finish (17:00, the end of a working day).
            Assert.Equal(p.Start, p.Design.Start);
            Assert.Equal(p.Design.Finish.Value.AddHours(15), p.Build.Start);
            DateTime testStart = p.Test.Start.Value;

            p.Design.ConstraintType = ConstraintType.StartNoEarlierThan;
            p.Design.ConstraintDate = p.Start.AddDays(2);

            Assert.Equal(p.Start.AddDays(2), p.Design.Start);
            Assert.Equal(p.Design.Finish.Value.AddHours(15), p.Build.Start);
            Assert.Equal(p.Build.Finish.Value.AddHours(15), p.Test.Start);
            // Two working days later, over the weekend: Monday 9th becomes Wednesday 11th.
            Assert.Equal(testStart.AddDays(2), p.Test.Start);
            Assert.Equal(p.Build.Finish, p.Phase.Finish);
        }
        finally { p.Form.Dispose(); }
    }

    // A task finishes on its last working day, where its bar ends: a 2-day task from Wednesday
    // finishes Thursday 17:00 (it was Friday 0:00, which the Finish column showed as Friday).
    [Fact]
    public void TwoDayTaskFromWednesdayFinishesThursday()
    {
        using (var gantt = CreateView())
        {
            ((ISupportInitialize)gantt).BeginInit();
            SetInterval(gantt.DefaultWorkingTimes.Interval_1, 8, 12);
            SetInterval(gantt.DefaultWorkingTimes.Interval_2, 13, 17);
            var wednesday = new DateTime(2026, 3, 4);
            gantt.Project.StartDate = wednesday;
            var task = new Task { Name = "Design", Mode = TaskMode.Automatic, Duration = 2 };
            gantt.Tasks.Add(task);
            ((ISupportInitialize)gantt).EndInit();
            Assert.Equal(wednesday.AddDays(1).AddHours(17), task.Finish);
        }
    }

    // Working-time intervals that partly overlap count their shared hours once (both ends of the
    // later one were trimmed, so it counted not at all).
    [Fact]
    public void OverlappingWorkingTimeIntervalsCountOnce()
    {
        var times = new WorkingTimes();
        SetInterval(times.Interval_1, 8, 12);
        SetInterval(times.Interval_2, 10, 14);
        Assert.Equal(6 * 60, times.GetWorkingMinutes(0, 24 * 60));
    }

    [Fact]
    public void ResourceAndProgressShow()
    {
        var p = CreateProject();
        try
        {
            // The grid's resource column and the task bar's right text (text -13 of the task bar
            // style) show the resource names; the summary's progress is its tasks' progress weighted
            // by duration (half of Build's three days in five days of work).
            var grid = p.View.Grid;
            int resCol = Enumerable.Range(0, grid.Cols.Count).First(c => grid.Cols[c].Caption == "Resource Names");
            int buildRow = Enumerable.Range(0, grid.Rows.Count).First(r => grid.Rows[r].DataSource == p.Build);
            Assert.Equal("Ann", grid.GetDataDisplay(buildRow, resCol));
            Assert.Equal(-13, p.Build.GetStyle(p.Build.IdentifyBarType()).RightText1_ID);
            Assert.Equal(0.5, p.Build.PercentComplete);
            var chart = p.View.Chart;
            Row row = chart.Rows.Cast<Row>().First(r => r.DataSource == p.Build);
            int progress = chart.GetProgressWidth(row, p.Build, p.Build.IdentifyBarType());
            Assert.True(progress > 0 && progress < chart.GetTaskRect(p.Build).Width);
            Assert.Equal(0.3, p.Phase.PercentComplete, 3);
        }
        finally { p.Form.Dispose(); }
    }

    [Fact]
    public void ChartRightDateIsOneClientWidthAfterLeftDate()
    {
        var p = CreateProject();
        try
        {
            // A chart start at noon lies after the day the days tier aligns the base date to, so
            // both edges carry the x offset.
            p.View.ChartStartDate = p.Start.AddHours(12);
            Application.DoEvents();
            var chart = p.View.Chart;
            Assert.NotEqual(0d, chart.XOffset);
            Assert.Equal(chart.ClientSize.Width / chart.DayWidth, (chart.RightDate - chart.LeftDate).TotalDays, 6);
        }
        finally { p.Form.Dispose(); }
    }

    [Fact]
    public void SavedProjectLoadsIntoSecondView()
    {
        var p = CreateProject();
        string file = Path.Combine(Path.GetTempPath(), "gantt-tests.xml");
        try
        {
            p.View.SaveXml(file);
            var copy = CreateView();
            using (copy)
            {
                copy.LoadXml(file);
                Assert.Equal(new[] { "Phase 1", "Design", "Build", "Test" }, copy.Tasks.Select(t => t.Name).ToArray());
                Task build = copy.Tasks.Single(t => t.Name == "Build");
                Task test = copy.Tasks.Single(t => t.Name == "Test");
                Assert.Equal("Design", build.Predecessors.Single().PredecessorTask.Name);
                Assert.Equal(PredecessorType.FinishToStart, test.Predecessors.Single().PredecessorType);
                Assert.Equal(new[] { "Ann" }, copy.Resources.Select(r => r.Name).ToArray());
                Assert.Equal("Ann", build.ResourceNames);
                Assert.True(copy.Tasks.Single(t => t.Name == "Phase 1").Summary);
                Assert.Equal(p.Build.Start, build.Start);
                Assert.Equal(p.Test.Finish, test.Finish);
            }
        }
        finally { p.Form.Dispose(); File.Delete(file); }
    }

    // While the tasks are sorted, adding and removing a task keep the store order's NextID links
    // (the added task was linked after the task last in view, which cut Test out of the chain).
    [Fact]
    public void SortedTasksKeepStoreOrderLinks()
    {
        var p = CreateProject();
        try
        {
            var tasks = p.View.Tasks;
            tasks.ApplySort(TypeDescriptor.GetProperties(typeof(Task))["Name"], ListSortDirection.Descending);
            Assert.Equal(p.Build, tasks[tasks.Count - 1]);
            var deploy = new Task { Name = "Deploy", Mode = TaskMode.Automatic, Duration = 1 };
            tasks.Add(deploy);
            Assert.Equal(p.Test.ID, p.Build.NextID);
            Assert.Equal(deploy.ID, p.Test.NextID);
            tasks.Remove(p.Build);
            Assert.Equal(p.Test.ID, p.Design.NextID);
        }
        finally { p.Form.Dispose(); }
    }

    // Sorting with a comparer keeps the selected task selected on its new row (the row it had
    // before the sort was selected again, so the selection moved to another task).
    [Fact]
    public void SortingWithComparerKeepsSelectedTask()
    {
        var p = CreateProject();
        try
        {
            p.View.SelectedTaskIndex = 3;
            Assert.Same(p.Test, p.View.SelectedTask);
            p.View.SortTasks(new TaskComparer(TypeDescriptor.GetProperties(typeof(Task))["Name"], ListSortDirection.Descending));
            Assert.Equal(0, p.View.SelectedTaskIndex);
            Assert.Same(p.Test, p.View.SelectedTask);
        }
        finally { p.Form.Dispose(); }
    }

    // A filter on a custom field takes the column's type before it tests the project summary (the
    // summary's decimal was compared with the filter's text, which threw).
    [Fact]
    public void CustomFieldFilterTestsProjectSummaryWithColumnType()
    {
        var p = CreateProject();
        try
        {
            p.View.Columns.Add(new CustomFieldColumn { Name = "Cost", DataType = typeof(decimal), Visible = true });
            p.View.ShowProjectSummary = true;
            p.View.Project.ProjectSummary.SetFieldValue("Cost", 9m);
            p.Build.SetFieldValue("Cost", 7m);
            p.Design.SetFieldValue("Cost", 3m);
            var filter = new AdvancedFilter();
            filter.Conditions.Add(new ConditionTaskFilter { FilterField = FilterField.Custom, FilterFieldName = "Cost", TestOperator = new IsGreaterThanOperator(), FilterValue = "5" });
            p.View.ApplyFilter(filter);
            Assert.True(p.View.Project.ProjectSummary.IsFilterd);
            Assert.True(p.Build.IsFilterd);
            Assert.False(p.Design.IsFilterd);
        }
        finally { p.Form.Dispose(); }
    }

    // An empty working-time interval stays empty through XML (it was saved as a non-empty
    // 0:00-24:00 interval, which made every hour of a loaded project working time).
    [Fact]
    public void EmptyWorkingTimeIntervalStaysEmptyInXml()
    {
        var p = CreateProject();
        string file = Path.Combine(Path.GetTempPath(), "gantt-tests-times.xml");
        try
        {
            p.View.SaveXml(file);
            var copy = CreateView();
            using (copy)
            {
                copy.LoadXml(file);
                Assert.False(copy.DefaultWorkingTimes.Interval_2.Empty);
                Assert.True(copy.DefaultWorkingTimes.Interval_3.Empty);
                Assert.Equal(p.Design.Finish, copy.Tasks.Single(t => t.Name == "Design").Finish);
            }
        }
        finally { p.Form.Dispose(); File.Delete(file); }
    }

    // A custom field holding a colour comes back from XML.
    [Fact]
    public void ColorFieldValueSurvivesXml()
    {
        var p = CreateProject();
        string file = Path.Combine(Path.GetTempPath(), "gantt-tests-field.xml");
        try
        {
            p.Build.SetFieldValue("Tint", Color.Red);
            p.View.SaveXml(file);
            var copy = CreateView();
            using (copy)
            {
                copy.LoadXml(file);
                Assert.Equal(Color.Red, copy.Tasks.Single(t => t.Name == "Build").GetFieldValue("Tint", null));
            }
        }
        finally { p.Form.Dispose(); File.Delete(file); }
    }

    // A task column's format comes back from XML.
    [Fact]
    public void TaskColumnFormatSurvivesXml()
    {
        var p = CreateProject();
        string file = Path.Combine(Path.GetTempPath(), "gantt-tests-format.xml");
        try
        {
            p.View.Columns.OfType<TaskPropertyColumn>().Single(c => c.Property == TaskProperty.Start).Format = "yyyy-MM-dd";
            p.View.SaveXml(file);
            var copy = CreateView();
            using (copy)
            {
                copy.LoadXml(file);
                Assert.Equal("yyyy-MM-dd", copy.Columns.OfType<TaskPropertyColumn>().Single(c => c.Property == TaskProperty.Start).Format);
            }
        }
        finally { p.Form.Dispose(); File.Delete(file); }
    }

    // Custom calendars saved while there are none load back as none.
    [Fact]
    public void EmptyCustomCalendarsSaveAndLoad()
    {
        var p = CreateProject();
        string file = Path.Combine(Path.GetTempPath(), "gantt-tests-calendars.xml");
        try
        {
            Assert.Empty(p.View.CustomCalendars);
            p.View.CustomCalendars.SaveXml(file);
            p.View.CustomCalendars.LoadXml(file);
            Assert.Empty(p.View.CustomCalendars);
        }
        finally { p.Form.Dispose(); File.Delete(file); }
    }

    // A document that holds no custom calendars (here a saved project) is refused and leaves the
    // calendars as they were (they were cleared before a null reference was thrown).
    [Fact]
    public void LoadingAnotherDocumentKeepsCustomCalendars()
    {
        var p = CreateProject();
        string file = Path.Combine(Path.GetTempPath(), "gantt-tests-project.xml");
        try
        {
            p.View.CustomCalendars.Add(new CustomCalendar { Name = "Night shift" });
            p.View.SaveXml(file);
            Assert.Throws<System.Xml.XmlException>(() => p.View.CustomCalendars.LoadXml(file));
            Assert.Equal("Night shift", p.View.CustomCalendars.Single().Name);
        }
        finally { p.Form.Dispose(); File.Delete(file); }
    }
}

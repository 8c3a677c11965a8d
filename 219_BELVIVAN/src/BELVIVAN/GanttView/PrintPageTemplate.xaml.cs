/*
 * Builds one printed page of a Gantt report. The constructor binds the page to a ReportOptions
 * object and shows or hides the legend and view areas according to its PrintType.
 * UpdateLegendInfo, which the constructor does not call, fills the legend separately. It gives
 * each bar type a localized caption and a small sample image drawn from that type's bar style.
 * GetBarStyle supplies each style: the project's own style when one exists, otherwise a clone of
 * the preset.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BELVIVAN.Localization;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// PrintPageTemplate.xaml 的交互逻辑
    /// </summary>
    public partial class PrintPageTemplate : UserControl
    {
        #region ** ctor

        /// <summary>
        /// Private so that a page can only be created through the public constructor, which always
        /// supplies report options.
        /// </summary>
        private PrintPageTemplate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The isLastPage flag matters only for LegendLastPage. For General and LegendEveryPage
        /// only the legend's visibility is set, and ViewArea is left as declared in markup.
        /// </summary>
        public PrintPageTemplate(ReportOptions report, bool isLastPage = false)
            : this()
        {
            // Assigned before the visibility switch, so the template's bindings read header,
            // footer and legend settings from this report.
            DataContext = report;
            // Print types without a case here, such as Customer, leave both areas' visibility
            // untouched.
            switch (report.PrintType)
            {
                case PrintType.General:
                    LegendArea.Visibility = Visibility.Collapsed;
                    break;
                case PrintType.LegendEveryPage:
                    LegendArea.Visibility = Visibility.Visible;
                    break;
                case PrintType.LegendLastPage:
                    // With LegendLastPage the two areas swap: the last page shows only the legend,
                    // and every earlier page shows only the view.
                    LegendArea.Visibility = isLastPage ? Visibility.Visible : Visibility.Collapsed;
                    ViewArea.Visibility = isLastPage ? Visibility.Collapsed : Visibility.Visible;
                    break;
            }
        }
        #endregion

        #region ** internal methods

        internal void UpdateLegendInfo(RenvaLin view)
        {
            // Each caption is the localized bar-type name followed by a colon. The last argument
            // is the English text supplied with the resource keys.
            AutoTaskText.Text = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_AutoTask", "Auto Scheduled") + ":";
            ManualTaskText.Text = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_ManualTask", "Manually Scheduled") + ":";
            ProgressText.Text = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_Progress", "Progress Bar") + ":";
            SummaryProgressText.Text = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_SummaryProgress", "Summary Progress Bar") + ":";
            GroupTaskText.Text = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_GroupTask", "Group Task") + ":";
            SummaryTaskText.Text = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_SummaryTask", "Summary") + ":";
            ProjectSummaryText.Text = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_ProjectSummary", "Project Summary") + ":";
            MilestoneText.Text = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_Milestone", "Milestone") + ":";
            DeadlineText.Text = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_Deadline", "Deadline") + ":";
            DurationOnlyText.Text = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_DurationOnly", "Duration Only") + ":";
            DurationOnlyMilestoneText.Text = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_DurationOnlyMilestone", "Duration Only (Milestone)") + ":";
            StartOnlyText.Text = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_StartOnly", "Start Only") + ":";
            FinishOnlyText.Text = C1Localizer.GetString("BELVIVAN.GanttView", "EnumNames", "BarType_FinishOnly", "Finish Only") + ":";

            // Each sample gets the same 66 by 11 slot. Stretch.Fill squeezes whatever
            // Util.DrawPrintBarStyle renders into that slot, so all samples line up regardless of
            // their drawn size.
            Image autoTask = new Image() { Width = 66, Height = 11, Stretch = Stretch.Fill };
            Image manualTask = new Image() { Width = 66, Height = 11, Stretch = Stretch.Fill };
            Image progress = new Image() { Width = 66, Height = 11, Stretch = Stretch.Fill };
            Image summaryProgress = new Image() { Width = 66, Height = 11, Stretch = Stretch.Fill };
            Image groupTask = new Image() { Width = 66, Height = 11, Stretch = Stretch.Fill };
            Image summaryTask = new Image() { Width = 66, Height = 11, Stretch = Stretch.Fill };
            Image projectSummary = new Image() { Width = 66, Height = 11, Stretch = Stretch.Fill };
            Image milestone = new Image() { Width = 66, Height = 11, Stretch = Stretch.Fill };
            Image deadline = new Image() { Width = 66, Height = 11, Stretch = Stretch.Fill };
            Image durationOnly = new Image() { Width = 66, Height = 11, Stretch = Stretch.Fill };
            Image durationOnlyMilestone = new Image() { Width = 66, Height = 11, Stretch = Stretch.Fill };
            Image startOnly = new Image() { Width = 66, Height = 11, Stretch = Stretch.Fill };
            Image finishOnly = new Image() { Width = 66, Height = 11, Stretch = Stretch.Fill };

            // Styles are resolved per bar type at call time, so the legend reflects the project's
            // bar styles as they are when this method runs.
            autoTask.Source = Util.DrawPrintBarStyle(GetBarStyle(view, BarType.AutoTask));
            manualTask.Source = Util.DrawPrintBarStyle(GetBarStyle(view, BarType.ManualTask));
            progress.Source = Util.DrawPrintBarStyle(GetBarStyle(view, BarType.Progress));
            summaryProgress.Source = Util.DrawPrintBarStyle(GetBarStyle(view, BarType.SummaryProgress));
            groupTask.Source = Util.DrawPrintBarStyle(GetBarStyle(view, BarType.GroupTask));
            summaryTask.Source = Util.DrawPrintBarStyle(GetBarStyle(view, BarType.SummaryTask));
            projectSummary.Source = Util.DrawPrintBarStyle(GetBarStyle(view, BarType.ProjectSummary));
            milestone.Source = Util.DrawPrintBarStyle(GetBarStyle(view, BarType.Milestone));
            deadline.Source = Util.DrawPrintBarStyle(GetBarStyle(view, BarType.Deadline));
            durationOnly.Source = Util.DrawPrintBarStyle(GetBarStyle(view, BarType.DurationOnly));
            durationOnlyMilestone.Source = Util.DrawPrintBarStyle(GetBarStyle(view, BarType.DurationOnlyMilestone));
            startOnly.Source = Util.DrawPrintBarStyle(GetBarStyle(view, BarType.StartOnly));
            finishOnly.Source = Util.DrawPrintBarStyle(GetBarStyle(view, BarType.FinishOnly));

            // The images are appended to the panels, not swapped in. Calling UpdateLegendInfo a
            // second time on the same page leaves two images in each panel.
            AutoTaskImage.Children.Add(autoTask);
            ManualTaskImage.Children.Add(manualTask);
            ProgressImage.Children.Add(progress);
            SummaryProgressImage.Children.Add(summaryProgress);
            GroupTaskImage.Children.Add(groupTask);
            SummaryTaskImage.Children.Add(summaryTask);
            ProjectSummaryImage.Children.Add(projectSummary);
            MilestoneImage.Children.Add(milestone);
            DeadlineImage.Children.Add(deadline);
            DurationOnlyImage.Children.Add(durationOnly);
            DurationOnlyMilestoneImage.Children.Add(durationOnlyMilestone);
            StartOnlyImage.Children.Add(startOnly);
            FinishOnlyImage.Children.Add(finishOnly);

        }

        #endregion

        #region ** private methods

        /// <summary>
        /// Throws NullReferenceException if view or view.Project is null, because both are
        /// dereferenced without a check.
        /// </summary>
        private BarStyle GetBarStyle(RenvaLin view, BarType bt)
        {
            var s = view.Project.BarStyles.Search(bt);

            // A null result means the project defines no style for this bar type.
            if (s == null)
            {
                // Returns a clone of the preset style, not the preset object itself, so nothing
                // done with the returned style reaches the preset.
                s = (BarStyle)Preset.GetBarStyle(bt).Clone();
            }

            return s;
        }

        #endregion
    }
}

/*
 * Small notification shown while splitting a task. Register fills in the task name and split date,
 * or "None" when no subtask can be split at that date, and sizes the control to its text. The two
 * positioning methods set Margin only.
 */
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Localization;

namespace BELVIVAN.GanttView
{
    public partial class SplitTaskNotification : UserControl
    {
        private HitTestChartInfo _splitTaskInfo;

        public SplitTaskNotification()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Aligns to the top-left corner and shifts left by a third of the width set in Register.
        /// </summary>
        internal void Show()
        {
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Top;
            Margin = new Thickness(-(Width / 3), 36, 0, 0);
        }

        /// <summary>
        /// Centres the control horizontally on x and places it 20 units below y. The opposite
        /// margins are negated so the size stays unchanged. For example, x = 200 with Width 160
        /// gives a left margin of 120 and a right margin of -120.
        /// </summary>
        internal void UpdataNotificationLocat(double x, double y)
        {
            var newY = y + 20;
            var margin = x - Width / 2;
            Margin = new Thickness(margin, newY, -margin, -newY);
        }

        internal void Register(HitTestChartInfo splitTaskInfo)
        {
            _splitTaskInfo = splitTaskInfo;
            string none = C1Localizer.GetString("BELVIVAN.GanttView", "Common", "Common_None", "None", null);

            // A result of -1 from GetSubtaskToSplit means there is no split point at this date.
            bool ok = splitTaskInfo != null && splitTaskInfo.Task != null && splitTaskInfo.Task.GetSubtaskToSplit(splitTaskInfo.CurrentDate) > -1;

            SplitTaskName.Text = C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Text_SplitTask", "Split Task: ", null) + (ok ? splitTaskInfo.Task.Name : none);
            SplitTaskDate.Text = C1Localizer.GetString("BELVIVAN.GanttView", "Resources", "Text_ScheduleStart", "Scheduled Start: ", null) + (ok ? splitTaskInfo.CurrentDate.ToShortDateString() : none);
            // The width is based on the wider of the SplitTaskInfo and SplitTaskName texts, plus
            // 30 for padding. The SplitTaskInfo text is measured at SplitTaskName's font size.
            double size = Util.MeasureTextSize(this.SplitTaskInfo.Text, this.SplitTaskInfo.FontFamily, this.SplitTaskName.FontSize, this.SplitTaskInfo.FontWeight).Width;
            double size2 = Util.MeasureTextSize(SplitTaskName.Text, SplitTaskName.FontFamily, SplitTaskName.FontSize, SplitTaskName.FontWeight).Width;
            this.Width = (size > size2 ? size : size2) + 30;
        }
    }
}

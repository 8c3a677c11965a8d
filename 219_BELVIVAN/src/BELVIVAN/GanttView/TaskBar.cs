/*
 * Draws one Gantt task's visuals into a WPF Grid cell. The task's main bar is this Shape itself, a
 * plain rectangle painted with a bitmap from its bar style. The chart view supplies the
 * rectangles, styles and x positions, and each style's GDI+ bitmap is turned into an ImageBrush
 * fill. DrawTaskBar has to run before DrawProgressBar, because the progress bar is drawn only when
 * the main bar has a positive Width and is capped to that width. The _preFinish field holds the
 * right edge of the last segment drawn, so dotted connector lines can join the reflected segments.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using WinControls = System.Windows.Controls;
using WinDrawing = System.Drawing;
using WinMedia = System.Windows.Media;

using C1.GanttView;
using BELVIVAN.Grid;

namespace BELVIVAN.GanttView
{
    internal class TaskBar : Shape
    {
        /// <summary>
        /// Right edge x of the last drawn segment. -1 means nothing has been drawn yet, and in that
        /// case no connector line is drawn.
        /// </summary>
        private double _preFinish;
        private BaseTask _currentTask;
        /// <summary>
        /// Set once at construction. BarType.None makes DrawTaskBar draw nothing, which also leaves
        /// Width unset for DrawProgressBar.
        /// </summary>
        private BarType _currentBarType;

        internal TaskBar(BaseTask currentTask, bool hiddenToolTip)
        {
            _preFinish = -1;
            this.HorizontalAlignment = HorizontalAlignment.Left;
            this.VerticalAlignment = VerticalAlignment.Bottom;
            _currentTask = currentTask;
            _currentBarType = _currentTask.IdentifyBarType();
            Tag = currentTask;
            // When the tooltip is hidden, ToolTip is null, which also stops DrawReflectTasks from
            // giving its segments combined tooltips.
            ToolTip = hiddenToolTip ? null : currentTask.GetToolTip();
        }

        private void DrawTaskBar(GanttChartView chart, Rectangle task, BarStyle currentStyle, WinControls.Grid parent)
        {
            chart.DrawStyleText(parent, _currentTask, task, currentStyle);
            // The bitmap is disposed when the using block ends, so the image source is built
            // inside it.
            using (WinDrawing.Bitmap bit = currentStyle.DrawBarStyle((int)task.Width, (int)task.Height))
            {
                if (bit != null)
                {
                    WinMedia.ImageSource img = Util.ConverBitmapToBitmapImage(bit);
                    // Takes the wider of rectangle and image, so a wider rendered image is not
                    // clipped. For example, a rectangle 80 wide with an image 86 wide gives Width
                    // 86.
                    Width = Math.Max(task.Width, img.Width);
                    Height = task.Height;
                    Fill = new ImageBrush()
                    {
                        ImageSource = img
                    };
                }
            }
            Margin = task.Margin;
            // For example, a left margin of 120 and a Width of 86 give 206, where the first
            // connector line starts.
            _preFinish = task.Margin.Left + Width;
            // The Contains check means a repeated call does not add this shape to the grid twice.
            if (!parent.Children.Contains(this))
            {
                parent.Children.Add(this);
            }
        }

        /// <summary>
        /// Draws segments tasks[1] onward, because index 0 is the main bar already drawn on this
        /// shape. When barStyles is not null it is indexed in step with tasks.
        /// </summary>
        private void DrawReflectTasks(GanttChartView chart, Rectangle[] tasks, BarStyle[] barStyles, BarStyle currentStyle, WinControls.Grid parent)
        {
            // When this list is not empty, segment i reads toolTips[i - 1], so it must hold at
            // least tasks.Length - 1 entries.
            List<string> toolTips = GetReflectTaskToolTips();
            for (int i = 1; i < tasks.Length; i++)
            {
                BarStyle style = barStyles != null ? barStyles[i] : currentStyle;
                Rectangle rect = new Rectangle()
                {
                    Width = 0,
                    Height = style.BarHeight,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Bottom
                };
                // The rectangle starts at width 0 and the style inflates it by its shapes. That
                // inflated size is kept if the style renders no bitmap.
                style.InflateTaskRectangleByShapes(ref rect);
                using (WinDrawing.Bitmap bit = style.DrawBarStyle((int)tasks[i].Width, (int)tasks[i].Height))
                {
                    if (bit != null)
                    {
                        WinMedia.ImageSource img = Util.ConverBitmapToBitmapImage(bit);
                        rect.Width = tasks[i].Width;
                        rect.Height = tasks[i].Height;
                        rect.Fill = new ImageBrush()
                        {
                            ImageSource = img
                        };
                    }
                }
                rect.Tag = _currentTask;
                rect.Margin = tasks[i].Margin;
                // The combined tooltip is the task's tooltip, a blank line, then the matching
                // child's tooltip.
                if (toolTips.Count > 0 && ToolTip != null)
                {
                    rect.ToolTip = string.Format("{0}\r\n\r\n{1}", ToolTip, toolTips[i - 1]);
                }
                parent.Children.Add(rect);
                // Connector lines are drawn only when every segment shares currentStyle (barStyles
                // is null) and an earlier segment's right edge is known.
                if (_preFinish > -1 && barStyles == null)
                {
                    var connectedLine = new Line()
                    {
                        IsHitTestVisible = false,
                        StrokeThickness = 2,
                        StrokeDashCap = PenLineCap.Round,
                        StrokeDashArray = new DoubleCollection() { 0, 2 },
                        Stroke = new SolidColorBrush(style.BarColor),
                        X1 = _preFinish,
                        X2 = rect.Margin.Left,
                        Y1 = Math.Round(parent.Height - (parent.Height - rect.Height) / 2, MidpointRounding.AwayFromZero) - 1
                    };
                    connectedLine.Y2 = connectedLine.Y1;
                    parent.Children.Add(connectedLine);
                    // Moves the stored edge to this segment's right side, so the next line starts
                    // here.
                    _preFinish = rect.Margin.Left + rect.Width;
                }
            }
        }

        /// <summary>
        /// Collects tooltips only from direct outline children flagged to reflect on a group or
        /// summary, in outline order.
        /// </summary>
        private List<string> GetReflectTaskToolTips()
        {
            List<string> toolTips = new List<string>();
            foreach (BaseTask item in _currentTask.OutlineChildren)
            {
                if (item.ReflectOnGroup || item.ReflectOnSummary)
                {
                    toolTips.Add(item.GetToolTip());
                }
            }
            return toolTips;
        }

        internal void DrawTaskBar(GanttChartView chart, GridRow currentRow, WinControls.Grid parent)
        {
            if (_currentBarType != BarType.None)
            {
                BarStyle currentStyle = _currentTask.GetStyle(_currentBarType);
                BarStyle[] barStyles;
                // tasks[0] becomes this shape and the rest become separate rectangles, so the
                // returned array needs at least one element.
                Rectangle[] tasks = chart.GetTaskRects(currentRow, _currentTask, _currentBarType, currentStyle, out barStyles);
                DrawTaskBar(chart, tasks[0], currentStyle, parent);
                DrawReflectTasks(chart, tasks, barStyles, currentStyle, parent);
            }
        }

        internal void DrawProgressBar(GanttChartView chart, GridRow currentRow, WinControls.Grid parent)
        {
            // Width stays unset or zero unless DrawTaskBar drew a bitmap, so in that case no
            // progress bar is drawn.
            if (Width > 0)
            {
                switch (_currentBarType)
                {
                    case BarType.TaskWithBaselineProgress:
                    case BarType.OutlineWithBaselineProgress:
                    case BarType.TaskWithProgress:
                    case BarType.OutlineWithProgress:
                    case BarType.DurationOnly:
                    case BarType.DurationWithProgress:
                    case BarType.DurationWithBaselineProgress:
                        // Summary tasks use the SummaryProgress style and all other tasks use
                        // Progress.
                        BarType progressType = _currentTask.Summary ? BarType.SummaryProgress : BarType.Progress;
                        BarStyle progressStyle = _currentTask.GetStyle(progressType);
                        Rectangle progress = chart.GetTaskRect(currentRow, _currentTask, _currentBarType, progressStyle);
                        // MaxWidth keeps the progress fill from running past the main bar's width.
                        progress.MaxWidth = Width;
                        progress.Width = chart.GetProgressWidth(currentRow, _currentTask, _currentBarType);
                        using (WinDrawing.Bitmap bit = progressStyle.DrawBarStyle((int)progress.Width, (int)progress.Height))
                        {
                            if (bit != null)
                            {
                                WinMedia.ImageSource progressBar = Util.ConverBitmapToBitmapImage(bit);
                                progress.Fill = new ImageBrush()
                                {
                                    ImageSource = progressBar
                                };
                            }
                        }
                        progress.VerticalAlignment = VerticalAlignment.Bottom;
                        // Not hit-testable, so mouse input and tooltips reach the task bar
                        // underneath.
                        progress.IsHitTestVisible = false;
                        if (!parent.Children.Contains(progress))
                        {
                            parent.Children.Add(progress);
                        }
                        chart.DrawStyleText(parent, _currentTask, progress, progressStyle);
                        break;
                    default:
                        break;
                }
            }
        }

        internal void DrawDeadline(GanttChartView chart, WinControls.Grid parent)
        {
            // Deadline is nullable, and tasks without one get no marker.
            if (_currentTask.Deadline != null)
            {
                BarStyle styleDeadline = _currentTask.GetStyle(BarType.Deadline);
                int deadlineX = chart.GetDateX(_currentTask.Deadline.Value);
                Rectangle deadline = new Rectangle()
                {
                    Width = 0,
                    Height = styleDeadline.BarHeight,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Bottom
                };
                deadline.Tag = _currentTask;
                // The bitmap is requested at width 0, so the style's bitmap, when it has one, sets
                // the marker's width.
                using (WinDrawing.Bitmap bit = styleDeadline.DrawBarStyle((int)deadline.Width, (int)deadline.Height))
                {
                    WinMedia.ImageSource img = bit != null ? Util.ConverBitmapToBitmapImage(bit) : null;
                    // Moves the marker left by a third of the bitmap width, using integer
                    // division. For example, x 300 and a bitmap 12 wide give a margin of 296. With
                    // no bitmap the marker sits at x.
                    deadline.Margin = bit != null ? new Thickness(deadlineX - bit.Width / 3, 0, 0, 0) : new Thickness(deadlineX, 0, 0, 0);
                    if (img != null)
                    {
                        deadline.Width = img.Width;
                        deadline.Fill = new ImageBrush()
                        {
                            ImageSource = img
                        };
                    }
                    parent.Children.Add(deadline);
                    chart.DrawStyleText(parent, _currentTask, deadline, styleDeadline);
                }
            }
        }

        /// <summary>
        /// The geometry is an axis-aligned rectangle at the origin, Width by Height, with no
        /// rounded corners. The look comes entirely from the ImageBrush fill.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get
            {
                RectangleGeometry rg = new RectangleGeometry(new Rect(new Size(Width, Height)), 0, 0);
                return rg;
            }
        }
    }
}

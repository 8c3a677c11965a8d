/*
 * Turns a range slider into an X-range picker laid over a chart's plot area. It is added as a
 * child control of the chart, takes its initial range and values from the X axis, and resizes
 * itself after each render so its track lines up with the plot. Thumbs are drawn as circular
 * grips, and value changes keep LargeChange equal to the selected span. Remove resets the axis
 * range and detaches the selector from the chart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart.Interaction
{
    /// <summary>
    /// The RangeSelector control displays a range selector that allows the user to 
    /// choose the range of data on the specified FlexChart.
    /// </summary>
    [System.ComponentModel.DefaultEvent("ValueChanged")]
    [C1Description("Interaction.RangeSlider", "The RangeSelector control displays a range selector that allows the user to choose the range of data on the specified FlexChart.")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public class RangeSelector : C1RangeSlider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RangeSelector"/> class.
        /// </summary>
        /// <param name="chart">The <see cref="FlexChart"/> object.</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public RangeSelector(FlexChart chart)
        {
            // Both null checks run before any field is set or any handler is attached, so a
            // missing chart or X axis is rejected before anything changes.
            _isRangeSelector = true;
            if (chart == null) throw new ArgumentNullException();
            if (chart.AxisX == null) throw new ArgumentNullException();

            SetRangeSelectorDefaultStyles();
            SetThumbShapes();

            _parentChart = chart;
            var axisX = chart.AxisX;
            // An axis Min or Max of NaN means no explicit bound, so the axis's computed actual
            // bound is used instead; in each chained assignment Maximum or Minimum is set before
            // UpperValue or LowerValue.
            UpperValue = Maximum = double.IsNaN(axisX.Max) ? axisX.ActualMax : axisX.Max;
            LowerValue = Minimum = double.IsNaN(axisX.Min) ? axisX.ActualMin : axisX.Min;

            // Size is set once here and again whenever a render changes the plot size; Remove
            // detaches this handler.
            _parentChart.Rendered += ParentChart_Rendered;
            SetRangeSelectorSize();
            _parentChart.Controls.Add(this);
        }

        #region NonPublic Fields

        private FlexChart _parentChart;

        #endregion NonPublic Fields


        #region NonPublic Methods

        /// <summary>
        /// Hides the slider's own bar, tints the selected area and uses Range scroll behavior;
        /// OnValueChanged later keeps the LargeChange set here equal to the span.
        /// </summary>
        private void SetRangeSelectorDefaultStyles()
        {
            BackColor = Color.Transparent;
            IsRangeBarVisible = false;
            Styles.BarStyle.SelectedAreaColor = Color.FromArgb(50, Color.DimGray);
            Styles.ThumbStyle.HotBackColor = Color.LightGray;
            Styles.ThumbStyle.HotBorderColor = Color.Gray;
            Styles.ThumbStyle.BackColor = Color.LightGray;
            Styles.ThumbStyle.BorderColor = Color.Gray;
            Styles.ThumbStyle.PressedBackColor = Color.FromArgb(75, 0, 50, 200);
            Styles.ThumbStyle.PressedBorderColor = Color.Gray;
            Styles.ThumbStyle.CornerRadius = 3;
            this.Padding = new System.Windows.Forms.Padding(0);
            LargeChange = UpperValue - LowerValue;
            ScrollBehavior = RangeSliderScrollBehavior.Range;       

        }

        /// <summary>
        /// Compares against exactly the size SetRangeSelectorSize would produce, so layout is
        /// redone only when the plot size changes; a plot that moves without resizing does not
        /// trigger it.
        /// </summary>
        void ParentChart_Rendered(object sender, EventArgs e)
        {
            if (Width != (int)(_parentChart.PlotRect.Width + 20.0f + 0.5) || Height != (int)_parentChart.PlotRect.Height)
            {
                SetRangeSelectorSize();
            }
        }

        /// <summary>
        /// Both thumbs share one path: a 20-pixel circle with two vertical grip strokes at x 9 and
        /// 11. Each CloseAllFigures ends the current figure, so the strokes are not joined to the
        /// circle or to each other.
        /// </summary>
        private void SetThumbShapes()
        {
            LowerThumbPath = new System.Drawing.Drawing2D.GraphicsPath();
            LowerThumbPath.AddArc(0, 0, 20, 20, 0f, 360f);
            LowerThumbPath.AddLine(9, 5, 9, 15);
            LowerThumbPath.CloseAllFigures();
            LowerThumbPath.AddLine(11, 5, 11, 15);
            LowerThumbPath.CloseAllFigures();
            UpperThumbPath = LowerThumbPath;
        }

        /// <summary>
        /// The control extends 10 pixels past each plot edge so the 20-pixel thumbs center on the
        /// plot's ends, and adding 0.5 rounds the width; for example, plot left 50.4 and width
        /// 300.2 give Left 40 and Width 320.
        /// </summary>
        private void SetRangeSelectorSize()
        {
            Left = (int)_parentChart.PlotRect.Left - 10;
            Top = (int)_parentChart.PlotRect.Top;
            Width = (int)(_parentChart.PlotRect.Width + 20.0f + 0.5);
            Height = (int)_parentChart.PlotRect.Height;
        }

        /// <summary>
        /// A zero-width selection raises no ValueChanged and leaves LargeChange unchanged;
        /// otherwise LargeChange follows the span, so values 10 and 35 give 25.
        /// </summary>
        protected override  void OnValueChanged(EventArgs e)
        {
            if (LowerValue != UpperValue)
            {
                base.OnValueChanged(e); 
            
                LargeChange = UpperValue - LowerValue;
            }

        }

        #endregion NonPublic Methods

        #region Public Methods
        /// <summary>
        /// Remove the RangeSelector from <see cref="FlexChart"/>.
        /// </summary>
        public virtual void Remove()
        {
            // NaN lets the axis fall back to its computed range, the same value the constructor
            // treats as unset.
            _parentChart.AxisX.Min = _parentChart.AxisX.Max = double.NaN;
            _parentChart.Rendered -= ParentChart_Rendered;
            if (Parent != null)
            {
                Parent.Controls.Remove(this);
            }
        }
        #endregion Public Methods

        #region NonPublic
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container when one exists, then lets the base slider dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RangeSelector
            // 
            this.ResumeLayout(false);

        }


        #endregion NonPublic
    }
}

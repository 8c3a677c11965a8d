using C1.Win.Chart;
using C1.Win.SplitContainer;

namespace GardeRel.Controls.PreviewPrimitives
{
    partial class C1ChartPrimitive
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(C1ChartPrimitive));
            var elementSize1 = new C1.Chart.ElementSize();
            this.cscContainer = new C1.Win.SplitContainer.C1SplitContainer();
            this.cspChart2D = new C1.Win.SplitContainer.C1SplitterPanel();
            this.ccChart2D = new C1.Win.Chart.FlexChart();
            this.cspChart3D = new C1.Win.SplitContainer.C1SplitterPanel();
            this.ccChart3D = new C1.Win.Chart.FlexPie();
            ((System.ComponentModel.ISupportInitialize)(this.cscContainer)).BeginInit();
            this.cscContainer.SuspendLayout();
            this.cspChart2D.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ccChart2D)).BeginInit();
            this.cspChart3D.SuspendLayout();
            this.SuspendLayout();
            // 
            // cscContainer
            // 
            this.cscContainer.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.cscContainer.CollapsingCueColor = System.Drawing.Color.FromArgb(((int)(((byte)(133)))), ((int)(((byte)(133)))), ((int)(((byte)(150)))));
            this.cscContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cscContainer.Location = new System.Drawing.Point(0, 0);
            this.cscContainer.Name = "cscContainer";
            this.cscContainer.Panels.Add(this.cspChart2D);
            this.cscContainer.Panels.Add(this.cspChart3D);
            this.cscContainer.Size = new System.Drawing.Size(621, 557);
            this.cscContainer.TabIndex = 0;
            // 
            // cspChart2D
            // 
            this.cspChart2D.Controls.Add(this.ccChart2D);
            this.cspChart2D.Dock = C1.Win.SplitContainer.PanelDockStyle.Left;
            this.cspChart2D.Height = 557;
            this.cspChart2D.Location = new System.Drawing.Point(0, 0);
            this.cspChart2D.Name = "cspChart2D";
            this.cspChart2D.Size = new System.Drawing.Size(308, 557);
            this.cspChart2D.TabIndex = 0;
            this.cspChart2D.Width = 308;
            // 
            // ccChart2D
            // 
            this.ccChart2D.AnimationLoad.Direction = C1.Chart.AnimationDirection.Default;
            this.ccChart2D.AnimationLoad.Duration = 400;
            this.ccChart2D.AnimationLoad.Easing = C1.Chart.Easing.Swing;
            this.ccChart2D.AnimationLoad.Type = C1.Chart.AnimationType.ByGroup;
            this.ccChart2D.AnimationSettings = C1.Chart.AnimationSettings.None;
            this.ccChart2D.AnimationUpdate.Duration = 400;
            this.ccChart2D.AnimationUpdate.Easing = C1.Chart.Easing.Swing;
            this.ccChart2D.AnimationUpdate.Type = C1.Chart.AnimationType.ByGroup;
            this.ccChart2D.AxisX.Chart = this.ccChart2D;
            this.ccChart2D.AxisX.DataSource = null;
            this.ccChart2D.AxisX.GroupProvider = null;
            this.ccChart2D.AxisX.GroupSeparator = C1.Chart.AxisGroupSeparator.None;
            this.ccChart2D.AxisX.GroupTitleAlignment = C1.Chart.AxisLabelAlignment.Near;
            this.ccChart2D.AxisX.GroupVisibilityLevel = 0;
            this.ccChart2D.AxisX.LabelMax = false;
            this.ccChart2D.AxisX.LabelMin = false;
            this.ccChart2D.AxisX.PlotAreaName = null;
            this.ccChart2D.AxisX.TimeUnit = C1.Chart.TimeUnits.None;
            this.ccChart2D.AxisY.Chart = this.ccChart2D;
            this.ccChart2D.AxisY.DataSource = null;
            this.ccChart2D.AxisY.GroupProvider = null;
            this.ccChart2D.AxisY.GroupSeparator = C1.Chart.AxisGroupSeparator.None;
            this.ccChart2D.AxisY.GroupTitleAlignment = C1.Chart.AxisLabelAlignment.Near;
            this.ccChart2D.AxisY.GroupVisibilityLevel = 0;
            this.ccChart2D.AxisY.LabelMax = false;
            this.ccChart2D.AxisY.LabelMin = false;
            this.ccChart2D.AxisY.PlotAreaName = null;
            this.ccChart2D.AxisY.TimeUnit = C1.Chart.TimeUnits.None;
            this.ccChart2D.Binding = null;
            this.ccChart2D.BindingX = null;
            this.ccChart2D.DataLabel.Angle = 0;
            this.ccChart2D.DataLabel.Border = false;
            this.ccChart2D.DataLabel.ConnectingLine = false;
            this.ccChart2D.DataLabel.Content = null;
            this.ccChart2D.DataLabel.ContentOptions = C1.Chart.ContentOptions.Both;
            this.ccChart2D.DataLabel.MaxAutoLabels = 100;
            this.ccChart2D.DataLabel.MaxLines = 0;
            this.ccChart2D.DataLabel.MaxWidth = 0;
            this.ccChart2D.DataLabel.Offset = 0;
            this.ccChart2D.DataLabel.Overlapping = C1.Chart.LabelOverlapping.MoveHorizontal;
            this.ccChart2D.DataLabel.OverlappingOptions = C1.Chart.LabelOverlappingOptions.Auto;
            this.ccChart2D.DataLabel.Position = C1.Chart.LabelPosition.None;
            this.ccChart2D.DataMember = null;
            this.ccChart2D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccChart2D.Footer.Content = null;
            this.ccChart2D.Header.Content = null;
            this.ccChart2D.Legend.ItemMaxWidth = 0;
            this.ccChart2D.Legend.Orientation = C1.Chart.Orientation.Auto;
            this.ccChart2D.Legend.Position = C1.Chart.Position.Right;
            this.ccChart2D.Legend.Reversed = false;
            this.ccChart2D.Legend.ScrollBars = C1.Chart.LegendScrollBars.Never;
            this.ccChart2D.Legend.TextWrapping = C1.Chart.TextWrapping.Wrap;
            this.ccChart2D.Legend.Title = null;
            this.ccChart2D.Location = new System.Drawing.Point(0, 0);
            this.ccChart2D.Margin = new System.Windows.Forms.Padding(10);
            this.ccChart2D.Name = "ccChart2D";
            elementSize1.SizeType = C1.Chart.ElementSizeType.Percentage;
            elementSize1.Value = 70D;
            this.ccChart2D.Options.ClusterSize = elementSize1;
            this.ccChart2D.PlotMargin = new System.Windows.Forms.Padding(0);
            this.ccChart2D.SelectedSeries = null;
            this.ccChart2D.SelectionStyle.StrokeColor = System.Drawing.Color.Red;
            this.ccChart2D.Size = new System.Drawing.Size(308, 557);
            this.ccChart2D.TabIndex = 0;
            this.ccChart2D.ToolTip.Content = "";
            // 
            // cspChart3D
            // 
            this.cspChart3D.Controls.Add(this.ccChart3D);
            this.cspChart3D.Height = 557;
            this.cspChart3D.Location = new System.Drawing.Point(312, 0);
            this.cspChart3D.Name = "cspChart3D";
            this.cspChart3D.Size = new System.Drawing.Size(309, 557);
            this.cspChart3D.TabIndex = 1;
            // 
            // ccChart3D
            // 
            this.ccChart3D.AnimationLoad.Attributes = C1.Chart.SliceAttribute.Value;
            this.ccChart3D.AnimationLoad.Duration = 400;
            this.ccChart3D.AnimationLoad.Easing = C1.Chart.Easing.Swing;
            this.ccChart3D.AnimationLoad.Type = C1.Chart.AnimationType.ByGroup;
            this.ccChart3D.AnimationSettings = C1.Chart.AnimationSettings.None;
            this.ccChart3D.AnimationUpdate.Duration = 400;
            this.ccChart3D.AnimationUpdate.Easing = C1.Chart.Easing.Swing;
            this.ccChart3D.AnimationUpdate.Type = C1.Chart.AnimationType.ByGroup;
            this.ccChart3D.DataLabel.Border = false;
            this.ccChart3D.DataLabel.ConnectingLine = false;
            this.ccChart3D.DataLabel.Content = null;
            this.ccChart3D.DataLabel.Offset = 0;
            this.ccChart3D.DataLabel.Overlapping = C1.Chart.PieLabelOverlapping.None;
            this.ccChart3D.DataLabel.Position = C1.Chart.PieLabelPosition.None;
            this.ccChart3D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ccChart3D.Legend.ItemMaxWidth = 0;
            this.ccChart3D.Legend.Orientation = C1.Chart.Orientation.Auto;
            this.ccChart3D.Legend.Position = C1.Chart.Position.Right;
            this.ccChart3D.Legend.Reversed = false;
            this.ccChart3D.Legend.ScrollBars = C1.Chart.LegendScrollBars.Never;
            this.ccChart3D.Legend.TextWrapping = C1.Chart.TextWrapping.Wrap;
            this.ccChart3D.Legend.Title = null;
            this.ccChart3D.Location = new System.Drawing.Point(0, 0);
            this.ccChart3D.Name = "ccChart3D";
            this.ccChart3D.SelectionStyle.StrokeColor = System.Drawing.Color.Red;
            this.ccChart3D.Size = new System.Drawing.Size(309, 557);
            this.ccChart3D.TabIndex = 0;
            this.ccChart3D.Titles = null;
            this.ccChart3D.ToolTip.Content = "";
            // 
            // C1ChartPrimitive
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.cscContainer);
            this.Name = "C1ChartPrimitive";
            this.Size = new System.Drawing.Size(621, 557);
            ((System.ComponentModel.ISupportInitialize)(this.cscContainer)).EndInit();
            this.cscContainer.ResumeLayout(false);
            this.cspChart2D.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ccChart2D)).EndInit();
            this.cspChart3D.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private C1SplitContainer cscContainer;
        private C1SplitterPanel cspChart2D;
        private C1SplitterPanel cspChart3D;
        private FlexChart ccChart2D;
        private FlexPie ccChart3D;
    }
}

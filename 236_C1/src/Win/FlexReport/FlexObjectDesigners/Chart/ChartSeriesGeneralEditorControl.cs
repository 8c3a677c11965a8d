/*
 * Edits a chart data series' label and the expressions for its data values. The chart group passed
 * with the series to SetSeries decides how many values the series has and what they are called.
 * GetValueLabels maps 2D chart types to one to four names, and 3D XYZ plots with XYZ data layout
 * to three names; any other 3D group gets a single Value, and other group types get null.
 * InternalUpdateUI appends values until DataValues has at least that many, shows one label and
 * expression editor per name, and hides the rest of the four slots. InternalApplyChanges writes
 * back either the label or one value expression, chosen by sender, and a changed label rebuilds
 * the script names and raises SeriesLabelChanged.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.FlexReport.Chart;
using SmartAssembly.Attributes;
using System.Text;
using System.ComponentModel;
using C1.Win.FlexReport.FlexDesigner;
using System.Drawing;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    /// <summary>
    /// Represents the editor control for ChartDataSeries.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    internal partial class ChartSeriesGeneralEditorControl : ChartEditorControl
    {
        /// <summary>
        /// Owning chart group; only its runtime type, chart type and 3D data layout are read, to
        /// choose the value names.
        /// </summary>
        private object _group;
        /// <summary>
        /// Series being edited; null disables the control, clears it, and turns applying changes
        /// into a no-op.
        /// </summary>
        private ChartDataSeries _series;

        #region ctor

        public ChartSeriesGeneralEditorControl()
        {
            InitializeComponent();
            Localization.StringsManager.LocalizeControl(typeof(C1.Win.FlexReport.FlexDesigner.Strings), this, typeof(ChartSeriesGeneralEditorControl));
            // Register event handlers
            txtLabel.Validating += OnEditorValueChanged;
            // Expression editors report on Validating, so an expression is applied once when focus
            // leaves the editor.
            expValue1.Validating += OnEditorValueChanged;
            expValue2.Validating += OnEditorValueChanged;
            expValue3.Validating += OnEditorValueChanged;
            expValue4.Validating += OnEditorValueChanged;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after the series label is changed through txtLabel, unless the control is
        /// updating.
        /// </summary>
        public event EventHandler<EventArgs> SeriesLabelChanged;

        private void OnSeriesLabelChanged()
        {
            // While Updating is set, script names are not rebuilt and the event is not raised.
            if (Updating)
                return;

            UpdateScriptNames();

            var handler = SeriesLabelChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// <see cref="IFlexObjectDesignerEditor.Init"/>
        /// </summary>
        public override void Init(IServiceProvider provider)
        {
            base.Init(provider);
            Tooltip.SetToolTip(txtLabel, C1.Win.FlexReport.FlexDesigner.Strings.FieldDesigners.ChartField.SeriesGeneralEditor.ToolTip_TextLabel);
            // Every expression editor receives the same service provider as this control.
            expValue1.Init(provider);
            expValue2.Init(provider);
            expValue3.Init(provider);
            expValue4.Init(provider);
        }

        /// <summary>
        /// ChartDataSeries ref
        /// </summary>
        public void SetSeries(object group, ChartDataSeries series)
        {
            _group = group;
            _series = series;
            UpdateUI(false);
        }

        #region Overrides

        /// <summary>
        /// Update the UI of the editor and its child controls.
        /// </summary>
        protected override void InternalUpdateUI(bool refreshData)
        {
            base.InternalUpdateUI(refreshData);

            if (_series == null)
            {
                Enabled = false;

                txtLabel.Text = "";
                // A value count of 0 hides and empties all four slots; the null labels array is
                // never indexed because no slot has a value.
                UpdateValueEditor(lblValue1, expValue1, 0, 0, null);
                UpdateValueEditor(lblValue2, expValue2, 1, 0, null);
                UpdateValueEditor(lblValue3, expValue3, 2, 0, null);
                UpdateValueEditor(lblValue4, expValue4, 3, 0, null);
                return;
            }

            Enabled = true;

            txtLabel.Text = _series.Label;

            var labels = GetValueLabels();
            // Example: a Bubble group gives 3 names, so a series holding one value gets two new
            // values appended before the editors read DataValues[0..2]. Values beyond the count
            // are kept, only hidden.
            var valueLength = labels == null ? 0 : labels.Length;

            // sync value count between control and data series
            for (var i = _series.DataValues.Count; i < valueLength; i++)
                _series.DataValues.AddNewValue();

            // update value editors
            UpdateValueEditor(lblValue1, expValue1, 0, valueLength, labels);
            UpdateValueEditor(lblValue2, expValue2, 1, valueLength, labels);
            UpdateValueEditor(lblValue3, expValue3, 2, valueLength, labels);
            UpdateValueEditor(lblValue4, expValue4, 3, valueLength, labels);
        }

        protected override void InternalApplyChanges(object sender)
        {
            base.InternalApplyChanges(sender);

            if (_series == null)
                return;

            if (sender == txtLabel)
            {
                var text = txtLabel.Text;
                // Compared first so retyping the same label neither reassigns it nor raises the
                // event.
                if (_series.Label != text)
                {
                    _series.Label = txtLabel.Text;
                    OnSeriesLabelChanged();
                }
            }
            else if (sender == expValue1)
            {
                // A hidden editor belongs to a slot beyond the value count, so this check keeps it
                // from writing to an index that DataValues may lack.
                if (expValue1.Visible)
                    _series.DataValues[0].ValueExpression = expValue1.Expression;
            }
            else if (sender == expValue2)
            {
                if (expValue2.Visible)
                    _series.DataValues[1].ValueExpression = expValue2.Expression;
            }
            else if (sender == expValue3)
            {
                if (expValue3.Visible)
                    _series.DataValues[2].ValueExpression = expValue3.Expression;
            }
            else if (sender == expValue4)
            {
                if (expValue4.Visible)
                    _series.DataValues[3].ValueExpression = expValue4.Expression;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Shows slot valueIndex only when valueIndex &lt; valueLength. Example: with labels {High,
        /// Low}, slot 1 shows "Low:" and the expression of DataValues[1], while slot 2 is hidden
        /// with an empty label and expression.
        /// </summary>
        private void UpdateValueEditor(Label label, ExpressionEditorControl editor, int valueIndex, int valueLength, string[] valueLabels)
        {
            var hasValue = valueLength > valueIndex;
            label.Visible = editor.Visible = hasValue;

            label.Text = hasValue ? valueLabels[valueIndex] + ":" : "";
            editor.Expression = hasValue ? _series.DataValues[valueIndex].ValueExpression : "";

            if (hasValue)
                UpdateScriptName(editor, valueLabels[valueIndex]);
        }

        /// <summary>
        /// Rebuilds script names after a label change for the slots the current names cover;
        /// nothing happens when the group yields no names.
        /// </summary>
        private void UpdateScriptNames()
        {
            var labels = GetValueLabels();

            if (labels == null)
                return;

            var length = labels.Length;

            if (length > 0)
                UpdateScriptName(expValue1, labels[0]);

            if (length > 1)
                UpdateScriptName(expValue2, labels[1]);

            if (length > 2)
                UpdateScriptName(expValue3, labels[2]);

            if (length > 3)
                UpdateScriptName(expValue4, labels[3]);
        }

        /// <summary>
        /// Builds "SeriesValue (label.valueName)", or "SeriesValue (valueName)" when the series
        /// label is null or empty; for example, label Sales and value Y give "SeriesValue
        /// (Sales.Y)". It reads _series and is only reached while a series is set.
        /// </summary>
        private void UpdateScriptName(ExpressionEditorControl editor, string valueLabel)
        {
            var builder = new StringBuilder("SeriesValue");
            builder.Append(" (");

            if (!String.IsNullOrEmpty(_series.Label))
                builder.Append(_series.Label + ".");
            builder.Append(valueLabel);

            builder.Append(")");
            editor.ScriptName = builder.ToString();
        }

        /// <summary>
        /// Returns names in slot order; null when the group is neither a 2D nor a 3D chart group.
        /// </summary>
        private string[] GetValueLabels()
        {
            var chart2D = _group as Chart2DGroup;

            if (chart2D != null)
            {
                switch (chart2D.ChartType)
                {
                    case Chart2DType.XYPlot:
                        return new[] { "X", "Y" };

                    case Chart2DType.HiLo:
                        return new[] { "High", "Low" };

                    case Chart2DType.Gantt:
                        return new[] { "Start", "Finish" };

                    case Chart2DType.Polar:
                        return new[] { "Angle", "Radius" };

                    case Chart2DType.Bubble:
                        return new[] { "X", "Y", "Size" };

                    // Both types share the same four names, which fill all four editor slots.
                    case Chart2DType.HiLoOpenClose:
                    case Chart2DType.Candle:
                        return new[] { "High", "Low", "Open", "Close" };

                    default:
                        return new[] { "Value" };
                }
            }

            var chart3D = _group as Chart3DGroup;
            if (chart3D != null)
            {
                // Only an XYZ plot whose data layout is XYZ gets three coordinates; every other 3D
                // case has one value.
                return (chart3D.ChartType == Chart3DType.XYZPlot && chart3D.ChartData.Layout == Chart3DDataLayout.XYZ) ?
                    new[] { "X", "Y", "Z" } : new[] { "Value" };
            }

            return null;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    partial class ChartSeriesGeneralEditorControl
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.txtLabel = new System.Windows.Forms.TextBox();
            this.lblLabel = new System.Windows.Forms.Label();
            this.lblValue1 = new System.Windows.Forms.Label();
            this.lblValue2 = new System.Windows.Forms.Label();
            this.lblValue3 = new System.Windows.Forms.Label();
            this.lblValue4 = new System.Windows.Forms.Label();
            this.expValue4 = new C1.Win.FlexReport.FlexObjectDesigners.Chart.ExpressionEditorControl();
            this.expValue3 = new C1.Win.FlexReport.FlexObjectDesigners.Chart.ExpressionEditorControl();
            this.expValue2 = new C1.Win.FlexReport.FlexObjectDesigners.Chart.ExpressionEditorControl();
            this.expValue1 = new C1.Win.FlexReport.FlexObjectDesigners.Chart.ExpressionEditorControl();
            this.lblValues = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtLabel
            // 
            this.txtLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLabel.Location = new System.Drawing.Point(10, 25);
            this.txtLabel.Name = "txtLabel";
            this.txtLabel.Size = new System.Drawing.Size(414, 21);
            this.txtLabel.TabIndex = 1;
            // 
            // lblLabel
            // 
            this.lblLabel.AutoSize = true;
            this.lblLabel.Location = new System.Drawing.Point(8, 10);
            this.lblLabel.Name = "lblLabel";
            this.lblLabel.Size = new System.Drawing.Size(83, 12);
            this.lblLabel.TabIndex = 0;
            this.lblLabel.Text = "Series Label:";
            // 
            // lblValue1
            // 
            this.lblValue1.AutoSize = true;
            this.lblValue1.Location = new System.Drawing.Point(8, 94);
            this.lblValue1.Name = "lblValue1";
            this.lblValue1.Size = new System.Drawing.Size(47, 12);
            this.lblValue1.TabIndex = 3;
            this.lblValue1.Text = "Value1:";
            // 
            // lblValue2
            // 
            this.lblValue2.AutoSize = true;
            this.lblValue2.Location = new System.Drawing.Point(8, 144);
            this.lblValue2.Name = "lblValue2";
            this.lblValue2.Size = new System.Drawing.Size(47, 12);
            this.lblValue2.TabIndex = 5;
            this.lblValue2.Text = "Value2:";
            // 
            // lblValue3
            // 
            this.lblValue3.AutoSize = true;
            this.lblValue3.Location = new System.Drawing.Point(8, 195);
            this.lblValue3.Name = "lblValue3";
            this.lblValue3.Size = new System.Drawing.Size(47, 12);
            this.lblValue3.TabIndex = 7;
            this.lblValue3.Text = "Value3:";
            // 
            // lblValue4
            // 
            this.lblValue4.AutoSize = true;
            this.lblValue4.Location = new System.Drawing.Point(8, 246);
            this.lblValue4.Name = "lblValue4";
            this.lblValue4.Size = new System.Drawing.Size(47, 12);
            this.lblValue4.TabIndex = 9;
            this.lblValue4.Text = "Value4:";
            // 
            // expValue4
            // 
            this.expValue4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.expValue4.Location = new System.Drawing.Point(10, 261);
            this.expValue4.Name = "expValue4";
            this.expValue4.Size = new System.Drawing.Size(414, 22);
            this.expValue4.TabIndex = 10;
            // 
            // expValue3
            // 
            this.expValue3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.expValue3.Location = new System.Drawing.Point(10, 210);
            this.expValue3.Name = "expValue3";
            this.expValue3.Size = new System.Drawing.Size(414, 22);
            this.expValue3.TabIndex = 8;
            // 
            // expValue2
            // 
            this.expValue2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.expValue2.Location = new System.Drawing.Point(10, 159);
            this.expValue2.Name = "expValue2";
            this.expValue2.Size = new System.Drawing.Size(414, 22);
            this.expValue2.TabIndex = 6;
            // 
            // expValue1
            // 
            this.expValue1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.expValue1.Location = new System.Drawing.Point(10, 109);
            this.expValue1.Name = "expValue1";
            this.expValue1.Size = new System.Drawing.Size(414, 22);
            this.expValue1.TabIndex = 4;
            // 
            // lblValues
            // 
            this.lblValues.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblValues.BackColor = System.Drawing.SystemColors.Highlight;
            this.lblValues.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblValues.Location = new System.Drawing.Point(10, 59);
            this.lblValues.Name = "lblValues";
            this.lblValues.Size = new System.Drawing.Size(414, 25);
            this.lblValues.TabIndex = 2;
            this.lblValues.Text = "Values:";
            this.lblValues.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ChartSeriesGeneralEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblValues);
            this.Controls.Add(this.expValue4);
            this.Controls.Add(this.expValue3);
            this.Controls.Add(this.expValue2);
            this.Controls.Add(this.expValue1);
            this.Controls.Add(this.lblValue4);
            this.Controls.Add(this.lblValue3);
            this.Controls.Add(this.lblValue2);
            this.Controls.Add(this.lblValue1);
            this.Controls.Add(this.txtLabel);
            this.Controls.Add(this.lblLabel);
            this.Name = "ChartSeriesGeneralEditorControl";
            this.Size = new System.Drawing.Size(434, 300);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private TextBox txtLabel;
        private Label lblLabel;
        private Label lblValue1;
        private Label lblValue2;
        private Label lblValue3;
        private Label lblValue4;
        private ExpressionEditorControl expValue1;
        private ExpressionEditorControl expValue2;
        private ExpressionEditorControl expValue3;
        private ExpressionEditorControl expValue4;
        private Label lblValues;
    }
}

/*
 * Edits a chart series' label and the expressions of its data values. SetSeries stores the series
 * and its group. InternalUpdateUI then asks GetValueLabels how many values the chart type needs,
 * from one to four, adds missing entries to the series and shows one label and expression editor
 * per value. Edits are applied on each editor's Validating event, and InternalApplyChanges writes
 * only the field of the editor that raised it. A label change also rebuilds the editors' script
 * names, which combine the series label with the value's role, and raises SeriesLabelChanged.
 */
using System;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ChartSeriesGeneralEditorControl : ChartEditorControl
	{
		#region Fields

		/// <summary>
		/// A Chart2DGroup or Chart3DGroup decides the value roles; any other value makes
		/// GetValueLabels return null and hides all value editors.
		/// </summary>
		private object _group;
		private C1.Win.FlexReport.Chart.ChartDataSeries _series;

		#endregion

		#region Event "SeriesLabelChanged"

		/// <summary>
		/// Raised after the series label changed and the editors' script names were rebuilt; not
		/// raised while the control is updating.
		/// </summary>
		public event EventHandler<EventArgs> SeriesLabelChanged;

		private void OnSeriesLabelChanged()
		{
			// Skipped during updates, so loading the UI neither renames editors nor raises the
			// event.
			if (Updating) return;
			UpdateScriptNames();
			if (SeriesLabelChanged != null) SeriesLabelChanged(this, new EventArgs());
		}

		#endregion

		#region Constructor

		public ChartSeriesGeneralEditorControl()
		{
			InitializeComponent();

			// Localize

			C1.Win.Localization.StringsManager.LocalizeControl(
				typeof(Strings), this, typeof(ChartSeriesGeneralEditorControl));

			// Add event handlers

			txtLabel.Validating += new System.ComponentModel.CancelEventHandler(OnEditorValueChanged);
			expValue1.Validating += new System.ComponentModel.CancelEventHandler(OnEditorValueChanged);
			expValue2.Validating += new System.ComponentModel.CancelEventHandler(OnEditorValueChanged);
			expValue3.Validating += new System.ComponentModel.CancelEventHandler(OnEditorValueChanged);
			expValue4.Validating += new System.ComponentModel.CancelEventHandler(OnEditorValueChanged);
		}

		#endregion

		#region Initialization

		public override void Init(IServiceProvider provider)
		{
			base.Init(provider);

			// Initialize editors

			Tooltip.SetToolTip(txtLabel, Strings.FieldDesigners.ChartField.SeriesGeneralEditor.ToolTip_TextLabel);
			// Each expression editor gets the same service provider as this control.
			expValue1.Init(provider);
			expValue2.Init(provider);
			expValue3.Init(provider);
			expValue4.Init(provider);
		}

		#endregion

		#region UpdateUI/Apply

		public void SetSeries(object group, C1.Win.FlexReport.Chart.ChartDataSeries series)
		{
			_group = group;
			_series = series;
			UpdateUI(false);
		}

		protected override void InternalUpdateUI(bool refreshData)
		{
			base.InternalUpdateUI(refreshData);

			// No series

			if (_series == null)
			{
				// A value length of 0 hides and clears all four editors without touching the null
				// series.
				Enabled = false;
				txtLabel.Text = "";
				UpdateValueEditor(lblValue1, expValue1, 0, 0, null);
				UpdateValueEditor(lblValue2, expValue2, 1, 0, null);
				UpdateValueEditor(lblValue3, expValue3, 2, 0, null);
				UpdateValueEditor(lblValue4, expValue4, 3, 0, null);
				return;
			}

			// Update UI

			Enabled = true;
			txtLabel.Text = _series.Label;

			string[] valueLabels = GetValueLabels();
			int valueLength = (valueLabels != null) ? valueLabels.Length : 0;

			// Ensure the series has all needed values

			for (int i = _series.DataValues.Count; i < valueLength; i++)
			{
				_series.DataValues.AddNewValue();
			}

			// Update value editors

			UpdateValueEditor(lblValue1, expValue1, 0, valueLength, valueLabels);
			UpdateValueEditor(lblValue2, expValue2, 1, valueLength, valueLabels);
			UpdateValueEditor(lblValue3, expValue3, 2, valueLength, valueLabels);
			UpdateValueEditor(lblValue4, expValue4, 3, valueLength, valueLabels);
		}

		protected override void InternalApplyChanges(object sender)
		{
			base.InternalApplyChanges(sender);

			if (_series == null) return;

			// Series label

			if (sender == txtLabel)
			{
				// Unchanged text is ignored, so validating without edits neither sets the label
				// nor raises the event.
				if (_series.Label != txtLabel.Text)
				{
					_series.Label = txtLabel.Text;
					OnSeriesLabelChanged();
				}
			}

			// Value expressions

			else if (sender == expValue1)
			{
				// Hidden editors are skipped because their index may lie past the values the
				// current chart type needs.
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

		private void UpdateValueEditor(System.Windows.Forms.Label label, ExpressionEditorControl editor, int valueIndex, int valueLength, string[] valueLabels)
		{
			// Example: an XYPlot yields X and Y, so indexes 0 and 1 are shown as "X:" and "Y:",
			// while indexes 2 and 3 are hidden and emptied.
			bool valueUsed = (valueLength > valueIndex);

			// Visibility

			label.Visible = editor.Visible = valueUsed;

			// Value: signature, expression

			label.Text = valueUsed ? valueLabels[valueIndex] + ":" : "";
			editor.Expression = valueUsed ? _series.DataValues[valueIndex].ValueExpression : "";

			// Set Script name

			if (valueUsed) UpdateScriptName(editor, valueLabels[valueIndex]);
		}

		/// <summary>
		/// Rebuilds names only for editors in use; hidden editors keep whatever name they had.
		/// </summary>
		private void UpdateScriptNames()
		{
			string[] valueLabels = GetValueLabels();
			if (valueLabels == null) return;

			int valueLength = valueLabels.Length;
			if (valueLength > 0) UpdateScriptName(expValue1, valueLabels[0]);
			if (valueLength > 1) UpdateScriptName(expValue2, valueLabels[1]);
			if (valueLength > 2) UpdateScriptName(expValue3, valueLabels[2]);
			if (valueLength > 3) UpdateScriptName(expValue4, valueLabels[3]);
		}

		private void UpdateScriptName(ExpressionEditorControl editor, string valueLabel)
		{
			// Example: label Sales and role Y give "SeriesValue (Sales.Y)"; an empty or null label
			// gives "SeriesValue (Y)".
			System.Text.StringBuilder valueName = new System.Text.StringBuilder("SeriesValue");
			valueName.Append(" (");
			if (!string.IsNullOrEmpty(_series.Label)) valueName.Append(_series.Label + ".");
			valueName.Append(valueLabel);
			valueName.Append(")");
			editor.ScriptName = valueName.ToString();
		}

		/// <summary>
		/// Roles depend only on the chart type. XYPlot, HiLo, Gantt and Polar get two, Bubble
		/// three, HiLoOpenClose and Candle four, and other 2D types one named Value. 3D point
		/// charts with XYZ layout get X, Y and Z, and other 3D charts get Value. A new array is
		/// built on each call.
		/// </summary>
		private string[] GetValueLabels()
		{
			// 2D chart

			Chart2DGroup group2D = _group as Chart2DGroup;
			if (group2D != null)
			{
				switch (group2D.ChartType)
				{
					case Chart2DType.XYPlot: return new string[] { "X", "Y" };
					case Chart2DType.HiLo: return new string[] { "High", "Low" };
					case Chart2DType.Gantt: return new string[] { "Start", "Finish" };
					case Chart2DType.Polar: return new string[] { "Angle", "Radius" };
					case Chart2DType.Bubble: return new string[] { "X", "Y", "Size" };
					case Chart2DType.HiLoOpenClose:
					case Chart2DType.Candle: return new string[] { "High", "Low", "Open", "Close" };
					default: return new string[] { "Value" };
				}
			}

			// 3D chart

			Chart3DGroup group3D = _group as Chart3DGroup;
			if (group3D != null)
			{
				if ((group3D.ChartType == Chart3DType.Point) &&
					(group3D.ChartData.Layout == Chart3DDataLayout.XYZ))
					return new string[] { "X", "Y", "Z" };
				else
					return new string[] { "Value" };
			}

			return null;
		}

		#endregion

		#region Designer

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox txtLabel;
		private System.Windows.Forms.Label lblLabel;
		private System.Windows.Forms.Label lblValue1;
		private System.Windows.Forms.Label lblValue2;
		private System.Windows.Forms.Label lblValue3;
		private System.Windows.Forms.Label lblValue4;
		private ExpressionEditorControl expValue1;
		private ExpressionEditorControl expValue2;
		private ExpressionEditorControl expValue3;
		private ExpressionEditorControl expValue4;
		private System.Windows.Forms.Label lblValues;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The value label texts set here are replaced by UpdateValueEditor with the roles of the
		/// chart type.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtLabel = new System.Windows.Forms.TextBox();
			this.lblLabel = new System.Windows.Forms.Label();
			this.lblValue1 = new System.Windows.Forms.Label();
			this.lblValue2 = new System.Windows.Forms.Label();
			this.lblValue3 = new System.Windows.Forms.Label();
			this.lblValue4 = new System.Windows.Forms.Label();
			this.expValue4 = new ExpressionEditorControl();
			this.expValue3 = new ExpressionEditorControl();
			this.expValue2 = new ExpressionEditorControl();
			this.expValue1 = new ExpressionEditorControl();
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

		#endregion
	}
}

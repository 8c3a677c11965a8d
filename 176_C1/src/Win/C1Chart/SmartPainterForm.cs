/*
 * Hosts a SmartPainterEditorCtrl in a fixed dialog with OK, Cancel and Reset buttons for editing a
 * SmartPainterEngine's visual effects. The main constructor places the dialog next to the chart,
 * wires the engine, painter and control events, and saves the painter state as a string. Every
 * engine change repaints the chart and tells the designer context the component changed. On close,
 * Cancel reloads the saved state into the engine; the chart's changing_dt counter is raised in the
 * constructor and lowered in OnClosed, so each dialog must be closed to keep the pair balanced.
 */
namespace C1.Win.C1Chart
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using C1.Win.C1Chart.Designer;
	using C1.Util.Localization;
	using C1.Util.VisualEffects;

	internal class SmartPainterForm : Form, IDisposable
	{
		private C1Chart			_chart;
		private ITypeDescriptorContext	_context;
		private SmartPainterEngine		_spe;
		private string			_saved;
		private SmartPainterEditorCtrl ctrl;

		public SmartPainterForm(SmartPainterEngine sp, ITypeDescriptorContext context)
			: this(sp, context, null)
		{
		}
		public SmartPainterForm(SmartPainterEngine sp, C1Chart chart)
			: this(sp, null, chart)
		{
		}
		/// <summary>
		/// The chained constructor runs first, so a non-empty rect overrides the location computed
		/// from the chart; an empty rect keeps it. rect is only read.
		/// </summary>
		public SmartPainterForm(SmartPainterEngine sp, C1Chart chart, ref Rectangle rect)
			: this(sp, null, chart)
		{
			if (!rect.IsEmpty)
				this.Location = rect.Location;
		}

		/// <summary>
		/// The client height is the editor height plus 38, so the 2-pixel rounded line sits 2
		/// pixels below the editor and separates it from the button row at height minus 27.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// paint line
			GraphicsPath gp = GraphicsUtils.CreateRoundPath(
				new Rectangle(1, this.ClientSize.Height-36, this.ClientSize.Width-4, 2), 2);
			e.Graphics.DrawPath(SystemPens.ControlDark, gp);
			gp.Dispose();
		}

		public SmartPainterForm(SmartPainterEngine sp, ITypeDescriptorContext context, C1Chart chart)
		{
			this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point,
				((System.Byte)(0)));

			_context = context;
			_chart = chart;
			_spe = sp;

			ctrl = new SmartPainterEditorCtrl();
			ctrl.SmartPainterEngine = sp;
			this.Controls.Add(ctrl);

			// The extra 38 pixels reserve the strip for the separator line and the buttons.
			this.ClientSize = new Size(ctrl.Size.Width, ctrl.Height + 38);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Text = C1Localizer.GetString("Visual Effects");
			
			if (_chart != null)
			{
				Form form = _chart.FindForm();
				if (form != null)
				{
					// Converts the chart's top-right corner to screen coordinates; Manual start
					// position is needed, otherwise the form would ignore this DesktopLocation
					// when shown.
					Point p = form.PointToScreen(new Point(_chart.Right, _chart.Top));
					this.DesktopLocation = p;
					this.StartPosition = FormStartPosition.Manual;
					Utils.AdjustFormPosition(_chart, this);
				}
				// Only a chart can supply sample colors, so without one the editor keeps its own.
				ctrl.SampleColors = this.GetSampleColorsFromChart(_chart);
			}
			SmartPainter sptr = ctrl.SmartPainter;
			if (sptr != null)
			{
				sptr.FilterProperties += new FilterPropertiesEventHandler(this.sp_FilterProperties);
			}
			if (_spe != null)
				_spe.Changed += new EventHandler(sp_Changed);
			ctrl.SampleInfo += new SampleInfoEventHandler(this.sp_SampleInfo);
			ctrl.ElementInfo += new EventHandler(this.sp_ElementInfo);
			
			this.KeyPreview = true;
			// Raised only for a non-web chart; OnClosed lowers it under the same condition so the
			// two calls balance.
			if (_chart != null && !_chart.m_isWeb)
				_chart.changing_dt++;
			// Buttons sit at x 191, 271 and 351, each 70 wide with a 10-pixel gap, and end 5
			// pixels above the client bottom.
			Button b = new Button();
			b.Location = new Point(
				191,
				this.ClientSize.Height - 27);
			b.Size = new Size(70, 22);
			b.Text = "OK";
			b.DialogResult = DialogResult.OK;
			this.Controls.Add(b);
			Button c = new Button();
			c.Location = new Point(
				271,
				this.ClientSize.Height - 27);
			c.Size = new Size(70, 22);
			c.Text = C1Localizer.GetString("Cancel");
			c.DialogResult = DialogResult.Cancel;
			this.Controls.Add(c);
			Button r = new Button();
			r.Location = new Point(
				351,
				this.ClientSize.Height - 27);
			r.Size = new Size(70, 22);
			r.Text = C1Localizer.GetString("Reset");
			// Reset has no DialogResult, so clicking it does not close the dialog.
			r.Click+=new EventHandler(this.btnReset_Click);
			this.Controls.Add(r);
			
			this.AcceptButton=b;
			this.ShowInTaskbar = false;
			// The snapshot is taken after every handler is attached. It is the state Cancel
			// restores. It is taken only when the control exposes a painter.
			if (sptr != null)
				_saved = sptr.SaveToString();
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed (e);
			if (_chart != null && !_chart.m_isWeb)
				_chart.changing_dt--;
			// Restores only on Cancel and only when a snapshot was taken, reloading every setting
			// and calling the engine's NotifyChanges.
			if (this.DialogResult == DialogResult.Cancel && _saved != null)
			{
				_spe.LoadAllFromString(_saved);
				_spe.NotifyChanges();
			}
		}
		void IDisposable.Dispose()
		{
			// Detaches the handlers so the engine and the chart's visual effects no longer
			// reference this form after disposal.
			if (_chart != null)
			{
				VisualEffects ve = _chart.VisualEffects;
				if (ve != null)
				{
					ve.FilterProperties -= new FilterPropertiesEventHandler(this.sp_FilterProperties);
				} 
			}
			if (_spe != null)
				_spe.Changed -= new EventHandler(sp_Changed);
			base.Dispose ();
		}
		private void sp_Changed(object sender, EventArgs e)
		{
			// notify chart
			if (_chart != null)
				_chart.Invalidate();
			// notify context
			if (_context != null)
				_context.OnComponentChanged();
		}

		/// <summary>
		/// Fills e.Unused with property names the editor should hide. With a preset, GroupElements
		/// is always hidden and Rounding also for text presets; without one, names are hidden
		/// unless the chart has a matching group type. Example: a chart with only a Bar group hides
		/// GroupElements, Scalable and ScaleEffect but shows Rounding. With neither preset nor
		/// chart the list stays empty.
		/// </summary>
		private void sp_FilterProperties(object sender, FilterPropertiesEventArgs e)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			SmartPainter sptr = sender as SmartPainter;
			if (sptr != null && sptr.PresetName != null)
			{
				list.Add("GroupElements");
				if ((sptr.PresetName.EndsWith(".Text") || sptr.IsText))
					list.Add("Rounding");
			}
			else if (_chart != null)
			{
				if (!_chart.ChartGroups._hasType(Chart2DTypeEnum.Pie))
					list.Add("GroupElements");
				if (!_chart.ChartGroups._hasType(Chart2DTypeEnum.Bar) &&
					!_chart.ChartGroups._hasType(Chart2DTypeEnum.Gantt))

					list.Add("Rounding");
				if (!_chart.ChartGroups._hasType(Chart2DTypeEnum.Candle) &&
					!_chart.ChartGroups._hasType(Chart2DTypeEnum.HiLo) &&
					!_chart.ChartGroups._hasType(Chart2DTypeEnum.HiLoOpenClose) &&
					!_chart.ChartGroups._hasType(Chart2DTypeEnum.Polar) &&
					!_chart.ChartGroups._hasType(Chart2DTypeEnum.Radar) &&
					!_chart.ChartGroups._hasType(Chart2DTypeEnum.Step) &&
					!_chart.ChartGroups._hasType(Chart2DTypeEnum.XYPlot))
				{
					list.Add("Scalable");
					list.Add("ScaleEffect");
				}
			}
			
			e.Unused = (string[])list.ToArray(typeof(string));
		}

		private Color[] GetSampleColorsFromChart(C1Chart chart)
		{
			// Two passes: the first counts series over all groups to size the array, the second
			// fills it in the same order, so groups with 3 and 2 series give 5 colors, the first
			// group's first.
			int n = 0;
			foreach (ChartGroup group in chart.ChartGroups.ChartGroupsCollection)
			{
				n += group.ChartData.SeriesList.Count;
			}

			Color[] clrs = new Color[n];
			int k = 0;

			foreach (ChartGroup group in chart.ChartGroups.ChartGroupsCollection)
			{
				ChartDataSeriesCollection seriesHolder = group.ChartData.SeriesList;
				for(int j = 0, count = seriesHolder.Count; j < count; j++)
				{
					ChartDataSeries series = seriesHolder[j];
					switch (group.ChartType)
					{
						case Chart2DTypeEnum.XYPlot:
						case Chart2DTypeEnum.Polar:
						case Chart2DTypeEnum.Radar:
						case Chart2DTypeEnum.Bubble:
						case Chart2DTypeEnum.Step:
							// Symbol-based chart types take the symbol color; every other type
							// takes the fill's first color.
							clrs[k++] = series.SymbolStyle.Color;
							break;
						default:
							clrs[k++] = series.FillStyle.Color1;
							break;
					}
				}
			}
			return clrs;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			if (e.KeyCode == Keys.Escape)
				this.Close();
		}

		private void sp_ElementInfo(object sender, EventArgs e)
		{
			// The element name arrives as the sender; a null, empty or non-string sender resets
			// the title.
			string s = sender as string;
			if (s != null && s.Length > 0)
				this.Text = string.Format(C1Localizer.GetString("Visual Effects") + " - {0}", s);
			else
				this.Text = C1Localizer.GetString("Visual Effects");
		}

		private void sp_SampleInfo(object sender, SampleInfoEventArgs e)
		{
			if (_chart == null)
				return;
			// Only the four header and footer presets get sample values; any other preset leaves e
			// unchanged.
			switch (e.PresetName)
			{
				case "Header":
					e.Color = _chart.Header.Style.BackColor;
					break;
				case "Header.Text":
					e.Color = _chart.Header.Style.ForeColor;
					e.Font = _chart.Header.Style.Font;
					break;
				case "Footer":
					e.Color = _chart.Footer.Style.BackColor;
					break;
				case "Footer.Text":
					e.Color = _chart.Footer.Style.ForeColor;
					e.Font = _chart.Footer.Style.Font;
					break;
			}
		}

		private void btnReset_Click(object sender, EventArgs e)
		{
			// Requires both the user's confirmation and an engine; Reread refreshes the editor
			// after the reset. Cancel still reloads the snapshot taken on opening, when one was
			// taken, so closing with Cancel undoes a reset.
			if (MessageBox.Show(this, C1Localizer.GetString("Current settings will be lost. Continue?"),
				C1Localizer.GetString("Warning"),
				MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK &&
				_spe != null)
			{
				_spe.Reset();
				_spe.NotifyChanges();
				ctrl.Reread();
			}
		}
	}
}

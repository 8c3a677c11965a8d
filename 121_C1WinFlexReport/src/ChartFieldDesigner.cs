/*
 * Supplies the report designer's behaviour for a chart field. It draws a cached design-time image
 * of the chart, offers context commands and a double-click that open the data, chart-properties
 * and visual-effects editors, and reports whether the chart is data bound. Each editor runs inside
 * an undo snapshot that is pushed when the dialog returns OK and discarded otherwise. Nested
 * converters build a 2D or 3D WinForms chart from the field and copy edited settings back onto it,
 * scaling pixel sizes to twips. TweakDialog watches for the modal window that a chart opens, so
 * the designer theme and layout changes can be applied to it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Util.VisualEffects;
using C1.Win.C1Chart;
using C1.Win.C1Chart3D;
using C1.Win.Command;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexDesigner;
using C1.Win.FlexReport.FlexObjectDesigners;
using C1.Win.FlexReport.FlexObjectDesigners.Chart;
using C1.Win.Themes;
using DXGraphics = C1.Win.Document.Util.C1DXGraphics;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Designer for a ChartField, layered on FieldBaseDesigner; all editing goes through the owner
	/// designer's undo methods and host services.
	/// </summary>
	internal class ChartFieldDesigner : FieldBaseDesigner
	{
		/// <summary>
		/// Cached rendering of the chart, reused by DrawContent until a property change, a render
		/// to a zero-sized field, or a failed render leaves it null.
		/// </summary>
		private Image _image;

		public ChartFieldDesigner(C1FlexReportDesigner owner, ChartField field)
			: base(owner, field)
		{
			// Any property change on the field drops the cached image, so the next paint
			// re-renders the chart with the new settings.
			field.PropertyChanged += (s, e) =>
			{
				_image = null;
			};
		}

		public new ChartField Field
		{
			get { return (ChartField)base.Field; }
		}

		/// <summary>
		/// Builds three context commands (data source, chart properties, visual effects), each
		/// bound to a click handler that opens the matching editor under an undo snapshot.
		/// </summary>
		public override ContextActionCollection GetContextActions()
		{
			var actions = new ContextActionCollection();

			var cmdData = new CalviNix();
			cmdData.Text = Strings.FieldDesigners.ChartField.ContextMenu_DataSource;
			cmdData.Click += this.doData_Click;
			actions.Commands.Add(cmdData);

			var cmdProps = new CalviNix();
			cmdProps.Text = Strings.FieldDesigners.ChartField.ContextMenu_ChartProperties;
			cmdProps.Click += this.doProps_Click;
			actions.Commands.Add(cmdProps);

			var cmdEffects = new CalviNix();
			cmdEffects.Text = Strings.FieldDesigners.ChartField.ContextMenu_VisualEffects;
			cmdEffects.Click += this.doVisualEffects_Click;
			actions.Commands.Add(cmdEffects);

			return actions;
		}

		private void doData_Click(object sender, ClickEventArgs e)
		{
			DoDataEditor();
		}

		private void doProps_Click(object sender, ClickEventArgs e)
		{
			// The snapshot is taken before the dialog opens because the properties dialogs write
			// edits into the field live through ChartChanged; pushing it on OK makes those edits
			// undoable, and discarding it on cancel drops the snapshot.
			var undoState = _owner.Undo_CreateSavedState(true);
			// The field's visualization type picks the editor: ThreeD uses the C1Chart3D converter
			// and dialog, and every other value uses the 2D path.
			Boolean res = Field.VisualizationType == ChartVisualizationType.ThreeD
				? Show3DChartProperties() : Show2DChartProperties();

			if (res)
				_owner.Undo_PushSavedState(undoState, true);
			else
				_owner.Undo_DiscardSavedState(undoState, true);
		}

		private void doVisualEffects_Click(object sender, ClickEventArgs e)
		{
			// Same snapshot-then-push-or-discard pattern as the other editors; here the field is
			// only changed after the editor returns OK.
			var undoState = _owner.Undo_CreateSavedState(true);

			if (ShowVisualEffectsEditor())
				_owner.Undo_PushSavedState(undoState, true);
			else
				_owner.Undo_DiscardSavedState(undoState, true);
		}

		public override string Description
		{
			get
			{
				// An empty or null data source is shown with the default data-source text, so the
				// description always names one.
				var ds = Field.DataSource;
				if (String.IsNullOrEmpty(ds))
					ds = Strings.FieldDesigners.ChartField.DefaultDataSource;
				return String.Format(Strings.FieldDesigners.ChartField.DescriptionFmt, ds, Field.VisualizationType);
			}
		}

		public override Boolean IsDataBound
		{
			get
			{
				// For 2D charts, group 0 counts as bound when it has no unbound series; otherwise
				// the field is still bound if group 1 has no unbound series but has category,
				// series-group or value definitions. Example: group 0 with two unbound series and
				// an empty group 1 gives false.
				if (Field.VisualizationType == ChartVisualizationType.TwoD)
				{
					var group0 = Field.ChartGroups2D.Group0;
					var group1 = Field.ChartGroups2D.Group1;

					bool hasUnbound0 = group0.ChartData.UnboundSeriesList.Count > 0;
					bool hasUnbound1 = group1.ChartData.UnboundSeriesList.Count > 0;

					bool hasBound1 =
						group1.ChartData.CategoryGroups.Count > 0 ||
						group1.ChartData.SeriesGroups.Count > 0 ||
						group1.ChartData.SeriesValues.Count > 0;

					return !hasUnbound0 || (!hasUnbound1 && hasBound1);
				}

				// For 3D charts the field is bound exactly when group 0 holds no unbound data.
				return !Field.ChartGroups3D.Group0.ChartData.UnboundData.HasUnboundData();
			}
		}

		public override void DoDoubleClick()
		{
			DoDataEditor();
		}

		protected override void DrawContent(DXGraphics graphics, ref VisualDrawParams vdp)
		{
			// A field with zero or negative width or height draws nothing and clears the cache, so
			// a later resize forces a fresh render.
			if (Field.Width <= 0 || Field.Height <= 0)
			{
				_image = null;
				return;
			}

			Image image;

			if (_image != null)
			{
				image = _image;
			}
			else
			{
				// Rendering is done at the field's own width and height; any exception is drawn as
				// text inside the field instead of the chart, and nothing is cached, so the render
				// is tried again on the next paint.
				try
				{
					image = ChartRenderer.RenderDesignTimeImage(Field, Field.Width, Field.Height);
				}
				catch (Exception ex)
				{
					DrawException(graphics, vdp, ex);
					return;
				}

				_image = image;
			}

			// If the renderer returned null, nothing is drawn and the null stays cached, so the
			// next paint tries again.
			if (_image == null) return;

			// The image is stretched over the content bounds, using the same rectangle as both
			// target and clip.
			graphics.DrawImage(new Document.C1Image(image), vdp.ContentBoundsPx, vdp.ContentBoundsPx, Document.ImageAlign.StretchImage);
		}

		/// <summary>
		/// Lays out the full exception text, top-left aligned, in the report font, and clips
		/// drawing to the content bounds so long messages cannot spill outside the field.
		/// </summary>
		private void DrawException(DXGraphics graphics, VisualDrawParams vdp, Exception ex)
		{
			var textLayout = graphics.TextLayout;

			BuildTextLayout(graphics, textLayout, vdp.ContentBoundsPx.Width, vdp.ContentBoundsPx.Height,
				Document.AlignHorzEnum.Left, Document.AlignVertEnum.Top, Document.WritingMode.Horizontal,
				Field.ActualRightToLeft, true, 100, 0);

			string text = String.Format(Strings.FieldDesigners.ChartField.ExceptionOccurs, ex.ToString());
			textLayout.AddText(text, GetTextFormat(Field.ParentReport.Font, SystemColors.WindowText));

			using (graphics.SetClip(vdp.ContentBoundsPx))
			{
				textLayout.MeasureAndDraw(graphics, vdp.ContentBoundsPx.Left, vdp.ContentBoundsPx.Top);
			}
		}

		/// <summary>
		/// Opens the data editor under an undo snapshot; this is shared by the context command and
		/// double-click.
		/// </summary>
		private void DoDataEditor()
		{
			var undoState = _owner.Undo_CreateSavedState(true);

			if (ShowDataEditor())
				_owner.Undo_PushSavedState(undoState, true);
			else
				_owner.Undo_DiscardSavedState(undoState, true);
		}

		#region 2D/3D properties

		/// <summary>
		/// Converts the field to a 2D WinForms chart, prepares it for editing and returns true only
		/// for an OK dialog result; returns false at once when no chart can be built.
		/// </summary>
		internal Boolean Show2DChartProperties()
		{
			var converter = new Chart2DConverter();
			var chart = converter.ConvertToC1Chart(Field);
			if (chart == null) return false;

			var group0 = Field.ChartGroups2D.Group0;
			// Wizard settings recorded for a different chart type are reset to the group's current
			// type, so series defaults match the chart being edited.
			if (group0.WizardProps != null && group0.WizardProps.ChartType != group0.ChartType)
				group0.WizardProps.Reset(group0.ChartType);

			bool hasUnbound0 = group0.ChartData.UnboundSeriesList.Count > 0;

			//If there aren't unbound series, update it with sample data and wizard props
			if (!hasUnbound0)
				converter.AddSampleData(chart, group0.WizardProps);

			//Add event handler to handle property changes
			chart.ChartChanged += (s, e) =>
			{
				Field.BeginUpdate();
				converter.ConvertFromC1Chart(chart, Field);
				converter.SaveWizardProps(group0.WizardProps, chart);
				Field.EndUpdate(true);
			};

			// Window bounds are loaded under a per-dialog settings key and written back after the
			// dialog, so the dialog can reopen where it was left.
			var winState = new UiWindowState();
			var settings = _owner.HostServices.GetService(typeof(ISettingsPersisterService)) as ISettingsPersisterService;
			if (settings != null)
				settings.LoadObject("ChartField2DChartPropertiesState", winState);
			var pos = winState.Bounds;

			var result = DialogResult.No;
			var args = new TweakDialogActionArgs { HostServices = _owner.HostServices };
			using (new TweakDialog(_owner.FindForm(), args, this.TweakChart2DPropertiesDialogAction))
			{
			}

			if (settings != null)
			{
				winState.Bounds = pos;
				settings.SaveObject("ChartField2DChartPropertiesState", winState);
			}


			return (result == DialogResult.OK);
		}

		/// <summary>
		/// Runs when TweakDialog finds the modal window: it disables maximize and minimize, applies
		/// the designer theme to the whole tree, and themes tab pages added later.
		/// </summary>
		private void TweakChart2DPropertiesDialogAction(IntPtr handle, object args)
		{
			Control control = Control.FromHandle(handle);

			if (control is Form dialog)
			{
				dialog.MaximizeBox = false;
				dialog.MinimizeBox = false;
			}

			var tda = args as TweakDialogActionArgs;
			if (tda != null)
			{
				ApplyTheme(control, tda.HostServices);
			}

			// Only a direct child named tabControl1 is looked for; without it, or if it is not a
			// TabControl, nothing more is done.
			var tabControlResult = control.Controls.Find("tabControl1", false);
			if (tabControlResult.Length == 0) return;

			var tabControl = tabControlResult[0] as TabControl;
			if (tabControl == null) return;

			if (tda != null)
			{
				// Tab pages added after the dialog opens are themed on arrival; the name list
				// ensures each named control is themed only once even if re-added.
				List<string> tabNames = new List<string>();
				tabControl.ControlAdded += (s, e) =>
				{
					if (e.Control != null && !tabNames.Contains(e.Control.Name))
					{
						tabNames.Add(e.Control.Name);
						ApplyTheme(e.Control, tda.HostServices);
					}
				};
			}
		}

		/// <summary>
		/// 3D counterpart of the properties editor: the chart's own properties dialog is shown with
		/// the saved bounds, and the final bounds are written back whatever the result.
		/// </summary>
		internal Boolean Show3DChartProperties()
		{
			var converter = new Chart3DConverter();
			var chart = converter.ConvertToC1Chart3D(Field);
			if (chart == null) return false;

			//Add event handler to handle property changes
			chart.ChartChanged += (s, e) =>
			{
				Field.BeginUpdate();
				converter.ConvertFromC1Chart3D(chart, Field);
				Field.EndUpdate(true);
			};

			var winState = new UiWindowState();
			var settings = _owner.HostServices.GetService(typeof(ISettingsPersisterService)) as ISettingsPersisterService;
			if (settings != null)
				settings.LoadObject("ChartField3DChartPropertiesState", winState);
			var pos = winState.Bounds;

			DialogResult result;
			var args = new TweakDialogActionArgs { HostServices = _owner.HostServices };
			using (new TweakDialog(_owner.FindForm(), args, this.TweakChart3DPropertiesDialogAction))
			{
				result = chart.ShowProperties(ref pos);
			}

			if (settings != null)
			{
				winState.Bounds = pos;
				settings.SaveObject("ChartField3DChartPropertiesState", winState);
			}

			return (result == DialogResult.OK);
		}

		/// <summary>
		/// Same tweaks as the 2D dialog, but instead of theming new tabs it removes the tab page at
		/// index 1 of tabControl1, leaving the others.
		/// </summary>
		private void TweakChart3DPropertiesDialogAction(IntPtr handle, object args)
		{
			var ctrl = Control.FromHandle(handle);

			if (ctrl is Form dialog)
			{
				dialog.MaximizeBox = false;
				dialog.MinimizeBox = false;
			}

			var actionArgs = args as TweakDialogActionArgs;
			if (actionArgs != null)
			{
				ApplyTheme(ctrl, actionArgs.HostServices);
			}

			var tabControlResult = ctrl.Controls.Find("tabControl1", false);
			if (tabControlResult.Length == 0) return;

			var tabControl = tabControlResult[0] as TabControl;
			if (tabControl == null) return;

			tabControl.TabPages.RemoveAt(1);
		}
		#endregion

		#region Visual effects

		/// <summary>
		/// The visual-effects editor works on a 2D chart built from the field; unlike the
		/// properties editors, the field is only updated after the editor returns OK.
		/// </summary>
		internal Boolean ShowVisualEffectsEditor()
		{
			var converter = new Chart2DConverter();
			var chart = converter.ConvertToC1Chart(Field);
			if (chart == null) return false;

			var winState = new UiWindowState();
			var settings = this._owner.HostServices.GetService(typeof(ISettingsPersisterService)) as ISettingsPersisterService;
			if (settings != null)
				settings.LoadObject("ChartFieldVisualEffectsEditorState", winState);

			Form dialog = null;
			var pos = winState.Bounds;
			// When saved bounds exist, the chart is placed on a temporary form for the editor
			// call, and that form is disposed once the editor returns.
			if (!pos.IsEmpty)
			{
				dialog = new Form();
				dialog.Controls.Add(chart);
			}

			DialogResult result;
			var args = new TweakDialogActionArgs { HostServices = _owner.HostServices };
			using (new TweakDialog(_owner.FindForm(), args, this.TweakChartVisualEffectsDialogAction))
			{
				result = chart.ShowVisualEffectsEditor(ref pos);
			}

			if (dialog != null)
				dialog.Dispose();

			if (settings != null)
			{
				winState.Bounds = pos;
				settings.SaveObject("ChartFieldVisualEffectsEditorState", winState);
			}

			// On OK, every visual-effects style in the field is reset and reloaded from the
			// chart's serialized effects, inside an update block.
			if (result == DialogResult.OK)
			{
				Field.BeginUpdate();
				converter.ConvertVisualEffectsFromC1Chart(chart, Field);
				Field.EndUpdate(true);
			}

			return (result == DialogResult.OK);
		}

		/// <summary>
		/// The visual-effects editor only receives the theme; its window buttons and tabs are left
		/// as they are.
		/// </summary>
		private void TweakChartVisualEffectsDialogAction(IntPtr handle, object args)
		{
			var ctrl = Control.FromHandle(handle);

			var actionArgs = args as TweakDialogActionArgs;
			if (actionArgs != null)
			{
				ApplyTheme(ctrl, actionArgs.HostServices);
			}
		}
		#endregion

		#region Data editor

		/// <summary>
		/// Restores the editor's saved location and size, initialises it with the field and host
		/// services, and shows it modally; returns true only for OK.
		/// </summary>
		internal Boolean ShowDataEditor()
		{
			var dataEditor = new ChartFieldDataEditor();

			var settings = _owner.HostServices.GetService(typeof(ISettingsPersisterService)) as ISettingsPersisterService;
			if (settings != null)
			{
				var winState = new UiWindowState();
				settings.LoadObject("ChartFieldDataEditorState", winState);
				SetWindowLocation(dataEditor, winState.Bounds);
			}

			dataEditor.Init(Field, _owner.HostServices);
			DialogResult result = dataEditor.ShowDialog();

			// Location and size are saved after the dialog closes, whatever the result, so the
			// next open starts at the same place.
			if (settings != null)
			{
				var winState = new UiWindowState();
				winState.Bounds = new Rectangle(dataEditor.Location, dataEditor.Size);
				settings.SaveObject("ChartFieldDataEditorState", winState);
			}

			return (result == DialogResult.OK);
		}

		/// <summary>
		/// An empty saved rectangle leaves the form's default start position; otherwise the form is
		/// placed manually at the saved location and size.
		/// </summary>
		private static void SetWindowLocation(Form form, Rectangle rect)
		{
			if (rect.IsEmpty) return;
			form.StartPosition = FormStartPosition.Manual;
			form.Location = rect.Location;
			form.Size = rect.Size;
		}
		#endregion

		/// <summary>
		/// Does nothing when the control, host services or theme service is missing; otherwise
		/// applies the cached theme to the control and all its children.
		/// </summary>
		private static void ApplyTheme(Control control, FlexDesignerHostServices hostServices)
		{
			if (control == null || hostServices == null) return;

			var ts = hostServices.GetThemeService();
			if (ts == null) return;

			C1ThemeController.ApplyThemeToControlTree(control, ts.CachedTheme, null, false);
		}

		#region Converter helper classes

		/// <summary>
		/// Builds a WinForms 2D chart from a ChartField and copies the chart's edited settings
		/// back, scaling sizes from pixels to twips.
		/// </summary>
		class Chart2DConverter
		{
			/// <summary>
			/// Pixel values are multiplied by this factor when written to the field; for example, a
			/// line thickness of 2 pixels becomes 30 twips.
			/// </summary>
			private const Int32 TwipsPerPixel = 15;
			/// <summary>
			/// A serialized style holds VisualEffectsStyleParamsTotal comma-separated numbers; the
			/// first VisualEffectsStyleParamsInPreset are preset values, and the value at that
			/// index is the enabled flag.
			/// </summary>
			private const Int32 VisualEffectsStyleParamsInPreset = 9;
			private const Int32 VisualEffectsStyleParamsTotal = 20;

			internal C1.Win.C1Chart.C1Chart ConvertToC1Chart(ChartField field)
			{
				return ChartRenderer.BuildWinChart(field, ChartVisualizationType.TwoD) as C1.Win.C1Chart.C1Chart;
			}

			/// <summary>
			/// Copies group types and series, axes, and overall appearance from the edited chart
			/// onto the field, in that order.
			/// </summary>
			internal void ConvertFromC1Chart(C1.Win.C1Chart.C1Chart chart, ChartField field)
			{
				this.ApplyGallery(chart, field);
				this.ApplyAxes(chart, field);
				this.ApplyAppearance(chart, field);
			}

			internal void ConvertVisualEffectsFromC1Chart(C1.Win.C1Chart.C1Chart chart, ChartField field)
			{
				// All styles are reset first, so any style not named in the serialized string ends
				// up at its defaults instead of keeping stale values.
				foreach (var style in field.VisualEffects.Styles)
				{
					style.Reset();
				}

				var s = chart.VisualEffects.SaveToString();
				this.LoadEffects(field, s);
			}

			/// <summary>
			/// Fills group 0 with fixed sample values so the properties dialog has something to
			/// draw; the series shape depends on the chart type.
			/// </summary>
			internal void AddSampleData(C1.Win.C1Chart.C1Chart chart, ChartWizardProps props)
			{
				var group = chart.ChartGroups.Group0;
				// True when the group started with no series; only then, or when it already has
				// several, is a second sample series added.
				bool hasdata = group.ChartData.SeriesList.Count == 0;

				EnsureSeries(group, 1, props);

				var series = group.ChartData.SeriesList[0];
				// Gantt samples give seven tasks with X from 1 to 7, taking Y and Y1 from the two
				// arrays by position.
				if (group.ChartType == Chart2DTypeEnum.Gantt)
				{
					var high = new[] { 1f, 3f, 7f, 9f, 9f, 13f, 15f };
					var low = new[] { 23f, 6f, 11f, 13f, 19f, 19f, 21f };
					for (int i = 0; i < high.Length; i++)
					{
						series.X.CopyDataIn(new[] { i + 1f });
						series.Y.CopyDataIn(new[] { high[i] });
						series.Y1.CopyDataIn(new[] { low[i] });
					}
				}
				else
				{
					var x = new[] { 1f, 2f, 3f, 4f, 5f };
					var y = new[] { 20f, 22f, 19f, 24f, 25f };
					var h1 = new[] { 8f, 12f, 10f, 12f, 15f };
					var y2 = new[] { 10f, 16f, 17f, 15f, 23f };
					var h2 = new[] { 16f, 19f, 15f, 22f, 18f };

					series.X.CopyDataIn(x);
					series.Y.CopyDataIn(y);
					// Bubble and HiLo need a Y1 value per point; for example, an empty Bubble
					// group ends with two series, each with X, Y and Y1.
					if (group.ChartType == Chart2DTypeEnum.Bubble || group.ChartType == Chart2DTypeEnum.HiLo)
					{
						series.Y1.CopyDataIn(h1);
						if (hasdata || group.ChartData.SeriesList.Count > 1)
						{
							EnsureSeries(group, 2, props);

							var series2 = group.ChartData.SeriesList[1];
							series2.X.CopyDataIn(x);
							series2.Y.CopyDataIn(y2);
							series2.Y1.CopyDataIn(h2);
						}
					}
					else if (group.ChartType == Chart2DTypeEnum.HiLoOpenClose || group.ChartType == Chart2DTypeEnum.Candle)
					{
						series.Y1.CopyDataIn(h1);
						series.Y2.CopyDataIn(y2);
						series.Y3.CopyDataIn(h2);
					}
					else
					{
						// Other types get a second series that reuses the X values with the h1
						// array as Y.
						if (hasdata || group.ChartData.SeriesList.Count > 1)
						{
							EnsureSeries(group, 2, props);

							var series2 = group.ChartData.SeriesList[1];
							series2.X.CopyDataIn(x);
							series2.Y.CopyDataIn(h1);
						}
					}
				}
			}

			/// <summary>
			/// Adds new series until the group holds count of them, styling each with the wizard
			/// settings; series that already exist are left unchanged.
			/// </summary>
			private void EnsureSeries(C1.Win.C1Chart.ChartGroup group, Int32 count, ChartWizardProps props)
			{
				var data = group.ChartData;
				for (var i = group.ChartData.SeriesList.Count; i < count; ++i)
				{
					var cds = data.SeriesList.AddNewSeries();
					ApplyPropsToSeries(props, cds);
				}
			}

			/// <summary>
			/// Turns lines and symbols on or off by the wizard flags, keeping an existing pattern
			/// or shape when turning on; the fit type is applied only with lines or for OHLC, and a
			/// sliced chart gets an offset of 20.
			/// </summary>
			private void ApplyPropsToSeries(ChartWizardProps props, C1.Win.C1Chart.ChartDataSeries series)
			{
				if (props == null) return;
				if (props.Lines)
				{
					if (series.LineStyle.Pattern == C1.Win.C1Chart.LinePatternEnum.None)
						series.LineStyle.Pattern = C1.Win.C1Chart.LinePatternEnum.Solid;
				}
				else
				{
					series.LineStyle.Pattern = C1.Win.C1Chart.LinePatternEnum.None;
				}
				if (props.Symbols)
				{
					if (series.SymbolStyle.Shape == C1.Win.C1Chart.SymbolShapeEnum.None)
						series.SymbolStyle.Shape = C1.Win.C1Chart.SymbolShapeEnum.Box;
				}
				else
				{
					series.SymbolStyle.Shape = C1.Win.C1Chart.SymbolShapeEnum.None;
				}
				if (props.Lines || props.ChartType == Chart2DType.OHLC)
					series.FitType = props.Fit;
				series.Offset = props.Sliced ? 20 : 0;
			}

			internal void SaveWizardProps(ChartWizardProps props, C1.Win.C1Chart.C1Chart chart)
			{
				// The chart type is always copied from the parent group, even when there is no
				// series to read the other settings from.
				props.ChartType = props.Parent.ChartType;
				var group = chart.ChartGroups.Group0;
				if (group.ChartData.SeriesList.Count == 0) return;
				var series = group.ChartData.SeriesList[0];
				props.Lines = series.LineStyle.Pattern != C1.Win.C1Chart.LinePatternEnum.None;
				props.Symbols = series.SymbolStyle.Shape != C1.Win.C1Chart.SymbolShapeEnum.None;
				props.Fit = series.FitType;
				props.Sliced = series.Offset > 0;
			}

			private void ApplyGallery(C1.Win.C1Chart.C1Chart chart, ChartField field)
			{
				this.ApplyGroup(chart.ChartGroups.Group0, field.ChartGroups2D.Group0, 0);
				this.ApplyGroup(chart.ChartGroups.Group1, field.ChartGroups2D.Group1, 1);
			}

			/// <summary>
			/// Copies group type and layout flags, then series data: unbound groups are
			/// synchronised series by series, bound groups only get style values on their existing
			/// SeriesValues.
			/// </summary>
			private void ApplyGroup(C1.Win.C1Chart.ChartGroup src, Chart.Chart2DGroup des, int groupIndex)
			{
				des.Visible = src.Visible;
				des.ChartType = src.ChartType;
				des.Stacked = src.Stacked;
				des.Is100Percent = src.Is100Percent;
				des.Use3D = src.Use3D;
				des.Bar.Appearance = src.Bar.Appearance;
				des.Radar.Filled = src.Radar.Filled;
				des.Pie.InnerRadius = src.Pie.InnerRadius;

				bool hasBound1 =
					des.ChartData.CategoryGroups.Count > 0 ||
					des.ChartData.SeriesGroups.Count > 0 ||
					des.ChartData.SeriesValues.Count > 0;

				bool hasUnboundData = des.ChartData.UnboundSeriesList.Count > 0;

				// Group 1 with no bound definitions is treated as unbound, so series edited in the
				// dialog are kept as unbound data.
				if (groupIndex == 1)
					hasUnboundData |= !hasBound1;

				if (hasUnboundData)
				{
					// Existing unbound series are reused by index, missing ones are appended, and
					// extras are removed from the end; for example, 3 field series against 2 chart
					// series updates 0 and 1 and removes index 2.
					var count = des.ChartData.UnboundSeriesList.Count;
					for (int i = 0; i < src.ChartData.SeriesList.Count; i++)
					{
						var des2 = (i < count) ? des.ChartData.UnboundSeriesList[i] : des.ChartData.UnboundSeriesList.AddNewSeries();
						ApplyUnboundSeries(src.ChartData.SeriesList[i], des2);
					}

					if (count > src.ChartData.SeriesList.Count)
					{
						for (var i = count - 1; i >= src.ChartData.SeriesList.Count; --i)
						{
							des.ChartData.UnboundSeriesList.RemoveAt(i);
						}
					}
				}
				else
				{
					// Only indexes present in both lists are updated; the loop stops at the
					// shorter of the two.
					for (int i = 0; i < des.ChartData.SeriesValues.Count; i++)
					{
						if (i >= src.ChartData.SeriesList.Count) break;
						this.ApplySeries(src.ChartData.SeriesList[i], des.ChartData.SeriesValues[i]);
					}
				}
			}

			private void ApplySeries(C1.Win.C1Chart.ChartDataSeries src, Chart.ChartDataSeries des)
			{
				des.LineStyle.Pattern = src.LineStyle.Pattern;
				des.SymbolStyle.Shape = src.SymbolStyle.Shape;
				des.FitType = src.FitType;
				des.Offset = src.Offset;
			}

			/// <summary>
			/// Copies label, fit, offset and styles, then copies each data array out as double[];
			/// an array that does not come out as double[] is stored as null.
			/// </summary>
			private void ApplyUnboundSeries(C1.Win.C1Chart.ChartDataSeries src, ChartUnboundDataSeries des)
			{
				des.Label = src.Label;
				des.FitType = src.FitType;
				des.Offset = src.Offset;
				this.ApplyLineStyle(src.LineStyle, des.LineStyle);
				this.ApplySymbolStyle(src.SymbolStyle, des.SymbolStyle);
				this.ApplyFillStyle(src.FillStyle, des.FillStyle);

				des.X = src.X.CopyDataOut(typeof(double[])) as double[];
				des.Y = src.Y.CopyDataOut(typeof(double[])) as double[];
				des.Y1 = src.Y1.CopyDataOut(typeof(double[])) as double[];
				des.Y2 = src.Y2.CopyDataOut(typeof(double[])) as double[];
				des.Y3 = src.Y3.CopyDataOut(typeof(double[])) as double[];
			}

			private void ApplyLineStyle(C1.Win.C1Chart.ChartLineStyle src, Chart.ChartLineStyle des)
			{
				des.Color = src.Color;
				des.Pattern = src.Pattern;
				des.Thickness = src.Thickness * TwipsPerPixel;
			}

			private void ApplySymbolStyle(C1.Win.C1Chart.ChartSymbolStyle src, Chart.ChartSymbolStyle des)
			{
				des.Color = src.Color;
				des.OutlineColor = src.OutlineColor;
				des.OutlineWidth = src.OutlineWidth * TwipsPerPixel;
				des.Shape = src.Shape;
				des.Size = src.Size * TwipsPerPixel;
			}

			private void ApplyFillStyle(C1.Win.C1Chart.FillStyle src, Chart.ChartFillStyle des)
			{
				des.FillType = src.FillType;
				des.Color1 = src.Color1;
				des.Color2 = src.Color2;
				des.Alpha = src.Alpha;
				des.GradientStyle = src.GradientStyle;
				des.HatchStyle = src.HatchStyle;
			}

			private void ApplyAxes(C1.Win.C1Chart.C1Chart chart, ChartField field)
			{
				var area = chart.ChartArea;
				var area2d = field.ChartArea2D;
				this.ApplyAxis(area.AxisX, area2d.AxisX);
				this.ApplyAxis(area.AxisY, area2d.AxisY);
				this.ApplyAxis(area.AxisY2, area2d.AxisY2);
			}

			private void ApplyAxis(C1.Win.C1Chart.Axis src, Chart.Chart2DAxis des)
			{
				this.ApplyAxisAppearance(src, des);
				this.ApplyAxisScale(src, des);
				this.ApplyAxisAnnotation(src, des);
				this.ApplyAxisGridlines(src, des);
			}

			/// <summary>
			/// Font and fore colour are copied only when the chart reports them as serializable,
			/// leaving the field's own values otherwise.
			/// </summary>
			private void ApplyAxisAppearance(C1.Win.C1Chart.Axis src, Chart.Chart2DAxis des)
			{
				des.Visible = src.Visible;
				des.Compass = src.Compass;
				des.Rotation = src.Rotation;
				des.OnTop = src.OnTop;
				des.Title = src.Text;
				if (src.ShouldSerializeFont())
					des.Font = (FontHolder)src.Font;

				if (src.ShouldSerializeForeColor())
					des.ForeColor = src.ForeColor;
			}

			private void ApplyAxisScale(C1.Win.C1Chart.Axis src, Chart.Chart2DAxis des)
			{
				des.IsLogarithmic = src.IsLogarithmic;
				des.Reversed = src.Reversed;
				des.AutoMin = src.AutoMin;
				des.AutoMax = src.AutoMax;
				des.AutoMajor = src.AutoMajor;
				des.AutoMinor = src.AutoMinor;
				des.AutoOrigin = src.AutoOrigin;
				des.Min = src.Min;
				des.Max = src.Max;
				des.UnitMajor = src.UnitMajor;
				des.UnitMinor = src.UnitMinor;
				des.Origin = src.Origin;
			}

			private void ApplyAxisAnnotation(C1.Win.C1Chart.Axis src, Chart.Chart2DAxis des)
			{
				des.AnnoMethod = src.AnnoMethod;
				des.AnnoFormat = src.AnnoFormat;
				des.AnnoFormatString = src.AnnoFormatString;
				des.AnnoRotation = src.AnnotationRotation;

				// Value labels are rebuilt from scratch so labels removed in the dialog disappear
				// from the field.
				des.ValueLabels.Clear();

				foreach (C1.Win.C1Chart.ValueLabel label in src.ValueLabels)
				{
					var des2 = des.ValueLabels.AddNewLabel();
					this.ApplyValueLabel(label, des2);
				}
			}

			private void ApplyValueLabel(C1.Win.C1Chart.ValueLabel src, Chart.Chart2DValueLabel des)
			{
				des.Appearance = src.Appearance;
				// Empty colours are skipped so the field keeps its own back and fore colours.
				if(!src.BackColor.IsEmpty) des.BackColor = src.BackColor;
				if(!src.Color.IsEmpty) des.Color = src.Color;
				des.GridLine = src.GridLine;
				des.MarkerSize = src.MarkerSize * TwipsPerPixel;
				des.Text = src.Text;
				des.Value = src.Value;
			}

			private void ApplyAxisGridlines(C1.Win.C1Chart.Axis src, Chart.Chart2DAxis des)
			{
				this.ApplyAxisGridline(src.GridMajor, des.GridMajor);
				this.ApplyAxisGridline(src.GridMinor, des.GridMinor);
			}

			private void ApplyAxisGridline(C1.Win.C1Chart.ChartGridStyle src, Chart.Chart2DGridStyle des)
			{
				des.Visible = src.Visible;
				des.AutoSpacing = src.AutoSpace;
				des.Spacing = src.Spacing;
				des.Color = src.Color;
				des.Pattern = src.Pattern;
				des.Thickness = src.Thickness * TwipsPerPixel;
			}

			private void ApplyAppearance(C1.Win.C1Chart.C1Chart chart, ChartField field)
			{
				field.UseAntiAliasedGraphics = chart.UseAntiAliasedGraphics;
				field.UseAntiAliasedText = chart.UseAntiAliasedText;
				this.ApplyStyle(chart.Style, field.DefaultStyle);
				this.ApplyTitle(chart.Header, field.Header);
				this.ApplyTitle(chart.Footer, field.Footer);
				this.ApplyLegend(chart.Legend, field.Legend);
				this.ApplyChartArea(chart.ChartArea, field.ChartArea2D);
			}

			private void ApplyTitle(C1.Win.C1Chart.Title src, Chart.ChartTitle des)
			{
				des.Visible = src.Visible;
				des.Compass = src.Compass;
				des.Text = src.Text;
				this.ApplyStyle(src.Style, des.Style);
			}

			private void ApplyLegend(C1.Win.C1Chart.Legend src, Chart.ChartLegend des)
			{
				des.Visible = src.Visible;
				des.Compass = src.Compass;
				des.Text = src.Text;
				des.Orientation = src.Orientation;
				this.ApplyStyle(src.Style, des.Style);
			}

			private void ApplyChartArea(C1.Win.C1Chart.Area src, Chart.Chart2DArea des)
			{
				des.Inverted = src.Inverted;
				this.ApplyStyle(src.Style, des.Style);
				this.ApplyPlotArea(src.PlotArea, des.PlotArea);
			}

			private void ApplyPlotArea(C1.Win.C1Chart.PlotArea src, Chart.Chart2DPlotArea des)
			{
				des.Boxed = src.Boxed;
				if (src.ShouldSerializeOpaque()) des.Opaque = src.Opaque;
				if (src.ShouldSerializeBackColor()) des.BackColor = src.BackColor;
				des.BackColor2 = src.BackColor2;
				des.GradientStyle = src.GradientStyle;
				des.HatchStyle = src.HatchStyle;
				this.ApplyView3D(src.View3D, des.View3D);
			}

			private void ApplyView3D(C1.Win.C1Chart.View3D src, Chart.Chart2DView3D des)
			{
				des.Depth = src.Depth;
				des.Elevation = src.Elevation;
				des.Rotation = src.Rotation;
			}

			/// <summary>
			/// Colours, opacity, border and font are copied only when the chart reports them as
			/// serializable; gradient, hatch and second back colour are always copied.
			/// </summary>
			private void ApplyStyle(C1.Win.C1Chart.Style src, Chart.ChartStyle des)
			{
				if (src.ShouldSerializeForeColor()) des.ForeColor = src.ForeColor;
				if (src.ShouldSerializeOpaque()) des.Opaque = src.Opaque;
				if (src.ShouldSerializeBackColor()) des.BackColor = src.BackColor;
				des.BackColor2 = src.BackColor2;
				des.GradientStyle = src.GradientStyle;
				des.HatchStyle = src.HatchStyle;
				if (src.ShouldSerializeBorder()) this.ApplyBorder(src.Border, des.Border);
				if (src.ShouldSerializeFont()) des.Font = (FontHolder)src.Font;
			}

			private void ApplyBorder(C1.Win.C1Chart.Border src, Chart.ChartBorder des)
			{
				if (src.ShouldSerializeBorderStyle()) des.BorderStyle = src.BorderStyle;
				des.Color = src.Color;
				des.Thickness = src.Thickness * TwipsPerPixel;
				this.ApplyRounding(src.Rounding, des.Rounding);
			}

			private void ApplyRounding(C1.Win.C1Chart.Rounding src, Chart.ChartRounding des)
			{
				// The All setting is copied unscaled, while each corner radius is scaled from
				// pixels to twips.
				des.All = src.All;
				des.LeftBottom = src.LeftBottom * TwipsPerPixel;
				des.LeftTop = src.LeftTop * TwipsPerPixel;
				des.RightBottom = src.RightBottom * TwipsPerPixel;
				des.RightTop = src.RightTop * TwipsPerPixel;
			}

			#region Visual effects

			/// <summary>
			/// The first semicolon-separated part sets the Default style; each later part must have
			/// the form name=values, and parts with an unknown name or without exactly one equals
			/// sign are skipped.
			/// </summary>
			private void LoadEffects(ChartField field, string s)
			{
				var arr = s.Split(';');
				if (arr.Length == 0) return;

				LoadVisualEffectsStyle(field.VisualEffects["Default"], arr[0]);

				for (var i = 1; i < arr.Length; ++i)
				{
					var vals = arr[i].Split('=');
					if (vals.Length == 2)
					{
						var s_style = field.VisualEffects[vals[0]];
						if (s_style == null) continue;
						LoadVisualEffectsStyle(s_style, vals[1]);
					}
				}
			}

			private void LoadVisualEffectsStyle(Chart.ChartVisualEffectsStyle style, string s)
			{
				// A missing string, or one with fewer than VisualEffectsStyleParamsTotal numbers,
				// just enables the style and leaves its other values as they were after the reset.
				var p = StringToArray(s);
				if (p == null || p.Length < VisualEffectsStyleParamsTotal)
				{
					style.Enabled = true;
					return;
				}

				// Preset values fill the first slots; the fixed indexes that follow hold flags
				// (nonzero means true), scale, colour shifts, shadow and edge rounding.
				this.LoadChartVisualEffectsStylePreset(style, p);
				style.Enabled = (p[VisualEffectsStyleParamsInPreset] != 0.0f ? true : false);
				style.GroupElements = (p[10] != 0.0f ? true : false);
				style.Scalable = (p[11] != 0.0f ? true : false);
				style.ScaleEffect = p[12];
				style.Colors.Brightness = (int)p[13];
				style.Colors.Saturation = (int)p[14];
				style.Colors.HueShift = (int)p[15];
				style.Shadow.Soft = (p[16] != 0.0f ? true : false);
				style.Shadow.Offset = p[17];
				style.Shadow.Transparency = (int)p[18];
				style.Edge.Rounding = p[19];
			}

			private void LoadChartVisualEffectsStylePreset(Chart.ChartVisualEffectsStyle style, float[] parameters)
			{
				// Needs at least VisualEffectsStyleParamsInPreset values; the light shape and
				// gradient are read as whole numbers cast to the field's enums.
				if (parameters == null || parameters.Length < VisualEffectsStyleParamsInPreset)
					return;

				style.Angle = parameters[0];
				style.Light.Scale = parameters[1];
				style.Light.Size = parameters[2];
				style.Light.Focus = parameters[3];
				style.Light.Shift = parameters[4];
				style.Light.Intensity = parameters[5];
				style.Light.Shape = (Chart.ChartLightShape)(int)parameters[6];
				style.Light.Gradient = (Chart.ChartLightGradient)(int)parameters[7];
				style.Edge.Width = parameters[8];
			}

			/// <summary>
			/// Splits on commas and parses each item with the invariant culture; an item that fails
			/// to parse becomes 0, so "1,x,3" yields 1, 0, 3, and a null or empty string yields
			/// null.
			/// </summary>
			private static Single[] StringToArray(String s)
			{
				if (String.IsNullOrEmpty(s))
					return null;

				var arr = s.Split(',');
				var len = arr.Length;
				var res = new Single[len];
				for (int i = 0; i < len; ++i)
				{
					Single v;
					Single.TryParse(arr[i], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out v);
					res[i] = v;
				}
				return res;
			}

			/// <summary>
			/// Copies a chart visual-effects style with its colour, edge, light and shadow parts
			/// onto the field's style.
			/// </summary>
			private void ApplyVisualEffectsStyle(C1.Win.C1Chart.VisualEffectsStyle src, Chart.ChartVisualEffectsStyle des)
			{
				des.Angle = src.Angle;
				des.Enabled = src.Enabled;
				des.GroupElements = src.GroupElements;
				des.Scalable = src.Scalable;
				des.ScaleEffect = src.ScaleEffect;
				this.ApplyVisualEffectsStyleColors(src.Colors, des.Colors);
				this.ApplyVisualEffectsStyleEdge(src.Edge, des.Edge);
				this.ApplyVisualEffectsStyleLight(src.Light, des.Light);
				this.ApplyVisualEffectsStyleShadow(src.Shadow, des.Shadow);
			}

			private void ApplyVisualEffectsStyleColors(C1.Win.C1Chart.VisualEffectsStyle.ColorOptions src, Chart.ChartVisualEffectsStyle.ColorOptions des)
			{
				des.Brightness = src.Brightness;
				des.HueShift = src.HueShift;
				des.Saturation = src.Saturation;
			}

			private void ApplyVisualEffectsStyleEdge(C1.Win.C1Chart.VisualEffectsStyle.EdgeStyle src, Chart.ChartVisualEffectsStyle.EdgeStyle des)
			{
				des.Rounding = src.Rounding;
				des.Width = src.Width;
			}

			private void ApplyVisualEffectsStyleLight(C1.Win.C1Chart.VisualEffectsStyle.LightStyle src, Chart.ChartVisualEffectsStyle.LightStyle des)
			{
				des.Focus = src.Focus;
				des.Gradient = (Chart.ChartLightGradient)(int)src.Focus;
				des.Intensity = src.Intensity;
				des.Scale = src.Scale;
				des.Shape = src.Shape;
				des.Shift = src.Shift;
				des.Size = src.Size;
			}

			private void ApplyVisualEffectsStyleShadow(C1.Win.C1Chart.VisualEffectsStyle.ShadowStyle src, Chart.ChartVisualEffectsStyle.ShadowStyle des)
			{
				des.Offset = src.Offset;
				des.Soft = src.Soft;
				des.Transparency = src.Transparency;
			}
			#endregion
		}

		/// <summary>
		/// 3D counterpart of the converter: builds a C1Chart3D from the field and copies group
		/// type, view and contour settings back.
		/// </summary>
		class Chart3DConverter
		{
			internal C1.Win.C1Chart3D.C1Chart3D ConvertToC1Chart3D(ChartField field)
			{
				return ChartRenderer.BuildWinChart(field, ChartVisualizationType.ThreeD) as C1.Win.C1Chart3D.C1Chart3D;
			}

			internal void ConvertFromC1Chart3D(C1.Win.C1Chart3D.C1Chart3D chart, ChartField field)
			{
				this.ApplyGallery(chart, field);
				this.Apply3DView(chart, field);
			}

			private void ApplyGallery(C1.Win.C1Chart3D.C1Chart3D chart, ChartField field)
			{
				this.ApplyGroup(chart.ChartGroups.Group0, field.ChartGroups3D.Group0);
			}

			private void ApplyGroup(C1.Win.C1Chart3D.Chart3DGroup src, Chart.Chart3DGroup des)
			{
				des.ChartType = src.ChartType;
				des.Elevation.IsMeshed = src.Elevation.IsMeshed;
				des.Elevation.IsShaded = src.Elevation.IsShaded;
				des.Elevation.DropLines = src.Elevation.DropLines;
				des.Contour.IsContoured = src.Contour.IsContoured;
				des.Contour.IsZoned = src.Contour.IsZoned;
			}
			
			/// <summary>
			/// Dispatches on the chart's data layout; other layout values leave the field's data
			/// unchanged.
			/// </summary>
			private void ApplyData(C1.Win.C1Chart3D.C1Chart3D chart, ChartField field)
			{
				var src = chart.ChartGroups.Group0.ChartData;
				var des = field.ChartGroups3D.Group0.ChartData;
				switch (src.Layout)
				{
					case C1.Win.C1Chart3D.DataLayoutEnum.Grid:
						ApplyGridData(src, des);
						break;
					case C1.Win.C1Chart3D.DataLayoutEnum.IrGrid:
						ApplyIrGridData(src, des);
						break;
					case C1.Win.C1Chart3D.DataLayoutEnum.Point:
						ApplyPointData(src, des);
						break;
				}
			}

			private void ApplyGridData(C1.Win.C1Chart3D.Chart3DData src, Chart.Chart3DData des)
			{
				des.Layout = Chart.Chart3DDataLayout.Grid;
				// The layout is always recorded, but grid values are copied only when the chart
				// has a data set with grid data.
				if (src.Set == null || src.SetGrid == null) return;
				des.Hole = src.SetGrid.Hole;
				des.GridData.ColumnOrigin = src.SetGrid.ColumnOrigin;
				des.GridData.ColumnDelta = src.SetGrid.ColumnDelta;
				des.GridData.RowOrigin = src.SetGrid.RowOrigin;
				des.GridData.RowDelta = src.SetGrid.RowDelta;
			}

			private void ApplyIrGridData(C1.Win.C1Chart3D.Chart3DData src, Chart.Chart3DData des)
			{
				des.Layout = Chart.Chart3DDataLayout.IrGrid;
				if (src.Set == null || src.SetIrGrid == null) return;
				des.Hole = src.SetIrGrid.Hole;
				des.IrGridData.ColumnOrigin = src.SetIrGrid.ColumnOrigin;
				des.IrGridData.RowOrigin = src.SetIrGrid.RowOrigin;
				// Delta arrays are copied into new Double arrays of the same length, so the field
				// holds its own arrays.
				var deltas1 = new Double[src.SetIrGrid.ColumnDeltaArray.Length];
				src.SetIrGrid.ColumnDeltaArray.CopyTo(deltas1, 0);
				des.IrGridData.ColumnDeltaArray = deltas1;
				var deltas2 = new Double[src.SetIrGrid.RowDeltaArray.Length];
				src.SetIrGrid.RowDeltaArray.CopyTo(deltas2, 0);
				des.IrGridData.RowDeltaArray = deltas2;
			}

			private void ApplyPointData(C1.Win.C1Chart3D.Chart3DData src, Chart.Chart3DData des)
			{
				des.Layout = Chart.Chart3DDataLayout.Point;
				if (src.Set == null || src.SetPoint == null) return;
				des.Hole = src.SetPoint.Hole;
			}

			private void Apply3DView(C1.Win.C1Chart3D.C1Chart3D chart, ChartField field)
			{
				// Besides the view angles and scales, the contour colour set and group 0's contour
				// level count are copied.
				this.ApplyView(chart.ChartArea.View, field.ChartArea3D.View);
				field.ChartGroups3D.ContourStyles.ColorSet = chart.ChartGroups.ContourStyles.ColorSet;
				field.ChartGroups3D.Group0.Contour.NumLevels = chart.ChartGroups.Group0.Contour.NumLevels;
			}

			private void ApplyView(C1.Win.C1Chart3D.Chart3DView src, Chart.Chart3DView des)
			{
				des.RotationX = src.RotationX;
				des.RotationY = src.RotationY;
				des.RotationZ = src.RotationZ;
				des.Perspective = src.Perspective;
				des.XScale = src.XScale;
				des.YScale = src.YScale;
				des.ViewportScale = src.ViewportScale;
				des.View3D = src.View3D;
			}
		}
		#endregion

		#region TweakDialog class

		/// <summary>
		/// Applies an action to the modal window that appears after construction, owned by the
		/// given form, by scanning the current thread's windows from calls queued on the owner's
		/// message loop; the wrapped modal call runs that loop.
		/// </summary>
		internal class TweakDialog : IDisposable
		{
			delegate Boolean EnumThreadWndProc(IntPtr hWnd, IntPtr lp);
			/// <summary>
			/// Counts scan attempts; Dispose sets it to -1 so queued scans that run later do
			/// nothing.
			/// </summary>
			private Int32 _tries;
			private readonly Form _owner;
			private readonly Action<IntPtr, Object> _action;
			private readonly Object _actionArgs;

			private const uint GW_OWNER = 4;

			[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindow", SetLastError = true)]
			private static extern IntPtr GetWindow(IntPtr handle, uint cmd);

			[System.Runtime.InteropServices.DllImport("user32.dll")]
			private static extern bool EnumThreadWindows(int tid, EnumThreadWndProc callback, IntPtr lp);

			[System.Runtime.InteropServices.DllImport("kernel32.dll")]
			private static extern int GetCurrentThreadId();

			public TweakDialog(Form owner, Object actionArgs, Action<IntPtr, Object> action)
			{
				_owner = owner;
				_action = action;
				_actionArgs = actionArgs;
				// Queued with BeginInvoke so the scan runs only once messages are pumped, when the
				// modal dialog opened inside the using block already exists.
				owner.BeginInvoke(new MethodInvoker(FindDialog));
			}

			private void FindDialog()
			{
				if (_tries < 0) return;
				// A true result means the enumeration finished without a match; the scan is then
				// queued again, up to 10 attempts in all.
				if (EnumThreadWindows(GetCurrentThreadId(), this.CheckWindow, IntPtr.Zero))
				{
					if (++_tries < 10)
						_owner.BeginInvoke(new MethodInvoker(FindDialog));
				}
			}

			private bool CheckWindow(IntPtr hWnd, IntPtr lp)
			{
				// The first window whose owner is the designer form receives the action; returning
				// false stops the enumeration so the action runs only once per scan.
				if (GetWindow(hWnd, GW_OWNER) == _owner.Handle)
				{
					_action(hWnd, _actionArgs);
					return false;
				}
				return true;
			}

			/// <summary>
			/// Stops further scans; the caller ends the using block as soon as the modal call
			/// returns.
			/// </summary>
			public void Dispose()
			{
				_tries = -1;
			}
		}

		/// <summary>
		/// Carries the host services to the tweak actions through TweakDialog's untyped argument.
		/// </summary>
		private class TweakDialogActionArgs
		{
			public FlexDesignerHostServices HostServices { get; set; }
		}
		
		#endregion
	}
}

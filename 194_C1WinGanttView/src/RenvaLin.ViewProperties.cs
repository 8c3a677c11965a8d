namespace C1.Win.GanttView
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Collections.Generic;
	using System.Resources;
	using System.Drawing.Design;
	using Drawing = System.Drawing;
	using System.Windows.Forms;
	using C1.Util.Licensing;
	using C1.Win.GanttView.Localization;
	using system = System;

    public partial class RenvaLin : UserControl, ISupportInitialize, ISite, IServiceProvider, C1.Win.Themes.Shared.IC1ThemeControl
    {
		/// <summary>
		/// The toolbar of the control.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Windows.Forms.ToolStrip ToolStrip
		{
			get
			{
				return _toolStrip;
			}
		}

		/// <summary>
		/// The shortcut menu of the grid view.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Windows.Forms.ContextMenuStrip GridContextMenu
		{
			get
			{
				return gridContextMenu;
			}
		}

		/// <summary>
		/// The shortcut menu of the chart view.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Windows.Forms.ContextMenuStrip ChartContextMenu
		{
			get
			{
				return chartContextMenu;
			}
		}

		/// <summary>
		/// The index of the currently selected task.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedTaskIndex
		{
			get
			{
				int row = _grid.Row;
				// Row 0 belongs to the grid rather than to a task, so it and any row past the end
				// report -1. Task index 0 maps to grid row 1.
				return row > 0 && row < _grid.Rows.Count ? row - 1 : -1;
			}
			set
			{
				value++;
				// The grid's first row is not a task, so task index n lives at grid row n + 1.
				// Out-of-range indexes, -1 included, leave the selection unchanged.
				if (value > 0 && value < _grid.Rows.Count)
					_grid.Row = value;
			}
		}

		/// <summary>
		/// The currently selected task.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Task SelectedTask
		{
			get
			{
				int row = _grid.Row;
				C1.Win.FlexGrid.RowCollection rows = _grid.Rows;

				if (row > 0 && row < rows.Count)
				{
					object dataRow = rows[row].DataSource;
					Task selectedTask = dataRow as Task;
					// A row may be bound either to a Task or to a TaskWrapper; the wrapper is
					// unwrapped so callers always get the Task itself.
					if (selectedTask == null && dataRow is TaskWrapper)
						selectedTask = (dataRow as TaskWrapper).WrappedTask;
					return selectedTask;
				}

				return null;
			}
			set
			{
				if (value == null)
				{
					// Null moves the cursor to row 0, which SelectedTaskIndex reports as -1.
					_grid.Row = 0;
					return;
				}
				int id = value.ID;
				C1.Win.FlexGrid.RowCollection rows = _grid.Rows;

				for (int i = 0; i < rows.Count; i++)
				{
					object o = rows[i].DataSource;
					// Matching is by ID, not by reference, so an equal-ID copy selects the bound
					// row. If no row matches, the selection is left as it was.
					if (o != null && o is BaseTask && (o as BaseTask).ID == id)
					{
						_grid.Row = i;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Gets or Sets zoom factor of the view.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.ChartViewZoomFactor", "Gets or Sets zoom factor of the chart view. The value must be between 0 and 11.")]
		[RefreshProperties(RefreshProperties.All)]
		public float ChartViewZoomFactor
		{
			get
			{
				// A negative value means the factor has not been derived from the current
				// timescale yet, so it is computed on first read.
				if (_zoomFactor < 0)
					// The zoom factor is initialized in terms of the timescale.
					UpdateZoomFactor();

				return _zoomFactor;
			}
			set
			{
				IgnoreChartScrollingAdjust();

				// Out-of-range values throw only in design mode; at run time they are clamped, so
				// 11.7 becomes 11 and -0.5 becomes 0.
				if (value < 0 || value > 11)
				{
					if (this.IsDesignMode)
						Util.ThrowArgumentOutOfRangeException("ChartViewZoomFactor", DesignStrings.ZoomFactorOutOfRange);
					else if (value > 11)
						value = 11;
					else
						value = 0;
				}

				// The comparison runs after clamping, so assigning 15 when the factor is already
				// 11 does nothing and raises no events.
				if (_zoomFactor == value)
					return;

				// Without a visible lowest tier there is nothing to rescale, and the stored factor
				// stays unchanged.
				ScaleTier lowers = Timescale.GetLowestVisibleTier();
				if (lowers == null)
					return;

				if (!UpdatingSuppressed)
					this.RaiseBeforeZoomFactorChange();
				// This flag stays set while the tiers below are rewritten and is cleared only
				// after the last tier is done.
				_ignoreZoomFactorChanged = true;

				// The integer part picks a preset zoom level; the fraction blends toward the next
				// level's day width.
				int intPart = (int)Math.Floor(value);
				ZoomLevel[] zl = Util.GetZoomLevelFromTier(Timescale.GetTierLayer(lowers), CultureInfo);
				ZoomLevel levelVert = zl[intPart];
				int unitWidthVert = Util.GetUnitWidthFromFormat(levelVert.Format, Font, CultureInfo);
				double dayWidthVert = Util.GetDayWidth(levelVert.Units, levelVert.Count, levelVert.Format, Font, CultureInfo);
				// At the last preset level there is no next one, so the fraction has no effect.
				ZoomLevel next = intPart < zl.Length - 1 ? zl[intPart + 1] : levelVert;
				double nextVert = Util.GetDayWidth(next.Units, next.Count, next.Format, Font, CultureInfo);

				// calc width in global style
				double calcWidthVert = dayWidthVert + (value - Math.Floor(value)) * (nextVert - dayWidthVert);

				// calc lowerWidthDays
				int lowWidthVert = (int)(calcWidthVert * Util.TsToTimeSpan(levelVert.Units, levelVert.Count).TotalDays);

				// A unit more than twice the width its label needs is switched to the coarser next
				// level, and later tiers use the raised index.
				if (lowWidthVert > 2 * unitWidthVert)
				{
					// pick next tier if lower is too wide:
					levelVert = next;
					intPart++;
					unitWidthVert = Util.GetUnitWidthFromFormat(levelVert.Format, Font, CultureInfo);
					lowWidthVert = (int)(calcWidthVert * Util.TsToTimeSpan(levelVert.Units, levelVert.Count).TotalDays);

					// After switching, the count is raised until one unit is wide enough for its
					// label, capped at 50 so the loop always ends.
					while (lowWidthVert < unitWidthVert && levelVert.Count < 50)
					{
						levelVert.Count += 1;
						lowWidthVert = (int)(calcWidthVert * Util.TsToTimeSpan(levelVert.Units, levelVert.Count).TotalDays);
					}
				}

				lowers.Units = levelVert.Units;
				lowers.Count = levelVert.Count;
				lowers.Format = levelVert.Format;
				lowers.MinWidth = lowWidthVert;

				// Each higher tier is sized against this day width of the lower tier as it now
				// stands.
				double calcwidth = Chart.CalcDayWidth(lowers);

				for (ScaleTier t = Timescale.GetHigherTier(lowers); t != null; t = Timescale.GetHigherTier(t))
				{
					zl = Util.GetZoomLevelFromTier(Timescale.GetTierLayer(t), CultureInfo);
					// Higher tiers take the same preset index as the lower tier, so every tier
					// moves through its zoom levels in step.
					ZoomLevel l = zl[intPart];
					t.Units = l.Units;
					t.Count = l.Count;
					t.Format = l.Format;
					t.MinWidth = Util.GetUnitWidthFromFormat(l.Format, Font, CultureInfo);

					// A higher tier is coarsened until its day width is no larger than the lower
					// tier's, with the same cap of 50.
					while (Chart.CalcDayWidth(t) > calcwidth && t.Count < 50)
						t.Count += 1;
				}

				_ignoreZoomFactorChanged = false;
				_zoomFactor = value;
				// Only a factor assigned here is serialized; one derived in the getter is not.
				_isZoomFactorAssignBySetMethod = true;
				_isZoomFactorDirty = false;

				if (!UpdatingSuppressed)
					this.RaiseZoomFactorChanged();
			}
		}

		/// <summary>
		/// Determines whether the ChartViewZoomFactor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeZoomFactor()
		{
			// A derived factor or one not yet computed (negative) is left out of designer code.
			return _isZoomFactorAssignBySetMethod && _zoomFactor >= 0;
		}

		/// <summary>
		/// Comparer for sorting tasks.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IComparer<Task> CurrentComparer
		{
			get
			{
				return Tasks.CurrentComparer;
			}
		}

		/// <summary>
		/// ChartStartDate
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime? ChartStartDate
		{
			get
			{
				// A start date that was never set falls back to the chart's minimum date, so this
				// getter never returns null.
				if(!this._chart.ChartStartDate.HasValue)
				{
					return new System.Nullable<System.DateTime>(this._chart.MinDate);
				}
				return _chart.ChartStartDate;
			}
			set
			{
				// The comparison uses the stored value, not the getter's fallback, so assigning
				// null clears an explicit date.
				if(this._chart.ChartStartDate != value)
				{
					this._chart.ChartStartDate = value;
					this._chart.InvalidateHeader(true);
				}
			}
		}

		/// <summary>
		/// ChartFinishDate
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime? ChartFinishDate
		{
			get
			{
				// A finish date that was never set falls back to the chart's maximum date, so this
				// getter never returns null.
				if(!this._chart.ChartFinishDate.HasValue)
				{
					return new System.Nullable<System.DateTime>(this._chart.MaxDate);
				}
				return _chart.ChartFinishDate;
			}
			set
			{
				// The comparison uses the stored value, so null clears an explicit finish date and
				// returns to the maximum-date fallback.
				if(this._chart.ChartFinishDate != value)
				{
					this._chart.ChartFinishDate = value;
					this._chart.InvalidateHeader(true);
				}
			}
		}

		/// <summary>
		/// Provides access to drag and drop notification.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DragNotificationBase DragNotificationControl { get; set; }

		/// <summary>
		/// Gets or sets the background color of the toolbar.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.ToolbarBackColor", "Specifies the custom background color of the toolbar.")]
		public Drawing.Color ToolbarBackColor
		{
			get
			{
				return this._toolbarBackColor;
			}
			set
			{
				// An empty colour is ignored, so this property cannot be cleared. The value is
				// stored in any style but reaches the toolbar only in the Custom visual style.
				if (value.IsEmpty == false)
				{
					if (this._toolbarBackColor.IsEmpty || this._toolbarBackColor != value)
					{
						this._toolbarBackColor = value;
						if (VisualStyle == VisualStyle.Custom)
						{
							this._toolStrip.BackColor = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the ToolbarBackColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeToolbarBackColor()
		{
			return this.ToolbarBackColor != Drawing.Color.FromKnownColor(Drawing.KnownColor.Control);
		}

		/// <summary>
		/// Sets the ToolbarBackColor property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetToolbarBackColor()
		{
			this.ToolbarBackColor = Drawing.Color.FromKnownColor(Drawing.KnownColor.Control);
		}

		/// <summary>
		/// Gets or sets the color of the splitter between the grid and chart views.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.SplitterColor", "Specifies the custom color of the splitter between the grid and chart views.")]
		public Drawing.Color SplitterColor
		{
			get
			{
				return this._splitterColor;
			}
			set
			{
				// An empty colour is ignored. The splitter is repainted only in the Custom visual
				// style; otherwise the value is just stored.
				if (value.IsEmpty == false)
				{
					if (this._splitterColor.IsEmpty || this._splitterColor != value)
					{
						this._splitterColor = value;
						if (VisualStyle == VisualStyle.Custom)
						{
							this._splitter.BackColor = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the SplitterColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeSplitterColor()
		{
			return this.SplitterColor != Preset.DefaultSplitterColor;
		}

		/// <summary>
		/// Sets the SplitterColor property to its default value.
		/// </summary>
		public void ResetSplitterColor()
		{
			this.SplitterColor = Preset.DefaultSplitterColor;
		}

		/// <summary>
		/// Gets or sets the color of cell borders in the grid and chart views.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.CellBorderColor", "Specifies the custom color of cell borders in the grid and chart views.")]
		public Drawing.Color CellBorderColor
		{
			get
			{
				return this._cellBorderColor;
			}
			set
			{
				// An empty colour is ignored. In the Custom style it goes to normal and highlight
				// grid borders but only to normal chart borders.
				if (value.IsEmpty == false)
				{
					if (this._cellBorderColor.IsEmpty || this._cellBorderColor != value)
					{
						this._cellBorderColor = value;
						if (VisualStyle == VisualStyle.Custom)
						{
							this._grid.Styles.Normal.Border.Color = value;
							this._grid.Styles.Highlight.Border.Color = value;
							this._chart.Styles.Normal.Border.Color = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the CellBorderColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeCellBorderColor()
		{
			return this.CellBorderColor != Drawing.Color.FromKnownColor(Drawing.KnownColor.Control);
		}

		/// <summary>
		/// Sets the CellBorderColor property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCellBorderColor()
		{
			this.CellBorderColor = Drawing.Color.FromKnownColor(Drawing.KnownColor.Control);
		}

		/// <summary>
		/// Gets or sets the background color of the fixed column/timescale area.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.FixedBackColor", "Specifies the custom background color of the fixed column/timescale area.")]
		public Drawing.Color FixedBackColor
		{
			get
			{
				return this._fixedBackColor;
			}
			set
			{
				// An empty colour is ignored. It reaches the grid and chart only in the Custom
				// visual style.
				if (value.IsEmpty == false)
				{
					if (this._fixedBackColor.IsEmpty || this._fixedBackColor != value)
					{
						this._fixedBackColor = value;
						if (VisualStyle == VisualStyle.Custom)
						{
							this._grid.Styles.Fixed.BackColor = value;
							this._chart.Styles.Fixed.BackColor = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the FixedBackColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeFixedBackColor()
		{
			return this.FixedBackColor != Drawing.Color.FromKnownColor(Drawing.KnownColor.Control);
		}

		/// <summary>
		/// Sets the FixedBackColor property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFixedBackColor()
		{
			this.FixedBackColor = Drawing.Color.FromKnownColor(Drawing.KnownColor.Control);
		}

		/// <summary>
		/// Gets or sets the foreground color of the fixed column/timescale area.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.FixedForeColor", "Specifies the custom foreground color of the fixed column/timescale area.")]
		public Drawing.Color FixedForeColor
		{
			get
			{
				return this._fixedForeColor;
			}
			set
			{
				// An empty colour is ignored. It reaches the grid and chart only in the Custom
				// visual style.
				if (value.IsEmpty == false)
				{
					if (this._fixedForeColor.IsEmpty || this._fixedForeColor != value)
					{
						this._fixedForeColor = value;
						if (VisualStyle == VisualStyle.Custom)
						{
							this._grid.Styles.Fixed.ForeColor = value;
							this._chart.Styles.Fixed.ForeColor = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the FixedForeColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeFixedForeColor()
		{
			return this.FixedForeColor != Drawing.Color.FromKnownColor(Drawing.KnownColor.ControlText);
		}

		/// <summary>
		/// Sets the FixedForeColor property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFixedForeColor()
		{
			this.FixedForeColor = Drawing.Color.FromKnownColor(Drawing.KnownColor.ControlText);
		}

		/// <summary>
		/// Gets or sets the color of cell borders in the fixed area.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.FixedCellBorderColor", "Specifies the custom color of cell borders in the fixed area.")]
		public Drawing.Color FixedCellBorderColor
		{
			get
			{
				return this._fixedCellBorderColor;
			}
			set
			{
				// An empty colour is ignored. It reaches the grid and chart only in the Custom
				// visual style.
				if (value.IsEmpty == false)
				{
					if (this._fixedCellBorderColor.IsEmpty || this._fixedCellBorderColor != value)
					{
						this._fixedCellBorderColor = value;
						if (VisualStyle == VisualStyle.Custom)
						{
							this._grid.Styles.Fixed.Border.Color = value;
							this._chart.Styles.Fixed.Border.Color = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the FixedCellBorderColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeFixedCellBorderColor()
		{
			return this.FixedCellBorderColor != Drawing.Color.FromKnownColor(Drawing.KnownColor.ControlDark);
		}

		/// <summary>
		/// Sets the FixedCellBorderColor property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFixedCellBorderColor()
		{
			this.FixedCellBorderColor = Drawing.Color.FromKnownColor(Drawing.KnownColor.ControlDark);
		}

		/// <summary>
		/// Gets or sets the background color of the highlighted row in the grid view.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.HighlightBackColor", "Specifies the custom background color of the highlighted row in the grid view.")]
		public Drawing.Color HighlightBackColor
		{
			get
			{
				return this._highlightBackColor;
			}
			set
			{
				// An empty colour is ignored. It reaches the grid and chart only in the Custom
				// visual style.
				if (value.IsEmpty == false)
				{
					if (this._highlightBackColor.IsEmpty || this._highlightBackColor != value)
					{
						this._highlightBackColor = value;
						if (VisualStyle == VisualStyle.Custom)
						{
							this._grid.Styles.Highlight.BackColor = value;
							this._chart.Styles.Highlight.BackColor = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the HighlightBackColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeHighlightBackColor()
		{
			return this.HighlightBackColor != Drawing.Color.FromKnownColor(Drawing.KnownColor.Highlight);
		}

		/// <summary>
		/// Sets the HighlightBackColor property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHighlightBackColor()
		{
			this.HighlightBackColor = Drawing.Color.FromKnownColor(Drawing.KnownColor.Highlight);
		}

		/// <summary>
		/// Gets or sets the foreground color of the highlighted row in the grid view.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.HighlightForeColor", "Specifies the custom foreground color of the highlighted row in the grid view.")]
		public Drawing.Color HighlightForeColor
		{
			get
			{
				return this._highlightForeColor;
			}
			set
			{
				// An empty colour is ignored. It reaches the grid and chart only in the Custom
				// visual style.
				if (value.IsEmpty == false)
				{
					if (this._highlightForeColor.IsEmpty || this._highlightForeColor != value)
					{
						this._highlightForeColor = value;
						if (VisualStyle == VisualStyle.Custom)
						{
							this._grid.Styles.Highlight.ForeColor = value;
							this._chart.Styles.Highlight.ForeColor = value;
						}
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the HighlightForeColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeHighlightForeColor()
		{
			return this.HighlightForeColor != Drawing.Color.FromKnownColor(Drawing.KnownColor.HighlightText);
		}

		/// <summary>
		/// Sets the HighlightForeColor property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHighlightForeColor()
		{
			this.HighlightForeColor = Drawing.Color.FromKnownColor(Drawing.KnownColor.HighlightText);
		}

		/// <summary>
		/// Gets the background color of the empty area below the tasks.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.EmptyAreaBackColor", "Specifies the background color of the empty area below the tasks.")]
		public Drawing.Color EmptyAreaBackColor
		{
			get
			{
				return this._emptyAreaBackColor;
			}
			set
			{
				// An empty colour is ignored. Unlike the other colours, this one is applied
				// whatever the visual style is.
				if (value.IsEmpty == false)
				{
					if (this._emptyAreaBackColor.IsEmpty || this._emptyAreaBackColor != value)
					{
						this._emptyAreaBackColor = value;
						this._grid.Styles.EmptyArea.BackColor = value;
						this._chart.Styles.EmptyArea.BackColor = value;
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the EmptyAreaBackColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeEmptyAreaBackColor()
		{
			return this.EmptyAreaBackColor != Drawing.Color.FromKnownColor(Drawing.KnownColor.AppWorkspace);
		}

		/// <summary>
		/// Sets the EmptyAreaBackColor property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetEmptyAreaBackColor()
		{
			this.EmptyAreaBackColor = Drawing.Color.FromKnownColor(Drawing.KnownColor.AppWorkspace);
		}

		/// <summary>
		/// Gets or sets the color of project start/finish dates lines.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.StartFinishLineColor", "Specifies the color of the project start/finish date lines.")]
		public Drawing.Color StartFinishLineColor
		{
			get
			{
				return this._startFinishLineColor;
			}
			set
			{
				// An empty colour is accepted here. The view is redrawn only while the
				// start/finish lines are shown.
				if (this._startFinishLineColor != value)
				{
					this._startFinishLineColor = value;
					if (ShowStartFinish)
					{
						UpdateView();
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the StartFinishLineColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeStartFinishLineColor()
		{
			return this.StartFinishLineColor != Preset.DefaultStartFinishColor;
		}

		/// <summary>
		/// Sets the StartFinishLineColor property to its default value.
		/// </summary>
		public void ResetStartFinishLineColor()
		{
			this.StartFinishLineColor = Preset.DefaultStartFinishColor;
		}

		/// <summary>
		/// Gets or sets the color of the "today" line.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.TodayLineColor", "Specifies the color of the \"today\" line.")]
		public Drawing.Color TodayLineColor
		{
			get
			{
				return this._todayLineColor;
			}
			set
			{
				// The view is redrawn only while the today line is shown; otherwise the colour is
				// just stored.
				if (this._todayLineColor != value)
				{
					this._todayLineColor = value;
					if (ShowToday)
					{
						UpdateView();
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the TodayLineColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeTodayLineColor()
		{
			return this.TodayLineColor != Preset.DefaultTodayColor;
		}

		/// <summary>
		/// Sets the TodayLineColor property to its default value.
		/// </summary>
		public void ResetTodayLineColor()
		{
			this.TodayLineColor = Preset.DefaultTodayColor;
		}

		/// <summary>
		/// Gets or sets the color of the brush for drawing non-working time.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.NonworkingTimeColor", "Specifies the color of the brush for drawing non-working time.")]
		public Drawing.Color NonworkingTimeColor
		{
			get
			{
				return this._nonworkingTimeColor;
			}
			set
			{
				// The view is redrawn only while non-working time is shown; otherwise the colour
				// is just stored.
				if (this._nonworkingTimeColor != value)
				{
					this._nonworkingTimeColor = value;
					if (ShowNonworkingTime)
					{
						UpdateView();
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the NonworkingTimeColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeNonworkingTimeColor()
		{
			return this.NonworkingTimeColor != Preset.DefaultNWTColor;
		}

		/// <summary>
		/// Sets the NonworkingTimeColor property to its default value.
		/// </summary>
		public void ResetNonworkingTimeColor()
		{
			this.NonworkingTimeColor = Preset.DefaultNWTColor;
		}

		/// <summary>
		/// Gets or sets the color of marquee displayed on the chart view when resizing or moving task rectangles.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.MarqueeColor", "Specifies the color of marquee displayed on the chart view when resizing or moving task rectangles.")]
		public Drawing.Color MarqueeColor
		{
			get
			{
				return this._marqueeColor;
			}
			set
			{
				// The value is only stored; nothing is repainted here.
				this._marqueeColor = value;
			}
		}

		/// <summary>
		/// Determines whether the MarqueeColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeMarqueeColor()
		{
			return this.MarqueeColor != Preset.DefaultMarqueeColor;
		}

		/// <summary>
		/// Sets the MarqueeColor property to its default value.
		/// </summary>
		public void ResetMarqueeColor()
		{
			this.MarqueeColor = Preset.DefaultMarqueeColor;
		}

		/// <summary>
		/// Gets or sets the foreground color of the grid view.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.GridForeColor", "Specifies the foreground color of the grid view.")]
		public Drawing.Color GridForeColor
		{
			get
			{
				return this._gridForeColor;
			}
			set
			{
				if (this._gridForeColor != value)
				{
					this._gridForeColor = value;

					// An empty colour means "follow the control's ForeColor", and the grid gets
					// that colour instead.
					if (!value.IsEmpty)
						this._grid.ForeColor = value;
					else
						this._grid.ForeColor = this.ForeColor;
				}
			}
		}

		/// <summary>
		/// Determines whether the GridForeColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeGridForeColor()
		{
			// Empty is the default, so only an explicit colour is serialized.
			return !this._gridForeColor.IsEmpty;
		}

		/// <summary>
		/// Sets the GridForeColor property to its default value.
		/// </summary>
		public void ResetGridForeColor()
		{
			this.GridForeColor = Drawing.Color.Empty;
		}

		/// <summary>
		/// Gets or sets the foreground color of the bar text on the chart view.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.BarTextForeColor", "Specifies the foreground color of bar text on the chart view.")]
		public Drawing.Color BarTextForeColor
		{
			get
			{
				return this._barTextForeColor;
			}
			set
			{
				if (this._barTextForeColor != value)
				{
					this._barTextForeColor = value;

					// An empty colour means "follow the control's ForeColor", and the chart gets
					// that colour instead.
					if (!value.IsEmpty)
						this._chart.ForeColor = value;
					else
						this._chart.ForeColor = this.ForeColor;
				}
			}
		}

		/// <summary>
		/// Determines whether the BarTextForeColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeBarTextForeColor()
		{
			return !this._barTextForeColor.IsEmpty;
		}

		/// <summary>
		/// Sets the BarTextForeColor property to its default value.
		/// </summary>
		public void ResetBarTextForeColor()
		{
			this.BarTextForeColor = Drawing.Color.Empty;
		}

		/// <summary>
		/// Gets or sets the background color use for display group task on the grid view.
		/// </summary>
		[C1Category("Colors")]
		[C1Description("RenvaLin.GroupBackColor", "Specifies the background color use for display group task on the grid view.")]
		public Drawing.Color GroupBackColor
		{
			get 
			{ return _groupBackColor; }
			set 
			{
				if (_groupBackColor != value)
				{
					this._groupBackColor = value;
					// The grid's group style is rebuilt at once so group rows pick up the new
					// colour.
					this._grid.UpdateGroupStyle();
				}
			}
		}

		/// <summary>
		/// Determines whether the GroupBackColor property should be serialized by the designer.
		/// </summary>
		private bool ShouldSerializeGroupBackColor()
		{
			return this._groupBackColor != Preset.DefaultGroupBackColor;
		}

		/// <summary>
		/// Sets the GroupBackColor property to its default value.
		/// </summary>
		public void ResetGroupBackColor()
		{
			this.GroupBackColor = Preset.DefaultGroupBackColor;
		}

		/// <summary>
		/// Gets or sets the visual style of the RenvaLin control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.VisualStyle", "The visual style of the RenvaLin control.")]
		public VisualStyle VisualStyle
		{
			get
			{
				return this._ambVisualStyle.GetValue();
			}
			set
			{
				this._ambVisualStyle.SetValue(value);
				// The style is refreshed before the scrollbars are reset, so every non-Custom
				// style drops custom scrollbar styling.
				RefreshVisualStyle();
				if (value != VisualStyle.Custom)
				{
					// Either view may have no themed scrollbars, so each is checked before it is
					// reset.
					if (this._grid.ThemeScrollBars != null)
					{
						this._grid.ThemeScrollBars.ResetScrollBarsStyle();
					}
					if (this._chart.ThemeScrollBars != null)
					{
						this._chart.ThemeScrollBars.ResetScrollBarsStyle();
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the VisualStyle property should be serialized by the designer.
		/// </summary>
		protected bool ShouldSerializeVisualStyle()
		{
			return this._ambVisualStyle.ShouldSerializeValue();
		}

		/// <summary>
		/// Sets the VisualStyle property to its default value.
		/// </summary>
		public void ResetVisualStyle()
		{
			this._ambVisualStyle.ResetValue();
			// Unlike the setter, a reset does not reset the scrollbar styles.
			RefreshVisualStyle();
		}

		/// <summary>
		/// Occurs when the ambient value of the VisualStyle property has been changed.
		/// </summary>
		protected void OnAmbientChangedVisualStyle()
		{
			// Ambient changes can arrive after disposal, when the child controls can no longer be
			// restyled.
			if (!this.IsDisposed)
				RefreshVisualStyle();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the toolbar with the command buttons is visible.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.ShowToolbar", "Specifies whether the toolbar with the command buttons is visible.")]
		[DefaultValue(true)]
		public bool ShowToolbar
		{
			get
			{
				return _toolStrip.Visible;
			}
			set
			{
				// The border label is shown and hidden together with the toolbar; the getter reads
				// only the toolbar.
				this._toolStrip.Visible = value;
				this._borderLabel.Visible = value;
			}
		}

		/// <summary>
		/// The grid columns, saved by content so the designer writes out their settings.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.Columns", "The collection of grid columns.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("C1.Win.GanttView.Design.ColumnCollectionEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		public ColumnCollection Columns
		{
			get
			{
				return _columns;
			}
		}
		/// <summary>
		/// Determines whether or not to serialize "Columns".
		/// </summary>
		private bool ShouldSerializeColumns()
		{
			// An empty collection is not written to designer code.
			return this.Columns.Count > 0;
		}

		/// <summary>
		/// The bar styles belong to the project; this property only exposes them for the designer.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.BarStyles", "The collection of non-standard bar styles.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("C1.Win.GanttView.Design.BarStyleCollectionEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		public BarStyleCollection BarStyles
		{
			get { return this._project.BarStyles; }
		}
		/// <summary>
		/// Determines whether to serialize the BarStyles property or not.
		/// </summary>
		private bool ShouldSerializeBarStyles()
		{
			// An empty collection is not written to designer code.
			return this.BarStyles.Count > 0;
		}
	}
}

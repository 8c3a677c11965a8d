/*
 * Keeps the ribbon's settings tabs in step with up to four preview primitives (flex grid, true DB
 * grid, schedule and chart) in both directions. UpdateProperties copies each attached primitive's
 * current values into its ribbon controls between BeginUpdate and EndUpdate, and assigning any
 * primitive property re-runs it. Going the other way, each ribbon change handler returns early
 * while UpdateLocked is true; otherwise it writes the new value to the matching primitive and
 * raises PropertiesChanged. The remaining members choose visible tabs, show or hide the preview
 * groups, and switch the application menu between its whole-form and drop-down styles.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace GardeRel.Controls.PreviewPrimitives
{
	/// <summary>
	/// This is ribbon control that will replace c1Ribbon1 to preview the appearance of library theme.
	/// </summary>
	public partial class C1Ribbon365Primitive : PreviewPrimitiveUserControl, C1.Win.Ribbon.IC1RibbonHolder
	{
		#region Methods


		/// <summary>
		/// Update controls on the view to represent the library.
		/// </summary>
		public void UpdateProperties()
		{
			// Every ribbon write below sits between this call and EndUpdate, so the matching
			// EndUpdate at the end has to stay the last step.
			this.BeginUpdate();

			// The Enabled flags are set whether or not a grid is attached, so detaching one
			// disables its controls. The value block is then skipped, so the controls keep the
			// last values they showed.
			rglrCFGView.Enabled = _c1FlexGrid != null;
			rnbCFGFixedColCount.Enabled = _c1FlexGrid != null;
			rnbCFGFixedRowCount.Enabled = _c1FlexGrid != null;
			rcbCFGSelectionMode.Enabled = _c1FlexGrid != null;
			rcbCFGFocusRect.Enabled = _c1FlexGrid != null;
			rcbCFGShowCursor.Enabled = _c1FlexGrid != null;

			if (_c1FlexGrid != null)
			{
				// The range is set before Value is assigned so the frozen count falls inside it. A
				// grid with 5 columns allows 0 to 5 frozen columns.
				rnbCFGFixedColCount.Minimum = 0;
				rnbCFGFixedColCount.Maximum = _c1FlexGrid.Grid.Cols.Count;

				rnbCFGFixedRowCount.Minimum = 0;
				rnbCFGFixedRowCount.Maximum = _c1FlexGrid.Grid.Rows.Count;

				// The gallery and combo selections are driven from the primitive's enum values,
				// while the check boxes copy booleans directly.
				this.SelectItem(rglrCFGView, _c1FlexGrid.ViewMode);
				rnbCFGFixedColCount.Value = _c1FlexGrid.FrozenColCount;
				rnbCFGFixedRowCount.Value = _c1FlexGrid.FrozenRowCount;

				this.SelectItem(rcbCFGSelectionMode, _c1FlexGrid.SelectionMode);
				this.SelectItem(rcbCFGFocusRect, _c1FlexGrid.FocusRect);
				rcbCFGShowCursor.Checked = _c1FlexGrid.ShowCursor;
			}

			// This block and the next two follow the same pattern as the flex grid block: enable
			// the controls on non-null, then copy values only when the primitive exists.
			rglrCTDBGView.Enabled = _c1TrueDBGrid != null;
			rcbCTDBGShowCaption.Enabled = _c1TrueDBGrid != null;
			rcbCTDBGShowFilterBar.Enabled = _c1TrueDBGrid != null;

			if (_c1TrueDBGrid != null)
			{
				this.SelectItem(rglrCTDBGView, _c1TrueDBGrid.DataView);
				rcbCTDBGShowCaption.Checked = _c1TrueDBGrid.ShowCaption;
				rcbCTDBGShowFilterBar.Checked = _c1TrueDBGrid.ShowFilterBar;
			}

			rglrCSView.Enabled = _c1Schedule != null;
			rcbCSEnableGrouping.Enabled = _c1Schedule != null;
			rcbCSOffice2003WeekView.Enabled = _c1Schedule != null;

			if (_c1Schedule != null)
			{
				this.SelectItem(rglrCSView, _c1Schedule.ViewType);
				rcbCSEnableGrouping.Checked = _c1Schedule.EnableGrouping;
				rcbCSOffice2003WeekView.Checked = _c1Schedule.Office2003WeekView;
			}

			rcbCHVertical.Enabled = _c1Chart != null;

			rglrCHView2D.Enabled = _c1Chart != null;
			rcbCHHeaderVisible2D.Enabled = _c1Chart != null;
			rcbCHFooterVisible2D.Enabled = _c1Chart != null;
			rcbCHLegendVisible2D.Enabled = _c1Chart != null;

			rglrCHView3D.Enabled = _c1Chart != null;
			rcbCHHeaderVisible3D.Enabled = _c1Chart != null;
			rcbCHFooterVisible3D.Enabled = _c1Chart != null;
			rcbCHLegendVisible3D.Enabled = _c1Chart != null;

			if (_c1Chart != null)
			{
				// The check box named Vertical mirrors the chart's SideBySide flag.
				rcbCHVertical.Checked = _c1Chart.SideBySide;

				this.SelectItem(rglrCHView2D, _c1Chart.View2D);
				rcbCHHeaderVisible2D.Checked = _c1Chart.HeaderVisible2D;
				rcbCHFooterVisible2D.Checked = _c1Chart.FooterVisible2D;
				rcbCHLegendVisible2D.Checked = _c1Chart.LegendVisible2D;

				this.SelectItem(rglrCHView3D, _c1Chart.View3D);
				rcbCHHeaderVisible3D.Checked = _c1Chart.HeaderVisible3D;
				rcbCHFooterVisible3D.Checked = _c1Chart.FooterVisible3D;
				rcbCHLegendVisible3D.Checked = _c1Chart.LegendVisible3D;
			}

			this.EndUpdate();
		}

		/// <summary>
		/// Selects the ribbon tab that holds the currently selected settings.
		/// </summary>
		public void ShowSelectedSettingsTab()
		{
			// A SettingsType value with no case here leaves the ribbon's current tab selected.
			switch (this.SelectedSettings)
			{
				case SettingsType.C1Chart:
					rMain.SelectedTab = rtC1Chart;
					break;
				case SettingsType.C1FlexGrid:
					rMain.SelectedTab = rtC1FlexGrid;
					break;
				case SettingsType.C1Schedule:
					rMain.SelectedTab = rtC1Schedule;
					break;
				case SettingsType.C1TrueDBGrid:
					rMain.SelectedTab = rtC1TrueDBGrid;
					break;
			}
		}

		/// <summary>
		/// This is an explicit interface implementation, so it can only be called through an
		/// IC1RibbonHolder reference, and it returns the main ribbon.
		/// </summary>
		C1.Win.Ribbon.C1Ribbon C1.Win.Ribbon.IC1RibbonHolder.GetRibbonControl()
		{
			return rMain;
		}

		protected override void Dispose(bool disposing)
		{
			// The components container is released only on an explicit dispose, not when disposing
			// is false.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Properties

		[DefaultValue(true)]
		public bool ShowRefreshButton
		{
			get { return _showRefreshButton; }
			set
			{
				// The equality check skips redundant work. Otherwise all seven preview groups are
				// shown or hidden together.
				if (_showRefreshButton == value)
					return;

				_showRefreshButton = value;
				rgPreview1.Visible = _showRefreshButton;
				rgPreview2.Visible = _showRefreshButton;
				rgPreview3.Visible = _showRefreshButton;
				rgCFGPreview.Visible = _showRefreshButton;
				rgCSPreview.Visible = _showRefreshButton;
				rgCTDBPreview.Visible = _showRefreshButton;
				rgCHPreview.Visible = _showRefreshButton;
			}
		}

		[DefaultValue(true)]
		public bool ShowSettingsTabs
		{
			get { return _showSettingsTabs; }
			set
			{
				if (_showSettingsTabs == value)
					return;

				_showSettingsTabs = value;
				// Turning the tabs on reapplies the stored selection instead of simply unhiding
				// groups. Turning them off hides only the contextual tab groups whose Tag is a
				// non-empty string, so untagged groups stay visible.
				if (_showSettingsTabs)
				{
					SetSelectedSettings(_selectedSettings);
					return;
				}

				foreach (C1.Win.Ribbon.RibbonContextualTabGroup group in rMain.ContextualTabGroups)
				{
					if (!string.IsNullOrEmpty(group.Tag as string))
						group.Visible = false;
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1FlexGridPrimitive C1FlexGrid
		{
			get { return _c1FlexGrid; }
			set
			{
				// This is a reference comparison. Assigning null goes through UpdateProperties and
				// disables this grid's ribbon controls.
				if (_c1FlexGrid == value)
					return;

				_c1FlexGrid = value;
				UpdateProperties();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1TrueDBGridPrimitive C1TrueDBGrid
		{
			get { return _c1TrueDBGrid; }
			set
			{
				if (_c1TrueDBGrid == value)
					return;

				_c1TrueDBGrid = value;
				UpdateProperties();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1SchedulePrimitive C1Schedule
		{
			get { return _c1Schedule; }
			set
			{
				if (_c1Schedule == value)
					return;

				_c1Schedule = value;
				UpdateProperties();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1ChartPrimitive C1Chart
		{
			get { return _c1Chart; }
			set
			{
				if (_c1Chart == value)
					return;

				_c1Chart = value;
				UpdateProperties();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SettingsType SelectedSettings
		{
			get { return _selectedSettings; }
			set
			{
				// The setter does not assign _selectedSettings itself, so the stored value changes
				// only through SetSelectedSettings.
				if (_selectedSettings == value)
					return;

				SetSelectedSettings(value);
			}
		}

		/// <summary>
		/// The add and remove accessors forward subscriptions to the private delegate field.
		/// </summary>
		public event EventHandler PropertiesChanged
		{
			add { _propertiesChanged += value; }
			remove { _propertiesChanged -= value; }
		}

		/// <summary>
		/// RefreshClick is raised through OnRefreshClick when the refresh button is clicked.
		/// </summary>
		public event EventHandler RefreshClick
		{
			add { _refreshClick += value; }
			remove { _refreshClick -= value; }
		}

		#endregion

		#region Events

		private void rMain_MinimizedChanged(object sender, EventArgs e)
		{
			// Each change in the ribbon's minimized state is forwarded to UpdateMinimizeMaximize.
			this.UpdateMinimizeMaximize();
		}

		private void rbRefresh1_Click(object sender, EventArgs e)
		{
			OnRefreshClick();
		}

		#region C1FlexGrid

		private void rglrCFGView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The early return while UpdateLocked is true keeps writes during an update from being
			// sent back to the grid and from raising PropertiesChanged.
			if (this.UpdateLocked)
				return;

			// Each gallery item's Tag holds the enum member's name as a string, which Enum.Parse
			// turns back into a ViewModeEnum. A tag that matches no member name makes Parse throw.
			// The handler relies on its control being enabled only while a grid is attached.
			_c1FlexGrid.ViewMode = (C1FlexGridPrimitive.ViewModeEnum)Enum.Parse(
				typeof(C1FlexGridPrimitive.ViewModeEnum),
				(string)rglrCFGView.SelectedItem.Tag);
			OnPropertiesChanged();
		}

		private void rnbCFGFixedColCount_ValueChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			// The numeric box's value is cast to int before it becomes the frozen column count.
			// Its range was set from the grid's column count.
			_c1FlexGrid.FrozenColCount = (int)rnbCFGFixedColCount.Value;
			OnPropertiesChanged();
		}

		private void rnbCFGFixedRowCount_ValueChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			_c1FlexGrid.FrozenRowCount = (int)rnbCFGFixedRowCount.Value;
			OnPropertiesChanged();
		}

		private void rcbCFGSelectionMode_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			// Unlike the gallery tags, this combo's item Tag holds a boxed SelectionModeEnum
			// rather than a name, so the cast unboxes it directly.
			_c1FlexGrid.SelectionMode = (C1.Win.C1FlexGrid.SelectionModeEnum)rcbCFGSelectionMode.SelectedItem.Tag;
			OnPropertiesChanged();
		}

		private void rcbCFGFocusRect_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			// The Tag here must also hold a boxed value of exactly FocusRectEnum for this unboxing
			// cast to succeed.
			_c1FlexGrid.FocusRect = (C1.Win.C1FlexGrid.FocusRectEnum)rcbCFGFocusRect.SelectedItem.Tag;
			OnPropertiesChanged();
		}

		private void rcbCFGShowCursor_CheckedChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			_c1FlexGrid.ShowCursor = rcbCFGShowCursor.Checked;
			OnPropertiesChanged();
		}

		#endregion

		#region C1TrueDBGrid

		private void rglrCTDBGView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			// The true DB grid's view gallery uses the same string-tag scheme as the flex grid's,
			// parsed into DataViewEnum.
			_c1TrueDBGrid.DataView = (C1.Win.C1TrueDBGrid.DataViewEnum)Enum.Parse(
				typeof(C1.Win.C1TrueDBGrid.DataViewEnum),
				(string)rglrCTDBGView.SelectedItem.Tag);
			OnPropertiesChanged();
		}

		private void rcbCTDBGShowCaption_CheckedChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			_c1TrueDBGrid.ShowCaption = rcbCTDBGShowCaption.Checked;
			OnPropertiesChanged();
		}

		private void rcbCTDBGShowFilterBar_CheckedChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			_c1TrueDBGrid.ShowFilterBar = rcbCTDBGShowFilterBar.Checked;
			OnPropertiesChanged();
		}

		#endregion

		#region C1Schedule

		private void rglrCSView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			// Schedule view tags are member names of ScheduleViewEnum.
			_c1Schedule.ViewType = (C1.Win.C1Schedule.ScheduleViewEnum)Enum.Parse(
				typeof(C1.Win.C1Schedule.ScheduleViewEnum),
				(string)rglrCSView.SelectedItem.Tag);
			OnPropertiesChanged();
		}

		private void rcbCSEnableGrouping_CheckedChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			_c1Schedule.EnableGrouping = rcbCSEnableGrouping.Checked;
			OnPropertiesChanged();
		}

		private void rcbCSOffice2003WeekView_CheckedChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			_c1Schedule.Office2003WeekView = rcbCSOffice2003WeekView.Checked;
			OnPropertiesChanged();
		}

		#endregion

		#region C1Chart

		private void rcbCHVertical_CheckedChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			// Checking Vertical sets SideBySide on the chart, as UpdateProperties mirrors in the
			// other direction.
			_c1Chart.SideBySide = rcbCHVertical.Checked;
			OnPropertiesChanged();
		}

		private void rglrCHView2D_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			// The 2D and 3D galleries hold names of ChartView2D and ChartView3D respectively. Each
			// writes only its own chart property.
			_c1Chart.View2D = (ChartView2D)Enum.Parse(
				typeof(ChartView2D),
				(string)rglrCHView2D.SelectedItem.Tag);
			OnPropertiesChanged();
		}

		private void rcbCHHeaderVisible2D_CheckedChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			_c1Chart.HeaderVisible2D = rcbCHHeaderVisible2D.Checked;
			OnPropertiesChanged();
		}

		private void rcbCHFooterVisible2D_CheckedChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			_c1Chart.FooterVisible2D = rcbCHFooterVisible2D.Checked;
			OnPropertiesChanged();
		}

		private void rcbCHLegendVisible2D_CheckedChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			_c1Chart.LegendVisible2D = rcbCHLegendVisible2D.Checked;
			OnPropertiesChanged();
		}

		private void rglrCHView3D_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			_c1Chart.View3D = (ChartView3D)Enum.Parse(
				typeof(ChartView3D),
				(string)rglrCHView3D.SelectedItem.Tag);
			OnPropertiesChanged();
		}

		private void rcbCHHeaderVisible3D_CheckedChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			_c1Chart.HeaderVisible3D = rcbCHHeaderVisible3D.Checked;
			OnPropertiesChanged();
		}

		private void rcbCHFooterVisible3D_CheckedChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			_c1Chart.FooterVisible3D = rcbCHFooterVisible3D.Checked;
			OnPropertiesChanged();
		}

		private void rcbCHLegendVisible3D_CheckedChanged(object sender, EventArgs e)
		{
			if (this.UpdateLocked)
				return;

			_c1Chart.LegendVisible3D = rcbCHLegendVisible3D.Checked;
			OnPropertiesChanged();
		}

		#endregion

		private void minimizeRibbonButton_Click(object sender, EventArgs e)
		{
			// The button toggles the ribbon's minimized state.
			this.rMain.Minimized = !this.rMain.Minimized;
		}

		private void wholeFormToggleButton_Click(object sender, EventArgs e)
		{
			// The backstage view is attached to the ribbon before the whole-form appearance is
			// chosen, so the application menu opens it as a full-form view.
			this.c1BackstageView1.Owner = this.rMain;
			this.rMain.ApplicationMenu.Appearance = C1.Win.Ribbon.AppMenuAppearance.WholeForm;
		}

		private void dropDownToggleButton_Click(object sender, EventArgs e)
		{
			// Detaching the backstage view goes with the drop-down appearance, which shows the
			// ribbon's own application menu instead.
			this.c1BackstageView1.Owner = null;
			this.rMain.ApplicationMenu.Appearance = C1.Win.Ribbon.AppMenuAppearance.DropDown;
		}

		#endregion
	}
}

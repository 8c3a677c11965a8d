/*
 * Connects the ribbon's controls to four wrapped component primitives: a flex grid, a TrueDBGrid,
 * a schedule and a chart. Each settings handler does nothing while UpdateLocked is set. Otherwise
 * it copies the control's value onto the matching primitive and then calls OnPropertiesChanged.
 * Assigning a primitive through its property calls UpdateProperties. ShowSettingsTabs and
 * SelectedSettings control the contextual tab groups through SetSelectedSettings, and
 * ShowSelectedSettingsTab brings the matching tab to the front.
 */
using System;
using C1.Win.Ribbon;
using C1.Win.FlexGrid;

namespace GardeRel.Controls.PreviewPrimitives
{
	public partial class C1RibbonPrimitive : PreviewPrimitiveUserControl, IC1RibbonHolder
    {
        /// <summary>
        /// Picks the rMain tab that matches SelectedSettings. A value not listed in the switch
        /// leaves the currently selected tab unchanged.
        /// </summary>
        public void ShowSelectedSettingsTab()
        {
            switch (SelectedSettings)
            {
                case SettingsType.C1Chart:
                    rMain.SelectedTab = this.rtC1Chart;
                    break;
                case SettingsType.C1FlexGrid:
                    rMain.SelectedTab = this.rtC1FlexGrid;
                    break;
                case SettingsType.C1Schedule:
                    rMain.SelectedTab = this.rtC1Schedule;
                    break;
                case SettingsType.C1TrueDBGrid:
                    rMain.SelectedTab = this.rtC1TrueDBGrid;
                    break;
            }
        }

        #region Ribbon

        /// <summary>
        /// This is an explicit interface implementation, so the ribbon is reachable only through an
        /// IC1RibbonHolder reference and not as a public member of the control.
        /// </summary>
        C1.Win.Ribbon.C1Ribbon IC1RibbonHolder.GetRibbonControl()
        {
            return this.rMain;
        }

        /// <summary>
        /// Runs UpdateMinimizeMaximize each time the ribbon's minimized state changes, so that
        /// state is synced from one place.
        /// </summary>
        private void rMain_MinimizedChanged(object sender, EventArgs e)
        {
           UpdateMinimizeMaximize();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The custom accessors keep subscribers in the _propertiesChanged delegate field instead
        /// of a compiler-generated one.
        /// </summary>
        public event EventHandler PropertiesChanged
        {
            add { _propertiesChanged += value; }
            remove { _propertiesChanged -= value; }
        }

        /// <summary>
        /// Subscribers are stored in _refreshClick.
        /// </summary>
        public event EventHandler RefreshClick
        {
            add { _refreshClick += value; }
            remove { _refreshClick -= value; }
        }

		#endregion

		#region RibbonHandlers

		#region C1FlexGrid
		/// <summary>
		/// Unlike the settings handlers, this one has no UpdateLocked check, so OnRefreshClick runs
		/// even while updates are locked.
		/// </summary>
		private void rbRefresh1_Click(object sender, EventArgs e)
        {
            OnRefreshClick();
        }

        private void rglrCFGView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While UpdateLocked is set, a change to the gallery is ignored: nothing is written to
            // the primitive and OnPropertiesChanged is not called. Every settings handler below
            // uses the same guard.
            if (this.UpdateLocked)
                return;
            // The gallery item's Tag holds an enum member name as a string, and Enum.Parse maps it
            // by name. A Tag that is not a string fails the cast, a name that is not a member
            // makes Enum.Parse throw, and a null SelectedItem throws before either.
            this._c1FlexGrid.ViewMode = (C1FlexGridPrimitive.ViewModeEnum)Enum.Parse(typeof(C1FlexGridPrimitive.ViewModeEnum), (string)this.rglrCFGView.SelectedItem.Tag);
            OnPropertiesChanged();
        }

        private void rnbCFGFixedColCount_ValueChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // The cast to int drops any fractional part of the numeric box value, so 2.7 becomes 2
            // frozen columns.
            this._c1FlexGrid.FrozenColCount = (int)this.rnbCFGFixedColCount.Value;
            OnPropertiesChanged();
        }

        private void rnbCFGFixedRowCount_ValueChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // Uses the same truncating cast as the column count, for frozen rows.
            this._c1FlexGrid.FrozenRowCount = (int)this.rnbCFGFixedRowCount.Value;
            OnPropertiesChanged();
        }

        private void rcbCFGSelectionMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // Here the combo item's Tag holds the enum value itself and is unboxed directly,
            // rather than parsed by name as the gallery tags are. A Tag of another type makes the
            // unboxing fail.
            this._c1FlexGrid.SelectionMode = (C1.Win.FlexGrid.SelectionModeEnum)this.rcbCFGSelectionMode.SelectedItem.Tag;
            OnPropertiesChanged();
        }

        private void rcbCFGFocusRect_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // Reads the focus rectangle style from the Tag of the selected item by direct
            // unboxing, the same way as the selection mode.
            this._c1FlexGrid.FocusRect = (C1.Win.FlexGrid.FocusRectEnum)this.rcbCFGFocusRect.SelectedItem.Tag;
            OnPropertiesChanged();
        }

        private void rcbCFGShowCursor_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // Copies the checkbox state onto ShowCursor as is; checked means true.
            this._c1FlexGrid.ShowCursor = this.rcbCFGShowCursor.Checked;
            OnPropertiesChanged();
        }

        #endregion

        #region C1TrueDBGrid

        private void rglrCTDBGView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // Follows the same name-parse pattern as the flex grid view gallery, but into the
            // TrueDBGrid DataViewEnum.
            this._c1TrueDBGrid.DataView = (C1.Win.TrueDBGrid.DataViewEnum)Enum.Parse(typeof(C1.Win.TrueDBGrid.DataViewEnum), (string)this.rglrCTDBGView.SelectedItem.Tag);
            OnPropertiesChanged();
        }

        private void rcbCTDBGShowCaption_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            this._c1TrueDBGrid.ShowCaption = this.rcbCTDBGShowCaption.Checked;
            OnPropertiesChanged();
        }

        private void rcbCTDBGShowFilterBar_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            this._c1TrueDBGrid.ShowFilterBar = this.rcbCTDBGShowFilterBar.Checked;
            OnPropertiesChanged();
        }


        #endregion

        #region C1Schedule

        private void rglrCSView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // Parses the schedule view from the gallery's string tag by name, with the same
            // failure cases as the other galleries.
            this._c1Schedule.ViewType = (C1.Win.Schedule.ScheduleViewEnum)Enum.Parse(typeof(C1.Win.Schedule.ScheduleViewEnum), (string)this.rglrCSView.SelectedItem.Tag);
            OnPropertiesChanged();
        }

        private void rcbCSEnableGrouping_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            this._c1Schedule.EnableGrouping = this.rcbCSEnableGrouping.Checked;
            OnPropertiesChanged();
        }

        private void rcbCSOffice2003WeekView_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            this._c1Schedule.Office2003WeekView = this.rcbCSOffice2003WeekView.Checked;
            OnPropertiesChanged();
        }

        #endregion

        #region C1Chart
        private void rcbCHVertical_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // The checked state of rcbCHVertical is what drives SideBySide.
            this._c1Chart.SideBySide = this.rcbCHVertical.Checked;
            OnPropertiesChanged();
        }

        private void rglrCHView2D_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // The 2D and 3D galleries parse into separate enums and separate chart properties, so
            // changing one leaves the other's setting as it was.
            this._c1Chart.View2D = (ChartView2D)Enum.Parse(typeof(ChartView2D), (string)this.rglrCHView2D.SelectedItem.Tag);
            OnPropertiesChanged();
        }

        private void rcbCHHeaderVisible2D_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            this._c1Chart.HeaderVisible2D = this.rcbCHHeaderVisible2D.Checked;
            OnPropertiesChanged();
        }

        private void rcbCHFooterVisible2D_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            this._c1Chart.FooterVisible2D = this.rcbCHFooterVisible2D.Checked;
            OnPropertiesChanged();
        }

        private void rcbCHLegendVisible2D_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            this._c1Chart.LegendVisible2D = this.rcbCHLegendVisible2D.Checked;
            OnPropertiesChanged();
        }

        private void rglrCHView3D_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            // Applies the 3D view independently of View2D, using the same parse by name from the
            // item Tag.
            this._c1Chart.View3D = (ChartView3D)Enum.Parse(typeof(ChartView3D), (string)this.rglrCHView3D.SelectedItem.Tag);
            OnPropertiesChanged();
        }

        private void rcbCHHeaderVisible3D_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            this._c1Chart.HeaderVisible3D = this.rcbCHHeaderVisible3D.Checked;
            OnPropertiesChanged();
        }

        private void rcbCHFooterVisible3D_CheckedChanged(object sender, EventArgs e)
        {
            if (this.UpdateLocked)
                return;
            this._c1Chart.FooterVisible3D = this.rcbCHFooterVisible3D.Checked;
            OnPropertiesChanged();
        }

		#endregion

		private void minimizeRibbonButton_Click(object sender, EventArgs e)
		{
            // Inverts the current state, so repeated clicks alternate between minimized and
            // restored.
            this.rMain.Minimized = !this.rMain.Minimized;
		}

		private void wholeFormToggleButton_Click(object sender, EventArgs e)
		{
            // Each of the two appearance buttons sets a fixed value rather than toggling, so
            // clicking the same button again changes nothing.
            this.rMain.ApplicationMenu.Appearance = AppMenuAppearance.WholeForm;
		}

		private void dropDownToggleButton_Click(object sender, EventArgs e)
		{
            this.rMain.ApplicationMenu.Appearance = AppMenuAppearance.DropDown;
		}


		#endregion

		[System.ComponentModel.DefaultValue(true)]
		public bool ShowRefreshButton
		{
			get
			{
				return _showRefreshButton;
			}
			set
			{
				// The equality check skips the seven visibility writes when the value is
				// unchanged.
				if (_showRefreshButton == value)
					return;
				_showRefreshButton = value;

				// One chained assignment gives all seven preview groups the same visibility as the
				// flag.
				this.rgPreview1.Visible =
				this.rgPreview2.Visible =
				this.rgPreview3.Visible =
				this.rgCFGPreview.Visible =
				this.rgCSPreview.Visible =
				this.rgCTDBPreview.Visible =
				this.rgCHPreview.Visible =
					_showRefreshButton;

			}
		}

		[System.ComponentModel.DefaultValue(true)]
		public bool ShowSettingsTabs
		{
			get
			{
				return _showSettingsTabs;
			}
			set
			{
				if (_showSettingsTabs == value)
					return;
				_showSettingsTabs = value;
				// Turning the tabs on re-applies the stored selection through SetSelectedSettings.
				// Turning them off hides only the contextual groups whose Tag is a non-empty
				// string, and groups without such a tag keep their visibility.
				if (_showSettingsTabs)
				{
					this.SetSelectedSettings(_selectedSettings);
				}
				else
				{
					foreach (RibbonContextualTabGroup contextGroup in this.rMain.ContextualTabGroups)
					{
						if (!String.IsNullOrEmpty(contextGroup.Tag as string))
						{
							contextGroup.Visible = false;
						}
					}
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
					System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public C1FlexGridPrimitive C1FlexGrid
		{
			get { return _c1FlexGrid; }
			set
			{
				// Reassigning the same instance skips UpdateProperties. Assigning null is a change
				// from a set value, so it still reaches UpdateProperties.
				if (_c1FlexGrid == value)
					return;
				_c1FlexGrid = value;
				UpdateProperties();
			}
		}

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
					System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public C1TrueDBGridPrimitive C1TrueDBGrid
		{
			get { return _c1TrueDBGrid; }
			set
			{
				// Reference equality guards UpdateProperties here in the same way as for the flex
				// grid.
				if (_c1TrueDBGrid == value)
					return;
				_c1TrueDBGrid = value;
				UpdateProperties();
			}
		}

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
					System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public C1SchedulePrimitive C1Schedule
		{
			get { return _c1Schedule; }
			set
			{
				// Reference equality guards UpdateProperties here in the same way as for the flex
				// grid.
				if (_c1Schedule == value)
					return;
				_c1Schedule = value;
				UpdateProperties();
			}
		}

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
					System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public C1ChartPrimitive C1Chart
		{
			get { return _c1Chart; }
			set
			{
				// Reference equality guards UpdateProperties here in the same way as for the flex
				// grid.
				if (_c1Chart == value)
					return;
				_c1Chart = value;
				UpdateProperties();
			}
		}

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.DesignerSerializationVisibility(
					System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public SettingsType SelectedSettings
		{
			get { return _selectedSettings; }
			set
			{
				// The field is not written in this setter. The new value goes to
				// SetSelectedSettings, the same call ShowSettingsTabs uses to re-apply the
				// selection.
				if (_selectedSettings == value)
					return;
				SetSelectedSettings(value);
			}
		}

		protected override void Dispose(bool disposing)
		{
			// components is disposed only on an explicit dispose and only when the container
			// exists. base.Dispose runs in every case.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

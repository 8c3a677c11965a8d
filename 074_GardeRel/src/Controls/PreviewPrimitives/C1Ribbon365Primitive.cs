/*
 * Ribbon settings panel that shows and edits four preview primitives: a flex grid, a true DB grid,
 * a schedule and a chart. When a primitive is assigned, UpdateProperties enables each group of
 * ribbon controls only if its primitive is present, then copies that primitive's current values
 * into the controls between BeginUpdate and EndUpdate. The control handlers work the other way:
 * unless UpdateLocked is true, they write the edited value back into the matching primitive and
 * then call OnPropertiesChanged. Other properties show or hide the refresh groups and the
 * contextual settings tabs, and the ribbon itself is handed out through IC1RibbonHolder.
 */
namespace GardeRel.Controls.PreviewPrimitives
{
    using System;
    using System.Windows.Forms;
    using C1.Win.Calendar;
    using C1.Win.Chart;
    using C1.Win.FlexGrid;
    using C1.Win.FlexViewer;
    using C1.Win.Input;
    using C1.Win.Ribbon;
    using C1.Win.Schedule;
    using C1.Win.TrueDBGrid;
    using C1.Win.SuperTooltip;
    using System.Data;
    using System.ComponentModel;
    using C1.Win.Command;

    public partial class C1Ribbon365Primitive : PreviewPrimitiveUserControl, IC1RibbonHolder
    {
        #region Public methods
        /// <summary>
        /// Brings every ribbon control in line with the four primitive fields. It covers all four
        /// sections on each call, so assigning one primitive also refreshes the others. When a
        /// field is null, its controls are disabled and keep whatever values they last showed.
        /// </summary>
        public void UpdateProperties()
        {
            // Opens the update bracket that EndUpdate closes at the end of the method. Each change
            // handler returns early while UpdateLocked is true.
            BeginUpdate();
            
            // C1FlexGrid
            this.rglrCFGView.Enabled = ( this._c1FlexGrid != null );
            // Each control's enabled state follows the null check separately, so a grid that is
            // added or removed later flips all of them on the next refresh.
            this.rnbCFGFixedColCount.Enabled = ( this._c1FlexGrid != null );
            this.rnbCFGFixedRowCount.Enabled = ( this._c1FlexGrid != null );
            this.rcbCFGSelectionMode.Enabled = ( this._c1FlexGrid != null );
            this.rcbCFGFocusRect.Enabled = ( this._c1FlexGrid != null );
            this.rcbCFGShowCursor.Enabled = ( this._c1FlexGrid != null );
            
            // Values are read only when a grid is present. With no grid, this block is skipped and
            // the disabled controls keep their old contents.
            if ( this._c1FlexGrid != null )
            {
                // The range is set before Value so the frozen count below is assigned against this
                // grid's bounds, not a range left from an earlier grid. For example, a grid with 5
                // columns allows 0 to 5 frozen columns.
                this.rnbCFGFixedColCount.Minimum = 0;
                this.rnbCFGFixedColCount.Maximum = this._c1FlexGrid.Grid.Cols.Count;
                
                this.rnbCFGFixedRowCount.Minimum = 0;
                this.rnbCFGFixedRowCount.Maximum = this._c1FlexGrid.Grid.Rows.Count;
                
                // The gallery is handed the grid's current ViewMode. The gallery handler later
                // parses the selected item's Tag back into that enum, so item tags must match the
                // enum member names.
                this.SelectItem( this.rglrCFGView, this._c1FlexGrid.ViewMode );

                this.rnbCFGFixedColCount.Value = this._c1FlexGrid.FrozenColCount;
                this.rnbCFGFixedRowCount.Value = this._c1FlexGrid.FrozenRowCount;
                
                // Unlike the galleries, these combo boxes are handed enum values directly. Their
                // handlers cast the item Tag straight to the enum type.
                this.SelectItem( this.rcbCFGSelectionMode, this._c1FlexGrid.SelectionMode );
                this.SelectItem( this.rcbCFGFocusRect, this._c1FlexGrid.FocusRect );
                
                this.rcbCFGShowCursor.Checked = this._c1FlexGrid.ShowCursor;
            }
            
            // C1TrueDBGrid
            this.rglrCTDBGView.Enabled = ( this._c1TrueDBGrid != null );
            this.rcbCTDBGShowCaption.Enabled = ( this._c1TrueDBGrid != null );
            this.rcbCTDBGShowFilterBar.Enabled = ( this._c1TrueDBGrid != null );
            
            // Same pattern as the flex grid section: controls are enabled by the null check above,
            // and values are copied only when a TrueDBGrid primitive is present.
            if ( this._c1TrueDBGrid != null )
            {
                this.SelectItem( this.rglrCTDBGView, this._c1TrueDBGrid.DataView );
                
                this.rcbCTDBGShowCaption.Checked = this._c1TrueDBGrid.ShowCaption;
                this.rcbCTDBGShowFilterBar.Checked = this._c1TrueDBGrid.ShowFilterBar;
            }
            
            // C1Schedule
            this.rglrCSView.Enabled = ( this._c1Schedule != null );
            this.rcbCSEnableGrouping.Enabled = ( this._c1Schedule != null );
            this.rcbCSOffice2003WeekView.Enabled = ( this._c1Schedule != null );
            
            // Copies the schedule's view type and its two flags into the schedule controls.
            if ( this._c1Schedule != null )
            {
                this.SelectItem( this.rglrCSView, this._c1Schedule.ViewType );
                
                this.rcbCSEnableGrouping.Checked = this._c1Schedule.EnableGrouping;
                this.rcbCSOffice2003WeekView.Checked = this._c1Schedule.Office2003WeekView;
            }
            
            // C1Chart
            this.rcbCHVertical.Enabled = ( this._c1Chart != null );
            this.rglrCHView2D.Enabled = ( this._c1Chart != null );
            this.rcbCHHeaderVisible2D.Enabled = ( this._c1Chart != null );
            this.rcbCHFooterVisible2D.Enabled = ( this._c1Chart != null );
            this.rcbCHLegendVisible2D.Enabled = ( this._c1Chart != null );
            
            // The 3D group is enabled by the same chart null check as the 2D group, so both sets
            // switch on and off together.
            this.rglrCHView3D.Enabled = ( this._c1Chart != null );
            this.rcbCHHeaderVisible3D.Enabled = ( this._c1Chart != null );
            this.rcbCHFooterVisible3D.Enabled = ( this._c1Chart != null );
            
            if ( this._c1Chart != null )
            {
                // The rcbCHVertical check box mirrors the chart's SideBySide flag, and its handler
                // writes the same property back.
                this.rcbCHVertical.Checked = this._c1Chart.SideBySide;
                
                this.SelectItem( this.rglrCHView2D, this._c1Chart.View2D );
                this.rcbCHHeaderVisible2D.Checked = this._c1Chart.HeaderVisible2D;
                this.rcbCHFooterVisible2D.Checked = this._c1Chart.FooterVisible2D;
                this.rcbCHLegendVisible2D.Checked = this._c1Chart.LegendVisible2D;
                
                this.SelectItem( this.rglrCHView3D, this._c1Chart.View3D );
                this.rcbCHHeaderVisible3D.Checked = this._c1Chart.HeaderVisible3D;
                this.rcbCHFooterVisible3D.Checked = this._c1Chart.FooterVisible3D;
            }
            
            // Closes the bracket opened by BeginUpdate. Code added between the two calls stays
            // inside the same update.
            EndUpdate();
        }
		
        /// <summary>
        /// Brings the ribbon tab that matches SelectedSettings to the front. Any value outside the
        /// four listed cases leaves the current tab unchanged.
        /// </summary>
        public void ShowSelectedSettingsTab()
        {
            switch ( this.SelectedSettings )
            {
                case SettingsType.C1Chart:
                    this.rMain.SelectedTab = this.rtC1Chart;
                    break;
                case SettingsType.C1FlexGrid:
                    this.rMain.SelectedTab = this.rtC1FlexGrid;
                    break;
                case SettingsType.C1Schedule:
                    this.rMain.SelectedTab = this.rtC1Schedule;
                    break;
                case SettingsType.C1TrueDBGrid:
                    this.rMain.SelectedTab = this.rtC1TrueDBGrid;
                    break;
            }
        }
		
        #endregion
        
        #region Public properties
        
        /// <summary>
        /// The equality guard in the setter skips the visibility writes when the value does not
        /// change.
        /// </summary>
        [ DefaultValue( true ) ]
        public bool ShowRefreshButton
        {
            get
            {
                return this._showRefreshButton;
            }
            set
            {
                // Skips the seven visibility writes when the value is already set.
                if ( this._showRefreshButton == value )
                {
                    return;
                }
            
                this._showRefreshButton = value;
                // Seven groups follow this one flag: the three general preview groups and the
                // preview group on each component's tab.
                this.rgPreview1.Visible = this._showRefreshButton;
                this.rgPreview2.Visible = this._showRefreshButton;
                this.rgPreview3.Visible = this._showRefreshButton;
                this.rgCFGPreview.Visible = this._showRefreshButton;
                this.rgCSPreview.Visible = this._showRefreshButton;
                this.rgCTDBPreview.Visible = this._showRefreshButton;
                this.rgCHPreview.Visible = this._showRefreshButton;
            }
        }
        
        /// <summary>
        /// Controls whether the contextual settings tab groups can be visible. Turning it on
        /// restores the current selection through SetSelectedSettings, and turning it off hides the
        /// groups.
        /// </summary>
        [ DefaultValue( true ) ]
        public bool ShowSettingsTabs
        {
            get
            {
                return this._showSettingsTabs;
            }
            set
            {
                if ( this._showSettingsTabs == value )
                {
                    return;
                }

                this._showSettingsTabs = value;
                
                if ( this._showSettingsTabs )
                {
                    // Re-applies the stored selection so the matching tab group can appear again.
                    // The field is passed unchanged.
                    this.SetSelectedSettings( this._selectedSettings );
                }
                else
                {
                    foreach ( RibbonContextualTabGroup contextualTabGroup in this.rMain.ContextualTabGroups )
                    {
                        // Only groups whose Tag is a non-empty string are treated as settings
                        // groups. A null, empty or non-string Tag (the `as` cast yields null)
                        // leaves the group as it is.
                        if ( string.IsNullOrEmpty( contextualTabGroup.Tag as string ) )
                        {
                            continue;
                        }
                    
                        contextualTabGroup.Visible = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Hidden from the designer and not serialized, so the primitive can only be assigned in
        /// code at run time.
        /// </summary>
        [ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
        public C1FlexGridPrimitive C1FlexGrid
        {
            get
            {
                return this._c1FlexGrid;
            }
            set
            {
                // Assigning the same instance again is ignored. Any real change, including setting
                // it to null, triggers a full UpdateProperties.
                if ( this._c1FlexGrid == value )
                {
                    return;
                }
        
                // The field is stored first so that UpdateProperties reads the new primitive and
                // enables or disables its controls to match.
                this._c1FlexGrid = value;
                this.UpdateProperties();
            }
        }
        
        [ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
        public C1TrueDBGridPrimitive C1TrueDBGrid
        {
            get
            {
                return this._c1TrueDBGrid;
            }
            set
            {
                if ( this._c1TrueDBGrid == value )
                {
                    return;
                }
        
                // Stores the grid and then refreshes all ribbon controls. A null value disables
                // the TrueDBGrid controls.
                this._c1TrueDBGrid = value;
                this.UpdateProperties();
            }
        }
        
        [ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
        public C1SchedulePrimitive C1Schedule
        {
            get
            {
                return this._c1Schedule;
            }
            set
            {
                if ( this._c1Schedule == value )
                {
                    return;
                }
        
                // Stores the schedule and then refreshes all ribbon controls. A null value
                // disables the schedule controls.
                this._c1Schedule = value;
                this.UpdateProperties();
            }
        }
        
        [ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
        public C1ChartPrimitive C1Chart
        {
            get
            {
                return this._c1Chart;
            }
            set
            {
                if ( this._c1Chart == value )
                {
                    return;
                }
        
                // Stores the chart and then refreshes the 2D and 3D chart controls, along with
                // every other section.
                this._c1Chart = value;
                this.UpdateProperties();
            }
        }
        
        [ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
        public SettingsType SelectedSettings
        {
            get
            {
                return this._selectedSettings;
            }
            set
            {
                // An unchanged value returns early. A new value is passed to SetSelectedSettings,
                // and this setter does not assign _selectedSettings itself.
                if ( this._selectedSettings == value )
                {
                    return;
                }
            
                this.SetSelectedSettings( value );
            }
        }

        #endregion
        
        #region Events
        
        /// <summary>
        /// Custom accessors add and remove handlers on the private _propertiesChanged delegate
        /// field.
        /// </summary>
        public event EventHandler PropertiesChanged
        {
            add
            {
                this._propertiesChanged += value;
            }
            remove
            {
                this._propertiesChanged -= value;
            }
        }
        
        /// <summary>
        /// Handlers are combined into the private _refreshClick delegate field. The refresh button
        /// handler calls OnRefreshClick.
        /// </summary>
        public event EventHandler RefreshClick
        {
            add
            {
                this._refreshClick += value;
            }
            remove
            {
                this._refreshClick -= value;
            }
        }
        
        #endregion
        
        #region IC1RibbonHolder Members
        
        /// <summary>
        /// Explicit interface implementation, so the ribbon can only be reached through an
        /// IC1RibbonHolder reference, not through the control's public members.
        /// </summary>
        C1Ribbon IC1RibbonHolder.GetRibbonControl()
        {
            return this.rMain;
        }
        
        #endregion
        
        #region Event handlers
        
        /// <summary>
        /// Runs UpdateMinimizeMaximize whenever the ribbon's minimized state changes.
        /// </summary>
        private void rMain_MinimizedChanged( object sender, EventArgs e )
        {
            this.UpdateMinimizeMaximize();
        }
        
        /// <summary>
        /// Forwards the refresh button click to OnRefreshClick, which lets outside code react to
        /// RefreshClick.
        /// </summary>
        private void rbRefresh1_Click( object sender, EventArgs e )
        {
            this.OnRefreshClick();
        }
        
        /// <summary>
        /// Turns the selected gallery item's Tag, a string holding an enum member name, into
        /// ViewModeEnum. A Tag that is not a string fails the cast, and a name that matches no
        /// member makes Enum.Parse throw.
        /// </summary>
        private void rglrCFGView_SelectedIndexChanged( object sender, EventArgs e )
        {
            // This check, repeated in every handler, skips the write-back while UpdateLocked is
            // true.
            if ( this.UpdateLocked )
            {
                return;
            }
            
            this._c1FlexGrid.ViewMode = (C1FlexGridPrimitive.ViewModeEnum)(Enum.Parse( typeof(C1FlexGridPrimitive.ViewModeEnum), ( (string)this.rglrCFGView.SelectedItem.Tag ) ));
            // Raised after the primitive has been changed, so listeners see the new value.
            this.OnPropertiesChanged();
        }
        
        private void rnbCFGFixedColCount_ValueChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            // The numeric box's range was set from the grid's column count in UpdateProperties,
            // which limits the values that reach FrozenColCount.
            this._c1FlexGrid.FrozenColCount = (int)this.rnbCFGFixedColCount.Value;
            this.OnPropertiesChanged();
        }
        
        private void rnbCFGFixedRowCount_ValueChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            // Uses the row count range set in UpdateProperties, in the same way as the column
            // count.
            this._c1FlexGrid.FrozenRowCount = (int)this.rnbCFGFixedRowCount.Value;
            this.OnPropertiesChanged();
        }
        
        private void rcbCFGSelectionMode_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            // The item's Tag must hold the SelectionModeEnum value itself, not its name, because
            // it is unboxed directly.
            this._c1FlexGrid.SelectionMode = (C1.Win.FlexGrid.SelectionModeEnum)(this.rcbCFGSelectionMode.SelectedItem.Tag);
            this.OnPropertiesChanged();
        }
        
        private void rcbCFGFocusRect_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            // Same direct unboxing as the selection mode: the Tag must hold the FocusRectEnum
            // value.
            this._c1FlexGrid.FocusRect = (C1.Win.FlexGrid.FocusRectEnum)(this.rcbCFGFocusRect.SelectedItem.Tag);
            this.OnPropertiesChanged();
        }
        
        private void rcbCFGShowCursor_CheckedChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            this._c1FlexGrid.ShowCursor = this.rcbCFGShowCursor.Checked;
            this.OnPropertiesChanged();
        }
        
        private void rglrCTDBGView_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            // The gallery Tag string is parsed by name into the TrueDBGrid DataViewEnum, so item
            // tags must spell enum member names exactly.
            this._c1TrueDBGrid.DataView = (C1.Win.TrueDBGrid.DataViewEnum)(Enum.Parse( typeof(C1.Win.TrueDBGrid.DataViewEnum), ( (string)this.rglrCTDBGView.SelectedItem.Tag ) ));
            this.OnPropertiesChanged();
        }
        
        private void rcbCTDBGShowCaption_CheckedChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
        
            // Copies the check box state straight to ShowCaption.
            this._c1TrueDBGrid.ShowCaption = this.rcbCTDBGShowCaption.Checked;
            this.OnPropertiesChanged();
        }
        
        private void rcbCTDBGShowFilterBar_CheckedChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
        
            this._c1TrueDBGrid.ShowFilterBar = this.rcbCTDBGShowFilterBar.Checked;
            this.OnPropertiesChanged();
        }
        
        private void rglrCSView_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            // The gallery Tag string is parsed into ScheduleViewEnum by member name before it is
            // applied as ViewType.
            this._c1Schedule.ViewType = (C1.Win.Schedule.ScheduleViewEnum)(Enum.Parse( typeof(C1.Win.Schedule.ScheduleViewEnum), ( (string)this.rglrCSView.SelectedItem.Tag ) ));
            this.OnPropertiesChanged();
        }
        
        private void rcbCSEnableGrouping_CheckedChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            this._c1Schedule.EnableGrouping = this.rcbCSEnableGrouping.Checked;
            this.OnPropertiesChanged();
        }
        
        private void rcbCSOffice2003WeekView_CheckedChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            this._c1Schedule.Office2003WeekView = this.rcbCSOffice2003WeekView.Checked;
            this.OnPropertiesChanged();
        }
        
        private void rcbCHVertical_CheckedChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            // The check box named Vertical drives the chart's SideBySide flag, matching the
            // mapping in UpdateProperties.
            this._c1Chart.SideBySide = this.rcbCHVertical.Checked;
            this.OnPropertiesChanged();
        }
        
        private void rglrCHView2D_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            // The 2D gallery Tag string is parsed into ChartView2D. The 3D gallery uses
            // ChartView3D in the same way.
            this._c1Chart.View2D = (ChartView2D)(Enum.Parse( typeof(ChartView2D), ( (string)this.rglrCHView2D.SelectedItem.Tag ) ));
            this.OnPropertiesChanged();
        }
        
        private void rcbCHHeaderVisible2D_CheckedChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            this._c1Chart.HeaderVisible2D = this.rcbCHHeaderVisible2D.Checked;
            this.OnPropertiesChanged();
        }
        
        private void rcbCHFooterVisible2D_CheckedChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            this._c1Chart.FooterVisible2D = this.rcbCHFooterVisible2D.Checked;
            this.OnPropertiesChanged();
        }
        
        private void rcbCHLegendVisible2D_CheckedChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            this._c1Chart.LegendVisible2D = this.rcbCHLegendVisible2D.Checked;
            this.OnPropertiesChanged();
        }
        
        private void rglrCHView3D_SelectedIndexChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            // The 3D view is stored separately from the 2D view, so changing one gallery leaves
            // the other view untouched.
            this._c1Chart.View3D = (ChartView3D)(Enum.Parse( typeof(ChartView3D), ( (string)this.rglrCHView3D.SelectedItem.Tag ) ));
            this.OnPropertiesChanged();
        }

        private void rcbCHHeaderVisible3D_CheckedChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            this._c1Chart.HeaderVisible3D = this.rcbCHHeaderVisible3D.Checked;
            this.OnPropertiesChanged();
        }
        
        private void rcbCHFooterVisible3D_CheckedChanged( object sender, EventArgs e )
        {
            if ( this.UpdateLocked )
            {
                return;
            }
            
            this._c1Chart.FooterVisible3D = this.rcbCHFooterVisible3D.Checked;
            this.OnPropertiesChanged();
        }
        
        /// <summary>
        /// Flips the ribbon between minimized and expanded on each click.
        /// </summary>
        private void minimizeRibbonButton_Click( object sender, System.EventArgs e )
        {
            this.rMain.Minimized = !this.rMain.Minimized;
        }
        
        /// <summary>
        /// Attaches the backstage view to the ribbon and switches the application menu to the
        /// Menu365 appearance. dropDownToggleButton_Click undoes both settings together.
        /// </summary>
        private void wholeFormToggleButton_Click( object sender, System.EventArgs e )
        {
            this.c1BackstageView1.Owner = this.rMain;
            this.rMain.ApplicationMenu.Appearance = AppMenuAppearance.Menu365;
        }
        
        private void dropDownToggleButton_Click( object sender, System.EventArgs e )
        {
            // Detaching the backstage view and going back to the Classic menu are done together,
            // the reverse of wholeFormToggleButton_Click.
            this.c1BackstageView1.Owner = null;
            this.rMain.ApplicationMenu.Appearance = AppMenuAppearance.Classic;
        }
        
        #endregion
        
        #region Dispose
        
        protected override void Dispose( bool disposing )
        {
            // The components container is disposed only on an explicit Dispose (disposing is
            // true). base.Dispose runs in both cases.
            if ( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            
            base.Dispose(disposing);
        }
        
        #endregion
    }
}

/*
 * Hosts a menu bar whose commands show the possible menu item states and edit four attached
 * preview controls: a flex grid, a true DB grid, a schedule and a chart. Each editing command
 * answers CommandStateQuery by enabling itself only while its target control is attached, and by
 * checking itself when that control's current setting matches. Its Click handler writes the
 * setting and then raises PropertiesChanged. View commands share one handler pair per control,
 * which turns the command's UserData into the enum value to apply. The selection-mode and
 * focus-rect submenus are built from enum values when the control loads.
 */
using C1.Win.Input;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.Command;
using C1.Win.Input.Validation;
using C1.Win.Localization;
using GardeRel.Properties;
using SmartAssembly.Attributes;

namespace GardeRel.Controls.PreviewPrimitives
{
  /// <summary>
  /// Its public surface is CommandHolder, the four target-control properties, ApplyTheme,
  /// UpdateProperties and the PropertiesChanged and RefreshPreviewClick events.
  /// </summary>
  [DoNotObfuscateType]
  [Obfuscation(ApplyToMembers = true, Exclude = true)]
  public class C1MainMenuPrimitive : PreviewPrimitiveUserControl
  {
    #region Fields
    /// <summary>
    /// Each target field may be null. While it is null, the matching commands report themselves
    /// disabled, so their Click handlers assume the field is set and dereference it without a
    /// check.
    /// </summary>
    private C1FlexGridPrimitive _c1FlexGrid;
    private C1TrueDBGridPrimitive _c1TrueDBGrid;
    private C1SchedulePrimitive _c1Schedule;
    private C1ChartPrimitive _c1Chart;
    #endregion //Fields

    #region Events
    /// <summary>
    /// Backing delegates for the explicit events declared near the end of the class. Keeping them
    /// as fields lets the refresh command's state query test whether anyone has subscribed.
    /// </summary>
    private EventHandler _propertiesChanged;
    private EventHandler _refreshPreviewClick;
    #endregion //Events

    #region Designer fields
    /// <summary>
    /// Owns designer components such as ilSmall and is disposed in Dispose.
    /// </summary>
    private IContainer components;
    private CalviNixMenu ccmFile;
    private CalviNixMenu ccmFileNew;
    private CalviNix ccFileNewEmpty;
    private CalviNix ccFileNewWizard;
    private CalviNix ccFileOpen;
    private CalviNix ccFileClose;
    private CalviNix ccFileSave;
    private CalviNix ccFileSaveAs;
    private CalviNix ccFilePrint;
    private CalviNix ccFileExit;
    private CalviNixMenu ccmEdit;
    private CalviNix ccUndo;
    private CalviNix ccRedo;
    private CalviNix ccCut;
    private CalviNix ccCopy;
    private CalviNix ccPaste;
    private CalviNix ccDelete;
    private CalviNix ccFind;
    private CalviNix ccGoTo;
    private CalviNixMenu ccmFormat;
    private CalviNix ccFormatFont;
    private CalviNixMenu ccmFormatFontColor;
    private CalviNix ccFormatFontBold;
    private CalviNix ccFormatFontItalic;
    private CalviNix ccFormatFontUnderline;
    private CalviNix ccFormatFontStrikeout;
    private CalviNix ccFormatAlignLeft;
    private CalviNix ccFormatAlignCenter;
    private CalviNix ccFormatAlignRight;
    private CalviNix ccFormatAlignJustify;
    private CalviNixMenu ccmC1TrueDBGrid;
    private CalviNix ccCTDBGViewNormal;
    private CalviNix ccCTDBGViewInverted;
    private CalviNix ccCTDBGViewForm;
    private CalviNix ccCTDBGViewGroupBy;
    private CalviNix ccCTDBGViewMultipleLines;
    private CalviNix ccCTDBGViewHierarchical;
    private CalviNix ccCTDBGShowCaption;
    /// <summary>
    /// These two numeric editors are not children of this control. They are hosted inside the flex
    /// grid menu through ccCFGFixedRowCount and ccCFGFixedColCount, and they edit the grid's frozen
    /// row and column counts.
    /// </summary>
    private C1NumericEdit cneCFGFrozenRowCount;
    private C1NumericEdit cneCFGFrozenColCount;
    private CalviNixMenu ccmC1FlexGrid;
    private CalviNix ccCFGViewNormal;
    private CalviNix ccCFGViewTree;
    private CalviNix ccCFGViewSubtotals;
    private CalviNixControl ccCFGFixedColCount;
    private CalviNixControl ccCFGFixedRowCount;
    /// <summary>
    /// These two submenus have no links at design time. OnLoad fills them from the
    /// SelectionModeEnum and FocusRectEnum values.
    /// </summary>
    private CalviNixMenu ccmCFGSelectionMode;
    private CalviNixMenu ccmCFGFocusRect;
    private CalviNix ccCFGShowCursor;
    private CalviNixMenu ccmC1Schedule;
    private CalviNix ccCSViewDay;
    private CalviNix ccCSViewWorkWeek;
    private CalviNix ccCSViewWeek;
    private CalviNix ccCSViewMonth;
    private CalviNix ccCSEnableGrouping;
    private CalviNix ccCSViewTimeLine;
    private CalviNix ccCSOffice2003WeekView;
    private CalviNixMenu ccmC1Chart;
    private CalviNix ccCHVertical;
    private CalviNixMenu ccmCHView2D;
    private CalviNix ccCHView2DXYPlot;
    private CalviNix ccCHView2DBar;
    private CalviNix ccCHView2DBar3D;
    private CalviNix ccCHHeaderVisible2D;
    private CalviNix ccCHFooterVisible2D;
    private CalviNix ccCHLegendVisible2D;
    private CalviNixMenu ccmCHView3D;
    private CalviNix ccCHView3DBar;
    private CalviNix ccCHView3DScatter;
    private CalviNix ccCHHeaderVisible3D;
    private CalviNix ccCHFooterVisible3D;
    private CalviNix ccCHLegendVisible3D;
    private CalviNix ccStatesNormal;
    private CalviNix ccStatesDisabled;
    private CalviNix ccStatesPressed;
    private CalviNix ccStatesChecked;
    private CalviNix ccStatesPressedChecked;
    private CalviNix ccStatesPressedDisabled;
    private CalviNix ccStatesCheckedDisabled;
    private CalviNix ccStatesPressedCheckedDisabled;
    /// <summary>
    /// The only control added to Controls; it is docked at the top and draws the top-level menus
    /// from the eight links set up in InitializeComponent.
    /// </summary>
    private C1MainMenu cmmMain;
    /// <summary>
    /// Holds the commands created by the designer and supplies the image list behind their
    /// ImageIndex values. It is exposed as CommandHolder. Commands built by FillItems are linked
    /// into their submenus but are not added here.
    /// </summary>
    private CalviNixHolder chMain;
    private ImageList ilSmall;
    private CalviNixLink calviNixLink1;
    private CalviNixLink calviNixLink2;
    private CalviNixLink calviNixLink3;
    private CalviNixLink calviNixLink4;
    private CalviNixLink calviNixLink5;
    private CalviNixLink calviNixLink6;
    private CalviNixLink calviNixLink7;
    private CalviNixLink calviNixLink8;
    private CalviNixLink calviNixLink9;
    private CalviNixLink calviNixLink10;
    private CalviNixLink calviNixLink12;
    private CalviNixLink calviNixLink13;
    private CalviNixLink calviNixLink14;
    private CalviNixLink calviNixLink15;
    private CalviNixLink calviNixLink16;
    private CalviNixLink calviNixLink17;
    private CalviNixLink calviNixLink18;
    private CalviNixLink calviNixLink19;
    private CalviNixLink calviNixLink21;
    private CalviNixLink calviNixLink22;
    private CalviNixMenu ccmStates;
    private CalviNixLink calviNixLink23;
    private CalviNixLink calviNixLink11;
    private CalviNixLink calviNixLink20;
    private CalviNixLink calviNixLink24;
    private CalviNixLink calviNixLink25;
    private CalviNixLink calviNixLink26;
    private CalviNixLink calviNixLink27;
    private CalviNixLink calviNixLink28;
    private CalviNixLink calviNixLink29;
    private CalviNixLink calviNixLink30;
    private CalviNixLink calviNixLink31;
    private CalviNixLink calviNixLink33;
    private CalviNixLink calviNixLink34;
    private CalviNixLink calviNixLink35;
    private CalviNixLink calviNixLink36;
    private CalviNixLink calviNixLink37;
    private CalviNixLink calviNixLink38;
    private CalviNixLink calviNixLink39;
    private CalviNixLink calviNixLink40;
    private CalviNixLink calviNixLink32;
    private CalviNixLink calviNixLink42;
    private CalviNixLink calviNixLink43;
    private CalviNixLink calviNixLink44;
    private CalviNixLink calviNixLink45;
    private CalviNixLink calviNixLink46;
    private CalviNixLink calviNixLink47;
    private CalviNixLink calviNixLink48;
    private CalviNixLink calviNixLink50;
    private CalviNixLink calviNixLink51;
    private CalviNixLink calviNixLink52;
    private CalviNixLink calviNixLink53;
    private CalviNixLink calviNixLink54;
    private CalviNixLink calviNixLink55;
    private CalviNixLink calviNixLink56;
    private CalviNixLink calviNixLink58;
    private CalviNixLink calviNixLink59;
    private CalviNixLink calviNixLink67;
    private CalviNixLink calviNixLink68;
    private CalviNixLink calviNixLink69;
    private CalviNixLink calviNixLink60;
    private CalviNixLink calviNixLink61;
    private CalviNixLink calviNixLink62;
    private CalviNixLink calviNixLink63;
    private CalviNixLink calviNixLink71;
    private CalviNixLink calviNixLink72;
    private CalviNixLink calviNixLink64;
    private CalviNixLink calviNixLink65;
    private CalviNixLink calviNixLink66;
    private CalviNixLink calviNixLink41;
    private CalviNixLink calviNixLink49;
    private CalviNixLink calviNixLink57;
    private CalviNix ccFileRefreshPreview;
    /// <summary>
    /// Font name and size drop-downs hosted in the Format menu by cccFormatFontName and
    /// cccFormatFontSize; no handlers are attached to them here.
    /// </summary>
    private C1DropDownControl cddcFontName;
    private C1DropDownControl cddcFontSize;
    private CalviNixControl cccFormatFontName;
    private CalviNixControl cccFormatFontSize;
    private CalviNixMenu ccmFormatBorders;
    private CalviNix ccFormatBorderBottom;
    private CalviNix ccFormatBorderTop;
    private CalviNix ccFormatBorderLeft;
    private CalviNix ccFormatBorderRight;
    private CalviNixLink calviNixLink73;
    private CalviNixLink calviNixLink74;
    private CalviNixLink calviNixLink75;
    private CalviNixLink calviNixLink76;
    #endregion //Designer fields

    #region Constructors
    public C1MainMenuPrimitive()
    {
      InitializeComponent();
      // Localization runs after InitializeComponent because it works on the controls that method
      // creates.
      StringsManager.LocalizeControl(typeof(Strings), this, typeof(C1MainMenuPrimitive));

      // These two lines replace the literal side captions set in InitializeComponent with the
      // localized strings.
      ccmFile.SideCaption.Text = Strings.C1MainMenuPrimitive.FileActions;
      ccmStates.SideCaption.Text = Strings.C1MainMenuPrimitive.MenuItemStates;

      // Refresh Preview stays disabled until a handler subscribes to RefreshPreviewClick. Its
      // click simply forwards to that event.
      ccFileRefreshPreview.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _refreshPreviewClick != null;
      };
      ccFileRefreshPreview.Click += (s, e) =>
      {
        OnRefreshPreviewClick();
      };

      // All view commands for one control share a single pair of handlers. They are told apart
      // only by their UserData string, so each string must name a member of that control's view
      // enum.
      ccCFGViewNormal.CommandStateQuery += C1FlexGridViewCommandStateQuery;
      ccCFGViewNormal.Click += C1FlexGridViewCommandClick;
      ccCFGViewTree.CommandStateQuery += C1FlexGridViewCommandStateQuery;
      ccCFGViewTree.Click += C1FlexGridViewCommandClick;
      ccCFGViewSubtotals.CommandStateQuery += C1FlexGridViewCommandStateQuery;
      ccCFGViewSubtotals.Click += C1FlexGridViewCommandClick;
      // Toggle pattern used by every boolean option below: the query reports Checked from the live
      // property, and Click flips the property and then raises PropertiesChanged.
      ccCFGShowCursor.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1FlexGrid != null;
        e.Checked = _c1FlexGrid != null && _c1FlexGrid.ShowCursor;
      };
      ccCFGShowCursor.Click += (s, e) =>
      {
        _c1FlexGrid.ShowCursor = !_c1FlexGrid.ShowCursor;
        OnPropertiesChanged();
      };

      ccCTDBGViewNormal.CommandStateQuery += C1TrueDBGridViewCommandStateQuery;
      ccCTDBGViewNormal.Click += C1TrueDBGridViewCommandClick;
      ccCTDBGViewForm.CommandStateQuery += C1TrueDBGridViewCommandStateQuery;
      ccCTDBGViewForm.Click += C1TrueDBGridViewCommandClick;
      ccCTDBGViewGroupBy.CommandStateQuery += C1TrueDBGridViewCommandStateQuery;
      ccCTDBGViewGroupBy.Click += C1TrueDBGridViewCommandClick;
      ccCTDBGViewHierarchical.CommandStateQuery += C1TrueDBGridViewCommandStateQuery;
      ccCTDBGViewHierarchical.Click += C1TrueDBGridViewCommandClick;
      ccCTDBGViewInverted.CommandStateQuery += C1TrueDBGridViewCommandStateQuery;
      ccCTDBGViewInverted.Click += C1TrueDBGridViewCommandClick;
      ccCTDBGViewMultipleLines.CommandStateQuery += C1TrueDBGridViewCommandStateQuery;
      ccCTDBGViewMultipleLines.Click += C1TrueDBGridViewCommandClick;
      ccCTDBGShowCaption.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1TrueDBGrid != null;
        e.Checked = _c1TrueDBGrid != null && _c1TrueDBGrid.ShowCaption;
      };
      ccCTDBGShowCaption.Click += (s, e) =>
      {
        _c1TrueDBGrid.ShowCaption = !_c1TrueDBGrid.ShowCaption;
        OnPropertiesChanged();
      };

      ccCSViewDay.CommandStateQuery += C1ScheduleViewCommandStateQuery;
      ccCSViewDay.Click += C1ScheduleViewCommandClick;
      ccCSViewMonth.CommandStateQuery += C1ScheduleViewCommandStateQuery;
      ccCSViewMonth.Click += C1ScheduleViewCommandClick;
      ccCSViewTimeLine.CommandStateQuery += C1ScheduleViewCommandStateQuery;
      ccCSViewTimeLine.Click += C1ScheduleViewCommandClick;
      ccCSViewWeek.CommandStateQuery += C1ScheduleViewCommandStateQuery;
      ccCSViewWeek.Click += C1ScheduleViewCommandClick;
      ccCSViewWorkWeek.CommandStateQuery += C1ScheduleViewCommandStateQuery;
      ccCSViewWorkWeek.Click += C1ScheduleViewCommandClick;
      ccCSEnableGrouping.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1Schedule != null;
        e.Checked = _c1Schedule != null && _c1Schedule.EnableGrouping;
      };
      ccCSEnableGrouping.Click += (s, e) =>
      {
        _c1Schedule.EnableGrouping = !_c1Schedule.EnableGrouping;
        OnPropertiesChanged();
      };
      ccCSOffice2003WeekView.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1Schedule != null;
        e.Checked = _c1Schedule != null && _c1Schedule.Office2003WeekView;
      };
      ccCSOffice2003WeekView.Click += (s, e) =>
      {
        _c1Schedule.Office2003WeekView = !_c1Schedule.Office2003WeekView;
        OnPropertiesChanged();
      };

      ccCHVertical.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1Chart != null;
        e.Checked = _c1Chart != null && _c1Chart.SideBySide;
      };
      ccCHVertical.Click += (s, e) =>
      {
        _c1Chart.SideBySide = !_c1Chart.SideBySide;
        OnPropertiesChanged();
      };

      // The chart view commands behave as a radio group. Each compares View2D or View3D with a
      // fixed value written into its own lambda and does not read its UserData. For example, the
      // Bar command is checked only while View2D == ChartView2D.Bar.
      ccCHView2DXYPlot.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1Chart != null;
        e.Checked = _c1Chart != null && _c1Chart.View2D == ChartView2D.Area;
      };
      ccCHView2DXYPlot.Click += (s, e) =>
      {
        _c1Chart.View2D = ChartView2D.Area;
        OnPropertiesChanged();
      };
      ccCHView2DBar.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1Chart != null;
        e.Checked = _c1Chart != null && _c1Chart.View2D == ChartView2D.Bar;
      };
      ccCHView2DBar.Click += (s, e) =>
      {
        _c1Chart.View2D = ChartView2D.Bar;
        OnPropertiesChanged();
      };
      ccCHView2DBar3D.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1Chart != null;
        e.Checked = _c1Chart != null && _c1Chart.View2D == ChartView2D.Scatter;
      };
      ccCHView2DBar3D.Click += (s, e) =>
      {
        _c1Chart.View2D = ChartView2D.Scatter;
        OnPropertiesChanged();
      };
      ccCHHeaderVisible2D.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1Chart != null;
        e.Checked = _c1Chart != null && _c1Chart.HeaderVisible2D;
      };
      ccCHHeaderVisible2D.Click += (s, e) =>
      {
        _c1Chart.HeaderVisible2D = !_c1Chart.HeaderVisible2D;
        OnPropertiesChanged();
      };
      ccCHFooterVisible2D.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1Chart != null;
        e.Checked = _c1Chart != null && _c1Chart.FooterVisible2D;
      };
      ccCHFooterVisible2D.Click += (s, e) =>
      {
        _c1Chart.FooterVisible2D = !_c1Chart.FooterVisible2D;
        OnPropertiesChanged();
      };
      ccCHLegendVisible2D.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1Chart != null;
        e.Checked = _c1Chart != null && _c1Chart.LegendVisible2D;
      };
      ccCHLegendVisible2D.Click += (s, e) =>
      {
        _c1Chart.LegendVisible2D = !_c1Chart.LegendVisible2D;
        OnPropertiesChanged();
      };

      ccCHView3DBar.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1Chart != null;
        e.Checked = _c1Chart != null && _c1Chart.View3D == ChartView3D.Doughnut;
      };
      ccCHView3DBar.Click += (s, e) =>
      {
        _c1Chart.View3D = ChartView3D.Doughnut;
        OnPropertiesChanged();
      };
      ccCHView3DScatter.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1Chart != null;
        e.Checked = _c1Chart != null && _c1Chart.View3D == ChartView3D.Pie;
      };
      ccCHView3DScatter.Click += (s, e) =>
      {
        _c1Chart.View3D = ChartView3D.Pie;
        OnPropertiesChanged();
      };
      ccCHHeaderVisible3D.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1Chart != null;
        e.Checked = _c1Chart != null && _c1Chart.HeaderVisible3D;
      };
      ccCHHeaderVisible3D.Click += (s, e) =>
      {
        _c1Chart.HeaderVisible3D = !_c1Chart.HeaderVisible3D;
        OnPropertiesChanged();
      };
      ccCHFooterVisible3D.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1Chart != null;
        e.Checked = _c1Chart != null && _c1Chart.FooterVisible3D;
      };
      ccCHFooterVisible3D.Click += (s, e) =>
      {
        _c1Chart.FooterVisible3D = !_c1Chart.FooterVisible3D;
        OnPropertiesChanged();
      };
      ccCHLegendVisible3D.CommandStateQuery += (s, e) =>
      {
        e.Enabled = _c1Chart != null;
      };
      ccCHLegendVisible3D.Click += (s, e) =>
      {
        OnPropertiesChanged();
      };
    }
    #endregion //Constructors

    #region Methods
    #region Private methods
    /// <summary>
    /// Enum.Parse runs on every state query. For example, ccCSViewWeek's UserData "WeekView"
    /// becomes the member of that name, and the command is checked when ViewType equals it. A
    /// string that names no member makes Enum.Parse throw ArgumentException, and the comparison is
    /// case-sensitive.
    /// </summary>
    private void C1ScheduleViewCommandStateQuery(object sender, CommandStateQueryEventArgs e)
    {
      var wType = (C1.Win.Schedule.ScheduleViewEnum)Enum.Parse(typeof(C1.Win.Schedule.ScheduleViewEnum), (string)((CalviNix)sender).UserData);
      e.Enabled = _c1Schedule != null;
      e.Checked = _c1Schedule != null && _c1Schedule.ViewType == wType;
    }

    /// <summary>
    /// The command's UserData is parsed the same way as in the state query, then the result is
    /// assigned to ViewType. Only a command that was enabled can be clicked, so _c1Schedule is not
    /// null here.
    /// </summary>
    private void C1ScheduleViewCommandClick(object sender, ClickEventArgs e)
    {
      var viewType = (C1.Win.Schedule.ScheduleViewEnum)Enum.Parse(typeof(C1.Win.Schedule.ScheduleViewEnum), (string)((CalviNix)sender).UserData);
      _c1Schedule.ViewType = viewType;
      OnPropertiesChanged();
    }

    /// <summary>
    /// Same scheme for the flex grid. For example, ccCFGViewTree's UserData "Tree" is parsed into
    /// C1FlexGridPrimitive.ViewModeEnum and compared with ViewMode.
    /// </summary>
    private void C1FlexGridViewCommandStateQuery(object sender, CommandStateQueryEventArgs e)
    {
      var wType = (C1FlexGridPrimitive.ViewModeEnum)Enum.Parse(typeof(C1FlexGridPrimitive.ViewModeEnum), (string)((CalviNix)sender).UserData);
      e.Enabled = _c1FlexGrid != null;
      e.Checked = _c1FlexGrid != null && _c1FlexGrid.ViewMode == wType;
    }

    private void C1FlexGridViewCommandClick(object sender, ClickEventArgs e)
    {
      var viewModeEnum = (C1FlexGridPrimitive.ViewModeEnum)Enum.Parse(typeof(C1FlexGridPrimitive.ViewModeEnum), (string)((CalviNix)sender).UserData);
      _c1FlexGrid.ViewMode = viewModeEnum;
      OnPropertiesChanged();
    }

    /// <summary>
    /// Same scheme for the true DB grid. For example, "GroupBy" from ccCTDBGViewGroupBy is parsed
    /// into DataViewEnum and compared with DataView.
    /// </summary>
    private void C1TrueDBGridViewCommandStateQuery(object sender, CommandStateQueryEventArgs e)
    {
      var wType = (C1.Win.TrueDBGrid.DataViewEnum)Enum.Parse(typeof(C1.Win.TrueDBGrid.DataViewEnum), (string)((CalviNix)sender).UserData);
      e.Enabled = _c1TrueDBGrid != null;
      e.Checked = _c1TrueDBGrid != null && _c1TrueDBGrid.DataView == wType;
    }

    private void C1TrueDBGridViewCommandClick(object sender, ClickEventArgs e)
    {
      var viewModeEnum = (C1.Win.TrueDBGrid.DataViewEnum)Enum.Parse(typeof(C1.Win.TrueDBGrid.DataViewEnum), (string)((CalviNix)sender).UserData);
      _c1TrueDBGrid.DataView = viewModeEnum;
      OnPropertiesChanged();
    }

    /// <summary>
    /// Unlike the view handlers, this casts UserData directly rather than parsing it. FillItems
    /// stores the boxed enum value itself in UserData. A command whose UserData holds anything else
    /// would throw InvalidCastException here.
    /// </summary>
    private void SelectionModeCommandStateQuery(object sender, CommandStateQueryEventArgs e)
    {
      C1.Win.FlexGrid.SelectionModeEnum wType = ((C1.Win.FlexGrid.SelectionModeEnum)((CalviNix)sender).UserData);
      e.Enabled = _c1FlexGrid != null;
      e.Checked = _c1FlexGrid != null && _c1FlexGrid.SelectionMode == wType;
    }

    /// <summary>
    /// Casts the enum value stored by FillItems and assigns it to the grid's SelectionMode.
    /// </summary>
    private void SelectionModeCommandClick(object sender, ClickEventArgs e)
    {
      var SelectionModeEnum = (C1.Win.FlexGrid.SelectionModeEnum)((CalviNix)sender).UserData;
      _c1FlexGrid.SelectionMode = SelectionModeEnum;
      OnPropertiesChanged();
    }

    /// <summary>
    /// Same direct cast as the selection-mode handlers, for the FocusRectEnum values created by
    /// FillItems.
    /// </summary>
    private void FocusRectCommandStateQuery(object sender, CommandStateQueryEventArgs e)
    {
      var wType = ((C1.Win.FlexGrid.FocusRectEnum)((CalviNix)sender).UserData);
      e.Enabled = _c1FlexGrid != null;
      e.Checked = _c1FlexGrid != null && _c1FlexGrid.FocusRect == wType;
    }

    private void FocusRectCommandClick(object sender, ClickEventArgs e)
    {
      var FocusRectEnum = (C1.Win.FlexGrid.FocusRectEnum)((CalviNix)sender).UserData;
      _c1FlexGrid.FocusRect = FocusRectEnum;
      OnPropertiesChanged();
    }

    /// <summary>
    /// Builds one command per enum member. Enum.GetValues and Enum.GetNames return their items in
    /// the same order, so names[i] is the caption for arr.GetValue(i). Captions are raw member
    /// names, not localized strings. Clearing the links first stops a second call from adding a
    /// duplicate set of links.
    /// </summary>
    private void FillItems(CalviNixMenu cm, Type type, ClickEventHandler commandClick, CommandStateQueryEventHandler commandStateQuery)
    {
      var arr = Enum.GetValues(type);
      var names = Enum.GetNames(type);
      cm.CommandLinks.Clear();
      for (int i = 0; i < arr.Length; i++)
      {
        CalviNix command = new CalviNix
        {
          Text = names[i],
          UserData = arr.GetValue(i)
        };
        command.CommandStateQuery += commandStateQuery;
        command.Click += commandClick;
        var link = new CalviNixLink(command);
        cm.CommandLinks.Add(link);
      }
    }

    /// <summary>
    /// Nothing is written while an update is locked or no grid is attached. The value passes
    /// through decimal to int, which drops any fraction, so 2.7 becomes 2. The accepted range, 0 to
    /// the grid's column count, is set in the C1FlexGrid setter.
    /// </summary>
    private void cneCFGFrozenColCount_ValueChanged(object sender, EventArgs e)
    {
      if (UpdateLocked || _c1FlexGrid == null)
      {
        return;
      }
      _c1FlexGrid.FrozenColCount = (int)(decimal)cneCFGFrozenColCount.Value;
      OnPropertiesChanged();
    }

    /// <summary>
    /// Mirror of the column handler, for rows. The accepted range is 0 to the grid's row count.
    /// </summary>
    private void cneCFGFrozenRowCount_ValueChanged(object sender, EventArgs e)
    {
      if (UpdateLocked || _c1FlexGrid == null)
      {
        return;
      }
      _c1FlexGrid.FrozenRowCount = (int)(decimal)cneCFGFrozenRowCount.Value;
      OnPropertiesChanged();
    }

    /// <summary>
    /// Raises RefreshPreviewClick with this control as sender, and does nothing when there are no
    /// subscribers.
    /// </summary>
    protected virtual void OnRefreshPreviewClick()
    {
      if (_refreshPreviewClick != null)
      {
        _refreshPreviewClick(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Called after every setting change made from the menu, so that subscribers can rebuild
    /// whatever depends on the preview controls.
    /// </summary>
    protected virtual void OnPropertiesChanged()
    {
      if (_propertiesChanged != null)
      {
        _propertiesChanged(this, EventArgs.Empty);
      }
    }
    #endregion //Private methods

    #region Protected Methods
    /// <summary>
    /// The enum submenus are filled after base.OnLoad. Their state queries read the current target
    /// at query time, so a grid attached later is still reflected.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      FillItems(ccmCFGSelectionMode, typeof(C1.Win.FlexGrid.SelectionModeEnum), SelectionModeCommandClick, SelectionModeCommandStateQuery);
      FillItems(ccmCFGFocusRect, typeof(C1.Win.FlexGrid.FocusRectEnum), FocusRectCommandClick, FocusRectCommandStateQuery);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion //Protected Methods

    #region Public methods
    /// <summary>
    /// The numeric editors and the borders submenu are themed directly, because the editors are
    /// hosted by menu commands instead of being added to Controls.
    /// </summary>
    public override void ApplyTheme(C1.Win.Themes.C1Theme theme)
    {
      base.ApplyTheme(theme);
      cmmMain.ThemeChanged(theme);
      ccmFormatBorders.ThemeChanged(theme);
      cneCFGFrozenRowCount.ThemeChanged(theme);
      cneCFGFrozenColCount.ThemeChanged(theme);
    }

    /// <summary>
    /// Copies the frozen counts into the editors between BeginUpdate and EndUpdate, while the
    /// ValueChanged handlers skip their write whenever UpdateLocked is true. With no flex grid
    /// attached, the editors keep their previous values. Every target setter calls this method,
    /// although only the flex grid's data is read.
    /// </summary>
    public void UpdateProperties()
    {
      BeginUpdate();
      if (_c1FlexGrid != null)
      {
        cneCFGFrozenColCount.Value = _c1FlexGrid.FrozenColCount;
        cneCFGFrozenRowCount.Value = _c1FlexGrid.FrozenRowCount;
      }
      EndUpdate();
    }
    #endregion //Public methods
    #endregion //Methods

    #region Properties
    /// <summary>
    /// Lets a host reach the command holder and its commands. The attributes hide the property from
    /// the designer and keep it out of serialization.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CalviNixHolder CommandHolder
    {
      get
      {
        return chMain;
      }
    }

    /// <summary>
    /// Assigning the instance already held returns at once. A new grid loads its frozen counts into
    /// the editors and replaces each editor's validation interval with 0 to the grid's column or
    /// row count, both ends inclusive; a grid with 10 columns allows 0 to 10. Assigning null leaves
    /// the old values and intervals in place.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public C1FlexGridPrimitive C1FlexGrid
    {
      get
      {
        return _c1FlexGrid;
      }
      set
      {
        if( _c1FlexGrid == value )
        {
          return;
        }
        _c1FlexGrid = value;
        if (_c1FlexGrid != null)
        {
          cneCFGFrozenColCount.Value = _c1FlexGrid.FrozenColCount;
          cneCFGFrozenColCount.PostValidation.Intervals.Clear();
          cneCFGFrozenColCount.PostValidation.Intervals.Add(new ValueInterval(0, _c1FlexGrid.Grid.Cols.Count, true, true));

          cneCFGFrozenRowCount.Value = _c1FlexGrid.FrozenRowCount;
          cneCFGFrozenRowCount.PostValidation.Intervals.Clear();
          cneCFGFrozenRowCount.PostValidation.Intervals.Add(new ValueInterval(0, _c1FlexGrid.Grid.Rows.Count, true, true));
        }
        UpdateProperties();
      }
    }

    /// <summary>
    /// Only stores the grid and calls UpdateProperties. The menu's state queries read the new grid
    /// the next time they run.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public C1TrueDBGridPrimitive C1TrueDBGrid
    {
      get
      {
        return _c1TrueDBGrid;
      }
      set
      {
        if (_c1TrueDBGrid == value)
        {
          return;
        }
        _c1TrueDBGrid = value;
        UpdateProperties();
      }
    }

    /// <summary>
    /// Same pattern as the other target setters: an unchanged instance is ignored, otherwise the
    /// schedule is stored and UpdateProperties is called.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public C1SchedulePrimitive C1Schedule
    {
      get
      {
        return _c1Schedule;
      }
      set
      {
        if (_c1Schedule == value)
        {
          return;
        }
        _c1Schedule = value;
        UpdateProperties();
      }
    }

    /// <summary>
    /// Stores the chart that all chart commands read and write. Assigning null disables those
    /// commands through their state queries.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public C1ChartPrimitive C1Chart
    {
      get
      {
        return _c1Chart;
      }
      set
      {
        if (_c1Chart == value)
        {
          return;
        }
        _c1Chart = value;
        UpdateProperties();
      }
    }
    #endregion //Properties

    #region Events
    /// <summary>
    /// Declared explicitly over the backing fields so that the class can test for subscribers, as
    /// the Refresh Preview state query does.
    /// </summary>
    public event EventHandler PropertiesChanged
    {
      add { _propertiesChanged += value; }
      remove { _propertiesChanged -= value; }
    }

    public event EventHandler RefreshPreviewClick
    {
      add { _refreshPreviewClick += value; }
      remove { _refreshPreviewClick -= value; }
    }
    #endregion //Events

    #region Component Designer generated code
    /// <summary>
    /// Creates every designer command and link, then wires each link to a command and each menu to
    /// its links. SortOrder sets a link's position within its menu. The UserData strings assigned
    /// here are what the view handlers parse. The command holder is initialized between BeginInit
    /// and EndInit, and layout is suspended until the end.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      ComponentResourceManager resources = new ComponentResourceManager(typeof(C1MainMenuPrimitive));
      cddcFontName = new C1DropDownControl();
      cddcFontSize = new C1DropDownControl();
      cneCFGFrozenColCount = new C1NumericEdit();
      cneCFGFrozenRowCount = new C1NumericEdit();
      ilSmall = new ImageList(components);
      cmmMain = new C1MainMenu();
      chMain = new CalviNixHolder();
      ccmFile = new CalviNixMenu();
      calviNixLink2 = new CalviNixLink();
      ccmFileNew = new CalviNixMenu();
      calviNixLink3 = new CalviNixLink();
      ccFileNewWizard = new CalviNix();
      calviNixLink4 = new CalviNixLink();
      ccFileNewEmpty = new CalviNix();
      calviNixLink5 = new CalviNixLink();
      ccFileOpen = new CalviNix();
      calviNixLink6 = new CalviNixLink();
      ccFileSave = new CalviNix();
      calviNixLink7 = new CalviNixLink();
      ccFileSaveAs = new CalviNix();
      calviNixLink8 = new CalviNixLink();
      ccFilePrint = new CalviNix();
      calviNixLink9 = new CalviNixLink();
      ccFileClose = new CalviNix();
      calviNixLink10 = new CalviNixLink();
      ccFileExit = new CalviNix();
      ccmEdit = new CalviNixMenu();
      calviNixLink12 = new CalviNixLink();
      ccUndo = new CalviNix();
      calviNixLink13 = new CalviNixLink();
      ccRedo = new CalviNix();
      calviNixLink14 = new CalviNixLink();
      ccCut = new CalviNix();
      calviNixLink15 = new CalviNixLink();
      ccCopy = new CalviNix();
      calviNixLink16 = new CalviNixLink();
      ccPaste = new CalviNix();
      calviNixLink17 = new CalviNixLink();
      ccDelete = new CalviNix();
      calviNixLink18 = new CalviNixLink();
      ccFind = new CalviNix();
      calviNixLink19 = new CalviNixLink();
      ccGoTo = new CalviNix();
      ccmFormat = new CalviNixMenu();
      calviNixLink21 = new CalviNixLink();
      ccFormatFont = new CalviNix();
      calviNixLink22 = new CalviNixLink();
      ccmFormatFontColor = new CalviNixMenu();
      ccFormatFontBold = new CalviNix();
      ccFormatFontItalic = new CalviNix();
      ccFormatFontUnderline = new CalviNix();
      ccFormatFontStrikeout = new CalviNix();
      ccFormatAlignLeft = new CalviNix();
      ccFormatAlignCenter = new CalviNix();
      ccFormatAlignRight = new CalviNix();
      ccFormatAlignJustify = new CalviNix();
      cccFormatFontName = new CalviNixControl();
      cccFormatFontSize = new CalviNixControl();
      ccmFormatBorders = new CalviNixMenu();
      calviNixLink73 = new CalviNixLink();
      ccFormatBorderLeft = new CalviNix();
      calviNixLink74 = new CalviNixLink();
      ccFormatBorderRight = new CalviNix();
      calviNixLink75 = new CalviNixLink();
      ccFormatBorderTop = new CalviNix();
      calviNixLink76 = new CalviNixLink();
      ccFormatBorderBottom = new CalviNix();
      ccmC1TrueDBGrid = new CalviNixMenu();
      calviNixLink42 = new CalviNixLink();
      ccCTDBGViewNormal = new CalviNix();
      calviNixLink43 = new CalviNixLink();
      ccCTDBGViewInverted = new CalviNix();
      calviNixLink44 = new CalviNixLink();
      ccCTDBGViewForm = new CalviNix();
      calviNixLink45 = new CalviNixLink();
      ccCTDBGViewGroupBy = new CalviNix();
      calviNixLink46 = new CalviNixLink();
      ccCTDBGViewMultipleLines = new CalviNix();
      calviNixLink47 = new CalviNixLink();
      ccCTDBGViewHierarchical = new CalviNix();
      calviNixLink48 = new CalviNixLink();
      ccCTDBGShowCaption = new CalviNix();
      ccmC1FlexGrid = new CalviNixMenu();
      calviNixLink33 = new CalviNixLink();
      ccCFGViewNormal = new CalviNix();
      calviNixLink34 = new CalviNixLink();
      ccCFGViewTree = new CalviNix();
      calviNixLink35 = new CalviNixLink();
      ccCFGViewSubtotals = new CalviNix();
      calviNixLink36 = new CalviNixLink();
      ccCFGFixedColCount = new CalviNixControl();
      calviNixLink37 = new CalviNixLink();
      ccCFGFixedRowCount = new CalviNixControl();
      calviNixLink38 = new CalviNixLink();
      ccmCFGSelectionMode = new CalviNixMenu();
      calviNixLink39 = new CalviNixLink();
      ccmCFGFocusRect = new CalviNixMenu();
      calviNixLink40 = new CalviNixLink();
      ccCFGShowCursor = new CalviNix();
      ccmC1Schedule = new CalviNixMenu();
      calviNixLink50 = new CalviNixLink();
      ccCSViewDay = new CalviNix();
      calviNixLink51 = new CalviNixLink();
      ccCSViewWorkWeek = new CalviNix();
      calviNixLink52 = new CalviNixLink();
      ccCSViewWeek = new CalviNix();
      calviNixLink53 = new CalviNixLink();
      ccCSViewMonth = new CalviNix();
      calviNixLink54 = new CalviNixLink();
      ccCSViewTimeLine = new CalviNix();
      calviNixLink55 = new CalviNixLink();
      ccCSEnableGrouping = new CalviNix();
      calviNixLink56 = new CalviNixLink();
      ccCSOffice2003WeekView = new CalviNix();
      ccmC1Chart = new CalviNixMenu();
      calviNixLink58 = new CalviNixLink();
      ccCHVertical = new CalviNix();
      calviNixLink59 = new CalviNixLink();
      ccmCHView2D = new CalviNixMenu();
      calviNixLink67 = new CalviNixLink();
      ccCHView2DXYPlot = new CalviNix();
      calviNixLink68 = new CalviNixLink();
      ccCHView2DBar = new CalviNix();
      calviNixLink69 = new CalviNixLink();
      ccCHView2DBar3D = new CalviNix();
      calviNixLink60 = new CalviNixLink();
      ccCHHeaderVisible2D = new CalviNix();
      calviNixLink61 = new CalviNixLink();
      ccCHFooterVisible2D = new CalviNix();
      calviNixLink62 = new CalviNixLink();
      ccCHLegendVisible2D = new CalviNix();
      calviNixLink63 = new CalviNixLink();
      ccmCHView3D = new CalviNixMenu();
      calviNixLink71 = new CalviNixLink();
      ccCHView3DBar = new CalviNix();
      calviNixLink72 = new CalviNixLink();
      ccCHView3DScatter = new CalviNix();
      calviNixLink64 = new CalviNixLink();
      ccCHHeaderVisible3D = new CalviNix();
      calviNixLink65 = new CalviNixLink();
      ccCHFooterVisible3D = new CalviNix();
      calviNixLink66 = new CalviNixLink();
      ccCHLegendVisible3D = new CalviNix();
      ccmStates = new CalviNixMenu();
      calviNixLink23 = new CalviNixLink();
      ccStatesNormal = new CalviNix();
      calviNixLink25 = new CalviNixLink();
      ccStatesPressed = new CalviNix();
      calviNixLink26 = new CalviNixLink();
      ccStatesChecked = new CalviNix();
      calviNixLink27 = new CalviNixLink();
      ccStatesPressedChecked = new CalviNix();
      calviNixLink28 = new CalviNixLink();
      ccStatesDisabled = new CalviNix();
      calviNixLink29 = new CalviNixLink();
      ccStatesPressedDisabled = new CalviNix();
      calviNixLink30 = new CalviNixLink();
      ccStatesCheckedDisabled = new CalviNix();
      calviNixLink31 = new CalviNixLink();
      ccStatesPressedCheckedDisabled = new CalviNix();
      ccFileRefreshPreview = new CalviNix();
      calviNixLink1 = new CalviNixLink();
      calviNixLink11 = new CalviNixLink();
      calviNixLink20 = new CalviNixLink();
      calviNixLink24 = new CalviNixLink();
      calviNixLink32 = new CalviNixLink();
      calviNixLink41 = new CalviNixLink();
      calviNixLink49 = new CalviNixLink();
      calviNixLink57 = new CalviNixLink();
      ((ISupportInitialize)chMain).BeginInit();
      SuspendLayout();
      //
      // cddcFontName
      //
      cddcFontName.Location = new Point(6, 3);
      cddcFontName.Name = "cddcFontName";
      cddcFontName.Size = new Size(200, 18);
      cddcFontName.TabIndex = 3;
      cddcFontName.Tag = null;
      //
      // cddcFontSize
      //
      cddcFontSize.Location = new Point(208, 3);
      cddcFontSize.Name = "cddcFontSize";
      cddcFontSize.Size = new Size(70, 18);
      cddcFontSize.TabIndex = 4;
      cddcFontSize.Tag = null;
      //
      // cneCFGFrozenColCount
      //
      cneCFGFrozenColCount.Location = new Point(152, 82);
      cneCFGFrozenColCount.Name = "cneCFGFrozenColCount";
      cneCFGFrozenColCount.Size = new Size(121, 22);
      cneCFGFrozenColCount.TabIndex = 2;
      cneCFGFrozenColCount.Tag = null;
      cneCFGFrozenColCount.ValueChanged += new EventHandler(cneCFGFrozenColCount_ValueChanged);
      //
      // cneCFGFrozenRowCount
      //
      cneCFGFrozenRowCount.Location = new Point(152, 107);
      cneCFGFrozenRowCount.Name = "cneCFGFrozenRowCount";
      cneCFGFrozenRowCount.Size = new Size(121, 22);
      cneCFGFrozenRowCount.TabIndex = 3;
      cneCFGFrozenRowCount.Tag = null;
      cneCFGFrozenRowCount.ValueChanged += new EventHandler(cneCFGFrozenRowCount_ValueChanged);
      //
      // ilSmall
      //
      ilSmall.ImageStream = (ImageListStreamer)resources.GetObject("ilSmall.ImageStream");
      ilSmall.TransparentColor = Color.Transparent;
      ilSmall.Images.SetKeyName(0, "FileNew.png");
      ilSmall.Images.SetKeyName(1, "DatabaseQueryNew.png");
      ilSmall.Images.SetKeyName(2, "FileOpen.png");
      ilSmall.Images.SetKeyName(3, "FileClose.png");
      ilSmall.Images.SetKeyName(4, "FileSave.png");
      ilSmall.Images.SetKeyName(5, "FileSaveAs.png");
      ilSmall.Images.SetKeyName(6, "FilePrint.png");
      ilSmall.Images.SetKeyName(7, "Undo.png");
      ilSmall.Images.SetKeyName(8, "Redo.png");
      ilSmall.Images.SetKeyName(9, "Cut.png");
      ilSmall.Images.SetKeyName(10, "Copy.png");
      ilSmall.Images.SetKeyName(11, "Paste.png");
      ilSmall.Images.SetKeyName(12, "SlicerDelete.png");
      ilSmall.Images.SetKeyName(13, "FindDialogExcel.png");
      ilSmall.Images.SetKeyName(14, "FontBold.PNG");
      ilSmall.Images.SetKeyName(15, "FontItalic_SmallImage.PNG");
      ilSmall.Images.SetKeyName(16, "FontUnderline_SmallImage.PNG");
      ilSmall.Images.SetKeyName(17, "FontStrikeout_SmallImage.PNG");
      ilSmall.Images.SetKeyName(18, "AlignLeft.png");
      ilSmall.Images.SetKeyName(19, "AlignCenter.png");
      ilSmall.Images.SetKeyName(20, "AlignRight.png");
      ilSmall.Images.SetKeyName(21, "AlignJustify.png");
      ilSmall.Images.SetKeyName(22, "FontDialog.png");
      ilSmall.Images.SetKeyName(23, "FontColorCycle.png");
      ilSmall.Images.SetKeyName(24, "MacroRecord.png");
      ilSmall.Images.SetKeyName(25, "ViewNormalViewExcel.png");
      ilSmall.Images.SetKeyName(26, "ViewDraftView.png");
      ilSmall.Images.SetKeyName(27, "ViewOutlineView.png");
      ilSmall.Images.SetKeyName(28, "Normal.png");
      ilSmall.Images.SetKeyName(29, "Inverted.png");
      ilSmall.Images.SetKeyName(30, "FormView.png");
      ilSmall.Images.SetKeyName(31, "GroupBy.png");
      ilSmall.Images.SetKeyName(32, "Multiline.png");
      ilSmall.Images.SetKeyName(33, "Hierarchical.png");
      ilSmall.Images.SetKeyName(34, "TableInsertGallery.png");
      ilSmall.Images.SetKeyName(35, "tree.png");
      ilSmall.Images.SetKeyName(36, "OutlineSubtotals.png");
      ilSmall.Images.SetKeyName(37, "DailyView.png");
      ilSmall.Images.SetKeyName(38, "WeeklyView.png");
      ilSmall.Images.SetKeyName(39, "WorkWeek.png");
      ilSmall.Images.SetKeyName(40, "MonthlyView.png");
      ilSmall.Images.SetKeyName(41, "BorderBottom.png");
      ilSmall.Images.SetKeyName(42, "BorderTop.png");
      ilSmall.Images.SetKeyName(43, "BorderLeft.png");
      ilSmall.Images.SetKeyName(44, "BorderRight.png");
      ilSmall.Images.SetKeyName(45, "C1TopicBarSmall.png");
      ilSmall.Images.SetKeyName(46, "SlicerSettings.png");
      ilSmall.Images.SetKeyName(47, "TimeScaleMenu.png");
      ilSmall.Images.SetKeyName(48, "Refresh.png");
      //
      // cmmMain
      //
      cmmMain.AccessibleName = "Menu Bar";
      cmmMain.CommandHolder = chMain;
      cmmMain.CommandLinks.AddRange(new CalviNixLink[] {
        calviNixLink1,
        calviNixLink11,
        calviNixLink20,
        calviNixLink24,
        calviNixLink32,
        calviNixLink41,
        calviNixLink49,
        calviNixLink57});
      cmmMain.Dock = DockStyle.Top;
      cmmMain.Location = new Point(0, 0);
      cmmMain.Name = "cmmMain";
      cmmMain.Size = new Size(772, 21);
      //
      // chMain
      //
      chMain.Commands.Add(ccmFile);
      chMain.Commands.Add(ccmFileNew);
      chMain.Commands.Add(ccFileNewWizard);
      chMain.Commands.Add(ccFileNewEmpty);
      chMain.Commands.Add(ccFileOpen);
      chMain.Commands.Add(ccFileSave);
      chMain.Commands.Add(ccFileSaveAs);
      chMain.Commands.Add(ccFilePrint);
      chMain.Commands.Add(ccFileClose);
      chMain.Commands.Add(ccFileExit);
      chMain.Commands.Add(ccmEdit);
      chMain.Commands.Add(ccUndo);
      chMain.Commands.Add(ccRedo);
      chMain.Commands.Add(ccCut);
      chMain.Commands.Add(ccCopy);
      chMain.Commands.Add(ccPaste);
      chMain.Commands.Add(ccDelete);
      chMain.Commands.Add(ccFind);
      chMain.Commands.Add(ccGoTo);
      chMain.Commands.Add(ccmFormat);
      chMain.Commands.Add(ccFormatFont);
      chMain.Commands.Add(ccmFormatFontColor);
      chMain.Commands.Add(ccFormatFontBold);
      chMain.Commands.Add(ccFormatFontItalic);
      chMain.Commands.Add(ccFormatFontUnderline);
      chMain.Commands.Add(ccFormatFontStrikeout);
      chMain.Commands.Add(ccFormatAlignLeft);
      chMain.Commands.Add(ccFormatAlignCenter);
      chMain.Commands.Add(ccFormatAlignRight);
      chMain.Commands.Add(ccFormatAlignJustify);
      chMain.Commands.Add(cccFormatFontName);
      chMain.Commands.Add(cccFormatFontSize);
      chMain.Commands.Add(ccmFormatBorders);
      chMain.Commands.Add(ccFormatBorderLeft);
      chMain.Commands.Add(ccFormatBorderRight);
      chMain.Commands.Add(ccFormatBorderTop);
      chMain.Commands.Add(ccFormatBorderBottom);
      chMain.Commands.Add(ccmC1TrueDBGrid);
      chMain.Commands.Add(ccCTDBGViewNormal);
      chMain.Commands.Add(ccCTDBGViewInverted);
      chMain.Commands.Add(ccCTDBGViewForm);
      chMain.Commands.Add(ccCTDBGViewGroupBy);
      chMain.Commands.Add(ccCTDBGViewMultipleLines);
      chMain.Commands.Add(ccCTDBGViewHierarchical);
      chMain.Commands.Add(ccCTDBGShowCaption);
      chMain.Commands.Add(ccmC1FlexGrid);
      chMain.Commands.Add(ccCFGViewNormal);
      chMain.Commands.Add(ccCFGViewTree);
      chMain.Commands.Add(ccCFGViewSubtotals);
      chMain.Commands.Add(ccCFGFixedColCount);
      chMain.Commands.Add(ccCFGFixedRowCount);
      chMain.Commands.Add(ccmCFGSelectionMode);
      chMain.Commands.Add(ccmCFGFocusRect);
      chMain.Commands.Add(ccCFGShowCursor);
      chMain.Commands.Add(ccmC1Schedule);
      chMain.Commands.Add(ccCSViewDay);
      chMain.Commands.Add(ccCSViewWorkWeek);
      chMain.Commands.Add(ccCSViewWeek);
      chMain.Commands.Add(ccCSViewMonth);
      chMain.Commands.Add(ccCSViewTimeLine);
      chMain.Commands.Add(ccCSEnableGrouping);
      chMain.Commands.Add(ccCSOffice2003WeekView);
      chMain.Commands.Add(ccmC1Chart);
      chMain.Commands.Add(ccCHVertical);
      chMain.Commands.Add(ccmCHView2D);
      chMain.Commands.Add(ccCHView2DXYPlot);
      chMain.Commands.Add(ccCHView2DBar);
      chMain.Commands.Add(ccCHView2DBar3D);
      chMain.Commands.Add(ccCHHeaderVisible2D);
      chMain.Commands.Add(ccCHFooterVisible2D);
      chMain.Commands.Add(ccCHLegendVisible2D);
      chMain.Commands.Add(ccmCHView3D);
      chMain.Commands.Add(ccCHView3DBar);
      chMain.Commands.Add(ccCHView3DScatter);
      chMain.Commands.Add(ccCHHeaderVisible3D);
      chMain.Commands.Add(ccCHFooterVisible3D);
      chMain.Commands.Add(ccCHLegendVisible3D);
      chMain.Commands.Add(ccmStates);
      chMain.Commands.Add(ccStatesNormal);
      chMain.Commands.Add(ccStatesPressed);
      chMain.Commands.Add(ccStatesChecked);
      chMain.Commands.Add(ccStatesPressedChecked);
      chMain.Commands.Add(ccStatesDisabled);
      chMain.Commands.Add(ccStatesPressedDisabled);
      chMain.Commands.Add(ccStatesCheckedDisabled);
      chMain.Commands.Add(ccStatesPressedCheckedDisabled);
      chMain.Commands.Add(ccFileRefreshPreview);
      chMain.ImageList = ilSmall;
      chMain.Owner = this;
      //
      // ccmFile
      //
      ccmFile.CommandLinks.AddRange(new CalviNixLink[] {
        calviNixLink2,
        calviNixLink5,
        calviNixLink6,
        calviNixLink7,
        calviNixLink8,
        calviNixLink9,
        calviNixLink10});
      ccmFile.HideNonRecentLinks = false;
      ccmFile.Name = "ccmFile";
      ccmFile.ShortcutText = "";
      ccmFile.SideCaption.Text = "File actions";
      ccmFile.Text = "&File";
      //
      // calviNixLink2
      //
      calviNixLink2.Command = ccmFileNew;
      //
      // ccmFileNew
      //
      ccmFileNew.CommandLinks.AddRange(new CalviNixLink[] {
        calviNixLink3,
        calviNixLink4});
      ccmFileNew.HideNonRecentLinks = false;
      ccmFileNew.Name = "ccmFileNew";
      ccmFileNew.ShortcutText = "";
      ccmFileNew.Text = "New";
      //
      // calviNixLink3
      //
      calviNixLink3.Command = ccFileNewWizard;
      //
      // ccFileNewWizard
      //
      ccFileNewWizard.ImageIndex = 1;
      ccFileNewWizard.Name = "ccFileNewWizard";
      ccFileNewWizard.ShortcutText = "";
      ccFileNewWizard.Text = "Wizard...";
      //
      // calviNixLink4
      //
      calviNixLink4.Command = ccFileNewEmpty;
      calviNixLink4.SortOrder = 1;
      //
      // ccFileNewEmpty
      //
      ccFileNewEmpty.ImageIndex = 0;
      ccFileNewEmpty.Name = "ccFileNewEmpty";
      ccFileNewEmpty.ShortcutText = "";
      ccFileNewEmpty.Text = "Empty";
      //
      // calviNixLink5
      //
      calviNixLink5.Command = ccFileOpen;
      calviNixLink5.SortOrder = 1;
      //
      // ccFileOpen
      //
      ccFileOpen.ImageIndex = 2;
      ccFileOpen.Name = "ccFileOpen";
      ccFileOpen.Shortcut = Shortcut.AltF12;
      ccFileOpen.ShortcutText = "Ctrl+O";
      ccFileOpen.Text = "Open...";
      //
      // calviNixLink6
      //
      calviNixLink6.Command = ccFileSave;
      calviNixLink6.Delimiter = true;
      calviNixLink6.SortOrder = 2;
      //
      // ccFileSave
      //
      ccFileSave.ImageIndex = 4;
      ccFileSave.Name = "ccFileSave";
      ccFileSave.Shortcut = Shortcut.AltF12;
      ccFileSave.ShortcutText = "Ctrl+S";
      ccFileSave.Text = "Save";
      //
      // calviNixLink7
      //
      calviNixLink7.Command = ccFileSaveAs;
      calviNixLink7.SortOrder = 3;
      //
      // ccFileSaveAs
      //
      ccFileSaveAs.ImageIndex = 5;
      ccFileSaveAs.Name = "ccFileSaveAs";
      ccFileSaveAs.ShortcutText = "";
      ccFileSaveAs.Text = "Save As...";
      //
      // calviNixLink8
      //
      calviNixLink8.Command = ccFilePrint;
      calviNixLink8.Delimiter = true;
      calviNixLink8.SortOrder = 4;
      //
      // ccFilePrint
      //
      ccFilePrint.ImageIndex = 6;
      ccFilePrint.Name = "ccFilePrint";
      ccFilePrint.Shortcut = Shortcut.AltF12;
      ccFilePrint.ShortcutText = "Ctrl+P";
      ccFilePrint.Text = "Print...";
      //
      // calviNixLink9
      //
      calviNixLink9.Command = ccFileClose;
      calviNixLink9.Delimiter = true;
      calviNixLink9.SortOrder = 5;
      //
      // ccFileClose
      //
      ccFileClose.ImageIndex = 3;
      ccFileClose.Name = "ccFileClose";
      ccFileClose.ShortcutText = "";
      ccFileClose.Text = "Close";
      //
      // calviNixLink10
      //
      calviNixLink10.Command = ccFileExit;
      calviNixLink10.Delimiter = true;
      calviNixLink10.SortOrder = 6;
      //
      // ccFileExit
      //
      ccFileExit.Name = "ccFileExit";
      ccFileExit.Shortcut = Shortcut.AltF12;
      ccFileExit.ShortcutText = "Alt+F4";
      ccFileExit.Text = "E&xit";
      //
      // ccmEdit
      //
      ccmEdit.CommandLinks.AddRange(new CalviNixLink[] {
        calviNixLink12,
        calviNixLink13,
        calviNixLink14,
        calviNixLink15,
        calviNixLink16,
        calviNixLink17,
        calviNixLink18,
        calviNixLink19});
      ccmEdit.HideNonRecentLinks = false;
      ccmEdit.Name = "ccmEdit";
      ccmEdit.ShortcutText = "";
      ccmEdit.Text = "&Edit";
      //
      // calviNixLink12
      //
      calviNixLink12.Command = ccUndo;
      //
      // ccUndo
      //
      ccUndo.ImageIndex = 7;
      ccUndo.Name = "ccUndo";
      ccUndo.Shortcut = Shortcut.AltF12;
      ccUndo.ShortcutText = "Ctrl+Z";
      ccUndo.Text = "Undo";
      //
      // calviNixLink13
      //
      calviNixLink13.Command = ccRedo;
      calviNixLink13.SortOrder = 1;
      //
      // ccRedo
      //
      ccRedo.Enabled = false;
      ccRedo.ImageIndex = 8;
      ccRedo.Name = "ccRedo";
      ccRedo.Shortcut = Shortcut.AltF12;
      ccRedo.ShortcutText = "Ctrl+Y";
      ccRedo.Text = "Redo";
      //
      // calviNixLink14
      //
      calviNixLink14.Command = ccCut;
      calviNixLink14.Delimiter = true;
      calviNixLink14.SortOrder = 2;
      //
      // ccCut
      //
      ccCut.ImageIndex = 9;
      ccCut.Name = "ccCut";
      ccCut.Shortcut = Shortcut.AltF12;
      ccCut.ShortcutText = "Ctrl+X";
      ccCut.Text = "Cut";
      //
      // calviNixLink15
      //
      calviNixLink15.Command = ccCopy;
      calviNixLink15.SortOrder = 3;
      //
      // ccCopy
      //
      ccCopy.ImageIndex = 10;
      ccCopy.Name = "ccCopy";
      ccCopy.Shortcut = Shortcut.AltF12;
      ccCopy.ShortcutText = "Ctrl+C";
      ccCopy.Text = "Copy";
      //
      // calviNixLink16
      //
      calviNixLink16.Command = ccPaste;
      calviNixLink16.SortOrder = 4;
      //
      // ccPaste
      //
      ccPaste.ImageIndex = 11;
      ccPaste.Name = "ccPaste";
      ccPaste.Shortcut = Shortcut.AltF12;
      ccPaste.ShortcutText = "Ctrl+V";
      ccPaste.Text = "Paste";
      //
      // calviNixLink17
      //
      calviNixLink17.Command = ccDelete;
      calviNixLink17.SortOrder = 5;
      //
      // ccDelete
      //
      ccDelete.ImageIndex = 12;
      ccDelete.Name = "ccDelete";
      ccDelete.Shortcut = Shortcut.AltF12;
      ccDelete.ShortcutText = "Del";
      ccDelete.Text = "Delete";
      //
      // calviNixLink18
      //
      calviNixLink18.Command = ccFind;
      calviNixLink18.Delimiter = true;
      calviNixLink18.SortOrder = 6;
      //
      // ccFind
      //
      ccFind.ImageIndex = 13;
      ccFind.Name = "ccFind";
      ccFind.ShortcutText = "";
      ccFind.Text = "Find";
      //
      // calviNixLink19
      //
      calviNixLink19.Command = ccGoTo;
      calviNixLink19.SortOrder = 7;
      //
      // ccGoTo
      //
      ccGoTo.Enabled = false;
      ccGoTo.Name = "ccGoTo";
      ccGoTo.ShortcutText = "";
      ccGoTo.Text = "Go To...";
      //
      // ccmFormat
      //
      ccmFormat.CommandLinks.AddRange(new CalviNixLink[] {
        calviNixLink21,
        calviNixLink22});
      ccmFormat.HideNonRecentLinks = false;
      ccmFormat.Name = "ccmFormat";
      ccmFormat.ShortcutText = "";
      ccmFormat.Text = "&Format";
      //
      // calviNixLink21
      //
      calviNixLink21.Command = ccFormatFont;
      //
      // ccFormatFont
      //
      ccFormatFont.ImageIndex = 22;
      ccFormatFont.Name = "ccFormatFont";
      ccFormatFont.ShortcutText = "";
      ccFormatFont.Text = "Font...";
      //
      // calviNixLink22
      //
      calviNixLink22.Command = ccmFormatFontColor;
      calviNixLink22.SortOrder = 1;
      //
      // ccmFormatFontColor
      //
      ccmFormatFontColor.Enabled = false;
      ccmFormatFontColor.ImageIndex = 23;
      ccmFormatFontColor.Name = "ccmFormatFontColor";
      ccmFormatFontColor.ShortcutText = "";
      ccmFormatFontColor.Text = "Font Color";
      //
      // ccFormatFontBold
      //
      ccFormatFontBold.CheckAutoToggle = true;
      ccFormatFontBold.Checked = true;
      ccFormatFontBold.ImageIndex = 14;
      ccFormatFontBold.Name = "ccFormatFontBold";
      ccFormatFontBold.ShortcutText = "";
      ccFormatFontBold.Text = "Bold";
      //
      // ccFormatFontItalic
      //
      ccFormatFontItalic.CheckAutoToggle = true;
      ccFormatFontItalic.ImageIndex = 15;
      ccFormatFontItalic.Name = "ccFormatFontItalic";
      ccFormatFontItalic.ShortcutText = "";
      ccFormatFontItalic.Text = "Italic";
      //
      // ccFormatFontUnderline
      //
      ccFormatFontUnderline.CheckAutoToggle = true;
      ccFormatFontUnderline.ImageIndex = 16;
      ccFormatFontUnderline.Name = "ccFormatFontUnderline";
      ccFormatFontUnderline.ShortcutText = "";
      ccFormatFontUnderline.Text = "Underline";
      //
      // ccFormatFontStrikeout
      //
      ccFormatFontStrikeout.CheckAutoToggle = true;
      ccFormatFontStrikeout.ImageIndex = 17;
      ccFormatFontStrikeout.Name = "ccFormatFontStrikeout";
      ccFormatFontStrikeout.ShortcutText = "";
      ccFormatFontStrikeout.Text = "Strikeout";
      //
      // ccFormatAlignLeft
      //
      ccFormatAlignLeft.CheckAutoToggle = true;
      ccFormatAlignLeft.ImageIndex = 18;
      ccFormatAlignLeft.Name = "ccFormatAlignLeft";
      ccFormatAlignLeft.ShortcutText = "";
      //
      // ccFormatAlignCenter
      //
      ccFormatAlignCenter.CheckAutoToggle = true;
      ccFormatAlignCenter.ImageIndex = 19;
      ccFormatAlignCenter.Name = "ccFormatAlignCenter";
      ccFormatAlignCenter.ShortcutText = "";
      //
      // ccFormatAlignRight
      //
      ccFormatAlignRight.CheckAutoToggle = true;
      ccFormatAlignRight.ImageIndex = 20;
      ccFormatAlignRight.Name = "ccFormatAlignRight";
      ccFormatAlignRight.ShortcutText = "";
      //
      // ccFormatAlignJustify
      //
      ccFormatAlignJustify.CheckAutoToggle = true;
      ccFormatAlignJustify.ImageIndex = 21;
      ccFormatAlignJustify.Name = "ccFormatAlignJustify";
      ccFormatAlignJustify.ShortcutText = "";
      //
      // cccFormatFontName
      //
      cccFormatFontName.Control = cddcFontName;
      cccFormatFontName.Name = "cccFormatFontName";
      cccFormatFontName.ShortcutText = "";
      //
      // cccFormatFontSize
      //
      cccFormatFontSize.Control = cddcFontSize;
      cccFormatFontSize.Name = "cccFormatFontSize";
      cccFormatFontSize.ShortcutText = "";
      //
      // ccmFormatBorders
      //
      ccmFormatBorders.CommandLinks.AddRange(new CalviNixLink[] {
        calviNixLink73,
        calviNixLink74,
        calviNixLink75,
        calviNixLink76});
      ccmFormatBorders.HideNonRecentLinks = false;
      ccmFormatBorders.ImageIndex = 41;
      ccmFormatBorders.Name = "ccmFormatBorders";
      ccmFormatBorders.ShortcutText = "";
      ccmFormatBorders.ShowToolTips = true;
      //
      // calviNixLink73
      //
      calviNixLink73.Command = ccFormatBorderLeft;
      //
      // ccFormatBorderLeft
      //
      ccFormatBorderLeft.ImageIndex = 43;
      ccFormatBorderLeft.Name = "ccFormatBorderLeft";
      ccFormatBorderLeft.ShortcutText = "";
      ccFormatBorderLeft.Text = "Border left";
      //
      // calviNixLink74
      //
      calviNixLink74.Command = ccFormatBorderRight;
      calviNixLink74.SortOrder = 1;
      //
      // ccFormatBorderRight
      //
      ccFormatBorderRight.ImageIndex = 44;
      ccFormatBorderRight.Name = "ccFormatBorderRight";
      ccFormatBorderRight.ShortcutText = "";
      ccFormatBorderRight.Text = "Border right";
      //
      // calviNixLink75
      //
      calviNixLink75.Command = ccFormatBorderTop;
      calviNixLink75.SortOrder = 2;
      //
      // ccFormatBorderTop
      //
      ccFormatBorderTop.ImageIndex = 42;
      ccFormatBorderTop.Name = "ccFormatBorderTop";
      ccFormatBorderTop.ShortcutText = "";
      ccFormatBorderTop.Text = "Border top";
      //
      // calviNixLink76
      //
      calviNixLink76.Command = ccFormatBorderBottom;
      calviNixLink76.SortOrder = 3;
      //
      // ccFormatBorderBottom
      //
      ccFormatBorderBottom.ImageIndex = 41;
      ccFormatBorderBottom.Name = "ccFormatBorderBottom";
      ccFormatBorderBottom.ShortcutText = "";
      ccFormatBorderBottom.Text = "Bottom border";
      //
      // ccmC1TrueDBGrid
      //
      ccmC1TrueDBGrid.CommandLinks.AddRange(new CalviNixLink[] {
        calviNixLink42,
        calviNixLink43,
        calviNixLink44,
        calviNixLink45,
        calviNixLink46,
        calviNixLink47,
        calviNixLink48});
      ccmC1TrueDBGrid.HideNonRecentLinks = false;
      ccmC1TrueDBGrid.Name = "ccmC1TrueDBGrid";
      ccmC1TrueDBGrid.ShortcutText = "";
      ccmC1TrueDBGrid.Text = "C1TrueDBGrid";
      //
      // calviNixLink42
      //
      calviNixLink42.Command = ccCTDBGViewNormal;
      //
      // ccCTDBGViewNormal
      //
      ccCTDBGViewNormal.ImageIndex = 28;
      ccCTDBGViewNormal.Name = "ccCTDBGViewNormal";
      ccCTDBGViewNormal.ShortcutText = "";
      ccCTDBGViewNormal.Text = "Normal View";
      ccCTDBGViewNormal.UserData = "Normal";
      //
      // calviNixLink43
      //
      calviNixLink43.Command = ccCTDBGViewInverted;
      calviNixLink43.SortOrder = 1;
      //
      // ccCTDBGViewInverted
      //
      ccCTDBGViewInverted.ImageIndex = 29;
      ccCTDBGViewInverted.Name = "ccCTDBGViewInverted";
      ccCTDBGViewInverted.ShortcutText = "";
      ccCTDBGViewInverted.Text = "Inverted View";
      ccCTDBGViewInverted.UserData = "Inverted";
      //
      // calviNixLink44
      //
      calviNixLink44.Command = ccCTDBGViewForm;
      calviNixLink44.SortOrder = 2;
      //
      // ccCTDBGViewForm
      //
      ccCTDBGViewForm.ImageIndex = 30;
      ccCTDBGViewForm.Name = "ccCTDBGViewForm";
      ccCTDBGViewForm.ShortcutText = "";
      ccCTDBGViewForm.Text = "Form View";
      ccCTDBGViewForm.UserData = "Form";
      //
      // calviNixLink45
      //
      calviNixLink45.Command = ccCTDBGViewGroupBy;
      calviNixLink45.SortOrder = 3;
      //
      // ccCTDBGViewGroupBy
      //
      ccCTDBGViewGroupBy.ImageIndex = 31;
      ccCTDBGViewGroupBy.Name = "ccCTDBGViewGroupBy";
      ccCTDBGViewGroupBy.ShortcutText = "";
      ccCTDBGViewGroupBy.Text = "Grouped View";
      ccCTDBGViewGroupBy.UserData = "GroupBy";
      //
      // calviNixLink46
      //
      calviNixLink46.Command = ccCTDBGViewMultipleLines;
      calviNixLink46.SortOrder = 4;
      //
      // ccCTDBGViewMultipleLines
      //
      ccCTDBGViewMultipleLines.ImageIndex = 32;
      ccCTDBGViewMultipleLines.Name = "ccCTDBGViewMultipleLines";
      ccCTDBGViewMultipleLines.ShortcutText = "";
      ccCTDBGViewMultipleLines.Text = "Multiple Lines View";
      ccCTDBGViewMultipleLines.UserData = "MultipleLines";
      //
      // calviNixLink47
      //
      calviNixLink47.Command = ccCTDBGViewHierarchical;
      calviNixLink47.SortOrder = 5;
      //
      // ccCTDBGViewHierarchical
      //
      ccCTDBGViewHierarchical.ImageIndex = 33;
      ccCTDBGViewHierarchical.Name = "ccCTDBGViewHierarchical";
      ccCTDBGViewHierarchical.ShortcutText = "";
      ccCTDBGViewHierarchical.Text = "Hierarchical View";
      ccCTDBGViewHierarchical.UserData = "Hierarchical";
      //
      // calviNixLink48
      //
      calviNixLink48.Command = ccCTDBGShowCaption;
      calviNixLink48.Delimiter = true;
      calviNixLink48.SortOrder = 6;
      //
      // ccCTDBGShowCaption
      //
      ccCTDBGShowCaption.Name = "ccCTDBGShowCaption";
      ccCTDBGShowCaption.ShortcutText = "";
      ccCTDBGShowCaption.Text = "Show Caption";
      //
      // ccmC1FlexGrid
      //
      ccmC1FlexGrid.CommandLinks.AddRange(new CalviNixLink[] {
        calviNixLink33,
        calviNixLink34,
        calviNixLink35,
        calviNixLink36,
        calviNixLink37,
        calviNixLink38,
        calviNixLink39,
        calviNixLink40});
      ccmC1FlexGrid.HideNonRecentLinks = false;
      ccmC1FlexGrid.Name = "ccmC1FlexGrid";
      ccmC1FlexGrid.ShortcutText = "";
      ccmC1FlexGrid.Text = "C1FlexGrid";
      //
      // calviNixLink33
      //
      calviNixLink33.Command = ccCFGViewNormal;
      //
      // ccCFGViewNormal
      //
      ccCFGViewNormal.ImageIndex = 34;
      ccCFGViewNormal.Name = "ccCFGViewNormal";
      ccCFGViewNormal.ShortcutText = "";
      ccCFGViewNormal.Text = "Normal View";
      ccCFGViewNormal.UserData = "Normal";
      //
      // calviNixLink34
      //
      calviNixLink34.Command = ccCFGViewTree;
      calviNixLink34.SortOrder = 1;
      //
      // ccCFGViewTree
      //
      ccCFGViewTree.ImageIndex = 35;
      ccCFGViewTree.Name = "ccCFGViewTree";
      ccCFGViewTree.ShortcutText = "";
      ccCFGViewTree.Text = "Tree View";
      ccCFGViewTree.UserData = "Tree";
      //
      // calviNixLink35
      //
      calviNixLink35.Command = ccCFGViewSubtotals;
      calviNixLink35.SortOrder = 2;
      //
      // ccCFGViewSubtotals
      //
      ccCFGViewSubtotals.ImageIndex = 36;
      ccCFGViewSubtotals.Name = "ccCFGViewSubtotals";
      ccCFGViewSubtotals.ShortcutText = "";
      ccCFGViewSubtotals.Text = "Subtotal Styles";
      ccCFGViewSubtotals.UserData = "Subtotals";
      //
      // calviNixLink36
      //
      calviNixLink36.Command = ccCFGFixedColCount;
      calviNixLink36.Delimiter = true;
      calviNixLink36.SortOrder = 3;
      //
      // ccCFGFixedColCount
      //
      ccCFGFixedColCount.Control = cneCFGFrozenColCount;
      ccCFGFixedColCount.Name = "ccCFGFixedColCount";
      ccCFGFixedColCount.ShortcutText = "";
      ccCFGFixedColCount.Text = "Fixed column count";
      //
      // calviNixLink37
      //
      calviNixLink37.Command = ccCFGFixedRowCount;
      calviNixLink37.SortOrder = 4;
      //
      // ccCFGFixedRowCount
      //
      ccCFGFixedRowCount.Control = cneCFGFrozenRowCount;
      ccCFGFixedRowCount.Name = "ccCFGFixedRowCount";
      ccCFGFixedRowCount.ShortcutText = "";
      ccCFGFixedRowCount.Text = "Fixed rows count";
      //
      // calviNixLink38
      //
      calviNixLink38.Command = ccmCFGSelectionMode;
      calviNixLink38.Delimiter = true;
      calviNixLink38.SortOrder = 5;
      //
      // ccmCFGSelectionMode
      //
      ccmCFGSelectionMode.HideNonRecentLinks = false;
      ccmCFGSelectionMode.Name = "ccmCFGSelectionMode";
      ccmCFGSelectionMode.ShortcutText = "";
      ccmCFGSelectionMode.Text = "Selection Mode";
      //
      // calviNixLink39
      //
      calviNixLink39.Command = ccmCFGFocusRect;
      calviNixLink39.SortOrder = 6;
      //
      // ccmCFGFocusRect
      //
      ccmCFGFocusRect.HideNonRecentLinks = false;
      ccmCFGFocusRect.Name = "ccmCFGFocusRect";
      ccmCFGFocusRect.ShortcutText = "";
      ccmCFGFocusRect.Text = "Focus Rect";
      //
      // calviNixLink40
      //
      calviNixLink40.Command = ccCFGShowCursor;
      calviNixLink40.Delimiter = true;
      calviNixLink40.SortOrder = 7;
      //
      // ccCFGShowCursor
      //
      ccCFGShowCursor.Name = "ccCFGShowCursor";
      ccCFGShowCursor.ShortcutText = "";
      ccCFGShowCursor.Text = "Show Cursor";
      //
      // ccmC1Schedule
      //
      ccmC1Schedule.CommandLinks.AddRange(new CalviNixLink[] {
        calviNixLink50,
        calviNixLink51,
        calviNixLink52,
        calviNixLink53,
        calviNixLink54,
        calviNixLink55,
        calviNixLink56});
      ccmC1Schedule.HideNonRecentLinks = false;
      ccmC1Schedule.Name = "ccmC1Schedule";
      ccmC1Schedule.ShortcutText = "";
      ccmC1Schedule.Text = "C1Schedule";
      //
      // calviNixLink50
      //
      calviNixLink50.Command = ccCSViewDay;
      //
      // ccCSViewDay
      //
      ccCSViewDay.ImageIndex = 37;
      ccCSViewDay.Name = "ccCSViewDay";
      ccCSViewDay.ShortcutText = "";
      ccCSViewDay.Text = "Day View";
      ccCSViewDay.UserData = "DayView";
      //
      // calviNixLink51
      //
      calviNixLink51.Command = ccCSViewWorkWeek;
      calviNixLink51.SortOrder = 1;
      //
      // ccCSViewWorkWeek
      //
      ccCSViewWorkWeek.ImageIndex = 39;
      ccCSViewWorkWeek.Name = "ccCSViewWorkWeek";
      ccCSViewWorkWeek.ShortcutText = "";
      ccCSViewWorkWeek.Text = "Work Week View";
      ccCSViewWorkWeek.UserData = "WorkWeekView";
      //
      // calviNixLink52
      //
      calviNixLink52.Command = ccCSViewWeek;
      calviNixLink52.SortOrder = 2;
      //
      // ccCSViewWeek
      //
      ccCSViewWeek.ImageIndex = 38;
      ccCSViewWeek.Name = "ccCSViewWeek";
      ccCSViewWeek.ShortcutText = "";
      ccCSViewWeek.Text = "Week View";
      ccCSViewWeek.UserData = "WeekView";
      //
      // calviNixLink53
      //
      calviNixLink53.Command = ccCSViewMonth;
      calviNixLink53.SortOrder = 3;
      //
      // ccCSViewMonth
      //
      ccCSViewMonth.ImageIndex = 40;
      ccCSViewMonth.Name = "ccCSViewMonth";
      ccCSViewMonth.ShortcutText = "";
      ccCSViewMonth.Text = "Month View";
      ccCSViewMonth.UserData = "MonthView";
      //
      // calviNixLink54
      //
      calviNixLink54.Command = ccCSViewTimeLine;
      calviNixLink54.SortOrder = 4;
      //
      // ccCSViewTimeLine
      //
      ccCSViewTimeLine.ImageIndex = 47;
      ccCSViewTimeLine.Name = "ccCSViewTimeLine";
      ccCSViewTimeLine.ShortcutText = "";
      ccCSViewTimeLine.Text = "Time Line View";
      ccCSViewTimeLine.UserData = "TimeLineView";
      //
      // calviNixLink55
      //
      calviNixLink55.Command = ccCSEnableGrouping;
      calviNixLink55.Delimiter = true;
      calviNixLink55.SortOrder = 5;
      //
      // ccCSEnableGrouping
      //
      ccCSEnableGrouping.Name = "ccCSEnableGrouping";
      ccCSEnableGrouping.ShortcutText = "";
      ccCSEnableGrouping.Text = "Enable Grouping";
      //
      // calviNixLink56
      //
      calviNixLink56.Command = ccCSOffice2003WeekView;
      calviNixLink56.SortOrder = 6;
      //
      // ccCSOffice2003WeekView
      //
      ccCSOffice2003WeekView.Name = "ccCSOffice2003WeekView";
      ccCSOffice2003WeekView.ShortcutText = "";
      ccCSOffice2003WeekView.Text = "Office 2003 Week View";
      //
      // ccmC1Chart
      //
      ccmC1Chart.CommandLinks.AddRange(new CalviNixLink[] {
        calviNixLink58,
        calviNixLink59,
        calviNixLink60,
        calviNixLink61,
        calviNixLink62,
        calviNixLink63,
        calviNixLink64,
        calviNixLink65,
        calviNixLink66});
      ccmC1Chart.HideNonRecentLinks = false;
      ccmC1Chart.Name = "ccmC1Chart";
      ccmC1Chart.ShortcutText = "";
      ccmC1Chart.Text = "FlexChart";
      //
      // calviNixLink58
      //
      calviNixLink58.Command = ccCHVertical;
      //
      // ccCHVertical
      //
      ccCHVertical.Name = "ccCHVertical";
      ccCHVertical.ShortcutText = "";
      ccCHVertical.Text = "Show charts side by side";
      //
      // calviNixLink59
      //
      calviNixLink59.Command = ccmCHView2D;
      calviNixLink59.Delimiter = true;
      calviNixLink59.SortOrder = 1;
      //
      // ccmCHView2D
      //
      ccmCHView2D.CommandLinks.AddRange(new CalviNixLink[] {
        calviNixLink67,
        calviNixLink68,
        calviNixLink69});
      ccmCHView2D.HideNonRecentLinks = false;
      ccmCHView2D.Name = "ccmCHView2D";
      ccmCHView2D.ShortcutText = "";
      ccmCHView2D.Text = "FlexChart";
      //
      // calviNixLink67
      //
      calviNixLink67.Command = ccCHView2DXYPlot;
      //
      // ccCHView2DXYPlot
      //
      ccCHView2DXYPlot.Name = "ccCHView2DXYPlot";
      ccCHView2DXYPlot.ShortcutText = "";
      ccCHView2DXYPlot.Text = "Area";
      ccCHView2DXYPlot.UserData = "XYPlot";
      //
      // calviNixLink68
      //
      calviNixLink68.Command = ccCHView2DBar;
      calviNixLink68.SortOrder = 1;
      //
      // ccCHView2DBar
      //
      ccCHView2DBar.Name = "ccCHView2DBar";
      ccCHView2DBar.ShortcutText = "";
      ccCHView2DBar.Text = "Bar";
      ccCHView2DBar.UserData = "Bar";
      //
      // calviNixLink69
      //
      calviNixLink69.Command = ccCHView2DBar3D;
      calviNixLink69.SortOrder = 2;
      //
      // ccCHView2DBar3D
      //
      ccCHView2DBar3D.Name = "ccCHView2DBar3D";
      ccCHView2DBar3D.ShortcutText = "";
      ccCHView2DBar3D.Text = "Scatter";
      ccCHView2DBar3D.UserData = "Bar3D";
      //
      // calviNixLink60
      //
      calviNixLink60.Command = ccCHHeaderVisible2D;
      calviNixLink60.SortOrder = 2;
      //
      // ccCHHeaderVisible2D
      //
      ccCHHeaderVisible2D.Name = "ccCHHeaderVisible2D";
      ccCHHeaderVisible2D.ShortcutText = "";
      ccCHHeaderVisible2D.Text = "Show Header";
      //
      // calviNixLink61
      //
      calviNixLink61.Command = ccCHFooterVisible2D;
      calviNixLink61.SortOrder = 3;
      //
      // ccCHFooterVisible2D
      //
      ccCHFooterVisible2D.Name = "ccCHFooterVisible2D";
      ccCHFooterVisible2D.ShortcutText = "";
      ccCHFooterVisible2D.Text = "Show Footer";
      //
      // calviNixLink62
      //
      calviNixLink62.Command = ccCHLegendVisible2D;
      calviNixLink62.SortOrder = 4;
      //
      // ccCHLegendVisible2D
      //
      ccCHLegendVisible2D.Name = "ccCHLegendVisible2D";
      ccCHLegendVisible2D.ShortcutText = "";
      ccCHLegendVisible2D.Text = "Show Legend";
      //
      // calviNixLink63
      //
      calviNixLink63.Command = ccmCHView3D;
      calviNixLink63.Delimiter = true;
      calviNixLink63.SortOrder = 5;
      //
      // ccmCHView3D
      //
      ccmCHView3D.CommandLinks.AddRange(new CalviNixLink[] {
        calviNixLink71,
        calviNixLink72});
      ccmCHView3D.HideNonRecentLinks = false;
      ccmCHView3D.Name = "ccmCHView3D";
      ccmCHView3D.ShortcutText = "";
      ccmCHView3D.Text = "FlexPie";
      //
      // calviNixLink71
      //
      calviNixLink71.Command = ccCHView3DBar;
      calviNixLink71.SortOrder = 1;
      //
      // ccCHView3DBar
      //
      ccCHView3DBar.Name = "ccCHView3DBar";
      ccCHView3DBar.ShortcutText = "";
      ccCHView3DBar.Text = "Doughnut";
      ccCHView3DBar.UserData = "Doughnut";
      //
      // calviNixLink72
      //
      calviNixLink72.Command = ccCHView3DScatter;
      calviNixLink72.SortOrder = 2;
      //
      // ccCHView3DScatter
      //
      ccCHView3DScatter.Name = "ccCHView3DScatter";
      ccCHView3DScatter.ShortcutText = "";
      ccCHView3DScatter.Text = "Pie";
      ccCHView3DScatter.UserData = "Pie";
      //
      // calviNixLink64
      //
      calviNixLink64.Command = ccCHHeaderVisible3D;
      calviNixLink64.SortOrder = 6;
      //
      // ccCHHeaderVisible3D
      //
      ccCHHeaderVisible3D.Name = "ccCHHeaderVisible3D";
      ccCHHeaderVisible3D.ShortcutText = "";
      ccCHHeaderVisible3D.Text = "Show Header";
      //
      // calviNixLink65
      //
      calviNixLink65.Command = ccCHFooterVisible3D;
      calviNixLink65.SortOrder = 7;
      //
      // ccCHFooterVisible3D
      //
      ccCHFooterVisible3D.Name = "ccCHFooterVisible3D";
      ccCHFooterVisible3D.ShortcutText = "";
      ccCHFooterVisible3D.Text = "Show Footer";
      //
      // calviNixLink66
      //
      calviNixLink66.Command = ccCHLegendVisible3D;
      calviNixLink66.SortOrder = 8;
      //
      // ccCHLegendVisible3D
      //
      ccCHLegendVisible3D.Name = "ccCHLegendVisible3D";
      ccCHLegendVisible3D.ShortcutText = "";
      ccCHLegendVisible3D.Text = "Show Legend";
      //
      // ccmStates
      //
      ccmStates.CommandLinks.AddRange(new CalviNixLink[] {
        calviNixLink23,
        calviNixLink25,
        calviNixLink26,
        calviNixLink27,
        calviNixLink28,
        calviNixLink29,
        calviNixLink30,
        calviNixLink31});
      ccmStates.HideNonRecentLinks = false;
      ccmStates.Name = "ccmStates";
      ccmStates.ShortcutText = "";
      ccmStates.SideCaption.Text = "Menu item states";
      ccmStates.Text = "&States";
      //
      // calviNixLink23
      //
      calviNixLink23.Command = ccStatesNormal;
      //
      // ccStatesNormal
      //
      ccStatesNormal.Name = "ccStatesNormal";
      ccStatesNormal.ShortcutText = "";
      ccStatesNormal.Text = "Normal";
      ccStatesNormal.ToolTipText = "Normal state";
      //
      // calviNixLink25
      //
      calviNixLink25.Command = ccStatesPressed;
      calviNixLink25.SortOrder = 1;
      //
      // ccStatesPressed
      //
      ccStatesPressed.Name = "ccStatesPressed";
      ccStatesPressed.Pressed = true;
      ccStatesPressed.ShortcutText = "";
      ccStatesPressed.Text = "Pressed";
      ccStatesPressed.ToolTipText = "Pressed command";
      //
      // calviNixLink26
      //
      calviNixLink26.Command = ccStatesChecked;
      calviNixLink26.SortOrder = 2;
      //
      // ccStatesChecked
      //
      ccStatesChecked.Checked = true;
      ccStatesChecked.ImageIndex = 13;
      ccStatesChecked.Name = "ccStatesChecked";
      ccStatesChecked.ShortcutText = "";
      ccStatesChecked.Text = "Checked";
      ccStatesChecked.ToolTipText = "Checked command";
      //
      // calviNixLink27
      //
      calviNixLink27.Command = ccStatesPressedChecked;
      calviNixLink27.SortOrder = 3;
      //
      // ccStatesPressedChecked
      //
      ccStatesPressedChecked.Checked = true;
      ccStatesPressedChecked.Name = "ccStatesPressedChecked";
      ccStatesPressedChecked.Pressed = true;
      ccStatesPressedChecked.ShortcutText = "";
      ccStatesPressedChecked.Text = "Pressed && Checked";
      //
      // calviNixLink28
      //
      calviNixLink28.Command = ccStatesDisabled;
      calviNixLink28.Delimiter = true;
      calviNixLink28.SortOrder = 4;
      //
      // ccStatesDisabled
      //
      ccStatesDisabled.Enabled = false;
      ccStatesDisabled.Name = "ccStatesDisabled";
      ccStatesDisabled.ShortcutText = "";
      ccStatesDisabled.Text = "Disabled";
      ccStatesDisabled.ToolTipText = "Disabled command";
      //
      // calviNixLink29
      //
      calviNixLink29.Command = ccStatesPressedDisabled;
      calviNixLink29.SortOrder = 5;
      //
      // ccStatesPressedDisabled
      //
      ccStatesPressedDisabled.Enabled = false;
      ccStatesPressedDisabled.Name = "ccStatesPressedDisabled";
      ccStatesPressedDisabled.Pressed = true;
      ccStatesPressedDisabled.ShortcutText = "";
      ccStatesPressedDisabled.Text = "Pressed && Disabled";
      //
      // calviNixLink30
      //
      calviNixLink30.Command = ccStatesCheckedDisabled;
      calviNixLink30.SortOrder = 6;
      //
      // ccStatesCheckedDisabled
      //
      ccStatesCheckedDisabled.Checked = true;
      ccStatesCheckedDisabled.Enabled = false;
      ccStatesCheckedDisabled.Name = "ccStatesCheckedDisabled";
      ccStatesCheckedDisabled.ShortcutText = "";
      ccStatesCheckedDisabled.Text = "Checked && Disabled";
      //
      // calviNixLink31
      //
      calviNixLink31.Command = ccStatesPressedCheckedDisabled;
      calviNixLink31.SortOrder = 7;
      //
      // ccStatesPressedCheckedDisabled
      //
      ccStatesPressedCheckedDisabled.Checked = true;
      ccStatesPressedCheckedDisabled.Enabled = false;
      ccStatesPressedCheckedDisabled.Name = "ccStatesPressedCheckedDisabled";
      ccStatesPressedCheckedDisabled.Pressed = true;
      ccStatesPressedCheckedDisabled.ShortcutText = "";
      ccStatesPressedCheckedDisabled.Text = "Pressed && Checked && Disabled";
      //
      // ccFileRefreshPreview
      //
      ccFileRefreshPreview.Image = Resources.refresh_16x16;
      ccFileRefreshPreview.Name = "ccFileRefreshPreview";
      ccFileRefreshPreview.ShortcutText = "";
      ccFileRefreshPreview.Text = "Refresh Preview";
      //
      // calviNixLink1
      //
      calviNixLink1.Command = ccmFile;
      //
      // calviNixLink11
      //
      calviNixLink11.Command = ccmEdit;
      calviNixLink11.SortOrder = 1;
      //
      // calviNixLink20
      //
      calviNixLink20.Command = ccmFormat;
      calviNixLink20.SortOrder = 2;
      //
      // calviNixLink24
      //
      calviNixLink24.Command = ccmStates;
      calviNixLink24.SortOrder = 3;
      //
      // calviNixLink32
      //
      calviNixLink32.Command = ccmC1FlexGrid;
      calviNixLink32.SortOrder = 4;
      //
      // calviNixLink41
      //
      calviNixLink41.Command = ccmC1TrueDBGrid;
      calviNixLink41.SortOrder = 5;
      //
      // calviNixLink49
      //
      calviNixLink49.Command = ccmC1Schedule;
      calviNixLink49.SortOrder = 6;
      //
      // calviNixLink57
      //
      calviNixLink57.Command = ccmC1Chart;
      calviNixLink57.SortOrder = 7;
      //
      // C1MainMenuPrimitive
      //
      AutoScaleMode = AutoScaleMode.Inherit;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      Controls.Add(cmmMain);
      Name = "C1MainMenuPrimitive";
      Size = new Size(772, 21);
      ((ISupportInitialize)chMain).EndInit();
      ResumeLayout(false);
    }
    #endregion //Component Designer generated code
  }
}

/*
 * Ties the dialog control to a ReportOptions object. The constructor stores the object and copies
 * every setting into the control's properties, and the user edits those properties through the
 * template. OK writes them back before closing the hosting Window, while Cancel closes it without
 * writing, so the ReportOptions keeps its earlier values.
 */
using BELVIVAN.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using BELVIVAN.Pivot;
using BELVIVAN.Pivot.Converters;
using BELVIVAN.Grid;
using C1.PivotEngine;

namespace BELVIVAN.Pivot {
    /// <summary>
    /// Represents a control used to configure Report Options.
    /// </summary>
    [TemplatePart(Name = "Root", Type = typeof(Grid))]
    [TemplatePart(Name = "BtnOk", Type = typeof(Button))]
    [TemplatePart(Name = "BtnCancel", Type = typeof(Button))]
    [TemplatePart(Name = "MarginOptions", Type = typeof(PivotMarginOptions))]
    public partial class PivotReportOptions : Control, IComponent, IDisposable {
        // Fields
        private ReportOptions _reportOptions;

        // Constructor
        public PivotReportOptions(ReportOptions reportOptions)
            : this() {
            // The parameterless constructor has already run, so theme and licensing are set up
            // before the options are stored and copied in.
            _reportOptions = reportOptions;
            Initialize();
        }

        // Methods
        private void Initialize() {
            // Each Thickness is split into four side properties. The include and scale settings
            // keep their names, except IncludeRawData and RawDataScale, which feed IncludeRaw and
            // RawScale.
            TopMargin = _reportOptions.Margin.Top;
            LeftMargin = _reportOptions.Margin.Left;
            BottomMargin = _reportOptions.Margin.Bottom;
            RightMargin = _reportOptions.Margin.Right;

            TopPadding = _reportOptions.Padding.Top;
            LeftPadding = _reportOptions.Padding.Left;
            BottomPadding = _reportOptions.Padding.Bottom;
            RightPadding = _reportOptions.Padding.Right;

            FooterLeft = _reportOptions.FooterLeft;
            FooterCenter = _reportOptions.FooterCenter;
            FooterRight = _reportOptions.FooterRight;

            HeaderLeft = _reportOptions.HeaderLeft;
            HeaderCenter = _reportOptions.HeaderCenter;
            HeaderRight = _reportOptions.HeaderRight;

            ShowFooterSeparator = _reportOptions.ShowFooterSeparator;
            ShowHeaderSeparator = _reportOptions.ShowHeaderSeparator;

            IncludeGrid = _reportOptions.IncludeGrid;
            IncludeChart = _reportOptions.IncludeChart;
            IncludeRaw = _reportOptions.IncludeRawData;

            GridScale = _reportOptions.GridScale;
            ChartScale = _reportOptions.ChartScale;
            RawScale = _reportOptions.RawDataScale;
        }
        private void Update() {
            // Thickness takes its sides in the order left, top, right, bottom, so the arguments
            // are reordered from the property layout. With TopMargin 10, LeftMargin 5, RightMargin
            // 5 and BottomMargin 20, the result is Thickness(5, 10, 5, 20). The old Thickness
            // values are replaced with new ones rather than changed side by side.
            _reportOptions.Margin = new Thickness(LeftMargin, TopMargin, RightMargin, BottomMargin);
            _reportOptions.Padding = new Thickness(LeftPadding, TopPadding, RightPadding, BottomPadding);

            _reportOptions.FooterLeft = FooterLeft;
            _reportOptions.FooterCenter = FooterCenter;
            _reportOptions.FooterRight = FooterRight;

            _reportOptions.HeaderLeft = HeaderLeft;
            _reportOptions.HeaderCenter = HeaderCenter;
            _reportOptions.HeaderRight = HeaderRight;

            _reportOptions.ShowFooterSeparator = ShowFooterSeparator;
            _reportOptions.ShowHeaderSeparator = ShowHeaderSeparator;

            _reportOptions.IncludeGrid = IncludeGrid;
            _reportOptions.IncludeChart = IncludeChart;
            _reportOptions.IncludeRawData = IncludeRaw;

            _reportOptions.GridScale = GridScale;
            _reportOptions.ChartScale = ChartScale;
            _reportOptions.RawDataScale = RawScale;
        }
        private void _elementBtnOk_Click(object sender, RoutedEventArgs e) {
            // The values are copied back before the window closes, so code handling its close
            // sees the updated options.
            Update();
            Close();
        }
        private void _elementBtnCancel_Click(object sender, RoutedEventArgs e) {
            Close();
        }
        /// <summary>
        /// Closing goes through the nearest Window found by Util.FindAncestorOrSelf, so both
        /// buttons close the whole dialog window, not just this control.
        /// </summary>
        private void Close() {
            Util.FindAncestorOrSelf<Window>(this).Close();
        }
    }
}

/*
 * Backs the print options dialog by exposing the ReportOptions passed to the constructor as
 * bindable margins, paddings, fit and page choices, and read-only font facets, with every setter
 * writing straight into that object. Commands insert tokens into the TextBox last given to
 * SetTarget, open a font editor for one of four report fonts, or run a preview. A font change
 * takes two steps: an editor command records the pending slot in _editorFont, and UpdatePrintFont
 * later stores the chosen font in that slot and raises the matching notifications. Preview and
 * apply both check the date range before handing view and report to a new PrintManager.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using BELVIVAN.Localization;

namespace BELVIVAN.GanttView
{
    internal class PrintDialogViewModel : GanttViewDialogViewModel
    {
        /// <summary>
        /// Every setter below writes into this object directly; the class keeps no staged copy of
        /// pending edits.
        /// </summary>
        private ReportOptions report;
        /// <summary>
        /// The TextBox that the symbol commands edit and whose Name drives the two menu flags. It
        /// is null until SetTarget runs, and while it is null both flags are false and the symbol
        /// commands do nothing.
        /// </summary>
        private TextBox target;

        /// <summary>
        /// Pending font slot: 0 header, 1 footer, 2 legend, 3 legend label, -1 none. The
        /// Excute*FontEditorCommand methods set it and UpdatePrintFont consumes it.
        /// </summary>
        private int _editorFont = -1;

        /// <summary>
        /// The flag depends only on the control's Name, and string.Contains is case-sensitive. A
        /// TextBox named with "Header" or "Footer" enables the menu, so renaming those controls
        /// turns the menu off.
        /// </summary>
        public bool IsHeaderFooterMenuEnable
        {
            get { return target != null && (target.Name.Contains("Header") || target.Name.Contains("Footer")); }
        }

        public bool IsLegendMenuEnable
        {
            get
            {
                return target != null && target.Name.Contains("Legend");
            }
        }

        /// <summary>
        /// Thickness is a struct, so one side cannot be assigned through report.Margin. Each setter
        /// rebuilds the whole Thickness and copies the other three sides. For example, setting 20
        /// on margins 10,10,10,10 gives 10,20,10,10 in left, top, right, bottom order.
        /// </summary>
        public double MarginTop
        {
            get { return report.Margin.Top; }

            set
            {
                report.Margin = new Thickness(report.Margin.Left, value, report.Margin.Right, report.Margin.Bottom);
                RaisePropertyChanged(nameof(MarginTop));
            }
        }

        public double MarginBottom
        {
            get { return report.Margin.Bottom; }
            set
            {
                report.Margin = new Thickness(report.Margin.Left, report.Margin.Top, report.Margin.Right, value);
                RaisePropertyChanged(nameof(MarginBottom));
            }
        }

        public double MarginRight
        {
            get { return report.Margin.Right; }
            set
            {
                report.Margin = new Thickness(report.Margin.Left, report.Margin.Top, value, report.Margin.Bottom);
                RaisePropertyChanged(nameof(MarginRight));
            }
        }

        public double MarginLeft
        {
            get { return report.Margin.Left; }
            set
            {
                report.Margin = new Thickness(value, report.Margin.Top, report.Margin.Right, report.Margin.Bottom);
                RaisePropertyChanged(nameof(MarginLeft));
            }
        }

        /// <summary>
        /// The paddings follow the same rebuild pattern as the margins, applied to report.Padding,
        /// with one raised name per side.
        /// </summary>
        public double PaddingTop
        {
            get { return report.Padding.Top; }

            set
            {
                report.Padding = new Thickness(report.Padding.Left, value, report.Padding.Right, report.Padding.Bottom);
                RaisePropertyChanged(nameof(PaddingTop));
            }
        }

        public double PaddingBottom
        {
            get { return report.Padding.Bottom; }
            set
            {
                report.Padding = new Thickness(report.Padding.Left, report.Padding.Top, report.Padding.Right, value);
                RaisePropertyChanged(nameof(PaddingBottom));
            }
        }

        public double PaddingRight
        {
            get { return report.Padding.Right; }
            set
            {
                report.Padding = new Thickness(report.Padding.Left, report.Padding.Top, value, report.Padding.Bottom);
                RaisePropertyChanged(nameof(PaddingRight));
            }
        }

        public double PaddingLeft
        {
            get { return report.Padding.Left; }
            set
            {
                report.Padding = new Thickness(value, report.Padding.Top, report.Padding.Right, report.Padding.Bottom);
                RaisePropertyChanged(nameof(PaddingLeft));
            }
        }

        /// <summary>
        /// These font getters have no setter and read the current report font on every call. They
        /// refresh in the UI only when UpdatePrintFont replaces a font and raises their names.
        /// </summary>
        public string HeaderFontName
        {
            get
            {
                return report.HeaderFont.Name;
            }
        }

        public string FooterFontName
        {
            get
            {
                return report.FooterFont.Name;
            }
        }

        public string LegendFontName
        {
            get
            {
                return report.LegendFont.Name;
            }
        }

        public string LegendFontLabelName
        {
            get
            {
                return report.LegendLabelFont.Name;
            }
        }

        /// <summary>
        /// The Family, Style, Weight, Foreground, Size and TextDecorations getters must keep the
        /// Header, Footer and Legend prefixes with these exact suffixes. UpdateFont raises them by
        /// building name strings at runtime, so nameof does not guard a rename.
        /// </summary>
        public FontFamily HeaderFontFamily
        {
            get
            {
                return report.HeaderFont.FontFamily;
            }
        }

        public FontFamily FooterFontFamily
        {
            get
            {
                return report.FooterFont.FontFamily;
            }
        }

        public FontFamily LegendFontFamily
        {
            get
            {
                return report.LegendFont.FontFamily;
            }
        }

        public FontStyle HeaderFontStyle
        {
            get
            {
                return report.HeaderFont.FontStyle;
            }
        }

        public FontStyle FooterFontStyle
        {
            get
            {
                return report.FooterFont.FontStyle;
            }
        }

        public FontStyle LegendFontStyle
        {
            get
            {
                return report.LegendFont.FontStyle;
            }
        }
        public FontWeight HeaderFontWeight
        {
            get
            {
                return report.HeaderFont.FontWeight;
            }
        }

        public FontWeight FooterFontWeight
        {
            get
            {
                return report.FooterFont.FontWeight;
            }
        }

        public FontWeight LegendFontWeight
        {
            get
            {
                return report.LegendFont.FontWeight;
            }
        }

        public Brush HeaderForeground
        {
            get
            {
                return report.HeaderFont.Foreground;
            }
        }

        public Brush FooterForeground
        {
            get
            {
                return report.FooterFont.Foreground;
            }
        }

        public Brush LegendForeground
        {
            get
            {
                return report.LegendFont.Foreground;
            }
        }

        public double HeaderFontSize
        {
            get
            {
                return report.HeaderFont.FontSize;
            }
        }

        public double FooterFontSize
        {
            get
            {
                return report.FooterFont.FontSize;
            }
        }

        public double LegendFontSize
        {
            get
            {
                return report.LegendFont.FontSize;
            }
        }

        public TextDecorationCollection HeaderTextDecorations
        {
            get
            {
                return report.HeaderFont.TextDecorations;
            }
        }

        public TextDecorationCollection FooterTextDecorations
        {
            get
            {
                return report.FooterFont.TextDecorations;
            }
        }

        public TextDecorationCollection LegendTextDecorations
        {
            get
            {
                return report.LegendFont.TextDecorations;
            }
        }

        /// <summary>
        /// IsAjustFit and IsFitTo are inverse views of report.IsAdjust, as a pair of radio buttons
        /// would need. Each setter raises both names so that the option being unchecked refreshes
        /// too.
        /// </summary>
        public bool IsAjustFit
        {
            get
            {
                return report.IsAdjust;
            }
            set
            {
                report.IsAdjust = value;
                RaisePropertyChanged(nameof(IsAjustFit));
                RaisePropertyChanged(nameof(IsFitTo));
            }
        }

        public bool IsFitTo
        {
            get
            {
                return !report.IsAdjust;
            }
            set
            {
                report.IsAdjust = !value;
                RaisePropertyChanged(nameof(IsFitTo));
                RaisePropertyChanged(nameof(IsAjustFit));
            }
        }

        /// <summary>
        /// This uses the same inverse pairing over report.IsPrintAll: IsPrintFirst is true exactly
        /// when IsPrintAll is false.
        /// </summary>
        public bool IsPrintAll
        {
            get
            {
                return report.IsPrintAll;
            }
            set
            {
                report.IsPrintAll = value;
                RaisePropertyChanged(nameof(IsPrintAll));
                RaisePropertyChanged(nameof(IsPrintFirst));
            }
        }

        public bool IsPrintFirst
        {
            get
            {
                return !report.IsPrintAll;
            }
            set
            {
                report.IsPrintAll = !value;
                RaisePropertyChanged(nameof(IsPrintFirst));
                RaisePropertyChanged(nameof(IsPrintAll));
            }
        }

        public bool IsPrintRepeatly
        {
            get
            {
                return report.IsPrintRepeatly;
            }
            set
            {
                report.IsPrintRepeatly = value;
                RaisePropertyChanged(nameof(IsPrintRepeatly));
            }
        }

        public ReportOptions Report
        {
            get { return report; }
        }

        /// <summary>
        /// The commands are created once in the constructor and exposed through getter-only
        /// properties, so bindings see the same instances for the whole life of the view model.
        /// </summary>
        private GanttViewCommand addDate;
        private GanttViewCommand addTime;
        private GanttViewCommand addPageNumber;
        private GanttViewCommand addPageCount;
        private GanttViewCommand preview;
        private GanttViewCommand headerFontEditor;
        private GanttViewCommand footerFontEditor;
        private GanttViewCommand legendFontEditor;
        private GanttViewCommand legendFontLabelEditor;

        public GanttViewCommand AddDateCommand
        {
            get { return addDate; }
        }

        public GanttViewCommand AddPageNumberCommand
        {
            get { return addPageNumber; }
        }

        public GanttViewCommand AddPageCountCommand
        {
            get { return addPageCount; }
        }

        public GanttViewCommand AddTimeCommand
        {
            get { return addTime; }
        }

        public GanttViewCommand OpenHeaderFontEditorCommand
        {
            get { return headerFontEditor; }
        }

        public GanttViewCommand OpenFooterFontEditorCommand
        {
            get { return footerFontEditor; }
        }

        public GanttViewCommand OpenLegendFontEditorCommand
        {
            get { return legendFontEditor; }
        }

        public GanttViewCommand OpenLegendFontLabelEditorCommand
        {
            get { return legendFontLabelEditor; }
        }

        public GanttViewCommand PreviewCommand
        {
            get { return preview; }
        }

        /// <summary>
        /// Every read calls CreateFitPageItems, so each binding evaluation receives a new list
        /// holding the three localized fit options.
        /// </summary>
        public List<GanttViewEnumItem> FitToPageItemsSource
        {
            get
            {
                return CreateFitPageItems();
            }
        }

        /// <summary>
        /// The constructor overwrites report.StartDate and report.EndDate with the project's start
        /// and finish, replacing any range already stored in options. Because view.Project is
        /// dereferenced here, the base view must already hold a project.
        /// </summary>
        public PrintDialogViewModel(RenvaLin ganttView, ReportOptions options)
            : base(ganttView)
        {
            report = options;
            report.StartDate = view.Project.GetProjectStartDate();
            report.EndDate = view.Project.GetProjectFinishDate();

            preview = new GanttViewCommand(ExcutePreviewCommand);
            // The four symbol commands differ only in the fixed token, such as &[Date] or &[Page],
            // that they pass to ExcuteAddSymbolCommand.
            addDate = new GanttViewCommand(() =>
            {
                ExcuteAddSymbolCommand("&[Date]");
            });

            addPageCount = new GanttViewCommand(() =>
            {
                ExcuteAddSymbolCommand("&[PageCount]");
            });

            addTime = new GanttViewCommand(() =>
            {
                ExcuteAddSymbolCommand("&[Time]");
            });

            addPageNumber = new GanttViewCommand(() =>
            {
                ExcuteAddSymbolCommand("&[Page]");
            });

            headerFontEditor = new GanttViewCommand(ExcuteHeaderFontEditorCommand);

            footerFontEditor = new GanttViewCommand(ExcuteFooterFontEditorCommand);

            legendFontEditor = new GanttViewCommand(ExcuteLegendFontEditorCommand);

            legendFontLabelEditor = new GanttViewCommand(ExcuteLegendLabelFontEditorCommand);
        }

        private List<GanttViewEnumItem> CreateFitPageItems()
        {
            return new List<GanttViewEnumItem>()
            {
                new GanttViewEnumItem(){Name = C1Localizer.GetString("BELVIVAN.GanttView","PrintDialog", "Text_FitHorizontal", "horizontal"),Value = FitType.FitHorizontal },
                new GanttViewEnumItem(){Name = C1Localizer.GetString("BELVIVAN.GanttView","PrintDialog", "Text_FitVertial", "vertical"),Value = FitType.FitVertial },
                new GanttViewEnumItem(){Name = C1Localizer.GetString("BELVIVAN.GanttView","PrintDialog", "Text_FitFill", "fill"),Value = FitType.FitFill },
            };
        }

        /// <summary>
        /// A selection is replaced by the token; with no selection, the token is appended at the
        /// end of the text whatever the caret position. For example, "Page " with nothing selected
        /// becomes "Page &amp;[Page]".
        /// </summary>
        private void ExcuteAddSymbolCommand(string symbol)
        {
            if (target != null)
            {
                if (target.SelectionLength > 0)
                {
                    target.SelectedText = symbol;
                }
                else
                {
                    target.Text += symbol;
                }
            }
        }

        /// <summary>
        /// When only a range is printed, a range lying wholly outside the chart is rejected: start
        /// on or after view.Chart.MaxDate, or end on or before view.Chart.MinDate. A range that
        /// overlaps the chart only in part passes.
        /// </summary>
        private void ExcutePreviewCommand(object dialog)
        {
            if (report.PrintEntrieProject == false)
            {
                if (report.StartDate >= view.Chart.MaxDate || report.EndDate <= view.Chart.MinDate)
                {
                    MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "PrintDialog", "Error_OutDateRange", "Can not print start date greate than ganttview end date or end date less than ganttview start date."), "GanttView", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }

            // Unlike ExcuteApplyCommand, preview leaves the dialog open.
            var printer = new PrintManager();
            printer.Preview(view, report);
        }

        /// <summary>
        /// The chosen font goes to the slot recorded in _editorFont, and the slot is then reset to
        /// -1. A later call without a new editor command therefore changes nothing apart from that
        /// reset.
        /// </summary>
        internal void UpdatePrintFont(GanttViewFont font)
        {
            switch (_editorFont)
            {
                case 0:
                    report.HeaderFont = font;
                    RaisePropertyChanged(nameof(HeaderFontName));
                    UpdateFont("Header");
                    break;
                case 1:
                    report.FooterFont = font;
                    RaisePropertyChanged(nameof(FooterFontName));
                    UpdateFont("Footer");
                    break;
                case 2:
                    report.LegendFont = font;
                    RaisePropertyChanged(nameof(LegendFontName));
                    UpdateFont("Legend");
                    break;
                // Legend labels have no bound style facets in this class, so only the name is
                // raised and UpdateFont is skipped.
                case 3:
                    report.LegendLabelFont = font;
                    RaisePropertyChanged(nameof(LegendFontLabelName));
                    break;
            }

            _editorFont = -1;
        }

        /// <summary>
        /// This must run before UpdatePrintFont: it marks slot 0, then opens a 430 by 360 font
        /// editor seeded with the current header font. The dialog argument goes through "as
        /// PrintOptions", which yields null for any other type.
        /// </summary>
        private void ExcuteHeaderFontEditorCommand(object dialog)
        {
            _editorFont = 0;

            view.CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Common", "Text_Font", "Font"), new Size(430, 360), dialog as PrintOptions, new FontEditor(report.HeaderFont, view));
        }

        /// <summary>
        /// This is the footer counterpart of the header editor command and marks slot 1.
        /// </summary>
        private void ExcuteFooterFontEditorCommand(object dialog)
        {
            _editorFont = 1;

            view.CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Common", "Text_Font", "Font"), new Size(430, 360), dialog as PrintOptions, new FontEditor(report.FooterFont, view));
        }

        /// <summary>
        /// This marks slot 2 and opens the editor seeded with the legend font.
        /// </summary>
        private void ExcuteLegendFontEditorCommand(object dialog)
        {

            _editorFont = 2;

            view.CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Common", "Text_Font", "Font"), new Size(430, 360), dialog as PrintOptions, new FontEditor(report.LegendFont, view));
        }

        /// <summary>
        /// This marks slot 3, whose update in UpdatePrintFont raises only LegendFontLabelName.
        /// </summary>
        private void ExcuteLegendLabelFontEditorCommand(object dialog)
        {

            _editorFont = 3;

            view.CreateDialog(C1Localizer.GetString("BELVIVAN.GanttView", "Common", "Text_Font", "Font"), new Size(430, 360), dialog as PrintOptions, new FontEditor(report.LegendLabelFont, view));
        }

        /// <summary>
        /// Notifications for one font's six style properties are raised by composing names. For
        /// example, key "Footer" raises FooterFontFamily, FooterFontStyle, FooterFontWeight,
        /// FooterForeground, FooterFontSize and FooterTextDecorations.
        /// </summary>
        private void UpdateFont(string key)
        {
            var name = key + "FontFamily";
            RaisePropertyChanged(name);

            name = key + "FontStyle";
            RaisePropertyChanged(name);

            name = key + "FontWeight";
            RaisePropertyChanged(name);

            name = key + "Foreground";
            RaisePropertyChanged(name);

            name = key + "FontSize";
            RaisePropertyChanged(name);

            name = key + "TextDecorations";
            RaisePropertyChanged(name);
        }

        /// <summary>
        /// Both flags are raised because they are computed from target's Name and cannot notify on
        /// their own when the target changes.
        /// </summary>
        public void SetTarget(TextBox textbox)
        {
            target = textbox;

            RaisePropertyChanged(nameof(IsHeaderFooterMenuEnable));
            RaisePropertyChanged(nameof(IsLegendMenuEnable));
        }

        /// <summary>
        /// The range check matches preview. On success, the base CloseCommand closes the dialog
        /// before Print starts, so printing runs with the dialog already gone.
        /// </summary>
        internal override void ExcuteApplyCommand(object dialog)
        {
            if (report.PrintEntrieProject == false)
            {
                if (report.StartDate >= view.Chart.MaxDate || report.EndDate <= view.Chart.MinDate)
                {
                    MessageBox.Show(C1Localizer.GetString("BELVIVAN.GanttView", "PrintDialog", "Error_OutDateRange", "Can not print start date greate than ganttview end date or end date less than ganttview start date."), "GanttView", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
            }
            CloseCommand.Execute(dialog);

            var printer = new PrintManager();
            printer.Print(view, report);
        }
    }
}

namespace BELVIVAN.Olap.Resources {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    
    
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;

        public Resources() {
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new System.Resources.ResourceManager("BELVIVAN.Olap.Resources.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Absolute {
            get {
                return ResourceManager.GetString("Absolute", resourceCulture);
            }
        }

        public static string ActualSize {
            get {
                return ResourceManager.GetString("ActualSize", resourceCulture);
            }
        }

        public static string And {
            get {
                return ResourceManager.GetString("And", resourceCulture);
            }
        }

        public static string ApplyToValuesAbove {
            get {
                return ResourceManager.GetString("ApplyToValuesAbove", resourceCulture);
            }
        }

        public static string ApplyToValuesBelow {
            get {
                return ResourceManager.GetString("ApplyToValuesBelow", resourceCulture);
            }
        }

        public static string Background {
            get {
                return ResourceManager.GetString("Background", resourceCulture);
            }
        }

        public static string BeginsWith {
            get {
                return ResourceManager.GetString("BeginsWith", resourceCulture);
            }
        }

        public static string Between {
            get {
                return ResourceManager.GetString("Between", resourceCulture);
            }
        }

        public static string Bold {
            get {
                return ResourceManager.GetString("Bold", resourceCulture);
            }
        }

        public static string Bottom {
            get {
                return ResourceManager.GetString("Bottom", resourceCulture);
            }
        }

        public static string By {
            get {
                return ResourceManager.GetString("By", resourceCulture);
            }
        }

        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string Caption {
            get {
                return ResourceManager.GetString("Caption", resourceCulture);
            }
        }

        public static string Chart {
            get {
                return ResourceManager.GetString("Chart", resourceCulture);
            }
        }

        public static string ChartOptions {
            get {
                return ResourceManager.GetString("ChartOptions", resourceCulture);
            }
        }

        public static string ChartType {
            get {
                return ResourceManager.GetString("ChartType", resourceCulture);
            }
        }

        public static string ChartTypes {
            get {
                return ResourceManager.GetString("ChartTypes", resourceCulture);
            }
        }

        public static string ChooseFields {
            get {
                return ResourceManager.GetString("ChooseFields", resourceCulture);
            }
        }

        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }

        public static string ClearFilter {
            get {
                return ResourceManager.GetString("ClearFilter", resourceCulture);
            }
        }

        public static string ColumnFields {
            get {
                return ResourceManager.GetString("ColumnFields", resourceCulture);
            }
        }

        public static string Conditions {
            get {
                return ResourceManager.GetString("Conditions", resourceCulture);
            }
        }

        public static string Contains {
            get {
                return ResourceManager.GetString("Contains", resourceCulture);
            }
        }

        public static string CurrentDate {
            get {
                return ResourceManager.GetString("CurrentDate", resourceCulture);
            }
        }

        public static string CurrentTime {
            get {
                return ResourceManager.GetString("CurrentTime", resourceCulture);
            }
        }

        public static string CustomFilter {
            get {
                return ResourceManager.GetString("CustomFilter", resourceCulture);
            }
        }

        public static string CustomFormat {
            get {
                return ResourceManager.GetString("CustomFormat", resourceCulture);
            }
        }

        public static string CustomizeChartView {
            get {
                return ResourceManager.GetString("CustomizeChartView", resourceCulture);
            }
        }

        public static string CustomizeGridView {
            get {
                return ResourceManager.GetString("CustomizeGridView", resourceCulture);
            }
        }

        public static string DateFormats {
            get {
                return ResourceManager.GetString("DateFormats", resourceCulture);
            }
        }

        public static string DecimalPlaces {
            get {
                return ResourceManager.GetString("DecimalPlaces", resourceCulture);
            }
        }

        public static string DefaultExtension {
            get {
                return ResourceManager.GetString("DefaultExtension", resourceCulture);
            }
        }

        public static string DeferUpdates {
            get {
                return ResourceManager.GetString("DeferUpdates", resourceCulture);
            }
        }

        public static string DetailView {
            get {
                return ResourceManager.GetString("DetailView", resourceCulture);
            }
        }

        public static string Display {
            get {
                return ResourceManager.GetString("Display", resourceCulture);
            }
        }

        public static string DocumentOptions {
            get {
                return ResourceManager.GetString("DocumentOptions", resourceCulture);
            }
        }

        public static string DoesNotContain {
            get {
                return ResourceManager.GetString("DoesNotContain", resourceCulture);
            }
        }

        public static string DoesNotEqual {
            get {
                return ResourceManager.GetString("DoesNotEqual", resourceCulture);
            }
        }

        public static string DragFields {
            get {
                return ResourceManager.GetString("DragFields", resourceCulture);
            }
        }

        public static string EndsWith {
            get {
                return ResourceManager.GetString("EndsWith", resourceCulture);
            }
        }

        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }

        public static string ExportDialogDefaultExt {
            get {
                return ResourceManager.GetString("ExportDialogDefaultExt", resourceCulture);
            }
        }

        public static string ExportDialogFilter {
            get {
                return ResourceManager.GetString("ExportDialogFilter", resourceCulture);
            }
        }

        public static string FieldSettings {
            get {
                return ResourceManager.GetString("FieldSettings", resourceCulture);
            }
        }

        public static string FieldSettingsParam {
            get {
                return ResourceManager.GetString("FieldSettingsParam", resourceCulture);
            }
        }

        public static string FileDialogFilter {
            get {
                return ResourceManager.GetString("FileDialogFilter", resourceCulture);
            }
        }

        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }

        public static string FilterTypes {
            get {
                return ResourceManager.GetString("FilterTypes", resourceCulture);
            }
        }

        public static string FitToOnePage {
            get {
                return ResourceManager.GetString("FitToOnePage", resourceCulture);
            }
        }

        public static string FitToPageWidth {
            get {
                return ResourceManager.GetString("FitToPageWidth", resourceCulture);
            }
        }

        public static string Footer {
            get {
                return ResourceManager.GetString("Footer", resourceCulture);
            }
        }

        public static string Foreground {
            get {
                return ResourceManager.GetString("Foreground", resourceCulture);
            }
        }

        public static string Format {
            get {
                return ResourceManager.GetString("Format", resourceCulture);
            }
        }

        public static string GenerateReports {
            get {
                return ResourceManager.GetString("GenerateReports", resourceCulture);
            }
        }

        public static string GrandTotals {
            get {
                return ResourceManager.GetString("GrandTotals", resourceCulture);
            }
        }

        public static string GreaterThan {
            get {
                return ResourceManager.GetString("GreaterThan", resourceCulture);
            }
        }

        public static string GreaterThanOrEqualTo {
            get {
                return ResourceManager.GetString("GreaterThanOrEqualTo", resourceCulture);
            }
        }

        public static string Grid {
            get {
                return ResourceManager.GetString("Grid", resourceCulture);
            }
        }

        public static string GridOptions {
            get {
                return ResourceManager.GetString("GridOptions", resourceCulture);
            }
        }

        public static string GroupAnnotations {
            get {
                return ResourceManager.GetString("GroupAnnotations", resourceCulture);
            }
        }

        public static string Header {
            get {
                return ResourceManager.GetString("Header", resourceCulture);
            }
        }

        public static string HeaderFooter {
            get {
                return ResourceManager.GetString("HeaderFooter", resourceCulture);
            }
        }

        public static string HighValues {
            get {
                return ResourceManager.GetString("HighValues", resourceCulture);
            }
        }

        public static string IncludeInReport {
            get {
                return ResourceManager.GetString("IncludeInReport", resourceCulture);
            }
        }

        public static string InvalidFormat {
            get {
                return ResourceManager.GetString("InvalidFormat", resourceCulture);
            }
        }

        public static string Items {
            get {
                return ResourceManager.GetString("Items", resourceCulture);
            }
        }

        public static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }

        public static string LessThan {
            get {
                return ResourceManager.GetString("LessThan", resourceCulture);
            }
        }

        public static string LessThanOrEqualTo {
            get {
                return ResourceManager.GetString("LessThanOrEqualTo", resourceCulture);
            }
        }

        public static string LoadViewFromFile {
            get {
                return ResourceManager.GetString("LoadViewFromFile", resourceCulture);
            }
        }

        public static string LowValues {
            get {
                return ResourceManager.GetString("LowValues", resourceCulture);
            }
        }

        public static string Margin {
            get {
                return ResourceManager.GetString("Margin", resourceCulture);
            }
        }

        public static string MnuEquals {
            get {
                return ResourceManager.GetString("MnuEquals", resourceCulture);
            }
        }

        public static string MoveDown {
            get {
                return ResourceManager.GetString("MoveDown", resourceCulture);
            }
        }

        public static string MoveToBeginning {
            get {
                return ResourceManager.GetString("MoveToBeginning", resourceCulture);
            }
        }

        public static string MoveToColumnFields {
            get {
                return ResourceManager.GetString("MoveToColumnFields", resourceCulture);
            }
        }

        public static string MoveToEnd {
            get {
                return ResourceManager.GetString("MoveToEnd", resourceCulture);
            }
        }

        public static string MoveToFilterFields {
            get {
                return ResourceManager.GetString("MoveToFilterFields", resourceCulture);
            }
        }

        public static string MoveToRowFields {
            get {
                return ResourceManager.GetString("MoveToRowFields", resourceCulture);
            }
        }

        public static string MoveToValueFields {
            get {
                return ResourceManager.GetString("MoveToValueFields", resourceCulture);
            }
        }

        public static string MoveUp {
            get {
                return ResourceManager.GetString("MoveUp", resourceCulture);
            }
        }

        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }

        public static string NotSet {
            get {
                return ResourceManager.GetString("NotSet", resourceCulture);
            }
        }

        public static string NumberFormats {
            get {
                return ResourceManager.GetString("NumberFormats", resourceCulture);
            }
        }

        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        public static string OlapChart {
            get {
                return ResourceManager.GetString("OlapChart", resourceCulture);
            }
        }

        public static string OlapGrid {
            get {
                return ResourceManager.GetString("OlapGrid", resourceCulture);
            }
        }

        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }

        public static string Or {
            get {
                return ResourceManager.GetString("Or", resourceCulture);
            }
        }

        public static string Padding {
            get {
                return ResourceManager.GetString("Padding", resourceCulture);
            }
        }

        public static string Page {
            get {
                return ResourceManager.GetString("Page", resourceCulture);
            }
        }

        public static string PageNumber {
            get {
                return ResourceManager.GetString("PageNumber", resourceCulture);
            }
        }

        public static string Palette {
            get {
                return ResourceManager.GetString("Palette", resourceCulture);
            }
        }

        public static string Percentage {
            get {
                return ResourceManager.GetString("Percentage", resourceCulture);
            }
        }

        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }

        public static string RawData {
            get {
                return ResourceManager.GetString("RawData", resourceCulture);
            }
        }

        public static string RawDataOptions {
            get {
                return ResourceManager.GetString("RawDataOptions", resourceCulture);
            }
        }

        public static string Redo {
            get {
                return ResourceManager.GetString("Redo", resourceCulture);
            }
        }

        public static string RemoveField {
            get {
                return ResourceManager.GetString("RemoveField", resourceCulture);
            }
        }

        public static string Report {
            get {
                return ResourceManager.GetString("Report", resourceCulture);
            }
        }

        public static string ReportContent {
            get {
                return ResourceManager.GetString("ReportContent", resourceCulture);
            }
        }

        public static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }

        public static string RowFields {
            get {
                return ResourceManager.GetString("RowFields", resourceCulture);
            }
        }

        public static string Sample {
            get {
                return ResourceManager.GetString("Sample", resourceCulture);
            }
        }

        public static string SaveViewToFile {
            get {
                return ResourceManager.GetString("SaveViewToFile", resourceCulture);
            }
        }

        public static string Scaling {
            get {
                return ResourceManager.GetString("Scaling", resourceCulture);
            }
        }

        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }

        public static string Separator {
            get {
                return ResourceManager.GetString("Separator", resourceCulture);
            }
        }

        public static string ShowDetailOnRightClick {
            get {
                return ResourceManager.GetString("ShowDetailOnRightClick", resourceCulture);
            }
        }

        public static string ShowGridLines {
            get {
                return ResourceManager.GetString("ShowGridLines", resourceCulture);
            }
        }

        public static string ShowItems {
            get {
                return ResourceManager.GetString("ShowItems", resourceCulture);
            }
        }

        public static string ShowLegend {
            get {
                return ResourceManager.GetString("ShowLegend", resourceCulture);
            }
        }

        public static string ShowRawData {
            get {
                return ResourceManager.GetString("ShowRawData", resourceCulture);
            }
        }

        public static string ShowSelectionStatus {
            get {
                return ResourceManager.GetString("ShowSelectionStatus", resourceCulture);
            }
        }

        public static string ShowTitle {
            get {
                return ResourceManager.GetString("ShowTitle", resourceCulture);
            }
        }

        public static string ShowTotalsColumn {
            get {
                return ResourceManager.GetString("ShowTotalsColumn", resourceCulture);
            }
        }

        public static string ShowTotalsRow {
            get {
                return ResourceManager.GetString("ShowTotalsRow", resourceCulture);
            }
        }

        public static string ShowZeros {
            get {
                return ResourceManager.GetString("ShowZeros", resourceCulture);
            }
        }

        public static string Stacked {
            get {
                return ResourceManager.GetString("Stacked", resourceCulture);
            }
        }

        public static string Style {
            get {
                return ResourceManager.GetString("Style", resourceCulture);
            }
        }

        public static string StyleConditions {
            get {
                return ResourceManager.GetString("StyleConditions", resourceCulture);
            }
        }

        public static string Subtotal {
            get {
                return ResourceManager.GetString("Subtotal", resourceCulture);
            }
        }

        public static string SubtotalFuncs {
            get {
                return ResourceManager.GetString("SubtotalFuncs", resourceCulture);
            }
        }

        public static string Subtotals {
            get {
                return ResourceManager.GetString("Subtotals", resourceCulture);
            }
        }

        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }

        public static string Top {
            get {
                return ResourceManager.GetString("Top", resourceCulture);
            }
        }

        public static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }

        public static string TotalColumns {
            get {
                return ResourceManager.GetString("TotalColumns", resourceCulture);
            }
        }

        public static string TotalPageCount {
            get {
                return ResourceManager.GetString("TotalPageCount", resourceCulture);
            }
        }

        public static string TotalRows {
            get {
                return ResourceManager.GetString("TotalRows", resourceCulture);
            }
        }

        public static string TotalsOnly {
            get {
                return ResourceManager.GetString("TotalsOnly", resourceCulture);
            }
        }

        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }

        public static string UseThousandSeparator {
            get {
                return ResourceManager.GetString("UseThousandSeparator", resourceCulture);
            }
        }

        public static string Values {
            get {
                return ResourceManager.GetString("Values", resourceCulture);
            }
        }

        public static string WeighBy {
            get {
                return ResourceManager.GetString("WeighBy", resourceCulture);
            }
        }
    }
}
